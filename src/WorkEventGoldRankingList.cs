/*
 * Drives one ranking tab. Init requests either the paged top ranking or the neighbours ranking for
 * the chosen event type. The inspector flag topRanking picks which kind of request is made. Each
 * returned record becomes an instance of itemPrefab, filled through
 * WorkEventGoldRankingItem.Attach and parented under rankingListContainer. A non-empty
 * rankListMessage replaces the rows with infoText and disables read-more. Responses that carry an
 * error or a null body change nothing. Init sets EverActivated, which lets the window load each
 * list only the first time its tab is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common.button;

public class WorkEventGoldRankingList : MonoBehaviour
{
	[SerializeField]
	private GameObject itemPrefab;
	[SerializeField]
	private GameObject rankingListContainer;
	/// <summary>
	/// After each top-ranking page, this gets sibling index childCount − 1 of rankingListContainer.
	/// When it is a child of that container, this puts it last, below the rows just added.
	/// </summary>
	[SerializeField]
	private GameObject fotter;
	[SerializeField]
	private Button readMoreButton;
	[SerializeField]
	private ButtonController readMoreButtonController;
	/// <summary>
	/// True gives the paged top ranking with a read-more button. False gives the neighbours
	/// ranking, fetched in a single request without paging.
	/// </summary>
	[SerializeField]
	private bool topRanking = false;
	[SerializeField]
	private UnityEngine.UI.Text infoText;
	/// <summary>
	/// Set at the start of Init, before any response arrives, so a list whose request fails is not
	/// requested again on later tab switches.
	/// </summary>
	private bool everActivated = false;

	public bool EverActivated{
		get{
			return this.everActivated;
		}
		set{
			this.everActivated = value;
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Init(
		WorkEventGoldRankingWindow.EventType eventType
	)
	{
		this.EverActivated = true;

		if(this.topRanking)
		{
			switch(eventType)
			{
			case WorkEventGoldRankingWindow.EventType.Golden:
				this.GetGoldEventTop100Ranking(1);
				break;
			case WorkEventGoldRankingWindow.EventType.Ghost:
				this.GetGhostEventTop100Ranking(1);
				break;
			}
		}
		else
		{
			switch(eventType)
			{
			case WorkEventGoldRankingWindow.EventType.Golden:
				this.GetGoldEventNeighborsRanking();
				break;
			case WorkEventGoldRankingWindow.EventType.Ghost:
				this.GetGhostEventNeighborsRanking();
				break;
			}

		}
	}

	/// <summary>
	/// Loads one page of the gold top ranking. Init starts at page 1, and each later page is
	/// requested by the read-more listener this callback installs.
	/// </summary>
	private void GetGoldEventTop100Ranking(int page)
	{
		workEventApi.getGoldEventRankListUserTop(
			this,
			(workEventApi._getGoldEventRankListUserTopRequestBody request) => {
				request.pageNo = page;
			},
			delegate(decopriBaseApi.responseBaseStruct<workEventApi._getGoldEventRankListUserTopResponseBody> response) {
				if(response.result.error == null)
				{
					if(response.result.body != null)
					{
						// A server message takes the place of the list; no rows are built and
						// read-more is disabled.
						if(!string.IsNullOrEmpty(response.result.body.rankListMessage))
						{
							this.infoText.text = response.result.body.rankListMessage;
							this.infoText.gameObject.SetActive(true);
							this.readMoreButtonController.disable();
							return;
						}

						// Clearing first leaves exactly one listener. Without it, every loaded
						// page would add another, and one click would request several pages at
						// once.
						this.readMoreButton.onClick.RemoveAllListeners();

						if(response.result.body.nextPage)
						{
							// The lambda captures this call's page, so after page 1 loads, a click
							// requests page 2, and after page 2, page 3.
							this.readMoreButton.onClick.AddListener(() => this.GetGoldEventTop100Ranking(page + 1));
						}
						else
						{
							this.readMoreButtonController.disable();
						}

						foreach(
							workEventApi.GoldEventPersonalRankingItem item in
								response.result.body.rankListUserTop
						)
						{
							// SetParent with false keeps the prefab's local position and scale
							// instead of preserving its world position.
							GameObject goneRankingItem = GameObject.Instantiate(this.itemPrefab);
							WorkEventGoldRankingItem normalRankingItemContent = goneRankingItem.GetComponent<WorkEventGoldRankingItem>();
							normalRankingItemContent.Attach(item);
							normalRankingItemContent.transform.SetParent(
								this.rankingListContainer.transform, false
							);
						}

						this.fotter.transform.SetSiblingIndex(this.rankingListContainer.transform.childCount - 1);
					}
				}
			}
		);
	}

	/// <summary>
	/// Neighbours ranking takes no request parameters and sets up no read-more listener or footer
	/// move. Its rows are appended once.
	/// </summary>
	private void GetGoldEventNeighborsRanking()
	{
		workEventApi.getGoldEventRankListUser(
			this,
			(workEventApi._getGoldEventRankListUserRequestBody request) => {
				// empty
			},
			(decopriBaseApi.responseBaseStruct<workEventApi._getGoldEventRankListUserResponseBody> response) => {
				if(response.result.error == null)
				{
					if(response.result.body != null)
					{
						if(!string.IsNullOrEmpty(response.result.body.rankListMessage))
						{
							this.infoText.text = response.result.body.rankListMessage;
							this.infoText.gameObject.SetActive(true);
							this.readMoreButtonController.disable();
							return;
						}

						foreach(
							workEventApi.GoldEventPersonalRankingItem item in
								response.result.body.rankListUser
						)
						{
							GameObject goneRankingItem = GameObject.Instantiate(this.itemPrefab);
							WorkEventGoldRankingItem normalRankingItemContent = goneRankingItem.GetComponent<WorkEventGoldRankingItem>();
							normalRankingItemContent.Attach(item);
							normalRankingItemContent.transform.SetParent(
								this.rankingListContainer.transform, false
							);
						}
					}
				}
			}
		);
	}

	/// <summary>
	/// Same flow as GetGoldEventTop100Ranking, using the scrap dragon API and its record type;
	/// paging recurses into this method.
	/// </summary>
	private void GetGhostEventTop100Ranking(int page)
	{
		workEventScrapDragonApi.getDragonEventRankListUserTop(
			this,
			(workEventScrapDragonApi._getDragonEventRankListUserTopRequestBody request) => {
				request.pageNo = page;
			},
			delegate(decopriBaseApi.responseBaseStruct<workEventScrapDragonApi._getDragonEventRankListUserTopResponseBody> response) {
				if(response.result.error == null)
				{
					if(response.result.body != null)
					{
						if(!string.IsNullOrEmpty(response.result.body.rankListMessage))
						{
							this.infoText.text = response.result.body.rankListMessage;
							this.infoText.gameObject.SetActive(true);
							this.readMoreButtonController.disable();
							return;
						}

						this.readMoreButton.onClick.RemoveAllListeners();

						if(response.result.body.nextPage)
						{
							this.readMoreButton.onClick.AddListener(() => this.GetGhostEventTop100Ranking(page + 1));
						}
						else
						{
							this.readMoreButtonController.disable();
						}

						foreach(
							workEventScrapDragonApi.GhostEventPersonalRankingItem item in
								response.result.body.rankListUserTop
						)
						{
							GameObject goneRankingItem = GameObject.Instantiate(this.itemPrefab);
							WorkEventGoldRankingItem normalRankingItemContent = goneRankingItem.GetComponent<WorkEventGoldRankingItem>();
							normalRankingItemContent.Attach(item);
							normalRankingItemContent.transform.SetParent(
								this.rankingListContainer.transform, false
							);
						}

						this.fotter.transform.SetSiblingIndex(this.rankingListContainer.transform.childCount - 1);
					}
				}
			}
		);
	}

	/// <summary>
	/// Same flow as GetGoldEventNeighborsRanking, using the scrap dragon API.
	/// </summary>
	private void GetGhostEventNeighborsRanking()
	{
		workEventScrapDragonApi.getDragonEventRankListUser(
			this,
			(workEventScrapDragonApi._getDragonEventRankListUserRequestBody request) => {
				// empty
			},
			(decopriBaseApi.responseBaseStruct<workEventScrapDragonApi._getDragonEventRankListUserResponseBody> response) => {
				if(response.result.error == null)
				{
					if(response.result.body != null)
					{
						if(!string.IsNullOrEmpty(response.result.body.rankListMessage))
						{
							this.infoText.text = response.result.body.rankListMessage;
							this.infoText.gameObject.SetActive(true);
							this.readMoreButtonController.disable();
							return;
						}

						foreach(
							workEventScrapDragonApi.GhostEventPersonalRankingItem item in
								response.result.body.rankListUser
						)
						{
							GameObject goneRankingItem = GameObject.Instantiate(this.itemPrefab);
							WorkEventGoldRankingItem normalRankingItemContent = goneRankingItem.GetComponent<WorkEventGoldRankingItem>();
							normalRankingItemContent.Attach(item);
							normalRankingItemContent.transform.SetParent(
								this.rankingListContainer.transform, false
							);
						}
					}
				}
			}
		);
	}

	/// <summary>
	/// Only checks that this is the top-ranking list. Pages are loaded by the listener the
	/// top-ranking callbacks add to readMoreButton.
	/// </summary>
	public void onReadMore()
	{
		Debug.Assert(this.topRanking);
	}
}
