using UnityEngine;
using UnityEngine.UI;
using game.common.button;

/// <summary>
/// Duel event ranking scene with two tabs: the top list, read a page at a time through the
/// read-more button, and the ranks around the player. Each tab is loaded the first time it opens.
/// </summary>
public class PvPEventRanking : MonoBehaviour
{
	[SerializeField]
	private GameObject itemPrefab;
	[SerializeField]
	private GameObject topRankingView;
	[SerializeField]
	private GameObject userRankingView;
	[SerializeField]
	private Transform topRankingContainer;
	[SerializeField]
	private Transform userRankingContainer;
	[SerializeField]
	private Button readMoreButton;
	[SerializeField]
	private Text infoText;

	/// <summary>
	/// "total" for the overall ranking, "weekly" for the week's.
	/// </summary>
	private string rankingType = "total";
	private bool userRankingLoaded;

	void Start()
	{
		infoText.gameObject.SetActive(false);
		readMoreButton.gameObject.SetActive(false);
		OnClickTopTab();
		getTopRanking(1);
	}

	public void OnClickTopTab()
	{
		topRankingView.SetActive(true);
		userRankingView.SetActive(false);
	}

	public void OnClickUserTab()
	{
		topRankingView.SetActive(false);
		userRankingView.SetActive(true);
		if (!userRankingLoaded) {
			userRankingLoaded = true;
			getUserRanking();
		}
	}

	/// <summary>
	/// Appends one page of the top list; the read-more button asks for the page after it while the
	/// server says there is one.
	/// </summary>
	private void getTopRanking(int page)
	{
		pvpEventApi.getPvpEventRankListUserTop(
			this,
			(pvpEventApi._getPvpEventRankListUserTopRequestBody request) => {
				request.type = rankingType;
				request.pageNo = page;
			},
			(decopriBaseApi.responseBaseStruct<pvpEventApi._getPvpEventRankListUserTopResponseBody> response) => {
				if (response.result.error != null || response.result.body == null) {
					return;
				}
				var body = response.result.body;
				// A message (e.g. the ranking is being tallied) replaces the list.
				if (!string.IsNullOrEmpty(body.rankListMessage)) {
					showMessage(body.rankListMessage);
					return;
				}
				// Only one pending next-page handler, so a tap asks for one page.
				readMoreButton.onClick.RemoveAllListeners();
				readMoreButton.gameObject.SetActive(body.nextPage);
				if (body.nextPage) {
					readMoreButton.onClick.AddListener(() => getTopRanking(page + 1));
				}
				addItems(body.rankListUserTop, topRankingContainer);
			}
		);
	}

	private void getUserRanking()
	{
		pvpEventApi.getPvpEventRankListUser(
			this,
			(pvpEventApi._getPvpEventRankListUserRequestBody request) => {
				request.type = rankingType;
			},
			(decopriBaseApi.responseBaseStruct<pvpEventApi._getPvpEventRankListUserResponseBody> response) => {
				if (response.result.error != null || response.result.body == null) {
					return;
				}
				if (!string.IsNullOrEmpty(response.result.body.rankListMessage)) {
					showMessage(response.result.body.rankListMessage);
					return;
				}
				addItems(response.result.body.rankListUser, userRankingContainer);
			}
		);
	}

	private void addItems(System.Collections.Generic.List<pvpEventApi.PvpEventPersonalRankingItem> items, Transform container)
	{
		foreach (pvpEventApi.PvpEventPersonalRankingItem item in items) {
			GameObject row = Instantiate(itemPrefab, container);
			row.SetActive(true);
			PvPEventRankingItem rankingItem = row.GetComponent<PvPEventRankingItem>();
			rankingItem.Attach(item);
			rankingItem.downloadImages();
		}
	}

	private void showMessage(string message)
	{
		infoText.text = message;
		infoText.gameObject.SetActive(true);
		readMoreButton.gameObject.SetActive(false);
	}
}
