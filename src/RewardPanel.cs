/*
 * Panel for one reward group. It sets the title and picks the frame sprite by whether the group
 * was received. It then instantiates one item panel per reward item under this transform, with a
 * copy of the bar object between consecutive items. Every item panel gets the group's received
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 報酬パネル
/// </summary>
public class RewardPanel : MonoBehaviour
{

	/// <summary>
	/// 戦績名
	/// </summary>
	[SerializeField]
	private Text titleName;

	/// <summary>
	/// 報酬アイテムパネルプレハブ
	/// </summary>
	[SerializeField]
	private GameObject rewardItemPanelPrefab;

	/// <summary>
	/// 棒線オブジェクト
	/// </summary>
	[SerializeField]
	private GameObject barObject;

	/// <summary>
	/// 戦績名の枠画像
	/// </summary>
	[SerializeField]
	private Image titleFrameImage;

	/// <summary>
	/// 受領済の際の枠画像
	/// </summary>
	[SerializeField]
	private Sprite receivedFrame;

	/// <summary>
	/// 未受領の際の枠画像
	/// </summary>
	[SerializeField]
	private Sprite notReceivedFrame;

	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="data">報酬情報</param>
	public void setup (RewardData data)
	{
		this.titleName.text = data.titleName;

		if (data.isReceived) {
			this.titleFrameImage.sprite = this.receivedFrame;
		} else {
			this.titleFrameImage.sprite = this.notReceivedFrame;
		}

		// 報酬情報が存在するなら作成する
		if (data.items != null && data.items.Count > 0) {
			// Counts the items placed so far, to tell whether another item follows.
			int count = 0;

			foreach (var item in data.items) {
				GameObject instObj = Instantiate (rewardItemPanelPrefab);
				instObj.transform.SetParent (this.transform);
				// Reset to scale 1 after reparenting, because SetParent keeps the world scale by
				// default.
				instObj.transform.localScale = Vector3.one;

				RewardItemPanel rp = instObj.GetComponent<RewardItemPanel> ();

				// Each item panel gets a new RewardItemData built from the item's fields.
				rp.setup (new RewardItemData (item.name, item.imageUrl, item.number), data.isReceived);

				// 棒線オブジェクトを生成する
				count++;
				// A bar follows every item but the last, so 3 items give 2 bars.
				if (data.items.Count > count) {
					GameObject instBarObj = Instantiate (this.barObject);
					// SetActive(true) makes the copy visible even when the template barObject is
					// inactive.
					instBarObj.SetActive (true);
					instBarObj.transform.SetParent (this.transform);
					instBarObj.transform.localScale = Vector3.one;
				}
			}
		}
	}
}
