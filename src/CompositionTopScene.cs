/*
 * Runs the composition screen as a two-step flow. In the first step a base part is chosen, and in
 * the second step material parts are chosen to merge into it. Start loads the player's parts, DM,
 * evolution-item flags and saved per-tab sort orders from the server. It may preselect a base part
 * handed over through the Depot. The views call back into this class, which updates the shared
 * sceneState, basePartsData, userDm and originPartsItemDatas and then rebuilds the active view
 * through setupView. Composition results are passed to the animation scene through the Depot.
 */
using UnityEngine;
using System.Collections.Generic;
using game.common;
using game.common.delivery;
using game.common.selectItemWindow;
using game.common.window;

public class CompositionTopScene : MonoBehaviour
{
	/// <summary>
	/// Display cap for DM amounts. Any larger value is formatted as this number instead.
	/// </summary>
	private const long kMaxDM = 9999999999;

	/// <summary>
	/// Rarity thresholds compared with &gt;=, so a part with rarity 6 counts as SR when choosing
	/// which evolution items apply.
	/// </summary>
	private const int kRarityR = 3;
	private const int kRaritySR = 5;
	private const int kRaritySSR = 7;

	private SceneState sceneState = SceneState.baseSelect;

	/// <summary>
	/// Master copy of the parts list from the server. Views always receive filtered copies of it,
	/// and only the reset and sell callbacks change it in place.
	/// </summary>
	private List<PartsItemData> originPartsItemDatas;

	[SerializeField]
	private GameObject messageBoxPrefab = null;
	[SerializeField]
	private GameObject partsDetailWindowPrefab = null;
	[SerializeField]
	private GameObject summonGirlPartsDetailWindowPrefab = null;
	[SerializeField]
	private GameObject confCompositionWindowPrefab = null;
	[SerializeField]
	private GameObject compositionBaseSelectViewObject = null;
	[SerializeField]
	private GameObject compositionMaterialSelectViewObject = null;
	[SerializeField]
	private CompositionBaseSelectView baseSelect = null;
	[SerializeField]
	private CompositionMaterialSelectView materialSelect = null;
	[SerializeField]
	private Animator sceneAnimation = null;
	[SerializeField]
	private EffectAnimation effectAnimation = null;
	[SerializeField]
	private LinkButton backButton = null;

	private PartsItemData basePartsData = null;
	private long userDm = 0;

	private bool isHaveREvolutionItem, isHaveSREvolutionItem, isHaveSSREvolutionItem = false;

	private GameObject confCompositionWindow = null;

	/// <summary>
	/// Holding limit from the server. It stays -1 until the parts list response arrives.
	/// </summary>
	private int partsHolder = -1;

	private List<SelectItemData> SortConditions_Base = new List<SelectItemData>();
	private List<SelectItemData> SortConditions_Material = new List<SelectItemData>();
	private Dictionary<string, string> TabSortConditions_Base = new Dictionary<string, string>();
	private Dictionary<string, string> TabSortConditions_Material = new Dictionary<string, string>();

	/// <summary>
	/// Sent with the parts-list request. setupSort maps the same keys back to per-tab sort titles.
	/// </summary>
	List<string> sortRequestKey = new List<string>() {	"CompositionBase_all",
														"CompositionBase_core",
														"CompositionBase_top",
														"CompositionBase_under",
														"CompositionBase_box",
														"CompositionBase_girl",
														"CompositionMaterial_all",
														"CompositionMaterial_core",
														"CompositionMaterial_top",
														"CompositionMaterial_under",
														"CompositionMaterial_box",
														"CompositionMaterial_material",
														"CompositionMaterial_girl"};

	void	Start()
	{
		// Callbacks are registered before the request is made, so the views already have them when
		// setupView first fills them.
		baseSelect.setDecideEvent(onDecideBaseParts);
		baseSelect.setResetEvent(onResetButton);
        baseSelect.setNodeLongPressedEvent(onNodeLongPressed);
        materialSelect.setonCompositionEvent(onCompositionButton);
		materialSelect.setOnChangeEvent(onChangeButton);
		materialSelect.setNodeLongPressedEvent(onNodeLongPressed);

        InterScenarioModeController.StartScenarioIfNotCompleted("FirstComposition", null);

		// The Composition parcel can carry a part id to preselect as the base. A value of -1 means
		// none.
		int defaultId = -1;
		Parcels parcels = Depot.instance().get("Composition", true); 
		if(parcels != null) 
		{
			var target_id = parcels.get("base_parts_id"); 
			defaultId = target_id.obtain<int>(-1);
		}

        sceneAnimation.SetTrigger("onStart");
        // Everything below runs in the response callback. An error is only logged, which leaves
        // originPartsItemDatas null, and setupView then does nothing.
        partsListApi.getPartsList(this, sortRequestKey, (error, res) => {
			if(error != null)
			{
				Debug.LogError("Error = " + error.message);
				return;
			}

			if(res != null)
			{
				partsListApi._getPartsListResponseBody _body = res.result.body;

				userDm = _body.user_info.dm;
				partsHolder = _body.user_info.max_holds_parts;
				isHaveREvolutionItem = _body.isHaveREvolutionItem;
				isHaveSREvolutionItem = _body.isHaveSREvolutionItem;
				isHaveSSREvolutionItem = _body.isHaveSSREvolutionItem;

				setupSort(_body.sortOrder);

				originPartsItemDatas = _body.parts_data.ConvertAll<PartsItemData>(
																			(d) => new PartsItemData(d));

				// A handed-over base part is dropped if it has no enhancements left. It is also
				// dropped when all four parameters are maxed, unless it is a girl part whose
				// secret level can still rise.
				if(defaultId >= 0)
				{
					basePartsData = originPartsItemDatas.Find( (d) => d.id == defaultId);
					if(basePartsData != null)
					{
						//強化回数がなくなっていた場合はnullへ
						if(basePartsData.enhanceCount >= basePartsData.enhanceMax)
						{
							basePartsData = null;
						}
						else if(	basePartsData.isAtkMax && 
									basePartsData.isDefMax && 
									basePartsData.isHissatsuAtkMax && 
									basePartsData.isHissatsuDefMax)
						{
							if (basePartsData.subCategory != "girl")
							{
								basePartsData = null;
							}
							else if (basePartsData.secretLevel >= basePartsData.secretMaxLevel)
							{
								basePartsData = null;
							}
						}
					}
				}

				// A surviving preselected base skips the base-selection step.
				if(basePartsData != null)
				{
					sceneState = SceneState.materialSelect;
				}

                // The view is built only once the end event fires while the intro animation state
                // is current. The handler is then cleared so it runs once.
                effectAnimation.setAnimationEndEvent(() =>
                {
                    if (effectAnimation.compareCurrentStateHash("CompositionTopUIAnim", "Base Layer", 0))
                    {
                        effectAnimation.clearAnimationEndEvent();

                        setupView(false, true);
                    }
                }, "EndState");
			}
		});
	}

	private void onDecideBaseParts(PartsItemData data)
	{
		// A fully maxed part gets a confirmation box instead of being taken directly. Its text
		// says whether an evolution item could lift the limit.
		if(	data.isAtkMax && 
			data.isDefMax && 
			data.isHissatsuAtkMax && 
			data.isHissatsuDefMax)
		{
			bool isHaveEvolItem = false;
			string validation_message = data.name + "は\nこれ以上パラメータ強化は行えません。";
			// SSR parts accept only SSR items, SR parts accept SR or SSR items, and lower rarities
			// accept any of the three. For example, rarity 5 with only an R item gives false.
			if(data.rarity >= kRaritySSR)
			{
				isHaveEvolItem = isHaveSSREvolutionItem;
			}
			else if(data.rarity >= kRaritySR)
			{
				isHaveEvolItem = isHaveSREvolutionItem || isHaveSSREvolutionItem;
			}
			else
			{
				isHaveEvolItem = isHaveREvolutionItem || isHaveSREvolutionItem || isHaveSSREvolutionItem;
			}

			//変身娘
			bool isPossibleLevelUpButton = false;
			// Only girl parts whose secret level is below its maximum can still be chosen as a
			// base from this box. Others see the box with that flag off.
			if (data.subCategory == "girl")
			{
				if (data.secretLevel < data.secretMaxLevel)
				{
					isPossibleLevelUpButton = true;
				}
				else if(!data.isAlreadyEvolution && isHaveEvolItem)
				{
					validation_message += "\n\n<color=red>※ただし、限界突破を行うことで、\nさらなる強化が可能になります</color>";
				}
				else
				{
					validation_message += "\n\n<color=red>※奥義の強化もこれ以上は行えません。</color>";
				}
			}
			else
			{
				if(isHaveEvolItem && !data.isAlreadyEvolution)
				{
					validation_message += "\n\n<color=red>※ただし、限界突破を行うことで、\nさらなる強化が可能になります</color>";
				}
			}

			MessageBox.ShowMessageBox(
				messageBoxPrefab,
				transform,
				"確認",
				validation_message,
				"ベース決定",
				string.Empty,
				"閉じる",
				isPossibleLevelUpButton,
				false,
				true,
				() => 
				{ 
					// Selecting through the box keeps the current material selection
					// (isSelectedClear false).
					basePartsData = data;
					sceneState = SceneState.materialSelect;
					setupView(false, false);
				},
				null,
				null
			);
		}
		else
		{
			basePartsData = data;
			sceneState = SceneState.materialSelect;
			// Direct selection clears any previously selected materials.
			setupView(true);
		}
	}

	private void setupSort(List<Dictionary<string, string>> list)
	{
		// Both sort lists and both tab maps are rebuilt from scratch on each call, so repeated
		// calls do not add duplicate keys.
		SortConditions_Base.Clear();
		SortConditions_Material.Clear();
		TabSortConditions_Base.Clear();
		TabSortConditions_Material.Clear();

		var titles = new List<string>()
		{
			"新しい順", "古い順", "レア度高い順",
			"レア度低い順", "装備P高い順", "装備P低い順"
		};
		var defaultTitle = titles[0];
		// The same SelectItemData instance is added to both the base and the material lists.
		foreach(var title in titles)
		{
			var item = new SelectItemData(title);
			SortConditions_Base.Add(item);
			SortConditions_Material.Add(item);
		}

		// Every tab starts on the first title. Server entries below override only the tabs they
		// name.
		TabSortConditions_Base.Add("all", defaultTitle);
		TabSortConditions_Base.Add("core", defaultTitle);
		TabSortConditions_Base.Add("top", defaultTitle);
		TabSortConditions_Base.Add("under", defaultTitle);
		TabSortConditions_Base.Add("box", defaultTitle);
		TabSortConditions_Base.Add("girl", defaultTitle);

		TabSortConditions_Material.Add("all", defaultTitle);
		TabSortConditions_Material.Add("core", defaultTitle);
		TabSortConditions_Material.Add("top", defaultTitle);
		TabSortConditions_Material.Add("under", defaultTitle);
		TabSortConditions_Material.Add("box", defaultTitle);
		TabSortConditions_Material.Add("material", defaultTitle);
		TabSortConditions_Material.Add("girl", defaultTitle);

		// A null list leaves every tab on the default order.
		if(list == null)
		{
			return;
		}

		foreach(var data in list)
		{
			var key = data["sort_key"];
			var value = data["sort_value"];
			// Keys not matched by any case are ignored.
			switch(key)
			{
				case "CompositionBase_all":
					TabSortConditions_Base["all"] = value;
					break;
				case "CompositionBase_core":
					TabSortConditions_Base["core"] = value;
					break;
				case "CompositionBase_top":
					TabSortConditions_Base["top"] = value;
					break;
				case "CompositionBase_under":
					TabSortConditions_Base["under"] = value;
					break;
				case "CompositionBase_box":
					TabSortConditions_Base["box"] = value;
					break;
				case "CompositionBase_girl":
					TabSortConditions_Base["girl"] = value;
					break;

				case "CompositionMaterial_all":
					TabSortConditions_Material["all"] = value;
					break;
				case "CompositionMaterial_core":
					TabSortConditions_Material["core"] = value;
					break;
				case "CompositionMaterial_top":
					TabSortConditions_Material["top"] = value;
					break;
				case "CompositionMaterial_under":
					TabSortConditions_Material["under"] = value;
					break;
				case "CompositionMaterial_box":
					TabSortConditions_Material["box"] = value;
					break;
				case "CompositionMaterial_material":
					TabSortConditions_Material["material"] = value;
					break;
				case "CompositionMaterial_girl":
					TabSortConditions_Material["girl"] = value;
					break;
			}
		}
	}
	//ビュー判定
	private void setupView(bool isSelectedClear = false, bool isFirstSetup = false)
	{
		// Filtering is done on a copy, so removed entries stay in originPartsItemDatas for later
		// rebuilds.
		if(originPartsItemDatas != null)
		{
			List<PartsItemData> filterdDatas = new List<PartsItemData>(originPartsItemDatas);

			switch(sceneState)
			{
				case SceneState.baseSelect:
					compositionBaseSelectViewObject.SetActive(true);
					compositionMaterialSelectViewObject.SetActive(false);
					// In base selection the back button leaves the composition screen. In material
					// selection it reloads this scene.
					backButton.SceneName = "GarageTop";

					//カタマリは除外
					filterdDatas.RemoveAll( (d) => d.subCategory == "katamari");

					// setupSort fills the lists and maps together, so after a server response the
					// sorted setup overload is used.
					if(SortConditions_Base.Count > 0 && TabSortConditions_Base.Count > 0)
					{
						baseSelect.setup(filterdDatas, userDm, partsHolder, SortConditions_Base, TabSortConditions_Base);
					}
					else
					{
						baseSelect.setup(filterdDatas, userDm, partsHolder);
					}
					break;
				case SceneState.materialSelect:
				{
					compositionBaseSelectViewObject.SetActive(false);
					compositionMaterialSelectViewObject.SetActive(true);
					// The base part, equipped parts and parts that cannot be sold or used as
					// material are excluded from the candidates. This relies on basePartsData
					// being non-null in this state.
					backButton.SceneName = "CompositionTopScene";

					//ベース選択されたパーツはいったん素材から取り除く
					filterdDatas.RemoveAll( (d) => d.id == basePartsData.id);
					//装備中のパーツはいったん素材から取り除く
					filterdDatas.RemoveAll((d) => d.isEquiped == true);
					//ロック状態（売却・合成不可）のパーツを素材選択から除去
					filterdDatas.RemoveAll((d) => !d.isSellableOrMaterial);

					if(SortConditions_Base.Count > 0 && TabSortConditions_Base.Count > 0)
					{
						materialSelect.setup(filterdDatas, basePartsData, userDm, partsHolder, SortConditions_Material, TabSortConditions_Material, isSelectedClear);
					}
					else
					{
						materialSelect.setup(filterdDatas, basePartsData, userDm, partsHolder, isSelectedClear);
					}
					break;
				}
			}
		}
	}

	//合成確認Window(強化素材が1個でもあるとき)
	private bool confSelectedParts(List<PartsItemData> selectedDatas, bool isComposition, System.Action continueEvent)
	{
		// Returns true when a warning box was shown. In that case the caller's continueEvent runs
		// only from the box's confirm button, and on false the caller continues directly. The
		// warning appears if any part is SR or above, or already enhanced. A skill note is added
		// only inside that warning. For example, two parts with one at rarity 5 give the plural
		// text with the SR line.
		bool isShowMessage = false;
		bool isHitRarity = false;
		bool isExistEnhance = false;
		bool isExistParts = false;

        //選択したパーツのレア度に一つでもレアカード(SR)以上がはいっているか
    	if(selectedDatas.FindAll((d) => d.rarity >= kRaritySR).Count > 0)
		{
			isHitRarity = true;
		}
        //選択したパーツに一つでも強化済みのカードがあるか
        if (selectedDatas.FindAll((d) => d.enhanceCount > 0).Count > 0)
        {
            isExistEnhance = true;
        }
        //selectedDatas内にスキルを持っているパーツが存在するか
        if (selectedDatas.FindAll((d) => d.partsSkill != "-").Count > 0)
        {
            isExistParts = true;
        }

        if (isHitRarity || isExistEnhance)
		{
		isShowMessage = true;
		bool isPlural = (selectedDatas.Count > 1);
		string message = (isPlural) ? "選択されたパーツには\n\n" : "選択されたパーツは\n\n";
		if(isHitRarity)
		{
			message += (isPlural) ? "SR以上のレアリティのパーツが含まれています。\n" : "SR以上のレアリティのパーツです。\n";
		}
		if(isExistEnhance)
		{
			if(isHitRarity)
			{
				message += "また、";
			}
			message += (isPlural) ? "強化しているパーツが含まれています。\n" : "強化しているパーツです。\n";
		}

        //スキルパーツの存在チェック
        if (isExistParts)
        {
            message += (isPlural) ? "<color=#ff0000>\n合成によりパーツスキルのボーナスはアップしません</color>\n" :
                "<color=#ff0000>\n合成によりパーツスキルのボーナスはアップしません</color>\n";
            message += "<color=#ff0000>今後スキル合成が実装される可能性があります。</color>\n";
        }

        // The closing question and the button labels switch between composition and selling, so
        // the same check serves both flows.
        message += (isComposition) ? "\nパーツの合成を続けますか？" : "\nパーツの売却を続けますか？";

		MessageBox.ShowMessageBox(
				messageBoxPrefab, 
				transform, 
				(isComposition) ? "合成確認" : "売却確認",
				message, 
				string.Empty, 
				(isComposition) ? "合成する" : "売却する", 
				"キャンセル", 
				false, 
				true, 
				true, 
				null, 
				() =>
				{
					if(continueEvent != null)
					{
						continueEvent();
					}
				}, 
				null
				);
		}
	
		return isShowMessage;             
	}

	//合成確認Window
	private void confComposition(List<PartsItemData> selectedDatas, int needDm, Texture baseTexture, Sprite baseSprite)
	{
		// Equal DM is enough, so userDm 500 with needDm 500 opens the confirmation window.
		if(userDm >= needDm)
		{
			// The window is kept in a field so OnDestroy can remove it if the scene closes first.
			confCompositionWindow = WindowInstantiater.create(confCompositionWindowPrefab);
			CompositionConfWindow compComposition = confCompositionWindow.GetComponent<CompositionConfWindow>();
			compComposition.setup(basePartsData, selectedDatas, userDm, needDm);
			compComposition.setExecuteCompositionEvent( (data) =>
			{
				// The request carries one base id and one id per selected material, in selection
				// order.
				List<compositionApi.compositionParts> baseParts = new List<compositionApi.compositionParts>();
				List<compositionApi.compositionParts> sozaiParts = new List<compositionApi.compositionParts>();
				baseParts.Add(new compositionApi.compositionParts() { id = basePartsData.id });
				foreach(var d in selectedDatas)
				{
					sozaiParts.Add(new compositionApi.compositionParts() { id = d.id });
				}

				compositionApi.getCompositionResult(this, baseParts, sozaiParts, result => {
					if(result.result.error != null)
					{
						Debug.LogError("Error = " + result.result.error.displayMessage);
						return;
					}

					var body = result.result.body;
					// The result is packed with the base image and the material textures and
					// stored under CompositionProduction for the animation scene, which is loaded
					// next.
					var data2 = new CompositionData
					{
						basePartsData = basePartsData,
						basePartsSprite = baseSprite,
						basePartsTexture = baseTexture,
						sozaiPartsTextureList = selectedDatas.ConvertAll((d) => d.texture),
						executeCompositionResult = body
					};

					var loadParcels = new Parcels();

					loadParcels.add(Parcel.create<CompositionData>("compositionData", data2));
					Depot.instance().add("CompositionProduction", loadParcels);

					string toScene = "gousei_animatic_0";
					string currentScene = "CompositionTopScene";

					SceneUtils.Instance.LoadScene(toScene, SceneUtils.SceneEffectType.fade, currentScene, false, false, null);

				});
			});
		}
		else
		{
			MessageBox.ShowMessageBox(
							messageBoxPrefab, 
							transform, 
							"確認", 
							"所持DMが不足しています。", 
							string.Empty, 
							string.Empty, 
							"閉じる", 
							false, 
							false, 
							true, 
							null, 
							null, 
							null
							);
		}
	}

	//合成確認window（強化素材が選択されていない時）
	private void onCompositionButton(List<PartsItemData> selectedDatas, int needDm, Texture baseTexture, Sprite baseSprite)
	{
		//素材が1個でも選択されていたら確認注意文言を表示
		if(!confSelectedParts(selectedDatas, true, () => { confComposition(selectedDatas, needDm, baseTexture, baseSprite); }))
		{
			//合成確認Window
			confComposition(selectedDatas, needDm, baseTexture, baseSprite);
		}
	}

	private void onChangeButton()
	{
		// Returning to base selection clears the chosen base. setupView is called with its
		// defaults, so the material selection is not explicitly cleared.
		sceneState = SceneState.baseSelect;
		basePartsData = null;
		setupView();
	}

	private void onResetButton(PartsItemData data)
	{
		// Both message variants show the projected DM. When DM is short the result can be
		// negative, for example 1000 held and a cost of 1500 shows -500 in red. Only values above
		// kMaxDM are capped.
		bool isDmOk = (this.userDm >= data.enhanceResetCost);
		string dm = (this.userDm > kMaxDM) ? kMaxDM.ToString("#,0") : this.userDm.ToString("#,0");
		long afterDmNum = this.userDm - data.enhanceResetCost;
		string afterDmStr = (afterDmNum <= kMaxDM) ? afterDmNum.ToString("#,0") : kMaxDM.ToString("#,0");
		string message = "デコマネーが足りません。\n\n所持DM:" + dm + "\n↓\nリセット後DM:<color=red>" + afterDmStr + "</color>";
		string negativeButtonText = "閉じる";

		if(isDmOk)
		{
			message = data.name + "の\n強化回数をリセットしますか？\n所持DM:" + dm + "\n↓\nリセット後DM:" + afterDmStr + "\n\n※強化回数をリセットしても\n現状のパラメータは維持されます。";
			negativeButtonText = "キャンセル";
		}

		MessageBox.ShowMessageBox(
					messageBoxPrefab, 
					transform, 
					"強化回数リセット", 
					message, 
					"リセット", 
					string.Empty, 
					negativeButtonText, 
					isDmOk, 
					false, 
					true, 
					() =>
					{
						// The reset runs only from the box's reset button, and the isDmOk flag
						// passed to the box decides whether that button is available.
						compositionApi.resetCountComposition(this, data.id, result => {
							if(result.result.error != null)
							{
								Debug.LogError("Error = " + result.result.error.displayMessage);
								return;
							}

							if(result.result.body.status == true)
							{
								// The master entry is reset, and the passed item is deselected
								// separately. The DM cost is subtracted locally without
								// re-fetching.
								PartsItemData targetData = originPartsItemDatas.Find( d => d.id == data.id);
								if(targetData != null)
								{
									targetData.resetEnhanceCount();
								}
								data.setSelectIndex(-1);

								this.userDm -= data.enhanceResetCost;

								// The base view is rebuilt with the same katamari filter as
								// setupView, but through the overload without sort conditions.
								List<PartsItemData> filterdDatas = new List<PartsItemData>(originPartsItemDatas);
								filterdDatas.RemoveAll( (d) => d.subCategory == "katamari");
								baseSelect.setup(filterdDatas, this.userDm, partsHolder);
							
								MessageBox.ShowMessageBox(
									messageBoxPrefab, 
									transform, 
									string.Empty, 
									data.name + "の\n強化回数をリセットしました。",
									string.Empty, 
									string.Empty, 
									"閉じる", 
									false, 
									false, 
									true, 
									null, 
									null, 
									null
								);
							}
						});

					},
					null,
					null
				);
	}
    private void onNodeLongPressed(PartsItemData data)
    {
        // A long press on the current base part opens a one-button detail view, so it cannot be
        // enhanced again or sold from there.
        bool isSelectedNow = false;
        if(basePartsData != null)
        {
            isSelectedNow = (basePartsData.id == data.id);
        }
        if (data.subCategory == "girl")
        {
            GameObject windowObject = WindowInstantiater.create(summonGirlPartsDetailWindowPrefab);
            SummonGirlDetailWindow window = windowObject.GetComponent<SummonGirlDetailWindow>();
            GaragePartsItemData garagePartsItemData = new GaragePartsItemData(data);
            window.setup(garagePartsItemData);

            if(isSelectedNow)
            {
                window.setupOneButtonView();
            }
            else
            {
                window.setupThreeButtonView();
                window.setEnhanceEvent(onDetailEnhanceButton);
                window.setSellEvent(onDetailSellButton);
            }
        }
        else
        {
            GameObject windowObject = WindowInstantiater.create(partsDetailWindowPrefab);
            GaragePartsDetailWindow window = windowObject.GetComponent<GaragePartsDetailWindow>();
            if(isSelectedNow)
            {
                window.setupOneButtonView(new GaragePartsItemData(data));
            }
            else
            {
                // Other parts get enhance and sell actions, which route back into the
                // base-selection and sell flows of this scene.
                window.setupThreeButtonView(new GaragePartsItemData(data), true, true, false);
                window.setEnhanceEvent(onDetailEnhanceButton);
                window.setSellEvent(onDetailSellButton);
            }
        }
    }
    private void onDetailEnhanceButton(GaragePartsItemData data)
    {
        // Enhancing from the detail window goes through the same maxed-parameter checks as picking
        // a base in the list.
        PartsItemData pd = new PartsItemData(data);
        onDecideBaseParts(pd);
    }
    private void confSellparts(GaragePartsItemData data)
    {
        // Amounts are capped at kMaxDM for display only. The sale itself uses data.price
        // unchanged.
        string dm = (this.userDm > kMaxDM) ? kMaxDM.ToString("#,0") : this.userDm.ToString("#,0");
        long afterDmNum = this.userDm + data.price;
        string afterDmStr = (afterDmNum <= kMaxDM) ? afterDmNum.ToString("#,0") : kMaxDM.ToString("#,0");
        string message = string.Empty;
        message += data.price.ToString("#,0") + "DMで売却しますか？\n\n所持DM:\n" + dm + "\n↓\n" + afterDmStr;

        MessageBox.ShowMessageBox(
					messageBoxPrefab, 
					transform, 
					"売却確認", 
					message, 
					"はい", 
					string.Empty, 
					"いいえ",
					true, 
					false, 
					true, 
					() =>
					{
						// Only the single part from the detail window is sent for sale.
						var ids = new List<long>();
                        ids.Add((long)data.id);
                        partsListApi.execPartsSell(this, ids, (error, res) =>
                        {
                            if (error != null)
                            {
                                Debug.LogError("Error = " + error.message);
                                return;
                            }

                            if (res != null)
                            {
                                if (res.result.body.status)
                                {
                                    // On success the part is removed from the master list and the
                                    // DM gained is added locally, so the next setupView no longer
                                    // offers the part.
                                    this.userDm += data.price;
                                    originPartsItemDatas.RemoveAll((d) => d.id == data.id);
                                    setupView();
                                    MessageBox.ShowMessageBox(
                                        messageBoxPrefab,
                                        transform,
                                        "売却完了",
                                        "パーツを売却しました。",
                                        string.Empty,
                                        string.Empty,
                                        "閉じる",
                                        false,
                                        false,
                                        true,
                                        null,
                                        null,
                                        null
                                    );
                                }
                            }
                        });
					},
					null,
					null
				);
    }
    private void onDetailSellButton(GaragePartsItemData data)
    {
		var selected = new List<PartsItemData>();
		selected.Add(new PartsItemData(data));

		//SR以上または強化済みのパーツの場合、売却時に注意文言
		if(!confSelectedParts(selected, false, () => 
			{ 
				confSellparts(data);
			}))
		{
            confSellparts(data);
		}
   }
    void OnDestroy()
	{
		// Closes the composition confirmation window if it is still open when this scene object is
		// destroyed.
		if(confCompositionWindow != null)
		{
			Destroy(confCompositionWindow);
		}
	}

	/// <summary>
	/// Selects which of the two views setupView activates and fills.
	/// </summary>
	private enum SceneState
	{
		baseSelect,
		materialSelect,
	}
}
