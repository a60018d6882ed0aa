/*
 * Drives the tutorial gacha screen in three scenario steps. ShowGacha clones a banner template for
 * each entry from FirstTutorialData and shows the screen with the draw button disabled.
 * ShowGachaGuidance shows the guidance object, enables the button and waits until OnExecuteGacha
 * clears the flag. HideGacha fades out and hides the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using game.common;

/// <summary>
/// Tutorialガチャ画面を定義
/// </summary>
public class TutorialGacha : MonoBehaviour
{
    // チュートリアル用ガチャ画面
    [SerializeField]
    private GameObject gachaScene;

    // ガチャ画像表示用テンプレート
    [SerializeField]
    private GameObject gachaBannerBase;

    // 誘導用オブジェクト
    [SerializeField]
    private GameObject gachaGuidance;

    // ガチャを引くボタン
    [SerializeField]
    private Button executeGachaButton;

    private bool waitForGachaButton;

    public IEnumerator ShowGacha(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        // Tutorialガチャ画像作成
        List<mypageApi.bannerInfo> gachaBannerInfo = FirstTutorialData.GetGachaBannerInfo();
        // With a null list the screen is shown without banners.
        if (gachaBannerInfo != null)
        {
            foreach (mypageApi.bannerInfo bannerInfo in gachaBannerInfo)
            {
                // Each clone is placed beside the template under the same parent and activated.
                // The template itself is left unchanged.
                GameObject gachaBanner = Object.Instantiate(gachaBannerBase) as GameObject;
                gachaBanner.transform.SetParent(gachaBannerBase.transform.parent, false);
                gachaBanner.SetActive(true);

                // The template must carry a UrlToImage component, which loads the banner's back
                // image from its URL.
                UrlToImage urlToImage = gachaBanner.GetComponent<UrlToImage>();
                urlToImage.setUrl(bannerInfo.imageUrlBack);
                urlToImage.excute();
            }
        }

        // Tutorialガチャ表示
        this.executeGachaButton.enabled = false;
        this.gachaScene.SetActive(true);

        yield return null;
    }

    // Tutorialガチャ非表示
    public IEnumerator HideGacha(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        yield return scenarioModeScene.StartCoroutine(scenarioModeScene.scenarioMode.ExecFadeOutBlack(0.2f));

        this.gachaScene.SetActive(false);
    }

    // Tutorialガチャ誘導開始
    public IEnumerator ShowGachaGuidance(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        this.gachaGuidance.SetActive(true);
        this.executeGachaButton.enabled = true;

        // ガチャを引くボタンを待つ
        this.waitForGachaButton = true;
        while (this.waitForGachaButton)
        {
            yield return null;
        }
    }

    // ガチャを引くボタン押下通知
    public void OnExecuteGacha()
    {
        this.waitForGachaButton = false;
    }
}
