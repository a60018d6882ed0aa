/*
 * Copies a reward's display info into the title, name and description texts and starts loading its
 * image.
 */
using game.common;
using UnityEngine;
using UnityEngine.UI;

public class WorkEventReward : MonoBehaviour
{

    [SerializeField]
    private Text title;
    [SerializeField]
    private Text name;
    [SerializeField]
    private UrlToImage image;
    [SerializeField]
    private Text description;

	public void Attach(workEventApi.RewardDispInfo info)
    {
        title.text = info.title;
        name.text = info.name;
        description.text = info.description;
        // The URL must be set before excute so the load uses it.
        image.setUrl(info.imgUrl);
        image.excute();
    }
}
