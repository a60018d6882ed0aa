/*
 * Item drop popup. After spawning, the caller starts either a normal drop, which picks a card
 * animation by slot, or a madonna drop with its own animation. Both set the message text and, when
 * a URL is given, ask urlToImage to load the picture. OnImageLoaded copies the sprite from
 * itemImageTemp into itemImage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DropResult : MonoBehaviour {

    /// <summary>
    /// Slot of the dropped card. Left, Center and Right each choose an animation in
    /// StartNormalItemDrop, while madonna drops go through StartMadonnaItemDrop.
    /// </summary>
    public enum DropType
    {
        Left,
        Center,
        Right,
        Madonna,
    }

    [SerializeField]
    [Tooltip("メッセージ")]
    private Text dropMessage;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private game.common.UrlToImage urlToImage;
    [SerializeField]
    private Image itemImage;
    [SerializeField]
    private Image itemImageTemp;

    public delegate void InitComponentDelegate(DropResult c);

    Dictionary<string, int> animatorHashMap = new Dictionary<string, int>();
    private int ItemDropEffect_CardCenter_hash = Animator.StringToHash("ItemDropEffect_CardCenter");
    private int ItemDropEffect_CardLeft_hash = Animator.StringToHash("ItemDropEffect_CardLeft");
    private int ItemDropEffect_CardRight_hash = Animator.StringToHash("ItemDropEffect_CardRight");
    private int ItemDropEffect_Madonna_hash = Animator.StringToHash("ItemDropEffect_Madonna");

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

    public void StartNormalItemDrop(workApi.NormalDropType drop, string dropMessage, DropType dropType, string imageUrl)
    {
        // DropType.Madonna matches no case here, so no animation starts for it.
        switch (dropType)
        {
            case DropType.Left:
                animator.Play(ItemDropEffect_CardLeft_hash);
                break;
            case DropType.Center:
                animator.Play(ItemDropEffect_CardCenter_hash);
                break;
            case DropType.Right:
                animator.Play(ItemDropEffect_CardRight_hash);
                break;
        }

        this.dropMessage.text = dropMessage;

        // ドロップ画像は無くてもいい
        if (!string.IsNullOrEmpty(imageUrl))
        {
            urlToImage.setUrl(imageUrl);
            urlToImage.excute();
        }
    }

    public void StartMadonnaItemDrop(string dropMessage, string imageUrl)
    {
        animator.Play(ItemDropEffect_Madonna_hash);
        this.dropMessage.text = dropMessage;
        
        // ドロップ画像は無くてもいい
        if (!string.IsNullOrEmpty(imageUrl))
        {
            urlToImage.setUrl(imageUrl);
            urlToImage.excute();
        }
    }

    private void SetMadonnaItemText(int drop)
    {
        // Codes 2 to 5 set a fixed one-item text. Any other code leaves the current text
        // unchanged.
        switch (drop)
        {
            case 2: // bronze_bullion 銅の塊
                dropMessage.text = "銅の塊 × １";
                break;

            case 3: // silver_bullion 銀の塊
                dropMessage.text = "銀の塊 × １";
                break;

            case 4: // bronze_medal 銅ガチャコイン
                dropMessage.text = "銅ガチャコイン × １";
                break;

            case 5: // silver_medal 銀ガチャコイン
                dropMessage.text = "銀ガチャコイン × １";
                break;
            default:
                break;
        }
    }

	private void FinishItemDrop()
	{
	}

	public static DropResult Spawn(GameObject prefab, Transform parent, InitComponentDelegate initComponent)
    {
        var outl = Instantiate(prefab);
        var outc = outl.GetComponent<DropResult>();

        if (initComponent != null)
        {
            initComponent(outc);
        }

        // The initializer runs before parenting. Passing false keeps the prefab's local transform.
        outl.transform.SetParent(parent, false);

        return outc;
    }

    public void OnImageLoaded()
    {
        // Copies whatever sprite itemImageTemp holds at call time. Calling this before a load has
        // finished copies the sprite it had before.
        itemImage.sprite = itemImageTemp.sprite;    // テンポラリから移す
    }
} // class
