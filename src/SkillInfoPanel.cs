/*
 * Fills the detail card for one skill. setup writes the description, learn-point requirements,
 * parts note, cost and limit, greys the plate when the skill is not learned, and names the cost
 * after the battle category. It then either switches to the no-skill layout or loads the name and
 * soul images and the plate sprite. The empty-name branch overwrites values written earlier, so it
 * has to stay last.
 */
using System.Collections.Generic;
using game.common;
using UnityEngine;
using UnityEngine.UI;

public class SkillInfoPanel : MonoBehaviour {
    [SerializeField] UrlToImage skillNameImage = null;
    [SerializeField] UrlToImage soulImage = null;
    [SerializeField] Text skillDescriptionText = null;  // スキル説明文のテキスト
    [SerializeField] Text costNameText = null;
    [SerializeField] Text costNumberText = null;  // スキル使用コスト
    [SerializeField] Text limitNumberText = null; // スキルの使用制限回数
    [SerializeField] Text needSoulPointText = null;   // 習得に必要なソウルポイント
    [SerializeField] Text needTaimanPointText = null; // 習得に必要なタイマンポイント
    [SerializeField] GameObject soulExpClearTextObj = null;
    [SerializeField] GameObject pvpExpClearTextObj = null;
    [SerializeField] GameObject learnConditionsPanel = null; // 習得条件を覆い隠すために使用するパネル
    [SerializeField] GameObject noneSkillSelectedPanel = null; // スキル未装着の時に表示するパネル
    [SerializeField] List<Sprite> panelImages = null; // スキルセルに使用する画像
    [SerializeField] Image panelImage = null; // スキルセルに使用する画像
    [SerializeField] GameObject skillPanelObj = null;   // スキル解禁済みプレート
    [SerializeField] GameObject noneSelectPanelObj = null;  // スキル未解禁プレート
    [SerializeField] Text partsSkillNumText = null; // パーツスキルの必要数

    /*
    　引数data＝スキルデータ
    　引数isSoulClear＝ソウル：クリアしたのかどうか
    　引数isPvpClear＝タイマン：クリアしたのかどうか
    　skillCategory＝何をかを設定するか

    */
    public void setup(SkillData data, bool isSoulClear, bool isPvpClear, SkillSettingWindow.SkillCategory skillCategory){
        skillDescriptionText.text = data.description;
        // Zero or negative requirements show "-": masterExpTaiman 0 gives "-", and 150 gives
        // "150".
        needTaimanPointText.text = data.masterExpTaiman <= 0 ? "-" : data.masterExpTaiman.ToString();
        needSoulPointText.text = data.masterExpSoul <= 0 ? "-" : data.masterExpSoul.ToString();
        partsSkillNumText.text = string.IsNullOrEmpty(data.partsSkillNotice) ? "-" : data.partsSkillNotice;
        soulExpClearTextObj.SetActive(isSoulClear);
        pvpExpClearTextObj.SetActive(isPvpClear);

        // スキルがロックされているか
        // ロックされていたら薄く表示に設定
        if(!data.isLearn){
            // This also applies to empty slots. The placeholder from SkillListView has isLearn
            // true, so it stays white.
            panelImage.color = Color.gray;
        }else{
            panelImage.color = Color.white;
        }

        // データの更新
        // 設定の種類によってコストの名前が変わる
        switch (skillCategory){
            case SkillSettingWindow.SkillCategory.companyBattle:
                costNameText.text = "消費根性P";
                break;
            case SkillSettingWindow.SkillCategory.pvpBattle:
                costNameText.text = "消費タイマンP";
                break;
            case SkillSettingWindow.SkillCategory.dragonBattle:
                costNameText.text = "消費ド根性P";
                break;
        }
        costNumberText.text = data.needGutsPoint.ToString();

        limitNumberText.text = data.isLimit ? data.limitNumber.ToString() : "∞";

        // Replaces the description, cost and limit set above with a fixed message and dashes, and
        // hides the learn-conditions panel.
        if (data.name == string.Empty) {// スキルが空ならスキル未装着のパネルに変更
            skillDescriptionText.text = "スキルが設定されていません";
            costNumberText.text = "-";
            limitNumberText.text = "-";
            noneSkillSelectedPanel.SetActive(true);
            learnConditionsPanel.SetActive(false);
            skillPanelObj.SetActive(false);
            noneSelectPanelObj.SetActive(true);
        }else{
            skillPanelObj.SetActive(true);
            noneSelectPanelObj.SetActive(false);
            noneSkillSelectedPanel.SetActive(false);
            learnConditionsPanel.SetActive(true);

            // Both images are requested only for a real skill. The empty slot keeps whatever they
            // showed before.
            skillNameImage.setUrl(data.nameImageUrl);
            skillNameImage.excute();
            soulImage.setUrl(data.soulImageUrl);
            soulImage.excute();

            // Same range rule as the equipped panel: an index outside panelImages logs an error
            // and keeps the current sprite. The placeholder's -1 never reaches here because its
            // name is empty.
            if (data.skillPanelImageType >= 0 && panelImages.Count > data.skillPanelImageType){
                if (panelImages[data.skillPanelImageType] != null)
                    panelImage.sprite = panelImages[data.skillPanelImageType];
            }else{
                Debug.LogError("Error = 範囲外の数値です！");
            }
        }
    }
}
