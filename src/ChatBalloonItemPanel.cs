/*
 * Holds one chat entry's date, sender name, sender id, avatar URL and text, and shows it on a
 * balloon panel. The panel copies the text values into its Text fields and passes the URL and
 * cache policy to the URL image loader. The image load starts at once, or waits until the effect
 * animation reaches "EndState". Clicking the icon posts the sender's id to the shared Depot.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using game.common.delivery;

[System.Serializable]
public class ChatBalloonItemData
{
    [SerializeField]
    private string date;
    [SerializeField]
    private string userName;
    [SerializeField]
    private string userId;
    [SerializeField]
    private string imageUrl;
    [SerializeField]
    private string message;

    /// <summary>
    /// Every field is set only here and exposed through getters alone, so an entry does not change
    /// after construction.
    /// </summary>
    public ChatBalloonItemData(string date, string userName, string userId, string imageUrl, string message)
    {
        this.date = date;
        this.userName = userName;
        this.userId = userId;
        this.imageUrl = imageUrl;
        this.message = message;
    }

    private ChatBalloonItemData()
    {

    }

    public string Date
    {
        get { return date; }
    }

    public string UserName
    {
        get { return userName; }
    }

    public string UserId
    {
        get { return userId; }
    }

    public string ImageUrl
    {
        get { return imageUrl; }
    }

    public string Message
    {
        get { return message; }
    }
}

public class ChatBalloonItemPanel : MonoBehaviour
{
    [SerializeField]
    private Text dateText;
    [SerializeField]
    private Text userNameText;
    [SerializeField]
    private game.common.UrlToImage urlToImage;
    [SerializeField]
    private Image avatarImage;
    [SerializeField]
    private Text messageText;
    /// <summary>
    /// Kept so OnClickPanelIcon can read the sender id after setup has run.
    /// </summary>
    [SerializeField]
    private ChatBalloonItemData data;
    [SerializeField]
    private EffectAnimation effectAnim;

    /// <summary>
    /// By default the image loads at once with the policy CheckolicyNone; passing
    /// loadImageImmediate false ties the load to the animation end.
    /// </summary>
    public void setup(ChatBalloonItemData data, ImageCacheManager.ModifiedCheckPolicy modifiedCheckPolicy = ImageCacheManager.ModifiedCheckPolicy.CheckolicyNone, bool loadImageImmediate = true)
    {
        this.data = data;
        dateText.text = data.Date;
        userNameText.text = data.UserName;
        messageText.text = data.Message;
        urlToImage.setUrl(data.ImageUrl);
        urlToImage.setModifiedCheckPolicy(modifiedCheckPolicy);

        if (loadImageImmediate)
        {
            urlToImage.excute();
        }else
        {
            // The handler clears itself before loading, so one "EndState" triggers exactly one
            // image request from this setup.
            effectAnim.setAnimationEndEvent(() =>
            {
                effectAnim.clearAnimationEndEvent();
                urlToImage.excute();
            }, "EndState");
        }
    }

    public void onAvatarImageLoded()
    {
        // A white tint leaves the loaded sprite's own colours unchanged.
        avatarImage.color = Color.white;
    }

    public void OnClickPanelIcon()
    {
        game.common.delivery.Parcels command = new game.common.delivery.Parcels();
        // The sender id travels under the key "userID" in a Parcels bundle filed in the Depot
        // singleton under "License", for whichever code reads that key.
        command.add(game.common.delivery.Parcel.create<string>("userID", data.UserId));
        game.common.ISingleton<game.common.delivery.Depot>.instance().add("License", command);
    }
}
