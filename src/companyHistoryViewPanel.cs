using System.Text;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

/// <summary>
/// Window with a company's history (achievements), newest first, kCount entries a page. Today's
/// entries are bold and battle entries red; "more" appends the next page until totalLogCount is
/// reached.
/// </summary>
public class companyHistoryViewPanel : WindowBase
{
	const int kCount = 10;

	[SerializeField] Text historyText;
	[SerializeField] GameObject moreButton;

	int companyId;
	int startNumber = 0;
	StringBuilder lines = new StringBuilder();

	public void setup(int companyId)
	{
		this.companyId = companyId;
		this.startNumber = 0;
		lines.Length = 0;
		historyText.text = string.Empty;
		moreButton.SetActive(false);
		getHistory();
	}

	void getHistory()
	{
		companyApi.getCompanyHistory(this, companyId, startNumber, kCount, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<companyApi._getCompanyHistoryResponseBody> res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null) {
				var body = res.result.body;
				if (body.companyHistoryDataList != null) {
					foreach (var data in body.companyHistoryDataList) {
						string message = data.isBattleLog ? "<color=red>" + data.logMessage + "</color>" : data.logMessage;
						string time = data.isToday ? "<b>" + data.timeStamp + "</b>" : data.timeStamp;
						if (lines.Length > 0) {
							lines.Append("\n");
						}
						lines.Append(time).Append(" ").Append(message);
					}
					startNumber += body.companyHistoryDataList.Count;
				}
				historyText.text = lines.ToString();
				// e.g. 45 entries in pages of 10: the button stays until the fifth page is shown.
				moreButton.SetActive(startNumber < body.totalLogCount);
			}
		});
	}

	public void onMoreButtonPressed()
	{
		moreButton.SetActive(false);
		getHistory();
	}

	public void onCloseButtonPressed()
	{
		setOnEndCloseAnimationEvent(() => {
			Destroy(gameObject);
		});
		disableButtons();
		close();
	}
}
