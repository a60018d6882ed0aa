using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using game.common;
using game.common.button;
using game.common.delivery;
using game.common.window;

/// <summary>
/// Duel scene. A rival passed under "PvpBattle" is challenged first (pre-check, then the challenge
/// itself); without one the duel already running is resumed. Each attack costs duel guts; with
/// none left the guts shortage dialog offers the ways to get more. The result scene follows a
/// knock-out or a surrender.
/// </summary>
public class pvp_battle : MonoBehaviour
{
	private const string ResultSceneName = "PvP_result";

	[SerializeField] private Text userNameText;
	[SerializeField] private Text rivalNameText;
	[SerializeField] private Text userTaikyuText;
	[SerializeField] private Text rivalTaikyuText;
	[SerializeField] private Text pvpGutsText;
	[SerializeField] private Text challengerSerifText;
	[SerializeField] private Text messageText;
	[SerializeField] private UrlToImage challengerAvatarImage;
	[SerializeField] private Slider attackGauge;
	[SerializeField] private GameObject surrenderButton;
	[SerializeField] private TruckController userTruckController;
	[SerializeField] private TruckController rivalTruckController;
	[SerializeField] private ButtonManager buttonManager;
	[SerializeField] private GameObject transitionWindowPrefab;
	[SerializeField] private GameObject messageBoxPrefab;
	[SerializeField] private GameObject salaryWindowPrefab;

	private string rivalUserId;
	/// <summary>
	/// -1 while resuming a duel whose id this scene was not given; the server then answers for the
	/// duel in progress.
	/// </summary>
	private int appearId = -1;
	private int rivalTaikyu;
	private int rivalTaikyuMax;
	private int pvpGuts;
	private int pvpGutsMax;
	private bool isEnableSalary;
	private bool isEnableChat;
	private bool isAttacking;
	private bool isFinished;

	void Start()
	{
		surrenderButton.SetActive(false);
		// Removed on read, so going back and entering again resumes instead of challenging twice.
		Parcels parcels = ISingleton<Depot>.instance().get("PvpBattle", true);
		if (parcels != null) {
			rivalUserId = parcels.get("pvpRivalUserId").obtain<string>();
		}
		StartCoroutine(initBattle());
	}

	private IEnumerator initBattle()
	{
		if (!string.IsNullOrEmpty(rivalUserId)) {
			bool added = false;
			yield return StartCoroutine(pvpApi.preAddPvpBattleCoroutine(rivalUserId, this, (error, res) => {
				if (error != null) {
					Debug.LogError("error = " + error.message);
				} else if (res != null && res.result.body.challengerInfo != null) {
					challengerSerifText.text = res.result.body.challengerInfo.serif;
					challengerAvatarImage.setUrl(res.result.body.challengerInfo.imgUrl);
					challengerAvatarImage.excute();
				}
			}));
			yield return StartCoroutine(pvpApi.addPvpBattleCoroutine(rivalUserId, this, (error, res) => {
				if (error != null) {
					Debug.LogError("error = " + error.message);
				} else if (res != null) {
					// A refused challenge (e.g. not enough guts) shows the server's reason and
					// starts no duel.
					if (res.result.body.status) {
						appearId = res.result.body.appearId;
						added = true;
					} else {
						messageText.text = res.result.body.msg;
					}
				}
			}));
			if (!added) {
				yield break;
			}
		}
		getBattleInfo();
	}

	private void getBattleInfo()
	{
		pvpApi.getPvpBattleInfo(this, (error, res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null) {
				var body = res.result.body;
				userNameText.text = body.user.user_name;
				rivalNameText.text = body.rival.user_name;
				rivalTaikyu = body.rival.taikyu;
				rivalTaikyuMax = body.rival.taikyu_max;
				pvpGuts = body.user.pvp_guts;
				pvpGutsMax = body.user.pvp_guts_max;
				userTaikyuText.text = body.user.taikyu + "/" + body.user.taikyu_max;
				rivalTaikyuText.text = rivalTaikyu + "/" + rivalTaikyuMax;
				pvpGutsText.text = pvpGuts + "/" + pvpGutsMax;
				isEnableSalary = body.isEnableSalary;
				isEnableChat = body.isEnableChat;
				userTruckController.initialize(body.user.partsInfoList, null);
				rivalTruckController.initializeEnemyFromAssetBundle(TruckManager.TruckType.EnemyTruck, body.rival.partsInfoList);
				// The manager hands a truck out hidden; the rival's is shown once its controller has placed it.
				TruckManager.Instance.GetTruckObject(TruckManager.TruckType.EnemyTruck, truck => truck.SetActive(true));
				buttonManager.enableInitializeConnectedDisableButtons();
			}
		}, null);
	}

	/// <summary>
	/// exType 0 is a normal attack and 1 a special one; the gauge's stop position goes with it
	/// unchanged. With no guts left the shortage dialog opens instead and nothing is sent.
	/// </summary>
	public void onAttackButton(int exType)
	{
		if (isAttacking || isFinished) {
			return;
		}
		if (pvpGuts <= 0) {
			showGutsShortageWindow();
			return;
		}
		isAttacking = true;
		pvpApi.executePvpAttack(exType, (int)attackGauge.value, this, (error, res) => {
			isAttacking = false;
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null) {
				var body = res.result.body;
				// A refused attack spent nothing: the guts were not enough on the server's side.
				if (!body.status) {
					showGutsShortageWindow();
					return;
				}
				pvpGuts = body.pvp_guts;
				rivalTaikyu = Mathf.Max(0, rivalTaikyu - body.damage);
				pvpGutsText.text = pvpGuts + "/" + pvpGutsMax;
				rivalTaikyuText.text = rivalTaikyu + "/" + rivalTaikyuMax;
				// isEndPvp only allows the surrender; it does not end the duel.
				surrenderButton.SetActive(body.isEndPvp);
				if (rivalTaikyu <= 0) {
					gotoResult();
				}
			}
		});
	}

	public void onSurrenderButton()
	{
		if (isFinished) {
			return;
		}
		pvpApi.execSurrender(this, (error, res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null && res.result.body.status) {
				gotoResult();
			}
		});
	}

	/// <summary>
	/// Guts come from the salary (the battle info is read again after it), from work or from the
	/// side business; chat stays in the dialog.
	/// </summary>
	private void showGutsShortageWindow()
	{
		GameObject instance = WindowInstantiater.create(transitionWindowPrefab);
		PvpTransitionWindow window = instance.GetComponent<PvpTransitionWindow>();
		window.setButtonState(isEnableSalary);
		window.setOnSalaryButtonPressEvent(() => {
			ConfSalary.showConfSalary(messageBoxPrefab, transform, salaryWindowPrefab, getBattleInfo);
		});
		window.setOnWorkButtonPressEvent(() => {
			SceneUtils.Instance.LoadScene("AreaRouteSelect", SceneUtils.SceneEffectType.fade, SceneManager.GetActiveScene().name);
		});
		if (isEnableChat) {
			window.setOnChatButtonPressEvent(() => {
				SceneUtils.Instance.LoadScene("CompanyChat", SceneUtils.SceneEffectType.fade, SceneManager.GetActiveScene().name);
			});
		}
	}

	/// <summary>
	/// The result scene reads the duel from "PvpResult"; coming from this scene it plays the new
	/// result.
	/// </summary>
	private void gotoResult()
	{
		isFinished = true;
		Parcels parcels = new Parcels();
		parcels.add(Parcel.create("appearID", appearId));
		parcels.add(Parcel.create("backSceneName", SceneManager.GetActiveScene().name));
		ISingleton<Depot>.instance().add("PvpResult", parcels);
		SceneUtils.Instance.LoadScene(ResultSceneName, SceneUtils.SceneEffectType.fade, SceneManager.GetActiveScene().name);
	}
}
