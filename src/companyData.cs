/*
 * Drives the company detail screen. Start takes the company ID and the back-button setting from
 * the Depot. initScene then fetches the company data, fills the texts and decides whether the
 * company is the player's own. It also hands truck, avatar and decoration data to Company3d. The
 * button handlers open the staff, history, ranking and recruit windows with the static companyId,
 * so they use the ID initScene may have replaced. The recruit panel reports edits back through
 * callbacks that update the name text, the comment text and the recruiting flag.
 */
using game.common.button;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using game.common.delivery;
using game.common.window;

public class companyData : MonoBehaviour {
		
	[SerializeField] private Text companyNameText;					/// 会社名を表示するテキスト
	[SerializeField] private Text companyCommentText;				/// 会社コメントを表示するテキスト
	[SerializeField] private Text leaderNameText;					/// 会社リーダー名を表示するテキスト

	[SerializeField] private Text performanceCountText;				/// 勝敗表示テキスト
	[SerializeField] Text companyMemberCount;
		[SerializeField] Text sokuTypeMemberCountText;
		[SerializeField] Text ikiTypeMemberCountText;
		[SerializeField] Text saiTypeMemberCountText;
		[SerializeField] GameObject companyStaffListWindowPrefab;
		[SerializeField] GameObject companyHistoryViewPanelPrefab;
		[SerializeField] GameObject companyRankingWindowPrefab;
		[SerializeField] GameObject recruiteInfoPanelPrefab;

		/// <summary>
		/// initScene overwrites this from the API, and the recruit panel's callback can change it
		/// later. RecruiteInfoPanelData receives whatever value it holds when the panel opens.
		/// </summary>
		[SerializeField] bool isRecruit = false;						// 社員募集中かどうか
		[SerializeField] bool isMyCompany = false;						// 自分の会社かどうか
		[SerializeField] bool isOfficials = false;						// 会社役員かどうか
		[SerializeField] GameObject companyChatButtonObject;			// 会社チャットボタンのオブジェクト

		/// <summary>
		/// Static, so the value outlives this component. -1 means no company was delivered, and
		/// initScene treats that as the player's own company.
		/// </summary>
		static int companyId = -1;
	[SerializeField] game.common.button.ButtonManager buttonManager;

	[SerializeField] Text recruitText;								/// 従業員変更 または 転職する
	[SerializeField] BackButton backButton;

	[SerializeField] Company3d company3d;
	[SerializeField] EffectAnimation uiAnimation;

	public void OnStaffListButtonPressed()
	{
		//会社社員一覧表示
		GameObject window = WindowInstantiater.create(companyStaffListWindowPrefab);
		CompanyStaffList controller = window.GetComponent<CompanyStaffList>();
		controller.setup(companyId);
	}

	public void onCompanyTrendButtonPressed()
	{
		//会社実績一覧表示
		GameObject window = WindowInstantiater.create(companyHistoryViewPanelPrefab);
		companyHistoryViewPanel controller = window.GetComponent<companyHistoryViewPanel>();
		controller.setup(companyId);
	}

	public void onCompanyRankingButtonPressed()
	{
		//会社ランキング一覧表示
		CompanyUserRankingWindow.Spawn(companyRankingWindowPrefab, (CompanyUserRankingWindow c) =>
		                               {
			c.initCompanyUserRankingWindow(companyId);
		});
		buttonManager.enableInitializeConnectedDisableButtons();
	}

	public void onRecruiteInfoButtonPressed()
	{
		//リクルート情報画面表示（社員募集or転職）
		GameObject window = WindowInstantiater.create(recruiteInfoPanelPrefab);
		recruiteInfoPanel controller = window.GetComponent<recruiteInfoPanel>();
		// Snapshot of the current flags; later changes through setRecruitState only reach panels
		// opened afterwards.
		RecruiteInfoPanelData data = new RecruiteInfoPanelData(companyId, isRecruit, isMyCompany, isOfficials);
		controller.setup(data);
		controller.setEvent += updateCompanyName; //リクルートページの会社名を更新
		controller.setEditCompanyCommentEvent(updateCompanyComment);//リクルートページの会社コメントを更新
		controller.setEditRecruitStateEvent(setRecruitState);//リクルートページの募集中フラグを更新
	}

	private void updateCompanyName(string companyName)
	{
		companyNameText.text = companyName;
	}

	private void updateCompanyComment(string companyComment)
	{
		companyCommentText.text = companyComment;
	}

	private void setRecruitState(bool isRecruit)
	{
		this.isRecruit = isRecruit;
	}

	private void Start()
	{
	    Parcels parcels = Depot.instance().get("Company", true);
	    if (parcels != null) {
	        Parcel companyIdParcel = parcels.get("companyID");
	        // companyId is handed to obtain as the default, so it starts from -1 or the static
	        // value left from an earlier visit.
	        companyId = companyIdParcel.obtain(companyId);
	    }

	    parcels = Depot.instance().get("CompanyReqruit", true);
	    if (parcels != null) {
	        Parcel enableBackButton = parcels.get("enableBackButton");
	        bool isEnabled = enableBackButton.obtain(false);
	        // The back button is only changed when a CompanyReqruit parcel exists; otherwise it
	        // keeps its scene state.
	        backButton.gameObject.SetActive(isEnabled);
	    }
		StartCoroutine (initScene ());
	}

	private IEnumerator initScene()
	{
		companyApi._getCompanyDataResponseBody body = null;

		bool apiError = false;
		// The callback sets either body or apiError, and the loop below polls once per frame until
		// one of them is set.
		yield return companyApi.getCompanyDataCoroutine(this, companyId,
		                                                (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<companyApi._getCompanyDataResponseBody> res) => {
			if (error != null) {
				Debug.LogError("Error = " + error.message);
				apiError = true;
			} else if (res != null) {
				body = res.result.body;
			}
		}
		);

		while(body == null)
		{
			if(apiError)
			{
				// apiエラーの場合はnullのままにしておいてRetryダイアログを出す
				yield break;

			}
			yield return null;
		}

		// Apiのレスポンスが帰ってきたらinitializeConnectedDisableButtons()で有効になった他ページ遷移ボタンを有効にする
		buttonManager.enableInitializeConnectedDisableButtons();

		companyNameText.text = body.companyName;
		companyCommentText.text = body.companyComment;
		leaderNameText.text = body.leaderName;
		// For 12 wins and 3 losses this shows "12勝 3敗".
		performanceCountText.text = body.battleWinCount.ToString() + "勝 " + body.battleLoseCount.ToString() + "敗";
		companyMemberCount.text = body.companyMembersCount.ToString() + "人";

		sokuTypeMemberCountText.text = body.sokuTypeMemberCount.ToString() + "人";
		ikiTypeMemberCountText.text = body.ikiTypeMemberCount.ToString() + "人";
		saiTypeMemberCountText.text = body.saiTypeMemberCount.ToString() + "人";

		isRecruit = body.isRecruit;
		isOfficials = body.isOfficials;
		// Example: a delivered companyId of -1 with myCompanyId 42 gives isMyCompany true. The
		// next step then sets companyId to 42, so the button handlers query the real ID.
		isMyCompany = companyId == body.myCompanyId || companyId == -1 ? true : false;
		if(isMyCompany) {
			companyId = body.myCompanyId;
			recruitText.text = "社員募集状況を見る";
		} else {
			recruitText.text = "転職する";
		}
		if(!isMyCompany) {
			// The company chat button is hidden for any company other than the player's own.
			companyChatButtonObject.SetActive (false);
		}

		company3d.SetTruckPartsInfoList (body.partsInfoList);
		company3d.SetAvatarPartsInfoList (body.avatarPartsInfoList);
		// Decorations load over several frames in their own coroutine, while truck and avatar
		// setup completes through their managers' callbacks.
		StartCoroutine (company3d.SetDecorationInfoList (body.decorationAssetBundleList));
	}
}
