/*
 * Shows one prize row: its name and count, an image downloaded from the item's URL, and a text
 * shown when after_flg is set. The manager reference is stored alongside the prize data.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using game.common;
using game.common.delivery;

public class MyPrizeItem : MonoBehaviour {

    public leaguePrizeApi.myPrizeList prizeList;

    private RankingMyPrizeWindow manager;

    [SerializeField] Text prizeText;
    [SerializeField] Image image;
    [SerializeField] GameObject afterText;

    public void SetMyPrizeInfo(RankingMyPrizeWindow manager, leaguePrizeApi.myPrizeList info) {
        this.prizeList = info;
        this.manager = manager;
        this.prizeText.text = info.name + "\n" + info.count;
        StartCoroutine(
            ImageCacheManager.DownloadItemImage(info.imgUrl,
                (Texture2D t) => {

                    // The sprite covers the whole downloaded texture, with its pivot at the
                    // bottom-left corner and 100 pixels per unit.
                    Sprite sp = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0, 0), 100.0f);
                    image.sprite = sp;
                },
                null
            )
        );
        this.afterText.SetActive(info.after_flg);
    }
}
