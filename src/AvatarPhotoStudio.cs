/*
 * Lets an avatar photo be framed with an adjustable camera, and writes each adjustment back to the
 * assistant's truckCamera and size settings while re-rendering a preview whenever something
 * changes. Awake puts myCamera on the stage and copies the assistant camera's field of view and
 * local pose. Start copies the image size and clip rect, then loads the user's page data and
 * builds the avatar, setting takeIt once the avatar is attached. Each Update compares local state
 * with the assistant, writes any differences to the assistant and then starts OnTakePhoto.
 * onSaveToLocal and onTakeAnimation render through the same off-screen renderer and write PNG
 * files under Application.temporaryCachePath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class AvatarPhotoStudio : MonoBehaviour
{
    /// <summary>
    /// アバターを乗せるステージ
    /// </summary>
    [SerializeField]
    AvatarPhotographer avatarPhotographer;

    /// <summary>
    /// 画角やサイズの情報
    /// </summary>
    [SerializeField]
    TruckPhotographerAssistant assistant;

    /// <summary>
    /// 調整用のカメラ
    /// </summary>
    [SerializeField]
    Camera myCamera;

    /// <summary>
    /// The assistant seen on the previous Update. Comparing against it detects when another
    /// assistant is assigned, so that assistant's values are pulled in instead of being
    /// overwritten.
    /// </summary>
    TruckPhotographerAssistant lastAssistant;

    /// <summary>
    /// プレビュー用の画像
    /// </summary>
    [SerializeField]
    Image preview;

    /// <summary>
    /// テクスチャの幅
    /// </summary>
    [SerializeField]
    int imageWidth;

    /// <summary>
    /// テクスチャの高さ
    /// </summary>
    [SerializeField]
    int imageHeight;

    /// <summary>
    /// 出力する画像の切り取り範囲
    /// </summary>
    [SerializeField]
    Rect clipRect;

    /// <summary>
    /// 写真を撮ったかどうか
    /// </summary>
    [SerializeField]
    bool takeIt;

	// Use this for initialization
	void Awake ()
    {
        // Stays false until Start's avatar callback sets it, so no photo is requested before the
        // avatar is on the stage.
        takeIt = false;

        // カメラをステージに載せる
        myCamera.transform.SetParent( avatarPhotographer.transform,false );

        // 画角をコピー
        myCamera.fieldOfView = this.assistant.truckCamera.fieldOfView;
        //位置をコピー
        myCamera.transform.localPosition = this.assistant.truckCamera.transform.localPosition;
        //角度をコピー
        myCamera.transform.localRotation = this.assistant.truckCamera.transform.localRotation;
    }

    // Use this for initialization
    void Start ()
    {
        // 画像のサイズをコピー
        this.imageWidth = this.assistant.imageWidth;
        // Copied here so that the first Update finds the local fields equal to the assistant's.
        // Otherwise Update would push the serialized inspector values into the assistant.
        this.imageHeight = this.assistant.imageHeight;
        this.clipRect = this.assistant.clipRect;

        //ユーザのアバター情報を取得する(ローカルPlayerPrefsから)
        mypageApi.getMypage(this, (apiError, res) => {
            // Errors are only logged and takeIt stays false, so no preview is taken until some
            // setting changes.
            if (apiError != null)
            {
                UnityEngine.Debug.LogError(apiError.message);
            }
            else if (res != null)
            {
                // The body carries avatarPartsInfoList, the parts the avatar is built from.
                var mypage = res.result.body;

                //アバターを生成する
                AvatarManager.Instance.GetAvatarObject(AvatarManager.AvatarType.UserAvatar, mypage.avatarPartsInfoList,
                    (go) =>
                    {
                        //生成したアバターをステージに乗せる
                        avatarPhotographer.AttachTruck(go);
                        // The next Update consumes this flag, so the first preview is taken after
                        // the avatar is on the stage.
                        takeIt = true;

                    }
                    );
            }
        }
        );
	}

    // Update is called once per frame
    void Update ()
    {
        // Collects every difference found this frame, so at most one photo coroutine starts per
        // frame.
        bool changed = false;

        // アバター配置ステージが変更されたら調整用パラメータをコピー
        if( lastAssistant && lastAssistant != this.assistant)
        {
            // 画像のサイズをコピー
            this.imageWidth = this.assistant.imageWidth;
            this.imageHeight = this.assistant.imageHeight;
            this.clipRect = this.assistant.clipRect;

            // 画角をコピー
            myCamera.fieldOfView = this.assistant.truckCamera.fieldOfView;
            //位置をコピー
            myCamera.transform.localPosition = this.assistant.truckCamera.transform.localPosition;
            //角度をコピー
            myCamera.transform.localRotation = this.assistant.truckCamera.transform.localRotation;
            changed = true;
        }

        lastAssistant = assistant;

        // 調整用カメラの位置や角度が変わったら、スクショ用カメラもコピーする
        if ( !myCamera.transform.localPosition.Equals(this.assistant.truckCamera.transform.localPosition) )
        {
            // The adjustment camera is the source: a value set directly on truckCamera is
            // overwritten on the next frame unless it matches myCamera.
            this.assistant.truckCamera.transform.localPosition = myCamera.transform.localPosition;
            changed = true;
        }

        if ( !myCamera.transform.localRotation.Equals(this.assistant.truckCamera.transform.localRotation) )
        {
            this.assistant.truckCamera.transform.localRotation = myCamera.transform.localRotation;
            changed = true;
        }

        if ( !myCamera.fieldOfView.Equals( this.assistant.truckCamera.fieldOfView) )
        {
            assistant.truckCamera.fieldOfView = myCamera.fieldOfView;
            changed = true;
        }

        // スクリーンのサイズに変更があった
        if ( this.assistant.imageWidth != this.imageWidth)
        {
            // Width, height and clip rect edited on this component in the inspector flow to the
            // assistant in the same way as the camera values.
            this.assistant.imageWidth = this.imageWidth;
            changed = true;
        }

        if ( this.assistant.imageHeight != this.imageHeight)
        {
            this.assistant.imageHeight = this.imageHeight;
            changed = true;
        }

        // 切り取り範囲に変更があった
        if( !this.assistant.clipRect.Equals( this.clipRect) )
        {
            this.assistant.clipRect = clipRect;
            changed = true;
        }

        if ( takeIt )
        {
            // Cleared right away, so each avatar attachment yields exactly one forced photo.
            takeIt = false;
            changed = true;
        }

        // 変更が起きたりしたら再撮影
        if ( changed)
        {
            // While a value keeps changing, for example during a drag, a new photo coroutine
            // starts on every frame.
            StartCoroutine( OnTakePhoto());
        }
	}

    /// <summary>
    /// 写真を撮る
    /// </summary>
    /// <returns></returns>
    IEnumerator OnTakePhoto()
    {
        // Renders from truckCamera using the assistant's values, which the Update above has just
        // synced with the local ones.
        yield return StartCoroutine(OffScreenRenderer.TakeOffScreenShotCoroutine(this.assistant.truckCamera, this.assistant.imageWidth, this.assistant.imageHeight, this.assistant.clipRect, (bytes) =>
        {
            Texture2D texture = new Texture2D(assistant.imageWidth, assistant.imageHeight, TextureFormat.ARGB32, false);
            // LoadImage decodes PNG or JPG bytes and resizes the texture to the decoded image, so
            // the sprite rect below uses texture.width and texture.height, not imageWidth.
            texture.LoadImage(bytes);

            // The pivot (0,0) is the bottom-left corner, at 100 pixels per unit.
            this.preview.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0), 100.0f);
        }
            )
        );
    }

    /// <summary>
    /// 保存ボタンを押した時の処理
    /// </summary>
    public void onSaveToLocal()
    {
        StartCoroutine(OffScreenRenderer.TakeOffScreenShotCoroutine(this.assistant.truckCamera, this.assistant.imageWidth, this.assistant.imageHeight, this.assistant.clipRect,
            (bytes) =>
            {
                string path = Application.temporaryCachePath + "/";
                // The name depends only on assistant.angle, so saving the same angle again
                // replaces the earlier file.
                string file = "avatar_" + assistant.angle + ".png";
                string fullPath = path + file;

                // 既に存在すれば削除
                FileInfo finfo = new FileInfo(fullPath);
                // The old file is deleted because File.OpenWrite does not truncate. Writing
                // shorter data over a longer file would otherwise leave its old trailing bytes.
                if (finfo.Exists)
                {
                    finfo.Delete();
                }

                // 書き込むためのストリームを開く
                System.IO.Stream fout = System.IO.File.OpenWrite(fullPath);

                // バイナリをそのまま書き込み、ストリームを閉じる。
                fout.Write(bytes, 0, bytes.Length);
                fout.Close();
                //ダイアログで場所通知

                if (GameObject.Find("DebugErrorDialog") == null)
                {
                    var dialog = Resources.Load("DebugErrorDialog") as GameObject;
                    var dialogObj = GameObject.Instantiate(dialog);
                    dialogObj.name = "DebugErrorDialog";

                    // The camera stays hidden while the dialog is open. The listener on the
                    // dialog's button turns it back on.
                    this.myCamera.gameObject.SetActive(false);


                    dialogObj.GetComponentInChildren<Button>().onClick.AddListener(() =>
                    {
                        this.myCamera.gameObject.SetActive(true);
                    }
                    );
                    dialogObj.transform.SetParent(this.transform, false);
                    dialogObj.GetComponent<DebugErrorDialog>().setTitle("ファイルへ保存");

                    var message = fullPath + "\nに保存したよ。";
                    dialogObj.GetComponent<DebugErrorDialog>().setBody(message);
                }

            }
        ));
    }

    /// <summary>
    /// アニメ撮影したときに流す
    /// </summary>
    public void onTakeAnimation()
    {
        StartCoroutine(TakeAnimationCoroutine());
    }

    /// <summary>
    /// アニメ撮影用
    /// </summary>
    /// <returns></returns>
    IEnumerator TakeAnimationCoroutine()
    {
        // 経過時間を計測する
        Stopwatch sw = new Stopwatch();
        sw.Start();

        // The parity of loop alternates an idle frame with a capture. With loop 0 the frame is
        // skipped and loop becomes 1. The capture then writes avatar_{angle}_1.png and the
        // callback raises loop to 2, so saved files carry odd numbers 1, 3, 5 and so on.
        int loop = 0;
        //15秒なら
        while (sw.ElapsedMilliseconds < (1000 * 15))
        {
            if (loop % 2 == 0)
            {
                loop++;
                yield return null;
            }
            else
            {
                yield return StartCoroutine(OffScreenRenderer.TakeOffScreenShotCoroutine(this.assistant.truckCamera, this.assistant.imageWidth, this.assistant.imageHeight, this.assistant.clipRect,
                (bytes) =>
                {
                    string path = Application.temporaryCachePath + "/";
                    string file = string.Format("avatar_{0}_{1}.png", this.assistant.angle, loop);
                    string fullPath = path + file;

                    // 既に存在すれば削除
                    FileInfo finfo = new FileInfo(fullPath);
                    // Deleted first for the same reason as in onSaveToLocal: OpenWrite would leave
                    // leftover bytes from a longer earlier file.
                    if (finfo.Exists)
                    {
                        finfo.Delete();
                    }

                    // 書き込むためのストリームを開く
                    System.IO.Stream fout = System.IO.File.OpenWrite(fullPath);

                    // バイナリをそのまま書き込み、ストリームを閉じる。
                    fout.Write(bytes, 0, bytes.Length);
                    fout.Close();
                    // ダイアログ通知は処理重くなるので無し
                    loop++;
                }
                )
                );
            }

        }

        //ダイアログで場所通知
        if (GameObject.Find("DebugErrorDialog") == null)
        {
            var errorDialog = Resources.Load("DebugErrorDialog") as GameObject;
            var ed = GameObject.Instantiate(errorDialog);
            ed.name = "DebugErrorDialog";

            this.myCamera.gameObject.SetActive(false);


            ed.GetComponentInChildren<Button>().onClick.AddListener(() =>
            {
                this.myCamera.gameObject.SetActive(true);
            }
            );
            ed.transform.SetParent(this.transform, false);
            ed.GetComponent<DebugErrorDialog>().setTitle("ファイルへ保存");


            var message = "撮影オワタ＼(^o^)／";
            ed.GetComponent<DebugErrorDialog>().setBody(message);
        }

        sw.Stop();
    }

}
