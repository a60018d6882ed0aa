using UnityEngine;
using game.common;
using UnityEngine.UI;

public class WorkNormalBoss : MonoBehaviour {
    [SerializeField]
    private Text bossNameText;
    [SerializeField]
    private UrlToImage bossImage;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Sets only the URL; the image is not loaded here.
    /// </summary>
    public void Attach(workApi.BossInfo bossInfo)
    {
        bossNameText.text = bossInfo.bossName;
        bossImage.setUrl(bossInfo.bossImageUrl);
    }
}
