using UnityEngine;
using UnityEngine.UI;
using game.common;

/// <summary>
/// 報酬アイテムパネル
/// </summary>
public class RewardItemPanel : MonoBehaviour
{
	/// <summary>
	/// 報酬アイテム名
	/// </summary>
	[SerializeField]
	private Text itemNameText;

	/// <summary>
	/// 報酬アイテム画像
	/// </summary>
	[SerializeField]
	private UrlToImage itemImage;

	/// <summary>
	/// 報酬アイテム数
	/// </summary>
	[SerializeField]
	private Text numberText;

	/// <summary>
	/// 受領済みオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject receivedTextObj;

	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="data">報酬アイテム情報</param>
	public void setup (RewardItemData data, bool isReceived)
	{
		// The received state comes from the parent reward, so all items of one reward share it.
		this.itemNameText.text = data.name;
		this.itemImage.setUrl (data.imageUrl);
		// The image request starts at once, unlike the list rows, which defer their loads.
		this.itemImage.excute ();
		this.numberText.text = "×" + data.number.ToString ();
		this.receivedTextObj.SetActive (isReceived);
	}
}
