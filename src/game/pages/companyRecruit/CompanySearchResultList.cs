using System.Collections.Generic;
using UnityEngine;

namespace game.pages.companyRecruit {
	/// <summary>
	/// The result list of the company search: the companies of each page that CompanySearchPanel
	/// hands to onSearchEvent. A page fetched from offset 0 (a new search) replaces the list, a later
	/// one is added below it; the "more" button fetches the next page while more companies were
	/// found than are listed.
	/// </summary>
	public class CompanySearchResultList : MonoBehaviour {
		[SerializeField] CompanySearchPanel searchPanel;
		[SerializeField] GameObject companyItemPrefab;
		[SerializeField] Transform listRoot;
		[SerializeField] GameObject moreButton;
		[SerializeField] GameObject emptyText;

		void Start() {
			moreButton.SetActive(false);
			emptyText.SetActive(false);
			searchPanel.onSearchEvent += onSearch;
		}

		void OnDestroy() {
			searchPanel.onSearchEvent -= onSearch;
		}

		void onSearch(List<CompanyInfo> infos, int offset, int limit, int maxLines) {
			if (offset == 0) {
				foreach (Transform row in listRoot) {
					Destroy(row.gameObject);
				}
			}
			foreach (CompanyInfo info in infos) {
				GameObject item = Instantiate(companyItemPrefab, listRoot, false);
				item.GetComponent<CompanySearchResultItem>().setup(info);
				item.SetActive(true);
			}
			emptyText.SetActive(offset == 0 && infos.Count == 0);
			// maxLines is compared with offset plus limit: e.g. 7 found in pages of 5 leave a
			// second page after the first.
			moreButton.SetActive(offset + limit < maxLines);
		}

		public void onMoreButtonPressed() {
			moreButton.SetActive(false);
			searchPanel.excuteSearch();
		}
	}
}
