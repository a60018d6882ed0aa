using System;
using UnityEngine;
using UnityEngine.UI;

namespace game.common.Paging {

/// <summary>
/// Page switcher under a list: previous/next buttons, a "page/pages" label and a row of page
/// number buttons showing one group of pages at a time. Choosing another page calls the
/// registered event with its number (1-based); the owner loads it and calls setup again.
/// </summary>
public class Paging : MonoBehaviour {

	[SerializeField]
	private Button prevButton;
	[SerializeField]
	private Button nextButton;
	[SerializeField]
	private Text pageText;
	/// <summary>
	/// Slots for the page numbers of one group; each shows its number on a Text child.
	/// </summary>
	[SerializeField]
	private Button[] pageButtons;

	private Action<int> onClickPageButton;

	private int pageNo = 1;
	private int pageCount = 1;
	private int groupPageItemCount = 1;

	void Awake() {
		prevButton.onClick.AddListener(() => selectPage(pageNo - 1));
		nextButton.onClick.AddListener(() => selectPage(pageNo + 1));
		for(int i = 0; i < pageButtons.Length; i++) {
			int slot = i;
			pageButtons[i].onClick.AddListener(() => selectPage(firstPageOfGroup() + slot));
		}
	}

	public void setOnClickPageButtonEvent(Action<int> onClickPageButton) {
		this.onClickPageButton = onClickPageButton;
	}

	/// <summary>
	/// Shows page pageNo of the pages that allItemCount items make at onePageItemCount a page,
	/// groupPageItemCount page numbers at a time. No items still make one page.
	/// </summary>
	public void setup(int pageNo, int allItemCount, int onePageItemCount, int groupPageItemCount) {
		this.pageCount = Math.Max(1, (allItemCount + Math.Max(1, onePageItemCount) - 1) / Math.Max(1, onePageItemCount));
		this.pageNo = Mathf.Clamp(pageNo, 1, this.pageCount);
		this.groupPageItemCount = Math.Max(1, groupPageItemCount);
		refresh();
	}

	private int firstPageOfGroup() {
		return (pageNo - 1) / groupPageItemCount * groupPageItemCount + 1;
	}

	private void selectPage(int no) {
		if(no < 1 || no > pageCount || no == pageNo) {
			return;
		}
		pageNo = no;
		refresh();
		if(onClickPageButton != null) {
			onClickPageButton(no);
		}
	}

	private void refresh() {
		pageText.text = pageNo + "/" + pageCount;
		prevButton.interactable = pageNo > 1;
		nextButton.interactable = pageNo < pageCount;

		int first = firstPageOfGroup();
		for(int i = 0; i < pageButtons.Length; i++) {
			int no = first + i;
			bool shown = i < groupPageItemCount && no <= pageCount;
			pageButtons[i].gameObject.SetActive(shown);
			if(shown) {
				pageButtons[i].interactable = no != pageNo;
				Text label = pageButtons[i].GetComponentInChildren<Text>();
				if(label != null) {
					label.text = no.ToString();
				}
			}
		}
	}
}
}
