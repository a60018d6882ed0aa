/*
 * Fills one row of a ranking list from one of three server record types. The two personal
 * overloads show a medal sprite for ranks 1 to 3 and a number with a 位 suffix for other ranks.
 * They load the truck and avatar images by URL, show the level and point fields, and hide the
 * chairman and boss-level fields. The company overload does the reverse: it hides level and
 * points, shows the chairman and boss-level fields, and writes only the rank number, company name
 * and chairman name. Visibility is only ever switched one way per branch, so each call depends on
 * the row's starting prefab state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using game.common;

public class WorkEventGoldRankingItem : MonoBehaviour
{
	[SerializeField]
	private Text rankingText;
	[SerializeField]
	private Image rankingImage;
	/// <summary>
	/// Medal sprites placed into rankingImage for ranks 1, 2 and 3 by the personal overloads; every
	/// other rank is shown through rankingText instead.
	/// </summary>
	[SerializeField]
	private Sprite rankingNo1Image;
	[SerializeField]
	private Sprite rankingNo2Image;
	[SerializeField]
	private Sprite rankingNo3Image;
	[SerializeField]
	private Text nameText;
	[SerializeField]
	private GameObject userLevelLabel;
	[SerializeField]
	private Text userLevelText;
	[SerializeField]
	private GameObject chairmanNameLabel;
	[SerializeField]
	private Text chairmanNameText;
	[SerializeField]
	private GameObject eventPointsLabel;
	[SerializeField]
	private Text eventPointsText;
	/// <summary>
	/// Shown only by the company overload. That overload never writes maxBeatBossLevelText, so the
	/// field shows whatever text the prefab holds.
	/// </summary>
	[SerializeField]
    private GameObject maxBeatBossLevelTitle;
    [SerializeField]
    private GameObject maxBeatBossLevelLabel;
	[SerializeField]
	private Text maxBeatBossLevelText;
	[SerializeField]
	private game.common.UrlToImage truckImage;
	[SerializeField]
	private game.common.UrlToImage avatarImage;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Example: totalPointRanking 2 hides rankingText and shows the second medal, while 15 hides
	/// rankingImage and writes "15位". Neither case switches the other widget back on, so a row
	/// reused for a different rank keeps any widget hidden by an earlier call.
	/// </summary>
	public void Attach(
		workEventApi.GoldEventPersonalRankingItem item
	)
	{
		switch(item.totalPointRanking)
		{
		case 1:
			rankingText.gameObject.SetActive(false);
			rankingImage.sprite = rankingNo1Image;
			break;

		case 2:
			rankingText.gameObject.SetActive(false);
			rankingImage.sprite = rankingNo2Image;
			break;

		case 3:
			rankingText.gameObject.SetActive(false);
			rankingImage.sprite = rankingNo3Image;
			break;

		default:
			rankingImage.gameObject.SetActive(false);
			rankingText.text = Convert.ToString(item.totalPointRanking) + "位";
			break;
		}

		// Each image gets its URL first and is then started with excute.
		truckImage.setUrl(item.truckImageUrl);
		truckImage.excute();

		avatarImage.setUrl(item.avatarImageUrl);
		avatarImage.excute();

		// Personal rows show level and event points.
		foreach(
			GameObject gameObject in 
				new GameObject[]{
					userLevelText.gameObject,
					userLevelLabel,
					eventPointsText.gameObject,
					eventPointsLabel
				}
		)
		{
			gameObject.SetActive(true);
		}

		// Company-only fields are hidden on personal rows.
		foreach(
			GameObject gameObject in 
				new GameObject[]{
					chairmanNameText.gameObject,
					chairmanNameLabel,
                    maxBeatBossLevelTitle,
                    maxBeatBossLevelText.gameObject,
                    maxBeatBossLevelLabel
				}
		)
		{
			gameObject.SetActive(false);
		}

		nameText.text = item.name;
		userLevelText.text = Convert.ToString(item.level);
		eventPointsText.text = Convert.ToString(item.totalPoint);
	}

	/// <summary>
	/// Same steps as the gold personal overload, applied to the scrap dragon event's record type.
	/// </summary>
	public void Attach(
		workEventScrapDragonApi.GhostEventPersonalRankingItem item
	)
	{
		switch(item.totalPointRanking)
		{
		case 1:
			rankingText.gameObject.SetActive(false);
			rankingImage.sprite = rankingNo1Image;
			break;

		case 2:
			rankingText.gameObject.SetActive(false);
			rankingImage.sprite = rankingNo2Image;
			break;

		case 3:
			rankingText.gameObject.SetActive(false);
			rankingImage.sprite = rankingNo3Image;
			break;

		default:
			rankingImage.gameObject.SetActive(false);
			rankingText.text = Convert.ToString(item.totalPointRanking) + "位";
			break;
		}

		truckImage.setUrl(item.truckImageUrl);
		truckImage.excute();

		avatarImage.setUrl(item.avatarImageUrl);
		avatarImage.excute();

		foreach(
			GameObject gameObject in 
				new GameObject[]{
					userLevelText.gameObject,
					userLevelLabel,
					eventPointsText.gameObject,
					eventPointsLabel
				}
		)
		{
			gameObject.SetActive(true);
		}

		foreach(
			GameObject gameObject in 
				new GameObject[]{
					chairmanNameText.gameObject,
					chairmanNameLabel,
                    maxBeatBossLevelTitle,
                    maxBeatBossLevelText.gameObject,
                    maxBeatBossLevelLabel
				}
		)
		{
			gameObject.SetActive(false);
		}

		nameText.text = item.name;
		userLevelText.text = Convert.ToString(item.level);
		eventPointsText.text = Convert.ToString(item.totalPoint);
	}

	/// <summary>
	/// Company rows skip the medal sprites and the truck and avatar images. rankingImage keeps its
	/// prefab state and sprite.
	/// </summary>
	public void Attach(
		workEventApi.GoldEventCompanyRankingItem item
	)
	{
		// Plain number with no 位 suffix, e.g. rank 4 shows "4".
		rankingText.text = Convert.ToString(item.totalPointRanking);

		foreach(
			GameObject gameObject in 
				new GameObject[]{
					userLevelText.gameObject,
					userLevelLabel,
					eventPointsText.gameObject,
					eventPointsLabel
				}
		)
		{
			gameObject.SetActive(false);
		}

		foreach(
			GameObject gameObject in 
				new GameObject[]{
					chairmanNameText.gameObject,
					chairmanNameLabel,
                    maxBeatBossLevelTitle,
                    maxBeatBossLevelText.gameObject,
                    maxBeatBossLevelLabel
				}
		)
		{
			gameObject.SetActive(true);
		}

		// The shared name field holds the company name here and the player name in the personal
		// overloads.
		nameText.text = item.companyName;
		chairmanNameText.text = item.prName;
	}
}
