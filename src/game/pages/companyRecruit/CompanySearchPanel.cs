/*
 * Runs the company recruit search form. On start it fetches the selectable search keys, fills five
 * select buttons, restores the last successful search from the Depot and runs it. Each search maps
 * the on-screen labels back to key IDs and requests a page of kLimit companies at the current
 * offset. It then raises onSearchEvent with the converted CompanyInfo list. offset grows by one
 * page after every successful response and returns to 0 only when the search button is pressed, so
 * calling excuteSearch again fetches the next page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common.button;
using game.common.selectItemWindow;
using game.common.delivery;

namespace game.pages.companyRecruit {
	public class CompanySearchPanel : MonoBehaviour {
		/// <summary>
		/// offset and limit describe the page just received; maxLines is passed through from the
		/// response.
		/// </summary>
		public delegate void OnSearchDelegate(List<CompanyInfo> infos, int offset, int limit, int maxLines);
		public event OnSearchDelegate onSearchEvent;

		const int kLimit = 5;

		/// <summary>
		/// Start of the next page to request: 0, 5, 10 and so on as pages arrive.
		/// </summary>
		int offset = 0;
		[SerializeField] Text cultureText;
		[SerializeField] Text carrierText;
		[SerializeField] Text chatText;
		[SerializeField] Text progressText;
		[SerializeField] Text userCountText;
		[SerializeField] SelectButton cultureSelectButton;
		[SerializeField] SelectButton carrierSelectButton;
		[SerializeField] SelectButton chatSelectButton;
		[SerializeField] SelectButton progressSelectButton;
		[SerializeField] SelectButton userCountSelectButton;
		[SerializeField] ButtonController searchButtonController;
		[SerializeField] ButtonManager buttonManager;
		/// <summary>
		/// Null until the key list arrives; until then excuteSearch sends a SearchParameter with
		/// its fields unset.
		/// </summary>
		companyRecruitApi._getSearchItemResponseBody searchKeyItems;

		// Use this for initialization
		void Start() {
			// The search button stays disabled until initSearchPanel enables it after the key
			// items arrive.
			searchButtonController.disable();
			companyRecruitApi.getSearchItem(this, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<companyRecruitApi._getSearchItemResponseBody> res) => {
				if (error != null) {
					Debug.LogError("error = " + error.message);
				} else if (res != null) {
					companyRecruitApi._getSearchItemResponseBody lastSearchKeyItems = res.result.body;
					initSearchPanel(lastSearchKeyItems);
					// Order matters. The buttons must hold their items before a saved selection
					// can be restored, and the search then reads the restored labels.
					restoreLastSearchParameter();
					excuteSearch();
				}
			});
		}

		public void enableInitialSearch() {
		}

		void initSearchPanel(companyRecruitApi._getSearchItemResponseBody lastSearchKeyItems) {
			// Setup SelectButton
			setupSelectButton(cultureSelectButton, lastSearchKeyItems.recruitCorporateCulture);
			setupSelectButton(carrierSelectButton, lastSearchKeyItems.recruitCareer);
			setupSelectButton(chatSelectButton, lastSearchKeyItems.recruitChat);
			setupSelectButton(progressSelectButton, lastSearchKeyItems.recruitProgress);
			setupSelectButton(userCountSelectButton, lastSearchKeyItems.recruitUserCount);

			searchKeyItems = lastSearchKeyItems;
			buttonManager.enableInitializeConnectedDisableButtons();
			searchButtonController.enable();
		}

		void restoreLastSearchParameter() {
			SearchParameter lastSearchParameter = getLastSearchParameter();
			if (lastSearchParameter != null) {
				// Each saved ID is turned back into its display name, and the first matching item
				// wins. An ID with no match leaves that button unchanged, and with no saved
				// parameters nothing is restored.
				foreach (var searchKeyItem in searchKeyItems.recruitCorporateCulture) {
					if (searchKeyItem.id == lastSearchParameter.recruitCorporateCulture) {
						cultureSelectButton.setCurrentSelectedItem(searchKeyItem.name);
						break;
					}
				}
				foreach (var searchKeyItem in searchKeyItems.recruitCareer) {
					if (searchKeyItem.id == lastSearchParameter.recruitCareer) {
						carrierSelectButton.setCurrentSelectedItem(searchKeyItem.name);
						break;
					}
				}
				foreach (var searchKeyItem in searchKeyItems.recruitChat) {
					if (searchKeyItem.id == lastSearchParameter.recruitChat) {
						chatSelectButton.setCurrentSelectedItem(searchKeyItem.name);
						break;
					}
				}
				foreach (var searchKeyItem in searchKeyItems.recruitProgress) {
					if (searchKeyItem.id == lastSearchParameter.recruitProgress) {
						progressSelectButton.setCurrentSelectedItem(searchKeyItem.name);
						break;
					}
				}
				foreach (var searchKeyItem in searchKeyItems.recruitUserCount) {
					if (searchKeyItem.id == lastSearchParameter.recruitUserCount) {
						userCountSelectButton.setCurrentSelectedItem(searchKeyItem.name);
						break;
					}
				}
			}
		}

		public void OnClickSearchButton() {
			// A new search from the button always starts again from the first page.
			offset = 0;
			excuteSearch();
		}

		public void excuteSearch() {
			// Disabled while a request is in flight; the response callback re-enables it on both
			// error and success.
			searchButtonController.disable();
			var searchParameter = new SearchParameter();
			if (!(null == searchKeyItems)) {
				searchParameter.recruitCorporateCulture = convertSearchKeyID(cultureText.text, searchKeyItems.recruitCorporateCulture);
				searchParameter.recruitCareer = convertSearchKeyID(carrierText.text, searchKeyItems.recruitCareer);
				searchParameter.recruitChat = convertSearchKeyID(chatText.text, searchKeyItems.recruitChat);
				searchParameter.recruitProgress = convertSearchKeyID(progressText.text, searchKeyItems.recruitProgress);
				searchParameter.recruitUserCount = convertSearchKeyID(userCountText.text, searchKeyItems.recruitUserCount);
			}
			companyRecruitApi.getCompanyList(this, searchParameter.recruitCorporateCulture, searchParameter.recruitCareer, searchParameter.recruitChat,
										 searchParameter.recruitProgress, searchParameter.recruitUserCount, kLimit, offset, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<companyRecruitApi._getCompanyListResponseBody> res) => {
											 searchButtonController.enable();
											 if (error != null) {
												 Debug.LogError("error = " + error.message);
											 } else if (res != null) {
												 companyRecruitApi._getCompanyListResponseBody body = res.result.body;
												 // Only a successful response stores the parameters,
												 // so a failed search leaves the previous ones to be
												 // restored next time.
												 setLastSearchParameter(searchParameter);

												 var infos = new List<CompanyInfo>();
												 if (null != body.Company) {
													 foreach (var company in body.Company) {
														 infos.Add(new CompanyInfo(company.id, company.imageUrl, company.companyName,
																				   company.recruitLevel,
																				   company.recruitCorporateCulture,
																				   company.recruitCareer, company.recruitChat,
																				   company.recruitProgress,
																				   company.winCount + "勝 " +
																				   company.lossCount + "敗",
																				   company.userCount.ToString(),
																				   company.comment, company.truckImageUrl));
													 }
												 }
												 if(null != onSearchEvent){
													 // Subscribers see the offset this page started at,
													 // because it is only advanced below.
													 onSearchEvent(infos, offset, kLimit, body.maxLines);
												 }
												 offset += kLimit;
											 }
										 });
		}

		void setupSelectButton(SelectButton selectButton, List<companyRecruitApi.searchKeyItem> items) {
			var names = new List<string>();
			foreach (var item in items) {
				names.Add(item.name);
			}
			// An empty key list leaves the button's existing items in place.
			if (0 < names.Count) {
				selectButton.setItems(names.ToArray());
			}
		}

		int convertSearchKeyID(string text, List<companyRecruitApi.searchKeyItem> items) {
			// "なし" and any label not found among the items both map to ID 0.
			if (0 == text.CompareTo("なし")) {
				return 0;
			}
			foreach (var item in items) {
				if (0 == item.name.CompareTo(text)) {
					return item.id;
				}
			}
			// 見つからない場合は０にしておく
			return 0;
		}

		void setLastSearchParameter(SearchParameter lastSearchParameter) {
			Parcels parcels = new Parcels();
			// Stored under the key LastSearchParameter, which getLastSearchParameter reads back.
			parcels.add(Parcel.create<SearchParameter>("searchParameter", lastSearchParameter));
			Depot.instance().add("LastSearchParameter", parcels);
		}

		SearchParameter getLastSearchParameter() {
			// Reads with the flag false; clearLastSearchParameter makes the same call with true
			// and discards the result.
			Parcels parcels = Depot.instance().get("LastSearchParameter", false);
			if (null != parcels) {
				return parcels.get("searchParameter").obtain<SearchParameter>();
			}
			return null;
		}

		public static void clearLastSearchParameter() {
			Depot.instance().get("LastSearchParameter", true);
		}
	}
}
