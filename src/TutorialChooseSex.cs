/*
 * Loads the male and female tutorial avatars one after the other at Start, then lets the
 * scenario's ChooseSex coroutine open the gender selection once both are in place. The male load
 * callback starts the female load, and the female callback sets avatarLoaded, which ChooseSex
 * polls. The male or female button opens a confirm box; confirming stores the choice in
 * FirstTutorialData and clears waitForChooseSex, which lets ChooseSex finish and hide this object.
 */
using game.common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialChooseSex : MonoBehaviour {
    [SerializeField]
    private Canvas uiCanvas;
    [SerializeField]
    private GameObject loadingPanel;
    [SerializeField]
    private GameObject messageBoxPrefab;
    [SerializeField]
    private GameObject canvas;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private EffectAnimation effectAnimation;
    [SerializeField]
    private Image maleImage;
    [SerializeField]
    private Image femaleImage;

    /// <summary>
    /// Set true by ChooseSex and cleared only by the confirm callback, so backing out keeps
    /// ChooseSex waiting.
    /// </summary>
    private bool waitForChooseSex = false;

    [SerializeField]
    private GameObject avatar3dSpace;
    [SerializeField]
    private Camera avatar3dCamera;
    [SerializeField]
    private GameObject avatarPhotographerPrefab;

    public GameObject maleAvatarRoot;
    public GameObject femaleAvatarRoot;

    private GameObject maleAvatarRef;
    private GameObject femaleAvatarRef;

    private Transform parentTransform;

    /// <summary>
    /// Becomes true only in the female load callback, which runs only after the male avatar has
    /// loaded.
    /// </summary>
    private bool avatarLoaded = false;

    private void Start()
    {
        InitMaleAvatar();
    }

    private void InitMaleAvatar()
    {
        AvatarPartsInfoList avatarPartsInfoList = FirstTutorialData.GetMaleAvatarPartsInfoList();

        AvatarManager.Instance.GetAvatarObject(AvatarManager.AvatarType.TutorialMaleAvatar, avatarPartsInfoList, (avatar) =>
        {
            this.maleAvatarRef = avatar;

            avatar.SetActive(true);
            avatar.transform.localPosition = Vector3.zero;
            avatar.transform.localRotation = Quaternion.identity;
            // With worldPositionStays false, the zeroed local position and rotation carry over, so
            // the avatar sits at its root's origin.
            avatar.transform.SetParent(this.maleAvatarRoot.transform, false);

            Animator animator = avatar.GetComponent<Animator>();
            animator.Play("prop");

            InitFemaleAvatar();
        });
    }

    private void InitFemaleAvatar()
    {
        AvatarPartsInfoList avatarPartsInfoList = FirstTutorialData.GetFemaleAvatarPartsInfoList();

        AvatarManager.Instance.GetAvatarObject(AvatarManager.AvatarType.TutorialFemaleAvatar, avatarPartsInfoList, (avatar) =>
        {
            this.femaleAvatarRef = avatar;

            avatar.SetActive(true);
            avatar.transform.localPosition = Vector3.zero;
            avatar.transform.localRotation = Quaternion.identity;
            avatar.transform.SetParent(this.femaleAvatarRoot.transform, false);

            Animator animator = avatar.GetComponent<Animator>();
            animator.Play("prop");

            this.avatarLoaded = true;
        });
    }

    private IEnumerator TakeAvatarPhoto(GameObject avatarObject)
    {
        yield return StartCoroutine(this.TakeAvatarPhoto(avatarObject, (bytes) => 
        {
            // 送信待ちのスクリーンショットとして残しておく
            ImageCacheManager.SaveUnsentScreenshot("tutorial_avatar.png", bytes);
        }));
    }

    /// <summary>
    /// Instantiates a photographer, gives it the avatar, waits for the photo bytes to reach the
    /// callback, then puts the avatar back under its former parent and destroys the photographer.
    /// </summary>
    private IEnumerator TakeAvatarPhoto(GameObject avatarObject, System.Action<byte[]> callback)
    {
        // アバターの親オブジェクトを保持
        var parent = avatarObject.transform.parent;

        GameObject avatarPhotographerObject = Instantiate(this.avatarPhotographerPrefab);
        AvatarPhotographer avatarPhotographer = avatarPhotographerObject.GetComponent<AvatarPhotographer>();
        
        // 撮影者とアバターを対峙させる
        avatarPhotographer.AttachTruck(avatarObject);

        // スクリーンショットを撮る
        yield return StartCoroutine(
            avatarPhotographer.TakePhotoCoroutine(callback)
        );
        
        // もとの場所へ返す
        avatarObject.transform.SetParent(parent, false);

        // スクリーンショットが保存されたら
        Destroy(avatarPhotographerObject);
    }

    public IEnumerator ChooseSex(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        while (!avatarLoaded){
            yield return null;
        }
            
        // ConfirmSex opens its message box under this transform, so it is only set once ChooseSex
        // has passed the load wait.
        this.parentTransform = scenarioScene.scenarioMode.uiCanvas.transform;

        this.canvas.gameObject.SetActive(true);

        avatar3dCamera.enabled = true;
        animator.enabled = true;

        this.effectAnimation.setAnimationEndEvent(() =>
        {
        }, "EndState");

        loadingPanel.SetActive(false);

        this.waitForChooseSex = true;
        while (this.waitForChooseSex)
        {
            yield return null;
        }

        // シナリオパートを開始するとき、２重で透過がかかることがあるため
        // 透過をかけたオブジェクト全部非表示にする
        this.gameObject.SetActive(false);
    }

    public void OnMaleChoosed()
    {
        this.ConfirmSex(true);
    }

    public void OnFemaleChoosed()
    {
        this.ConfirmSex(false);
    }

    private void ConfirmSex(bool maleChoosed)
    {
        // The 3D space is hidden while the box is open, and both the confirm and back handlers
        // turn it on again.
        this.avatar3dSpace.SetActive(false);

        string message = string.Format("性別を{0}にします。\n本当によろしいですか？\n\n<color='red'>性別は後に変更できません。</color>", maleChoosed ? "男性" : "女性");

        var confirmMessageBox = MessageBox.ShowMessageBox(
            this.messageBoxPrefab,
            this.parentTransform,
            message,
            "決定", "戻る",
            true, true,
            () => 
            {
                // The loading panel is shown on confirm and is not turned off here.
                this.loadingPanel.SetActive(true);

                FirstTutorialData.SetGenderType(maleChoosed);
                this.waitForChooseSex = false;

                this.avatar3dSpace.SetActive(true);
            },
            () => 
            {
                this.avatar3dSpace.SetActive(true);
            }
        );
        
        // The box is created under the scenario UI canvas and then moved under this object's own
        // UI canvas, keeping its local layout.
        confirmMessageBox.transform.SetParent(this.uiCanvas.transform, false);
    }
}
