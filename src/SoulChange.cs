/*
 * Drives the soul change screen: it loads the player's soul trees, shows the equipped soul and the
 * tree, and lets the player pick a soul, inspect its skills and equip it. Start wires every panel
 * callback to this object and then runs initScene. settingSoul holds the equipped soul and
 * selectedSoul the one picked in the tree; both point into soulDatas, so flags set on them appear
 * when the tree is refreshed. Equipping first asks the server whether a battle is under way and
 * only then sends the change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using game.common;
using game.common.window;


public class SoulChange : MonoBehaviour {

	[SerializeField]
	GameObject selectedSoulWindow;
	[SerializeField]
	SelectedSoulPanel selectedSoulPanel;
	[SerializeField]
	SettingSoulPanel  settingSoulPanel;
	[SerializeField]
	SoulTreePanel soulTreePanel;
	[SerializeField]
	GameObject canvas;
	[SerializeField]
	GameObject skillDetailWindowPrefab;
	[SerializeField]
	GameObject messageBoxPrefab;

	List<SoulTreeData> soulDatas;
	SoulData settingSoul;
	SoulData selectedSoul;
	/// <summary>
	/// Once set by the back button, this flag is never cleared. After that, closes handled by
	/// onCloseButtonPressed and the close button of the battle-time error dialog also leave the
	/// scene.
	/// </summary>
	Boolean isOnBackButton = false;

	

	// Use this for initialization
	void Start () {
	
		selectedSoulPanel.setOnLearningPossibleSkillPressEvent(onLearningPossibleSkillPressed);
		selectedSoulPanel.setOnChangeSoulButtonPressEvent(changeSoul);
		selectedSoulPanel.setOnCloseButtonPressEvent(onCloseButtonPressed);
		settingSoulPanel.setOnLearningPossibleSkillPressEvent(onLearningPossibleSkillPressed);
		soulTreePanel.setOnSoulNodePressEvent(onSoulTreeNodePressed);

		StartCoroutine(initScene());
	}

	IEnumerator initScene()
    {
        yield return StartCoroutine(
            soulApi.getSoulListCoroutine(
                this, (error, res) =>
                {
                    if (error != null)
                    {
                        Debug.LogError("error = " + error.message);
                    }
                    else if (res != null)
                    {
						soulApi._getSoulListResponseBody data = res.result.body;
                        
						soulDatas = data.soulList.ConvertAll<SoulTreeData>(d => {
							return new SoulTreeData(d);
						});

						// The tree is drawn with full image loading and isFirst true, so the
						// cursors start on the equipped soul.
						soulTreePanel.setup(soulDatas, false, true);

						// 公開・非公開を振り分ける
						foreach (SoulTreeData soulTreeData in soulDatas)
						{
							// 下位ソウルが公開されているかどうかの判定
							// 中位ソウルに一人でも公開されているユーザがいる場合、下位ソウルを公開
							foreach (SoulData soulData in soulTreeData.highRankSoulList)
							{
								if (soulData.isPublic)
								{
									soulTreeData.lowRankSoul.isNextSoulPublic = true;
									break;
								}
							}

							// 中位ソウルが公開されているかどうかの判定
							// 上位ソウルを公開している or 上位ソウルを所持していないユーザは、
							// 中位ソウルどちらかが公開されている場合、それらのソウルを公開
							foreach (SoulData topRankSoulData in soulTreeData.topRankSoulList)
							{
								// ほかのユーザが上位ソウルを公開している場合、次のソウルを公開
								if (topRankSoulData.isPublic)
								{
									foreach (SoulData highRankSoulData in soulTreeData.highRankSoulList)
									{
										highRankSoulData.isNextSoulPublic = true;
									}
								}

								// このユーザの上位ソウルを非公開にする
								// 上位ソウルを公開しても非公開にしても仕様は変わらないので適当に非公開にしておく
								topRankSoulData.isNextSoulPublic = false;
							}
						}

						// 選択中のソウルを取得する
						foreach (SoulTreeData soulTreeData in soulDatas)
						{
							// 下位ソウルに選択中のソウルが存在するか
							if (soulTreeData.lowRankSoul.selectedFlag)
							{
								settingSoul = soulTreeData.lowRankSoul;
							}

							// 中位ソウルに選択中のソウルが存在するか
							foreach (SoulData soulData in soulTreeData.highRankSoulList)
							{
								if (soulData.selectedFlag)
								{
									settingSoul = soulData;
								}
							}
							// 上位ソウルに選択中のソウルが存在するか
							foreach (SoulData soulData in soulTreeData.topRankSoulList)
							{
								if (soulData.selectedFlag)
								{
									settingSoul = soulData;
								}
							}

							if (settingSoul != null)
							{
								settingSoulPanel.setup(settingSoul);
								break;
							}
						}
                    }
                })
            );
    }
	


	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Both panels use this handler; the new window is set up right after creation with the exp
	/// values the panel supplied.
	/// </summary>
	void onLearningPossibleSkillPressed(SkillData data, int soulExp, int pvpExp)
	{
		// UIを出す
		GameObject window = WindowInstantiater.create(skillDetailWindowPrefab);
		
		SkillDetailWindow skillDetailWindow = window.GetComponent<SkillDetailWindow>();
		skillDetailWindow.setup(data,soulExp,pvpExp);
	}

	void onSoulTreeNodePressed(SoulData data)
	{
		// Pressing the picked soul again deselects it, and pressing another soul moves isSelect to
		// that soul.
		if (selectedSoul == null)
		{
			selectedSoul = data;
			selectedSoul.isSelect = true;
		}
		else if (selectedSoul.id == data.id) 
		{
			selectedSoul.isSelect = false;
			selectedSoul = null;
		}
		else
		{
			selectedSoul.isSelect = false;
			selectedSoul = data;
			selectedSoul.isSelect = true;
		}
		// Only cursors and equipped icons are refreshed; images are not reloaded.
		soulTreePanel.setup(soulDatas, true, false);

		if (selectedSoul == null)
		{
			// MEMO:すぐにLearningPossibleSkillDataを参照しているが、Closeアニメーションが検知されるとだめ
			SelectedSoulPanel script = selectedSoulWindow.GetComponent<SelectedSoulPanel>();
			script.onCloseButtonPressed();
		}
		else
		{
			selectedSoulWindow.SetActive(true);
		
			// MEMO:ウィンドウを開いた時にボタンを不可状態からOpenしたら可能状態に戻すための処理たち
			SelectedSoulPanel script = selectedSoulWindow.GetComponent<SelectedSoulPanel>();
			script.open();

			selectedSoulPanel.setup(selectedSoul);
		}
	}
	
	public void onBackButtonPressed()
	{
		isOnBackButton = true;

		// The save prompt appears only when a soul is picked and its soulFrag is true. Discard
		// leaves the scene. Save runs changeSoul; on success it closes the panel, and
		// onCloseButtonPressed then leaves the scene because isOnBackButton is set.
		if (selectedSoul != null && selectedSoul.soulFrag)
		{
			GameObject dialog = MessageBox.ShowMessageBox(messageBoxPrefab, canvas.transform, "確認", "ソウルが変更されています。\n変更内容を保存しますか？", "破棄", "保存", string.Empty, true, true, false, () => {
				SceneUtils sceneUtils = GameObject.FindWithTag("SceneUtils").GetComponent<SceneUtils>();
				sceneUtils.BackScene(SceneUtils.SceneEffectType.fade);
			}, () => {
				changeSoul ();
			}, null);

			MessageBox messageBox = dialog.GetComponent<MessageBox>();
			// ボタン項目の色を変更
			messageBox.SetPositive1ButtonSpriteType(MessageBox.ButtonSpriteType.Red);
			messageBox.SetPositive2ButtonSpriteType(MessageBox.ButtonSpriteType.Green);
		}
		else
		{
			SceneUtils sceneUtils = GameObject.FindWithTag("SceneUtils").GetComponent<SceneUtils>();
			sceneUtils.BackScene(SceneUtils.SceneEffectType.fade);
		}
	}

	/// <summary>
	/// Runs as the selected-soul panel's close callback, after its close animation ends. It clears
	/// the pick and refreshes the tree cursors.
	/// </summary>
	void onCloseButtonPressed()
	{
		// MEMO:選択されているソウルウィンドウを閉じる時のみ処理する
		// ソウルウィンドウを開いていない時のBackボタンの処理では、値の変更や閉じる処理の必要がないので処理しない
		// 一番最初にBackボタンを押してソウルチェンジウィンドウが表示されていない状態の時に、null参照エラーが発生してしまう
		if (selectedSoul != null)
		{
			// viewの逆編集
			selectedSoul.isSelect = false;
			selectedSoul = null;
		}

		soulTreePanel.setup(soulDatas, true, false);
		
		if (selectedSoul == null)
		{
			SelectedSoulPanel script = selectedSoulWindow.GetComponent<SelectedSoulPanel>();
			script.onCloseButtonPressed();
		}

		// Backボタンを押した時は、前のシーンに戻る
		if (isOnBackButton) {
			SceneUtils sceneUtils = GameObject.FindWithTag("SceneUtils").GetComponent<SceneUtils>();
			sceneUtils.BackScene(SceneUtils.SceneEffectType.fade);
		}
	}

	/// <summary>
	/// selectedSoul must be non-null when the battle-state reply arrives, because its id is read at
	/// that point; both callers reach here only with a soul picked. Server errors are only logged
	/// and leave all state unchanged.
	/// </summary>
	void changeSoul()
	{
		// ここでconfBattleStateAPIをする
		soulApi.confBattleState(this, (confBattleStateError, confBattleStateRes) =>
		{
			if (confBattleStateError != null)
			{
				Debug.LogError("error = " + confBattleStateError.message);
			}
			else if (confBattleStateRes != null)
			{
				// While isBattleOrPvp is true, the change is refused and an error dialog is shown
				// instead.
				if (!confBattleStateRes.result.body.isBattleOrPvp)
				{
					soulApi.changeSoul(this,
						selectedSoul.id,
						(changeSoulError, changeSoulRes) =>
				{
					if (changeSoulError != null)
					{
						Debug.LogError("error = " + changeSoulError.message);
					}
					else if (changeSoulRes != null)
					{
						// When status is false, nothing changes on screen and the pick remains.
						if (changeSoulRes.result.body.status)
						{
							// ソウルを入れ替える
							if (settingSoul != null)
							{
								settingSoul.selectedFlag = false;
							}
							settingSoul = selectedSoul;
							settingSoul.selectedFlag = true;

							// 画面更新
							// 装着ソウルの状態を更新してから
							selectedSoul.isSelect = false;
							selectedSoul = null;
							settingSoulPanel.setup(settingSoul);

							// SoulTreePanelを更新する前じゃないと、新しく装着したときの反転されるオブジェクトの場所が変わるバグが発生する
							SelectedSoulPanel script = selectedSoulWindow.GetComponent<SelectedSoulPanel>();
							script.onCloseButtonPressed();

							soulTreePanel.setup(soulDatas, true, false);
						}
					}
				});
				}
				else
				{
					MessageBox.ShowMessageBox(messageBoxPrefab, canvas.transform, "エラー", "現在は変更内容を保存できません。\n\n<color=#ff0000>※バトル2時間前からバトル終了までは、\nソウルの変更はできません。\n※タイマンバトル中はソウルの変更はできません。</color>", "閉じる", string.Empty, string.Empty, true, false, false, () => {
						if (isOnBackButton) {
							SceneUtils sceneUtils = GameObject.FindWithTag("SceneUtils").GetComponent<SceneUtils>();
							sceneUtils.BackScene(SceneUtils.SceneEffectType.fade);
						}
					}, 
					null,
					null);
				}
			}
		}
		);
	}
}
