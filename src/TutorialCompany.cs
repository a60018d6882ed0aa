/*
 * Builds the tutorial company room by requesting the enemy truck and the company leader's avatar
 * from their managers, and shows the room once both are ready. ShowCompanyRoom raises two loading
 * flags, starts both requests, and yields each frame until the completion callbacks of
 * SetTruckPartsInfoList and SetAvatarPartsInfoList have cleared them. HideCompanyRoom fades to
 * black before deactivating the room.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialCompany : MonoBehaviour {
    // 会社部屋のオブジェクト
    [SerializeField]
    private GameObject scene;

    // 敵のトラック用のルートオブジェクト
    [SerializeField]
    private GameObject truckRoot;

    // 会社リーダーのアバター用ルートオブジェクト
    [SerializeField]
    private GameObject avatarRoot;

    /// <summary>
    /// Cleared by the truck callback. ShowCompanyRoom waits on it together with
    /// tutorialAvatarLoading.
    /// </summary>
    private bool tutorialTruckLoading = false;
    private bool tutorialAvatarLoading = false;

    // 敵のトラック情報のセット
    private void SetTruckPartsInfoList()
    {
        TruckManager.Instance.GetTruckObject(
            TruckManager.TruckType.EnemyTruck,
            FirstTutorialData.GetCompanyLeaderPartsInfo(),
            (truckObject) =>
            {
                truckObject.transform.localRotation = Quaternion.identity;   // 親オブジェクトに合わせるため初期化しておく
                // Passing false keeps the local transform values, so the identity rotation set
                // above becomes the rotation relative to truckRoot.
                truckObject.transform.SetParent(truckRoot.transform, false);
                truckObject.SetActive(true);

                this.tutorialTruckLoading = false;
            }
        );
    }

    // 会社リーダーのアバター情報のセット
    public void SetAvatarPartsInfoList()
    {
        AvatarManager.Instance.GetAvatarObject(
            AvatarManager.AvatarType.EnemyAvatar,
            FirstTutorialData.GetCompanyLeaderAvatarPartsInfoList(),
            (go) =>
            {
                // Local values are kept, so the avatar takes its placement from avatarRoot.
                go.transform.SetParent(avatarRoot.transform, false);
                go.SetActive(true);
                this.tutorialAvatarLoading = false;
            }
        );
    }

    // 会社画面表示
    public IEnumerator ShowCompanyRoom(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        // Both flags are raised before the requests start. If a manager runs its callback
        // synchronously, the flag is cleared at once and the wait below still ends.
        this.tutorialTruckLoading = true;
        this.tutorialAvatarLoading = true;

        // 会社画面に表示するトラックのセット
        this.SetTruckPartsInfoList();       // 敵トラックのセット

        // 会社画面に表示するアバターのセット
        this.SetAvatarPartsInfoList();      // 会社リーダーアバターのセット

        // トラックとアバターの読み込み完了待ち
        while (this.tutorialTruckLoading || this.tutorialAvatarLoading)
        {
            yield return null;
        }

        // 会社画面を表示
        this.scene.SetActive(true);
    }

    // 会社画面非表示
    public IEnumerator HideCompanyRoom(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        // フェードアウト待ち
        yield return scenarioModeScene.StartCoroutine(scenarioModeScene.scenarioMode.ExecFadeOutBlack(0.2f));

        // 会社画面を消す
        this.scene.SetActive(false);
    }
}
