/*
 * Defines banner data and the UI that shows it. BannerView builds one node per BannerData from a
 * prefab, sets up a BannerPanelparallax or a BannerPanel on it, and sizes ScrollRectSnap to the
 * banner count. Each panel loads its images by URL and configures a LinkButton from the data's
 * type. A click also stores the banner name in the Depot under the next scene's name; for ItemShop
 * it also stores the tab name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace game.common.banner {
/// <summary>
/// Serializable so a BannerData can be stored in a panel's serialized data field.
/// </summary>
[Serializable]
public class BannerData {
	[SerializeField]
	private string name;
	[SerializeField]
	private string nextSceneName;
	[SerializeField]
	private string imageURLBack;
	[SerializeField]
	private string imageURLMiddle;
	[SerializeField]
	private string imageURLFront;
	[SerializeField]
	private string type;
	[SerializeField]
	private string url;
	[SerializeField]
	public string tabName = string.Empty;

	public string Name{
		get { return name; }
	}
	public string NextSceneName{
		get { return nextSceneName; }
		set { nextSceneName = value; }
	}
	public string ImageURLBack{
		get { return imageURLBack; }
	}
	public string ImageURLMiddle{
		get { return imageURLMiddle; }
	}
	public string ImageURLFront{
		get { return imageURLFront; }
	}
	public string Type{
		get { return type; }
	}
	public string Url{
		get { return url; }
		set { url = value; }
	}

	/// <summary>
	/// This constructor leaves type and url null, so panels built from it match no link type.
	/// </summary>
	public BannerData(string name, string nextSceneName, string imageURLBack, string imageURLMiddle, string imageURLFront)
	{
		this.name = name;
		this.imageURLBack = imageURLBack;
		this.imageURLMiddle = imageURLMiddle;
		this.imageURLFront = imageURLFront;
		this.nextSceneName = nextSceneName; 
		this.tabName = string.Empty;
	}

	/// <summary>
	/// Copies every field from the API's bannerInfo; tabName always starts empty and is only set
	/// later through the public field.
	/// </summary>
	public BannerData(string name, mypageApi.bannerInfo info)
	{
		this.name = name;
		this.imageURLBack = info.imageUrlBack;
		this.imageURLMiddle = info.imageUrlMiddle;
		this.imageURLFront = info.imageUrlFront;
		this.nextSceneName = info.nextSceneName; 
		this.type = info.type;
		this.url = info.url;
		this.tabName = string.Empty;
	}

	protected BannerData() {}
}

public class BannerPanel : MonoBehaviour {
	[SerializeField]
	private BannerData data;
	[SerializeField]
	private UrlToImage urlToImage;
	[SerializeField]
	private Button button;
	[SerializeField]
	private LinkButton linkButton;

	// Use this for initialization
	void Start () {
		// Applies the data assigned in the Inspector, if any, at Start.
		if(data != null) {
			setup(data);
		}
	}

	public void setup(BannerData data) {
		this.data = data;

		// This panel uses only the back image.
		urlToImage.setUrl(data.ImageURLBack);

		// Without a next scene name, neither the listener nor any link settings are applied, even
		// for the webView or browser types.
		if(!string.IsNullOrEmpty(data.NextSceneName)) {
			try {
				// Removing the listener first keeps repeated setup calls from registering
				// onTransition twice; AddListener in finally runs even if the removal throws.
				button.onClick.RemoveListener(onTransition);
			}
			catch(UnityException) {
			}
			finally {
				button.onClick.AddListener(onTransition);
			}

			if (data.Type == "scene") {
				// Example: NextSceneName Gacha#open gives scene Gacha and banner command open;
				// with no # only the scene name is set.
				string[] buf = data.NextSceneName.Split ('#');
				linkButton.SceneName = buf [0];
				if (buf.Length > 1) {
					linkButton.BannerCommand = buf [1];
				}
					
				// 戻ってくるのはメインルームの予定
		        linkButton.BackSceneName = Application.loadedLevelName;
			}
			else if(data.Type == "webView") {
				linkButton.type = LinkButton.linkType.webView;
				linkButton.url = data.Url;
			} 
			else if(data.Type == "browser"){
				linkButton.type = LinkButton.linkType.browser;
				linkButton.url = data.Url;
			}
			else if(data.Type == "lobi"){
				linkButton.type = LinkButton.linkType.lobi;
			}
		}
	}

	private void onTransition() {
		// Stores the banner name under the next scene's name so that scene can read it from the
		// Depot. For ItemShop the tab name goes in a separate Parcels, which merges into the same
		// entry.
		game.common.delivery.Depot.instance ().add(data.NextSceneName, game.common.delivery.Parcel.create("Name", data.Name));
		if (!string.IsNullOrEmpty (data.tabName) && data.NextSceneName == "ItemShop")
		{
			game.common.delivery.Parcels pars = new game.common.delivery.Parcels ();
			pars.add (game.common.delivery.Parcel.create("TabName", data.tabName));
			game.common.delivery.Depot.instance().add("ItemShop", pars);
		}
	}
}

/// <summary>
/// Works like BannerPanel, but with three image layers and a horizontal parallax on the back layer.
/// </summary>
public class BannerPanelparallax : MonoBehaviour {
	[SerializeField]
	private BannerData data;
	[SerializeField]
	private UrlToImage urlToImageBack;
	[SerializeField]
	private UrlToImage urlToImageMiddle;
	[SerializeField]
	private UrlToImage urlToImageFront;
	[SerializeField]
	private Button button;
	[SerializeField]
	private LinkButton linkButton;

    [SerializeField]
    private RectTransform imageFront;
    [SerializeField]
    private RectTransform imageMiddle;
    [SerializeField]
    private RectTransform imageBack;

    // Use this for initialization
    void Start () {
		if(data != null) {
			setup(data);
		}
	}


    private void Update()
    {

        // Example: with the panel at world x 500, the back image sits at anchored x -100, moving a
        // fifth as far in the opposite direction.
        float element = gameObject.GetComponent<RectTransform>().transform.position.x;
        imageBack.anchoredPosition = new Vector2(- element / 5 , 0);
    }


	public void setup(BannerData data) {
		this.data = data;
        
        
    urlToImageBack.setUrl(data.ImageURLBack);
            
        

        // The middle and front layers are optional; empty URLs leave those images untouched.
        if (!string.IsNullOrEmpty(data.ImageURLMiddle)) {
			urlToImageMiddle.setUrl(data.ImageURLMiddle);
		}
        if (!string.IsNullOrEmpty(data.ImageURLFront))
        {
            urlToImageFront.setUrl(data.ImageURLFront);
        }

        if (!string.IsNullOrEmpty(data.NextSceneName)) {
			try {
				button.onClick.RemoveListener(onTransition);
			}
			catch(UnityException) {
			}
			finally {
				button.onClick.AddListener(onTransition);
			}

			if(data.Type == "scene") {
				string[] buf = data.NextSceneName.Split ('#');
				linkButton.SceneName = buf [0];
				if (buf.Length > 1) {
					linkButton.BannerCommand = buf [1];
				}

				// 戻ってくるのはメインルームの予定
				linkButton.BackSceneName = Application.loadedLevelName;
			}
		}

		// Unlike BannerPanel, the webView, browser and lobi types are applied even when
		// NextSceneName is empty, though the onTransition listener is only added when it is set.
		if (data.Type == "webView") {
			linkButton.type = LinkButton.linkType.webView;
			linkButton.url = data.Url;
		} else if (data.Type == "browser") {
			linkButton.type = LinkButton.linkType.browser;
			linkButton.url = data.Url;
		} else if(data.Type == "lobi"){
			linkButton.type = LinkButton.linkType.lobi;
		}
			
	}

	private void onTransition() {
		game.common.delivery.Depot.instance ().add(data.NextSceneName, game.common.delivery.Parcel.create("Name", data.Name));
		if (!string.IsNullOrEmpty (data.tabName) && data.NextSceneName == "ItemShop")
		{
			game.common.delivery.Parcels pars = new game.common.delivery.Parcels ();
			pars.add (game.common.delivery.Parcel.create("TabName", data.tabName));
			game.common.delivery.Depot.instance().add("ItemShop", pars);
		}
	}
}

public class BannerView : MonoBehaviour {
	[SerializeField]
	private GameObject nodePrefab;
	[SerializeField]
	private GameObject content;
	[SerializeField]
	private ScrollRectSnap scrollRectSnap;

	private List<GameObject> nodes = new List<GameObject>();

	public void setup(List<BannerData> datas) {
		// Old nodes are destroyed first, so each setup call replaces the whole list.
		destroyNodes();

		foreach(BannerData data in datas) {
			GameObject node = GameObjectInstantiater.create(nodePrefab, content.transform);
			// The parallax panel is used when present; otherwise the node must carry a
			// BannerPanel.
			if(node.GetComponent<BannerPanelparallax>()){
				node.GetComponent<BannerPanelparallax>().setup(data);
			}else{
				node.GetComponent<BannerPanel>().setup(data);
			}
			nodes.Add(node);
		}

		// One snap page per banner, set before Initialize is called.
		scrollRectSnap.horizontalPages = datas.Count;
		scrollRectSnap.Initialize();
	}

	private void destroyNodes() {
		foreach(GameObject node in nodes) {
			GameObject.Destroy(node);
		}
		nodes.Clear();
	}
}
}
