/*
 * Drives the screen where a companion's secrets level is raised by spending items. Start reads an
 * optional preselected id from the Depot, fetches the companions and items from summonGirlApi, and
 * passes the items to the item view, which reports the selected item back through OnSelectedItem.
 * Holding the reinforce button chains addExp calls through OnEndAnim, the status panel's
 * end-of-animation callback, and counts the spent items locally. After release,
 * getReinforcementResult sends that count to the server and applies the returned level and exp.
 * The isPush, isAnim and isCommunication flags gate taps, companion switching and the chain
 * between these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using game.common;
using game.common.delivery;
using game.common.button;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.Events;

public class SummonGirlReinforcement : MonoBehaviour {

	// Field Method --------
	private void Start() {

		itemView.setSelectedItemEvent(OnSelectedItem);
        // -1 means no companion was preselected through the Depot; it later decides between one
        // fixed companion with hidden arrows and browsing from the first one.
        int primaryId = -1;
        Depot depot = ISingleton<Depot>.instance();
        Parcels result = depot.get("SummonGirl", true);
        if (result != null) {
            Parcel primaryIdParcel = result.get("primaryId");
            primaryId = primaryIdParcel.obtain<int>(0);
        }
        summonGirlApi.getSummonGirlReinforcementInfo(this, primaryId, delegate(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<summonGirlApi._getSummonGirlReinforcementInfoResponseBody> res) {


			if (error != null) {
				Debug.LogError("Error = " + error.message);
				return;
			} else if (res != null) {

				summonGirlApi._getSummonGirlReinforcementInfoResponseBody girlCaseInfo = res.result.body;
				
				// With no items, the reinforce button is removed from the scene rather than
				// disabled.
				if (girlCaseInfo.items.Count <= 0) {
					Destroy(reinforcementButton.gameObject);
				}

				
                // Sorts items by ascending itemId, so the item view's carousel, which lays them
                // out in list order, shows them in id order.
                girlCaseInfo.items.Sort((summonGirlApi.summonGirlReinforcementItemInfo a, summonGirlApi.summonGirlReinforcementItemInfo b)=>{
                    return a.itemId-b.itemId;
                });

                List<SummonGirlReinforcementItemData> itemList = new List<SummonGirlReinforcementItemData>();
				foreach (summonGirlApi.summonGirlReinforcementItemInfo item in girlCaseInfo.items) {
					itemList.Add(new SummonGirlReinforcementItemData(item.itemId, item.secretsExp, item.userNumber, item.imageUrl, item.imageUrl3D, item.name));
				}
				

				// Kept so that onLeftGirl and onRightGirl can step through the companions by
				// index.
				girls = new List<summonGirlApi._getSummonGirlReinforcementInfoResponseBody.Girl>(girlCaseInfo.girls);

				if (primaryId != -1) {
					// A preselected companion hides the arrows, so only that companion is shown.
					leftArrow.gameObject.SetActive(false);
					rightArrow.gameObject.SetActive(false);

					currentGirl = girls.Find (g => g.userPartsId == primaryId);
				} else {
					currentGirl = girls [0];
				}

				// The item view is set up only after the first companion's voices have loaded,
				// through the onGirlReady callback.
				onGirlChanged (currentGirl, delegate () {
					

					itemView.setup (itemList);
				});

            }

        });

        InterScenarioModeController.StartScenarioIfNotCompleted("FirstSummonGirl", null);
	}

	/// <summary>
	/// Resets the per-companion state and display for girl: level table, max level, level-up lines,
	/// portrait, exp bar and voices. The reinforce button is re-enabled only once the voice bundles
	/// finish loading, and onGirlReady runs after that. maxLevel is taken from the level of the
	/// table's last row.
	/// </summary>
	private void onGirlChanged(summonGirlApi._getSummonGirlReinforcementInfoResponseBody.Girl girl, Action onGirlReady) {

		level = girl.secretsLevel;

		levelTable = girl.secretsLevelTable;

		summonGirlImage.Clear ();
		summonGirlImage.Load (girl.partsId);

		levelUpSerifList.Clear ();

		List<string> paths = new List<string> ();

		// Each voice is loaded from a bundle path built from its name; a name v01 gives
		// Sounds/Voice/v01.unity3d.
		string path = "Sounds/Voice/" + girl.voiceDataName + ".unity3d";
		paths.Add (path);

		if (girl.levelUpSerifList != null && girl.levelUpSerifList.Count > 0) {
			foreach (var data in girl.levelUpSerifList) {
				path = "Sounds/Voice/" + data.voiceDataName + ".unity3d";
				paths.Add (path);
				levelUpSerifList.Add (new SummonGirlVoiceData (data.serif, data.voiceDataName));
			}
		}


		if (girl.secretsLevelTable != null) {
			maxLevel = girl.secretsLevelTable [girl.secretsLevelTable.Count - 1].level;
		}

		var nextExp = girl.nextFullSecretsExp;
		var exp = girl.secretsExp;

		// Turns total exp into exp within the current level by subtracting each level's threshold
		// while it still fits. With thresholds 100 and 200 and a total of 250, 250-100 leaves 150,
		// and 150-200 is negative, so 150 is shown.
		foreach (var table in levelTable) {

			if ((exp - table.nextFullExp) >= 0) {
				exp -= table.nextFullExp;
			} else {
				break;
			}

		}


		statusPanel.setup (new SummonGirlReinforcementStatusData (girl.userPartsId, girl.name, girl.areaName, girl.secretsName, girl.secretsDescription, exp, nextExp, girl.secretsLevel, maxLevel));

		// Registering these callbacks routes the panel's animation end and level-up events back to
		// this screen.
		statusPanel.setEndAnimEvent (OnEndAnim);
		statusPanel.setLevelUpEvent (OnLevelUp);

		// isLevelMax follows the shown companion's level, so it is recomputed on every switch.
		if (level >= maxLevel) {
			isLevelMax = true;
		} else {
			isLevelMax = false;
		}


		statusPanel.setupExpBar (exp, nextExp, level, maxLevel);

		// Started by name so that playSerif can stop it by name; it hides the line after serifTime
		// seconds.
		StartCoroutine("serifFadeOut", serifTime);

		soundManager.setSoundDataPathList (paths);

		StartCoroutine (soundManager.load (delegate() {

			serifText.text = girl.serif;
			serifField.SetActive (true);

			voiceData.playVoice (girl.voiceDataName);


			buttonManager.enableInitializeConnectedDisableButtons ();

			if (isLevelMax) {
				reinforcementButton.interactable = false;
			} else {
				reinforcementButton.interactable = true;
			}

			if (onGirlReady != null) {
				onGirlReady ();
			}
		}));

	}

	/// <summary>
	/// Stops the exp sound on every frame in which the button is not held.
	/// </summary>
	private void Update () {

		if (!isPush) {
			addExpSe.stop ();
		}

	}

	// Other Method --------
	public void onLeftGirl() {

		// Switching is blocked while a result request is pending, because its callback writes into
		// currentGirl.
		if (isCommunication) return;

		int index = girls.FindIndex (g => g.Equals(currentGirl));

		// At index 0 nothing happens; the list does not wrap around.
		if (index >= 1) {
			currentGirl = girls [index - 1];
			onGirlChanged (currentGirl, null);
		}

	}

	public void onRightGirl() {

		if (isCommunication) return;
		int index = girls.FindIndex (g => g.Equals(currentGirl));

		// Stops at the last companion; there is no wrap-around.
		if (index < (girls.Count - 1)) {
			currentGirl = girls [index + 1];
			onGirlChanged (currentGirl, null);
		}

	}

	IEnumerator serifFadeOut(int time) {

		yield return new WaitForSeconds (time);

		serifField.SetActive (false);

	}


	/// <summary>
	/// Spends one selected item. It adds to useItemCount for the later server request and starts
	/// the panel's exp animation, and isAnim holds back new taps while that runs. It does nothing
	/// without stock, at max level, or while a request is pending. When the last item is spent, the
	/// button is disabled and the hold ends as if released.
	/// </summary>
	public void addExp (int exp) {

		if (userItem > 0 && !isLevelMax && !isCommunication) {

			reinforcementButtonEffect.SetActive(true);

			--userItem;
			++useItemCount;

			statusPanel.addExp (exp);
			isAnim = true;
			// Item switching stays locked until getReinforcementResult unlocks it.
			itemView.setStatePanelChangebutton(false);

			itemView.useItem();

			if(userItem <= 0) {

				reinforcementButton.interactable = false;
				OnEndTap();
				addExpSe.stop();
			}
		}

	}

	/// <summary>
	/// Starts a hold by resetting the per-hold counter and spending the first item; further items
	/// follow from OnEndAnim for as long as isPush stays set.
	/// </summary>
	public void OnBiginTap() {
        if (reinforcementButton.interactable && !isAnim && !isCommunication) {
			isPush = true;
            useItemCount=0;
			addExp (itemExp);
			addExpSe.play ();
		}
	}

    public void OnExitButton() {
		stopAddExp();
	}

	public void OnEndTap() {
		stopAddExp ();
	}


	/// <summary>
	/// Ends a hold. The closing animation runs only if a hold was active, so further calls after
	/// release only hide the button effect.
	/// </summary>
	private void stopAddExp() {
		reinforcementButtonEffect.SetActive(false);

		if (isPush) {
			isPush = false;
			addExpSe.stop ();

			StartCoroutine(startFakeAnimation());
		}
	}

	/// <summary>
	/// Locks the button for 1.3 seconds while the panel plays its closing animation, then
	/// re-enables it only if items remain and max level was not reached.
	/// </summary>
	private IEnumerator startFakeAnimation() {
		statusPanel.startFakeAnimation();
		reinforcementButton.interactable = false;

		yield return new WaitForSeconds (1.3f);

		if (!isLevelMax && userItem > 0) {
			reinforcementButton.interactable = true;
		}



	}

	/// <summary>
	/// Called by the item view whenever the centered item changes; the button is usable only with
	/// stock left and below max level.
	/// </summary>
	private void OnSelectedItem(int itemId, int userCount, int itemExp) {
		this.itemId = itemId;
		this.userItem = userCount;
		this.itemExp = itemExp;

		if (!isLevelMax && userItem > 0) {
			reinforcementButton.interactable = true;
		} else {
			reinforcementButton.interactable = false;
		}
	}



	public void OnChangeButton () {
		Parcels parcels = new Parcels();
		parcels.add(Parcel.create("mainCategory", "summonGirl"));
		ISingleton<Depot>.instance().add("Garage",parcels);
	}



    /// <summary>
    /// Pairs one level-up line of text with the name of its voice data.
    /// </summary>
    public class SummonGirlVoiceData {
        public SummonGirlVoiceData(string serif, string dataName) {
            this.serif = serif;
            this.voiceDataName = dataName;
        }
        public string serif { get; private set; }
        public string voiceDataName { get; private set; }
    }

	/// <summary>
	/// Level-up callback from the status panel. It plays the effects and a random line, or a fixed
	/// line when the companion has none, then shows the new level's reinforcement texts and sets
	/// the next threshold. On reaching maxLevel it ends the hold and calls OnEndAnim itself, so the
	/// result is sent to the server.
	/// </summary>
	private void OnLevelUp(int level) {

		onLevelUpEvent.Invoke ();

		if (levelUp3DEffect != null) {
			// Deactivating before activating restarts the effect even if it is still active from
			// an earlier level-up.
			levelUp3DEffect.SetActive (false);
			levelUp3DEffect.SetActive (true);
		}
		levelUpSummonGirlImage.sprite = normalSummonGirlImage.sprite;

		girlAnimation.setTrigger ("onLevelUp");

		levelUpEffect.play ();

		this.level = level;


		if (levelUpSerifList.Count > 0) {

			playSerif ();

		} else {

			serifText.text = "レベルが上がったよ！";

		}

		// A level with no row in the table keeps the previous threshold and shows no skill text.
		var table = levelTable.Find (t => t.level == this.level);
		if (table != null) {

			List<string> skillUpText = new List<string> ();
			foreach (string text in table.reinforcementTextList) {
				skillUpText.Add (text);
			}


			if (skillUpText.Count > 0) {
				skillUpEffectGenerator.OnGenerate (skillUpText);
			}

			statusPanel.setNextExp (table.nextFullExp);

		}

		if (this.level >= maxLevel) {

			reinforcementButtonEffect.SetActive(false);

			isLevelMax = true;
			reinforcementButton.interactable = false;
			isPush = false;
			addExpSe.stop ();

			Debug.Log ("Level Max");

			OnEndAnim ();

		}

	}

	private void playSerif () {
		// Random.Range with int bounds excludes the upper bound, so any index from 0 to Count-1
		// can be picked.
		var serifData = levelUpSerifList [UnityEngine.Random.Range (0, levelUpSerifList.Count)];
		voiceData.stop ();
		voiceData.playVoice (serifData.voiceDataName);
		serifText.text = serifData.serif;

		// Toggling the field off and on restarts it, and the fade timer is restarted so the new
		// line stays up for the full serifTime.
		serifField.SetActive (false);
		serifField.SetActive (true);

		StopCoroutine ("serifFadeOut");
		StartCoroutine ("serifFadeOut", serifTime);

	}

	/// <summary>
	/// Runs after each exp animation. While the button is held it spends the next item and
	/// continues the chain; otherwise it locks input with isCommunication and sends the accumulated
	/// count.
	/// </summary>
	private void OnEndAnim() {
		
		isAnim = false;

		if(isPush) {

			addExp (itemExp);

		} else {
			isCommunication = true;
			if (levelUpSerifList.Count > 0) {
				playSerif ();
			}
			getReinforcementResult ();


		}

	}

	/// <summary>
	/// Re-enables item switching, then sends useItemCount for the current companion. A count of
	/// zero needs no request and only releases the lock.
	/// </summary>
	private void getReinforcementResult() {
		itemView.setStatePanelChangebutton(true);
        if(useItemCount <= 0) {
            isCommunication = false;
			return;
        }
        summonGirlApi.getSummonGirlReinforcementResult(this, currentGirl.userPartsId, itemId, useItemCount, delegate (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<summonGirlApi._getSummonGirlReinforcementResultResponseBody> res) {


			if (error != null) {
				Debug.LogError("Error = " + error.message);
				isCommunication = false;
				return;
			} else if (res != null) {

				summonGirlApi._getSummonGirlReinforcementResultResponseBody girl = res.result.body;

				// The server's level replaces the level that was animated locally.
				level = girl.level;
				statusPanel.setLevelImage(level);
				if (level >= maxLevel) {
					isLevelMax = true;
					reinforcementButton.interactable = false;
				} else {
					isLevelMax = false;
				}

				var levelInfo = levelTable.Find (t => t.level == level);

				if (levelInfo != null) {
					statusPanel.setNextExp (levelInfo.nextFullExp);

					// Same threshold subtraction as in onGirlChanged, turning the server's total
					// exp into exp within the level.
					var exp = girl.exp;

					foreach (var table in levelTable) {

						if ((exp - table.nextFullExp) >= 0) {
							exp -= table.nextFullExp;
						} else {
							break;
						}

					}

					// Writes the result back into the cached companion, so switching away and back
					// shows the updated values.
					currentGirl.secretsExp = girl.exp;
					currentGirl.secretsLevel = level;
					currentGirl.nextFullSecretsExp = levelInfo.nextFullExp;

					statusPanel.setupExpBar (exp, levelInfo.nextFullExp, level, maxLevel);
				}

				isCommunication = false;
                useItemCount = 0;
			}

		});
	}

	/// <summary>
	/// Stops the exp sound when the screen is destroyed.
	/// </summary>
	private void OnDestroy () {
		addExpSe.stop ();
	}
	// Field --------

	private summonGirlApi._getSummonGirlReinforcementInfoResponseBody.Girl currentGirl;
	private List<summonGirlApi._getSummonGirlReinforcementInfoResponseBody.Girl> girls;

	/// <summary>
	/// True while the reinforce button is held; read by Update, OnEndAnim and stopAddExp.
	/// </summary>
	[SerializeField]
	private bool isPush;
	/// <summary>
	/// True from each addExp until OnEndAnim runs.
	/// </summary>
	[SerializeField]
	private bool isAnim;

	[SerializeField]
	private SummonGirlReinforcementStatusPanel statusPanel;

	[SerializeField]
	private GameObject serifField;

	[SerializeField]
	private Button reinforcementButton;

	[SerializeField]
	private Text serifText;

	/// <summary>
	/// Number of seconds a line stays visible before serifFadeOut hides it.
	/// </summary>
	[SerializeField]
	private int serifTime = 4;
	[SerializeField]
	private SummonGirlReinforcementItemView itemView;

	private int index;
    /// <summary>
    /// Items spent since the current hold began; sent in one request after release and reset to 0
    /// on success.
    /// </summary>
    private int useItemCount;
	// セレクトしたアイテムのID
	private int itemId;

	// セレクトしたアイテムのExp
	private int itemExp;

	// セレクトしたアイテムのユーザーの所有のアイテム数
	[SerializeField]
	private int userItem;

	// 今の娘のレベル
	[SerializeField]
	private int level;

	// 娘のMaxレベル
	[SerializeField]
	private int maxLevel;

	/// <summary>
	/// Whether the shown companion is at maxLevel; it stops spending and keeps the button disabled.
	/// </summary>
	private bool isLevelMax;

	/// <summary>
	/// Rows of the shown companion's level table; each nextFullExp is subtracted in turn to get exp
	/// within a level, and also becomes the next threshold.
	/// </summary>
	private List<summonGirlApi.summonGirlLevelUpInfo> levelTable= new List<summonGirlApi.summonGirlLevelUpInfo>();

	[SerializeField]
	private TextGenerator skillUpEffectGenerator;

	private List<SummonGirlVoiceData> levelUpSerifList = new List<SummonGirlVoiceData>();

	[SerializeField]
	private EffectAnimation girlAnimation;

	[SerializeField]
	private EffectAnimation levelUpEffect;

	[SerializeField]
	private GameObject reinforcementButtonEffect;

	[SerializeField]
	private SummonGirlImage summonGirlImage;

	[SerializeField]
	private Image normalSummonGirlImage;

	[SerializeField]
	private Image levelUpSummonGirlImage;

	[SerializeField]
	private GameObject levelUp3DEffect;

	[SerializeField]
	private SEData addExpSe;

	/// <summary>
	/// Set while a result is being fetched; blocks taps, addExp and companion switching.
	/// </summary>
	private bool isCommunication;

	[SerializeField]
	private ButtonManager buttonManager;

	[SerializeField]
	private UnityEvent onLevelUpEvent;

	[SerializeField]
	private DecopriSoundManager soundManager;

	[SerializeField]
	private VoiceData voiceData;

	[SerializeField]
	private Image leftArrow;
	[SerializeField]
	private Image rightArrow;
}
