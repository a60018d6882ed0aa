using System;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

/// <summary>
/// Window listing a company's staff, a page of kCount rows at a time. The "more" button fetches
/// the next page; an expelled member's row is removed once the server confirms it.
/// </summary>
public class CompanyStaffList : WindowBase
{
	/// <summary>
	/// Rows fetched per request; offset moves on by the rows received.
	/// </summary>
	const int kCount = 20;

	[SerializeField] GameObject staffItemPrefab;
	[SerializeField] Transform staffListRoot;
	[SerializeField] GameObject moreButton;
	[SerializeField] GameObject emptyText;

	int companyId;
	int offset = 0;

	public void setup(int companyId)
	{
		this.companyId = companyId;
		this.offset = 0;
		moreButton.SetActive(false);
		emptyText.SetActive(false);
		getStaffList();
	}

	void getStaffList()
	{
		companyApi.getCompanyStaffList(this, companyId, offset, kCount, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<companyApi._getCompanyStaffListResponseBody> res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null) {
				var body = res.result.body;
				int received = body.staffList == null ? 0 : body.staffList.Count;
				for (int i = 0; i < received; i++) {
					GameObject item = Instantiate(staffItemPrefab, staffListRoot, false);
					item.GetComponent<CompanyStaffListItem>().setup(body.staffList[i], expelStaff);
					item.SetActive(true);
				}
				offset += received;
				// The list is empty only when the first page holds nobody.
				emptyText.SetActive(offset == 0);
				// More pages exist while fewer rows than the longest column have been received.
				moreButton.SetActive(received > 0 && offset < body.maxLine);
			}
		});
	}

	public void onMoreButtonPressed()
	{
		moreButton.SetActive(false);
		getStaffList();
	}

	/// <summary>
	/// Only a confirmed expulsion removes the row; a refused one leaves it.
	/// </summary>
	void expelStaff(CompanyStaffListItem item, string userId)
	{
		companyApi.expelCompanyStaff(this, companyId, userId, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<companyApi._expelCompanyStaffResponseBody> res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null && res.result.body.status) {
				Destroy(item.gameObject);
				offset--;
			}
		});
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
