/*
 * Fills one ranking row from a personal ranking record. The rank shows as text or as a badge, and
 * the row also shows an own-user mark, name, level and points, plus a reward mark when
 * urlPowerupImg is set. Image downloads wait until downloadImages runs. Tapping the avatar stores
 * the userID under "License" and loads that scene.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using game.common;
using game.common.delivery;

/// <summary>
///  ランキングTOP300リストのアイテム
/// </summary>
public class PvPEventRankingItem : MonoBehaviour 
{
	/// <summary>
	/// ランキング
	/// </summary>
	[SerializeField]
	[Tooltip("ランキング")]
	private Text rankingText;
	[SerializeField]
	private GameObject[] rankLavel;

	/// <summary>
	/// 名前
	/// </summary>
	[Tooltip("名前")]
	[SerializeField]
	private Text userNameText;
	/// <summary>
	/// レベル
	/// </summary>
	[Tooltip("レベル")]
	[SerializeField]
	private Text levelText;
	/// <summary>
	/// イベントポイント
	/// </summary>
	[Tooltip("イベントポイント")]
	[SerializeField]
	private Text pointText;
	/// <summary>
	/// 自分マーク
	/// </summary>
	[SerializeField]
	private Image myselfImage;
	/// <summary>
	/// ジングルマーク
	/// </summary>
	[SerializeField]
	private Image rewardImage;

	[SerializeField]
	private UrlToImage truckImageUrl;
	[SerializeField]
	private UrlToImage avatarImageUrl;

	/// <summary>
	/// 本体
	/// </summary>
	private pvpEventApi.PvpEventPersonalRankingItem rankingItem;

	private Action downloadImageEvent;

	// Use this for initialization
	void Awake () 
	{
		// A row starts with no rank text and no badge; Attach then turns on exactly one of them.
		this.rankingText.text = string.Empty;
		foreach(var I in rankLavel){
			I.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Attach(pvpEventApi.PvpEventPersonalRankingItem rankingItem)
	{
		this.rankingItem = rankingItem;
		
		//ランキングと報酬
		if (rankingItem.totalPointRanking < 0){
			rankingText.text = "集計中";
		} else if (rankingItem.totalPointRanking < 4){
			rankLavel[rankingItem.totalPointRanking - 1].SetActive(true);
		} else {
			rankingText.text = Convert.ToString(rankingItem.totalPointRanking) + "位";
		}

		myselfImage.gameObject.SetActive(rankingItem.myUser);
		
		this.userNameText.text = rankingItem.name;
		this.levelText.text = Convert.ToString(rankingItem.level);
		this.pointText.text = rankingItem.totalPoint.ToString();

		// The delegate captures the record's URLs. downloadImages calls it without a null check,
		// so Attach must run first.
		this.downloadImageEvent = () => {
			truckImageUrl.setUrl(rankingItem.truckImageUrl);
			truckImageUrl.excute();
			avatarImageUrl.setUrl(rankingItem.avatarImageUrl);
			avatarImageUrl.excute();
		};

		// The reward mark only shows whether urlPowerupImg is set; nothing here loads that image.
		if (String.IsNullOrEmpty(rankingItem.urlPowerupImg)) {
			rewardImage.gameObject.SetActive(false);
		} else {
			rewardImage.gameObject.SetActive(true);
		}
	}

	public void downloadImages() {
		this.downloadImageEvent ();
	}

	/// <summary>
	/// Needs rankingItem from Attach.
	/// </summary>
	public void OnClickAvatar ()
	{
		Parcels parcels = new Parcels();
		parcels.add(Parcel.create("userID", rankingItem.userId));
		ISingleton<Depot>.instance().add("License", parcels);
		//プレイヤー詳細へ飛ぶ
		string enterFrom = "PvPEventRanking";
		string nextSceneName = "License";
		SceneUtils.Instance.LoadScene (nextSceneName, SceneUtils.SceneEffectType.fade, enterFrom, false, false, null);
	}
}
