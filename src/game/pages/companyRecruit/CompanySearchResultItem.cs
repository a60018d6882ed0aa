/*
 * Fills one search-result row from a CompanyInfo and keeps only the company's id. Pressing the
 * row's button stores that id and a back-button flag in the Depot, then moves to the CompanyData
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using game.common;
using game.common.delivery;

namespace game.pages.companyRecruit {
	/// <summary>
	/// One company of the search results. Its button opens that company's page (CompanyData) with
	/// the back button shown, so the player returns to the search.
	/// </summary>
	public class CompanySearchResultItem : MonoBehaviour {
		[SerializeField] Text companyNameText;
		[SerializeField] Text recruitLevelText;
		[SerializeField] Text cultureText;
		[SerializeField] Text careerText;
		[SerializeField] Text chatText;
		[SerializeField] Text progressText;
		[SerializeField] Text recordText;
		[SerializeField] Text userCountText;
		[SerializeField] Text commentText;
		[SerializeField] UrlToImage companyImage;
		[SerializeField] UrlToImage truckImage;

		/// <summary>
		/// The only value kept after setup, and OnClickCompanyButton reads it, so setup must run
		/// first.
		/// </summary>
		int companyId;

		public void setup(CompanyInfo info) {
			companyId = info.id;
			companyNameText.text = info.companyName;
			recruitLevelText.text = info.recruitLevel;
			cultureText.text = info.recruitCorporateCulture;
			careerText.text = info.recruitCareer;
			chatText.text = info.recruitChat;
			progressText.text = info.recruitProgress;
			recordText.text = info.record;
			userCountText.text = info.userCount + "人";
			commentText.text = info.comment;
			companyImage.setUrl(info.imageUrl);
			companyImage.excute();
			truckImage.setUrl(info.truckImageUrl);
			truckImage.excute();
		}

		public void OnClickCompanyButton() {
			Parcels company = new Parcels();
			company.add(Parcel.create<int>("companyID", companyId));
			// Both parcels go into the Depot before LoadScene is called. The names are matched
			// exactly as spelled, "CompanyReqruit" included.
			Depot.instance().add("Company", company);
			Parcels recruit = new Parcels();
			recruit.add(Parcel.create<bool>("enableBackButton", true));
			Depot.instance().add("CompanyReqruit", recruit);
			// The active scene's name is passed as the last argument, next to the enableBackButton
			// flag stored above.
			SceneUtils.Instance.LoadScene("CompanyData", SceneUtils.SceneEffectType.fade, SceneManager.GetActiveScene().name);
		}
	}
}
