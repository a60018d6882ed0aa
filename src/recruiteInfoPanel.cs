using System;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

/// <summary>
/// Recruit info window of a company. For the player's own company an officer can rename the
/// company, edit its comment and open or close recruiting; for another recruiting company the
/// player can apply. Every change is shown and passed on only after the server accepts it.
/// </summary>
public class recruiteInfoPanel : WindowBase
{
	[SerializeField] Text companyNameText;
	[SerializeField] Text leaderNameText;
	[SerializeField] Text titleNameText;
	[SerializeField] Text ruleText;
	[SerializeField] Text recordText;
	[SerializeField] Text commentText;
	[SerializeField] Text recruitStateText;
	[SerializeField] Text messageText;
	[SerializeField] InputField companyNameInput;
	[SerializeField] InputField commentInput;
	[SerializeField] GameObject editPanel;
	[SerializeField] GameObject applyButton;

	/// <summary>
	/// Raised with the new company name after a rename is accepted.
	/// </summary>
	public event Action<string> setEvent;
	Action<string> editCompanyCommentEvent;
	Action<bool> editRecruitStateEvent;

	RecruiteInfoPanelData data;
	bool isRecruit;

	public void setEditCompanyCommentEvent(Action<string> e)
	{
		editCompanyCommentEvent = e;
	}

	public void setEditRecruitStateEvent(Action<bool> e)
	{
		editRecruitStateEvent = e;
	}

	public void setup(RecruiteInfoPanelData data)
	{
		this.data = data;
		this.isRecruit = data.IsRecruit;
		messageText.text = string.Empty;
		// Only an officer of the own company edits; applying is offered only to another company
		// that is recruiting.
		editPanel.SetActive(data.IsMyCompany && data.IsOfficials);
		applyButton.SetActive(!data.IsMyCompany && data.IsRecruit);
		showRecruitState();
		companyApi.getCompanyRecruitInfo(this, data.CompanyId, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<companyApi._getCompanyRecruitInfoResponseBody> res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null) {
				var body = res.result.body;
				companyNameText.text = body.companyName;
				leaderNameText.text = body.leaderName;
				titleNameText.text = body.titleName;
				ruleText.text = "運送経験:" + body.career + "\n文化:" + body.culture + "\nチャット頻度:" + body.chatFrequency
					+ "\nエリア:" + body.area + "\nレベル制限:" + body.limitLevel;
				recordText.text = body.battleWinCount + "勝 " + body.battleLoseCount + "敗 制圧数" + body.suppressionCount + " 社員" + body.companyMembersCount + "人";
				commentText.text = body.comment;
				companyNameInput.text = body.companyName;
				commentInput.text = body.comment;
			}
		});
	}

	void showRecruitState()
	{
		recruitStateText.text = isRecruit ? "社員募集中" : "社員募集停止中";
	}

	public void onCompanyNameSaveButtonPressed()
	{
		string companyName = companyNameInput.text;
		// An empty name is not sent.
		if (string.IsNullOrEmpty(companyName.Trim())) {
			messageText.text = "会社名を入力してください";
			return;
		}
		companyApi.setCompanyName(this, data.CompanyId, companyName, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<companyApi._setCompanyNameResponseBody> res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null && res.result.body.status) {
				companyNameText.text = companyName;
				messageText.text = "会社名を変更しました";
				if (setEvent != null) {
					setEvent(companyName);
				}
			}
		});
	}

	public void onCommentSaveButtonPressed()
	{
		string comment = commentInput.text;
		companyApi.setCompanyComment(this, data.CompanyId, comment, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<companyApi._setCompanyCommentResponseBody> res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null && res.result.body.status) {
				commentText.text = comment;
				messageText.text = "会社コメントを変更しました";
				if (editCompanyCommentEvent != null) {
					editCompanyCommentEvent(comment);
				}
			}
		});
	}

	/// <summary>
	/// Sends the opposite of the current state; the state flips only when the server accepts it.
	/// </summary>
	public void onRecruitStateButtonPressed()
	{
		bool next = !isRecruit;
		companyApi.setRecruitState(this, data.CompanyId, next, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<companyApi._setRecruitStateResponseBody> res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null && res.result.body.status) {
				isRecruit = next;
				showRecruitState();
				if (editRecruitStateEvent != null) {
					editRecruitStateEvent(isRecruit);
				}
			}
		});
	}

	public void onApplyButtonPressed()
	{
		applyButton.SetActive(false);
		companyApi.applyCompany(this, data.CompanyId, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<companyApi._applyCompanyResponseBody> res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
				applyButton.SetActive(true);
			} else if (res != null) {
				// A refused application can be sent again.
				messageText.text = res.result.body.status ? "入社を申請しました" : "入社を申請できませんでした";
				applyButton.SetActive(!res.result.body.status);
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
