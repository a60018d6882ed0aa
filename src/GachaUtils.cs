using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shared steps of a gacha draw, used by the gacha top cards and by the "draw again" button of the
/// result screen: the confirmation before a draw, the executeGacha request, and the message telling
/// why a draw cannot run.
/// </summary>
public static class GachaUtils
{
	/// <summary>
	/// Asks for confirmation, then draws. The box shows the parts count before and after the draw and
	/// the coins or gold before and after paying (nothing to pay for a free draw).
	/// On "ガチャる" onStart runs first, then executeGacha is sent; a valid result goes to onExecuted,
	/// a failed one shows an error and reloads the current scene. callback runs once the player has
	/// answered either way, so a dialog of the caller can be closed.
	/// </summary>
	public static void ExecuteGacha(
		MonoBehaviour m,
		GameObject messageBoxPrefab,
		Transform parent,
		int type,
		int coinId,
		int coinNum,
		int count,
		int money,
		bool free,
		bool isMultipleGacha,
		Action<gachaApi._executeGachaResponseBody> onExecuted,
		Action onStart,
		Action callback,
		int holdParts,
		int holdPartsAfter,
		int maxHoldParts,
		long gold,
		string coinName,
		int userCoinNum,
		int userCoinNumAfter)
	{
		string message = (isMultipleGacha ? "連続ガチャ" : "ガチャ") + "を回しますか？\n\n";
		message += "パーツ所持数：" + holdParts + " → " + holdPartsAfter + "/" + maxHoldParts + "\n";

		// Copper draws and draws paid with the type's own coins show coins; the others show gold.
		if (free)
		{
			message += "無料";
		}
		else if (GachaTopManager.IsNormalGacha(type) || coinNum > 0)
		{
			message += "所持" + coinName + "ガチャコイン：" + userCoinNum + "枚 → " + userCoinNumAfter + "枚";
		}
		else
		{
			message += "所持ゴールド：" + string.Format("{0:#,0}", gold) + " → " + string.Format("{0:#,0}", gold - money);
		}

		MessageBox.ShowMessageBox(
			messageBoxPrefab,
			parent,
			"確認",
			message,
			"ガチャる",
			string.Empty,
			"キャンセル",
			true,
			false,
			true,
			() =>
			{
				if (callback != null)
				{
					callback();
				}
				if (onStart != null)
				{
					onStart();
				}

				gachaApi.executeGacha(m, type, coinId, count, free, (result) =>
				{
					if (result == null || result.result.error != null || result.result.body == null || result.result.body.gachaGift == null)
					{
						// The draw did not run: the screen is reloaded, which also removes the
						// loading panel that onStart opened.
						string errorMessage = "ガチャを実行できませんでした。";
						if (result != null && result.result.error != null && !string.IsNullOrEmpty(result.result.error.displayMessage))
						{
							errorMessage = result.result.error.displayMessage;
						}
						MessageBox.ShowMessageBox(
							messageBoxPrefab,
							parent,
							"エラー",
							errorMessage,
							"閉じる",
							string.Empty,
							string.Empty,
							true,
							false,
							false,
							() =>
							{
								SceneUtils.Instance.LoadScene(SceneManager.GetActiveScene().name, SceneUtils.SceneEffectType.fade);
							});
						return;
					}

					onExecuted(result.result.body);
				});
			},
			null,
			() =>
			{
				if (callback != null)
				{
					callback();
				}
			});
	}

	/// <summary>
	/// Tells the player why the draw cannot run, checked in this order: not enough free part slots,
	/// the server's reason for this offer, too few copper coins, too little gold (with a way to the
	/// item shop). callback runs when the box is closed.
	/// </summary>
	public static void ShowInsufficientGachaCondition(
		GameObject messageBoxPrefab,
		Transform parent,
		int roomForParts,
		int holdParts,
		long gold,
		gachaApi.GachaListItem gachaItemInfo,
		bool isSingleGacha,
		int copperCoinCount,
		int executeCount,
		Action callback = null)
	{
		bool isStep = gachaItemInfo.type == (int)GachaTopManager.GachaType.Step4 || gachaItemInfo.type == (int)GachaTopManager.GachaType.Step10;

		// Parts the draw would add: a step offer always gives stepNren, a copper multi-draw its
		// count, any other multi-draw 10.
		int partsCount = isSingleGacha ? 1 : GachaTopManager.IsNormalGacha(gachaItemInfo.type) ? executeCount : 10;
		if (isStep)
		{
			partsCount = gachaItemInfo.stepNren;
		}

		string serverError = isSingleGacha ? gachaItemInfo.error : gachaItemInfo.error10;
		int money = isSingleGacha ? gachaItemInfo.money : gachaItemInfo.money10;
		bool toShop = false;
		string message;

		if (roomForParts < partsCount)
		{
			message = "パーツの所持数が上限に達しています。\n（所持数：" + holdParts + "）\n\n不要なパーツを売却してから\nガチャを回してください。";
		}
		else if (!string.IsNullOrEmpty(serverError))
		{
			message = serverError;
		}
		else if (GachaTopManager.IsNormalGacha(gachaItemInfo.type))
		{
			message = "銅ガチャコインが不足しています。\n（所持コイン：" + copperCoinCount + "枚）";
		}
		else if (gold < money)
		{
			message = "ゴールドが不足しています。\n（所持ゴールド：" + string.Format("{0:#,0}", gold) + "）";
			toShop = true;
		}
		else
		{
			message = "現在このガチャは回せません。";
		}

		MessageBox.ShowMessageBox(
			messageBoxPrefab,
			parent,
			"確認",
			message,
			toShop ? "ショップ" : string.Empty,
			string.Empty,
			toShop ? "戻る" : "閉じる",
			toShop,
			false,
			true,
			() =>
			{
				if (callback != null)
				{
					callback();
				}
				SceneUtils.Instance.LoadSceneWithFade("ItemShop");
			},
			null,
			() =>
			{
				if (callback != null)
				{
					callback();
				}
			});
	}
}
