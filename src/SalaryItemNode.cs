using game.common;
using UnityEngine;
using UnityEngine.UI;

public class SalaryItemNode : MonoBehaviour {

	/// <summary>
	/// 報酬名テキスト.
	/// </summary>
	[SerializeField] private Text rewardNameText;

	/// <summary>
	/// 報酬画像.
	/// </summary>
	[SerializeField] private UrlToImage urlToImage;

	/// <summary>
	/// 報酬説明テキスト.
	/// </summary>
	[SerializeField] private Text descriptionText;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// パラメータをセットする.
	/// </summary>
	public void setParam(SalaryItemData data){
		rewardNameText.text = data.rewardName;

		// Only the 2D image URL is used here.
		urlToImage.setUrl(data.imageUrl);
		urlToImage.excute();

		// This text shows the quantity, not the description. For example, rewardValue 3 gives
		// "×3".
		descriptionText.text = "×" + data.rewardValue.ToString();
	}
}
