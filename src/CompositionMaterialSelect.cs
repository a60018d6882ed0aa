/*
 * Drives the material-selection step of parts composition: the player has already picked a base
 * part, then toggles material parts, and the panel shows the cost and starts the server request.
 * SetUp must run first, because it stores the base item and the player's DM balance; the selection
 * handlers and cost math read both. Events from compositionSelect renumber the toggled items,
 * recompute the cost and update the reset button. Confirming runs a chain of checks: no materials
 * selected, then not enough DM, then a confirmation dialog. Accepting that dialog calls the
 * composition API, stores the result and textures in compositionData, and loads the composition
 * animation scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CompositionMaterialSelect : MonoBehaviour {
	/// <summary>
	/// Upper bound for any DM figure shown on screen; larger balances are displayed as this value.
	/// </summary>
	private const long kMaxDM = 9999999999;

	[SerializeField]
	private CompositionTop compositionTop;

	[SerializeField]
	private CompositionSelect compositionSelect;

	[SerializeField]
	private CompositionSelect compositionBaseSelect;

	[SerializeField]
	private CompositionData compositionData;

	[SerializeField]
	private Image basePartsItem;

	[SerializeField]
	private Text baseAtkBefore;

	[SerializeField]
	private Text baseDefBefore;

	[SerializeField]
	private Text baseSpecialAtkBefore;

	[SerializeField]
	private Text baseSpecialDefBefore;

	[SerializeField]
	private Text baseAtkAfter;

	[SerializeField]
	private Text baseDefAfter;

	[SerializeField]
	private Text baseSpecialAtkAfter;

	[SerializeField]
	private Text baseSpecialDefAfter;

	[SerializeField]
	private Button compositionButton;

	[SerializeField]
	private Button resetButton;

	/// <summary>
	/// Base part chosen in the previous step; stays null until SetUp runs.
	/// </summary>
	private CompositionTop.PartsDataWrapper baseItem;

	[SerializeField]
	private Text cost;

	[SerializeField]
	private Text ownMoney;

	// 「OkWindow」windowprefab
	[SerializeField]
	private GameObject messageBoxPrefab;

	/// <summary>
	/// DM balance read once in InitBaseItem; the confirmation check and the remaining-balance
	/// preview both use this cached value.
	/// </summary>
	private long ownDm;

	/// <summary>
	/// Handlers are attached here, so events raised before Start are not seen; passing null leaves
	/// the reset button disabled until materials are selected.
	/// </summary>
	private void Start() {
		compositionSelect.OnPartsItemSelectedEvent += OnPartsItemSelected;

		compositionSelect.OnPartsItemsSelected += OnPartsItemsSelected;

		compositionSelect.OnPartsListUpdate += OnPartsListUpdate;

		UpdateCompositButtonState (null);
	}

	/// <summary>
	/// Fills both the before and after stat rows from the same base stats and resets the cost label
	/// to zero.
	/// </summary>
	private void InitBaseItem(CompositionTop.PartsDataWrapper baseItem) {
		this.baseItem = baseItem;
		ownDm = compositionTop.cachedResponce.user_info.dm;

		cost.text = "0";

		// Registers the target image with the holder before requesting the download, so the holder
		// can fill basePartsItem when the image arrives.
		ImageHolder.GetInstance(compositionData.imageHolderName).AddParts(baseItem.partsData.imgUrl, basePartsItem);
		ImageHolder.GetInstance(compositionData.imageHolderName).DownloadPartsImage(baseItem.partsData);

		int atk = baseItem.partsData.atk;
		int def = baseItem.partsData.def;
		int hissatsuAtk = baseItem.partsData.hissatsu_atk;
		int hissatsuDef = baseItem.partsData.hissatsu_def;
		int atkAfter = baseItem.partsData.atk;
		int defAfter = baseItem.partsData.def;
		int hissatsuAtkAfter = baseItem.partsData.hissatsu_atk;
		int hissatsuDefAfter = baseItem.partsData.hissatsu_def;

		baseAtkBefore.text = Convert.ToString (atk);
		baseDefBefore.text = Convert.ToString (def);
		baseSpecialAtkBefore.text = Convert.ToString (hissatsuAtk);
		baseSpecialDefBefore.text = Convert.ToString (hissatsuDef);
		baseAtkAfter.text = Convert.ToString (atkAfter);
		baseDefAfter.text = Convert.ToString (defAfter);
		baseSpecialAtkAfter.text = Convert.ToString (hissatsuAtkAfter);
		baseSpecialDefAfter.text = Convert.ToString (hissatsuDefAfter);

		// For example, a balance of 12345678901 is shown as 9999999999.
		string own = ownDm <= kMaxDM ? Convert.ToString (ownDm) : Convert.ToString (kMaxDM);
		ownMoney.text = own;
	}

	private void Update() {
	}

	/// <summary>
	/// An item whose toggle is off loses its number, so the next renumbering sorts it to the end.
	/// </summary>
	private void OnPartsItemSelected(CompositionTop.PartsDataWrapper selectedPartsItem) {
		if (selectedPartsItem != null && !selectedPartsItem.partsItem.selected.isOn) {
			selectedPartsItem.partsItem.SelectedIndex = -1;
		}
	}

	/// <summary>
	/// Renumbering runs before the cost update because it may switch off items over the limit, and
	/// the cost only counts items still toggled on.
	/// </summary>
	private void OnPartsItemsSelected(List<CompositionTop.PartsDataWrapper> selectedPartsItems) {
		UpdateSelectedIndex (selectedPartsItems);
		UpdateCosts (selectedPartsItems);
		UpdateCompositButtonState (selectedPartsItems);
	}

	/// <summary>
	/// After the list is rebuilt, every listed item is cleared back to the unnumbered state.
	/// </summary>
	private void OnPartsListUpdate(List<CompositionTop.PartsDataWrapper> selectedPartsList) {
		selectedPartsList.ForEach(obj => {
			obj.partsItem.SelectedIndex = -1;
		});
	}

	private void UpdateSelectedIndex(List<CompositionTop.PartsDataWrapper> selectedPartsItems) {
		if (selectedPartsItems != null) {
			// The second OrderBy is a stable sort, so numbered items keep ascending order and
			// unnumbered (-1) items move to the end; indices [2, -1, 1] become [1, 2, -1].
			List<CompositionTop.PartsDataWrapper> orderedSelectedPartsItems = selectedPartsItems.OrderBy(arg => (arg.partsItem.SelectedIndex)).OrderBy(arg => (arg.partsItem.SelectedIndex == -1)).ToList();

			// Needs baseItem to be set. The limit is 10 or the remaining enhance steps, whichever
			// is smaller; with enhance 7 of 9 it is 2, and a limit of zero or less deselects every
			// item.
			int itemLimit = Mathf.Min(10, baseItem.partsData.enhanceMax - baseItem.partsData.enhance);

			for (int i = 0; i < orderedSelectedPartsItems.Count; i++) {
				// With a limit of 2 and three items ordered [1, 2, new], the new item is switched
				// off instead of numbered 3.
				if (i >= itemLimit) {
					// アイテムの合成可能本数を超えているので解除する。
					orderedSelectedPartsItems [i].partsItem.SelectedIndex = -1;
					orderedSelectedPartsItems [i].partsItem.selected.isOn = false;
					continue;
				}
				orderedSelectedPartsItems [i].partsItem.SelectedIndex = i + 1;
			}
			// Items inside the limit whose toggle is off still got a number in the loop; this pass
			// clears it again.
			selectedPartsItems.ForEach(obj => {
				if (!obj.partsItem.selected.isOn) {
					obj.partsItem.SelectedIndex = -1;
				}
			});
		}
	}

	private void UpdateCompositButtonState(List<CompositionTop.PartsDataWrapper> selectedPartsItems) {
		Debug.Log ("UpdateCompositButtonState");
		// The list is counted whether or not its items are toggled on; only the reset button
		// depends on this result.
		bool isValid = (selectedPartsItems != null && selectedPartsItems.Count > 0);

		resetButton.enabled = isValid;
	}

	private void UpdateCosts(List<CompositionTop.PartsDataWrapper> selectedPartsItems) {
		// Shows zero until SetUp has provided a base item.
		if (baseItem == null) {
			this.cost.text = "0";
			return;
		}

		int cost = CalcCompositionCost (baseItem, selectedPartsItems == null ? null : selectedPartsItems.Where (arg => (arg.partsItem.selected.isOn)).ToList ());
		this.cost.text = Convert.ToString(cost);
	}

	/// <summary>
	/// Entry point for the step; it must be called before any selection event reaches this panel.
	/// </summary>
	public void SetUp(CompositionTop.PartsDataWrapper baseItem) {
		InitBaseItem (baseItem);
	}

	// 選択下ベースパーツの長押し処理
	public void OnBasePartsLomgPressed() {
		compositionSelect.ShowPartsDetailWindow (baseItem, false, false);
	}

	// ベースパーツ選択に戻る
	public void GoBackToBaseSelect() {
		gameObject.SetActive (false);
		compositionBaseSelect.gameObject.SetActive (true);
		// Hides this panel, shows the base-select panel, and passes the current base item back to
		// it.
		compositionSelect.GoBackToBaseSelect (compositionBaseSelect, baseItem);
	}

	// 合成ボタン押下時
	public void ConfirmComposition() {
		// Only items whose toggle is on count as materials, both here and in the later cost and
		// request steps.
		List<CompositionTop.PartsDataWrapper> selectedPartsItems = compositionSelect.GetSelectedPartsData ().Where (arg => (arg.partsItem.selected.isOn)).ToList ();
		bool isValidPartsSelected = (selectedPartsItems != null && selectedPartsItems.Count > 0);

		if (!isValidPartsSelected) {
			ShowNoPartsSelected ();
			return;
		}

		int cost = CalcCompositionCost (baseItem, compositionSelect.GetSelectedPartsData ().Where (arg => (arg.partsItem.selected.isOn)).ToList ());

		// Compares against the balance cached at SetUp, not a fresh value from the server.
		if (ownDm < (long)cost) {
			ShowNoEnoughMoney ();
		} else {
			ShowCompositionConfirm ();
		}
	}

	/// <summary>
	/// Cost is ceil(count × BaseTotal × 0.4 × (1 + enhance) / 50 + material sum). With BaseTotal
	/// 100, enhance 4 and two plain materials with Total 200 and 300: 2 × 40 × 0.1 = 8, plus 1 +
	/// 1.5 = 10.5, which gives 11. Null or empty materials give ceil(0) = 0.
	/// </summary>
	private static int CalcCompositionCost(CompositionTop.PartsDataWrapper baseItem, List<CompositionTop.PartsDataWrapper> materialPartsItems) {
		int compositionNum = 0;
		float materialCost = 0;
		if (materialPartsItems != null) {
			compositionNum = materialPartsItems.Count;

			foreach (var materialPartsItem in materialPartsItems) {
				// Materials in the "katamari" category add only their atk stat, not their Total.
				if (string.Equals (materialPartsItem.partsData.category_2, "katamari")) {
					materialCost += materialPartsItem.partsData.atk * 0.005f;
				} else {
					materialCost += materialPartsItem.partsData.Total * 0.005f;
				}
			}
		}
		return Mathf.CeilToInt(compositionNum * (baseItem.partsData.BaseTotal * 0.4f) * ((1 + baseItem.partsData.enhance) / 50f) + materialCost);
	}

	private void ShowNoPartsSelected() {
		MessageBox.ShowMessageBox (messageBoxPrefab, compositionTop.transform,
			"合成",
			"素材パーツが選択されていません",
			"閉じる",
			string.Empty,
			string.Empty,
			true, false, false, null, null, null
		);
	}

	private void ShowNoEnoughMoney() {
		MessageBox.ShowMessageBox (messageBoxPrefab, compositionTop.transform,
			"DM不足", 
			"合成に必要なDMが不足しています",
			"閉じる",
			string.Empty,
			string.Empty,
			true, false, false, null, null, null
		);
	}

	private void ShowCompositionConfirm() {
		// Cost is computed again here from the current toggles instead of reusing the value
		// checked in ConfirmComposition.
		int cost = CalcCompositionCost (baseItem, compositionSelect.GetSelectedPartsData ().Where (arg => (arg.partsItem.selected.isOn)).ToList ());
		string own = ownDm <= kMaxDM ? Convert.ToString (ownDm) : Convert.ToString (kMaxDM);
		// Cannot go negative on this path, because ConfirmComposition only opens this dialog when
		// ownDm is at least the cost.
		long remainDM = ownDm - cost;
		string remain = remainDM <= kMaxDM ? Convert.ToString (remainDM) : Convert.ToString (kMaxDM);

		string message = string.Format ("合成を開始しますか？\n\n所持DM：\n{0}\n↓\n{1}\n", own, remain);

		MessageBox.ShowMessageBox (messageBoxPrefab, compositionTop.transform,
			"合成開始", 
			message,
			"合成開始",
			string.Empty,
			"キャンセル",
			true, false, true, () => {
				ExecuteComposition();
			}, null, null
		);
	}

	private void ExecuteComposition() {
		List<long> temp = new List<long>();
		temp.Add (baseItem.partsData.id);
		// The request takes a list of part ids, so the single base id is wrapped in a one-element
		// list.
		List<compositionApi.compositionParts> baseParts = temp.ConvertAll<compositionApi.compositionParts> (input => {
			compositionApi.compositionParts part = new compositionApi.compositionParts();
			part.id = input;
			return part;
		});

		List<partsListApi.partsData> referParts = compositionSelect.GetSelectedPartsData ().Where (arg => (arg.partsItem.selected.isOn)).ToList().ConvertAll<partsListApi.partsData> (input => {
			return input.partsData;
		});

		// Material ids follow the order of GetSelectedPartsData, filtered to toggled-on items.
		List<compositionApi.compositionParts> sozaiParts = compositionSelect.GetSelectedPartsData ().Where (arg => (arg.partsItem.selected.isOn)).ToList().ConvertAll<compositionApi.compositionParts> (input => {
			compositionApi.compositionParts part = new compositionApi.compositionParts();
			part.id = input.partsData.id;
			return part;
		});

		// 動画に渡す上合成パーツのテクスチャをここで取得する
		List<CompositionParts> partsItems = new List<CompositionParts>();
		foreach (CompositionTop.PartsDataWrapper wrapper in compositionSelect.GetSelectedPartsData()){
			if (wrapper.partsItem.selected.isOn) {
				partsItems.Add (wrapper.partsItem);
			}
		}
		// The textures are taken from the list items now, before the scene changes, in the same
		// order as the material ids.
		List<Texture> sozaiTextures = new List<Texture> ();
		foreach (CompositionParts parts in partsItems) {
			sozaiTextures.Add (parts.getTexture ());
		}
		compositionData.sozaiPartsTextureList = sozaiTextures;

		compositionData.basePartsTexture = baseItem.partsItem.getTexture ();

		// 動画に渡す上合成パーツのスプライトをここで取得する
		compositionData.basePartsSprite = baseItem.partsItem.getSprite ();

		// The callback runs when the request finishes; on an error the player stays on this screen
		// and sees the server's message.
		compositionApi.getCompositionResult (this, baseParts, sozaiParts, result => {
			if (result.result.error != null) {
				ShowExecuteCompositionError (result.result.error);
			} else {
				compositionData.executeCompositionResult = result.result.body;
				// compositionData has to survive the scene load because the animation scene reads
				// the result and textures stored in it.
				DontDestroyOnLoad (compositionData.gameObject);
				Application.LoadLevel ("gousei_animatic_0");
			}
		});
	}

	private void ShowExecuteCompositionError(decopriBaseApi.responseBase.Error error) {
		MessageBox.ShowMessageBox (messageBoxPrefab, compositionTop.transform,
			"エラー", 
			error.displayMessage,
			"OK",
			string.Empty,
			string.Empty,
			true, false, false, null, null, null
		);
	}

}
