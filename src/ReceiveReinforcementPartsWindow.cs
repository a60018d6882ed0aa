/*
 * Confirms receipt of a finished part. setup requests the part's details, fills in its stats and
 * decides whether the equip choice is offered. A gender mismatch, too low a level or an already
 * equipped part shows a caution and leaves isEquip false. The cancel and receive buttons store
 * their action in EffectAnimationEndEvent and then close, so receiveEvent fires with isEquip and
 * primaryId, and the window is destroyed, only after the close animation ends, through the
 * callback registered in initialize.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

public class ReceiveReinforcementPartsWindow : WindowBase
{

	[SerializeField] Text partsName;						// 装備パーツ名
	[SerializeField] Text equipLevelText;					// 装備可能レベルテキスト
	[SerializeField] Text atkText;							// ATKポイントテキスト
	[SerializeField] Text defText;							// DEFポイントテキスト
	[SerializeField] Text hissatuAtkText;					// 必殺ATKポイントテキスト
	[SerializeField] Text hissatuDefText;					// 必殺DEFポイントテキスト
	[SerializeField] Text reinforcementText;				// 現在の強化回数テキスト
	[SerializeField] game.common.UrlToImage partsIcon;		// 装備パーツアイコン
	[SerializeField] GameObject reinforcementBadge;			// 強化バッチ
	[SerializeField] Text reinforcementBadgeText;			// 強化バッチテキスト
	[SerializeField] GameObject selectEquipField;			// 着脱選択部分
	[SerializeField] GameObject equipButton;				// 選択する
	[SerializeField] GameObject selectedEquipButton;		// 選択済み
	[SerializeField] GameObject notEquipButton;				// 選択する
	[SerializeField] GameObject selectedNotEquipButton;		// 選択済み
	[SerializeField] GameObject cautionObject;				// 注意書き
	[SerializeField] Text cautionText;						// 注意書きテキスト

	/// <summary>
	/// False unless the part can be equipped; the equip buttons then toggle it.
	/// </summary>
	bool isEquip;				// 着脱のフラグ
	int primaryId;				// 装備パーツのプライマリID
	public delegate void onReceiveDelegate(bool isEquip, int primaryId);

    [SerializeField]
    private game.common.button.ButtonManager buttonManager;

    public event onReceiveDelegate receiveEvent;
    private delegate void EffectAnimationEndDelegate ();
	event EffectAnimationEndDelegate EffectAnimationEndEvent;

	/*
	 *	初期化
	 */
	protected override void initialize ()
	{
		// Runs whichever action is stored at the moment the close animation ends.
		this.setOnEndCloseAnimationEvent( () => {
			if(EffectAnimationEndEvent != null){
				EffectAnimationEndEvent();
			}
		});
	}

	public void setup(int primaryId, bool isMens)
	{
		avatarApi.confReceiveReinforcementAvatar (this, primaryId, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<avatarApi._confReceiveReinforcementPartsResponseBody> res) => {
			if(error != null) {
				Debug.LogError("Error = " + error.message);
			}
			else if (res != null)
			{
				// primaryId is stored and the buttons are enabled only on a successful response.
				this.primaryId = primaryId;
				avatarApi._confReceiveReinforcementPartsResponseBody resBody = res.result.body;
				// The first failing check wins, e.g. a wrong gender on an equipped part shows only
				// the gender message.
				if(isMens != resBody.isMens){
					setCaution("装備可能な性別が異なる為装備出来ません。");
				}else if(resBody.avatarData.enableEquipLevel > resBody.level){
					setCaution("装備可能LVに達していない為装備できません。");
				}else if(resBody.avatarData.isEquiped){
					setCaution("※現在装備中のパーツです");
				}else{
					// When every check passes, equipping is preselected.
					isEquip = true;
					selectEquipField.SetActive (true);
				}

				partsName.text = resBody.avatarData.name;
				partsIcon.setUrl (resBody.avatarData.avatarImageUrl);
				partsIcon.excute ();
				equipLevelText.text = "装備可能Lv" + resBody.avatarData.enableEquipLevel.ToString ();
				atkText.text = resBody.avatarData.atk.ToString ();
				defText.text = resBody.avatarData.def.ToString ();
				hissatuAtkText.text = resBody.avatarData.hissatsuAtk.ToString ();
				hissatuDefText.text = resBody.avatarData.hissatsuDef.ToString ();
				if (resBody.avatarData.enhance > 0) {
					reinforcementBadge.SetActive (true);
					reinforcementBadgeText.text = "+" + resBody.avatarData.enhance.ToString ();
				} else {
					reinforcementBadge.SetActive (false);
				}
				reinforcementText.text = resBody.avatarData.enhance.ToString ();

                // ボタンを有効化する
                this.buttonManager.enableInitializeConnectedDisableButtons();
            }
		});
	}

	/*
	 *	注意書きを表示/着脱無効
	 */
	private void setCaution(string message){
		// Hides the equip choice, so isEquip stays false.
		isEquip = false;
		selectEquipField.SetActive (false);
		cautionText.text = message;
		cautionObject.SetActive (true);
	}

	/*
	 *	着脱ボタンの状態を更新
	 */
	private void selectEquipStatus(){
		// Each button pair shows exactly one of its two states.
		equipButton.SetActive (!isEquip);
		selectedEquipButton.SetActive (isEquip);
		notEquipButton.SetActive (isEquip);
		selectedNotEquipButton.SetActive (!isEquip);
	}

	/*
	 *	装備するボタン
	 */
	public void OnEquipButton(){
		isEquip = true;
		selectEquipStatus ();
	}

	/*
	 *	装備しないボタン
	 */
	public void OnNotEquipButton(){
		isEquip = false;
		selectEquipStatus ();
	}

	/*
	 *	キャンセルを押したとき
	 */
	public void onClickCancelButton()
	{
		// Cancel only destroys the window and sends no event.
		EffectAnimationEndEvent = () => {
			Destroy (this.gameObject);
		};

        // ボタン連打チェック
        disableButtons();

        close ();
	}

    /*
	 *	受取ボタンを押したとき
	 */
    public void onClickReceiveButton()
	{
		// The owner receives the isEquip value that is current when the close animation ends.
		EffectAnimationEndEvent = () => {
			if(receiveEvent!=null){
				receiveEvent(isEquip, primaryId);
			}
			Destroy (this.gameObject);
		};

        // ボタン連打チェック
        disableButtons();

        close ();
	}

	/*
	 *	イベントの設定
	 */
	public void setEvent(onReceiveDelegate e){
		receiveEvent = e;
	}
}
