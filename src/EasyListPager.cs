using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Splits a list into pages of ItemAtOnce items. Pages are numbered from 1; InitItemList starts
/// at page 1 and GotoNextItems moves on. Past the last page nothing is selected. An ItemAtOnce of
/// 0 puts every item on one page.
/// </summary>
public class EasyListPager<T> {

	private List<T> items = new List<T> ();

	public int ItemAtOnce { get; set; }

	public int CurrentPage { get; private set; }

	public int TotalPages {
		get {
			if (ItemAtOnce <= 0) {
				return items.Count > 0 ? 1 : 0;
			}
			return (items.Count + ItemAtOnce - 1) / ItemAtOnce;
		}
	}

	public void InitItemList(List<T> itemList) {
		items = itemList ?? new List<T> ();
		CurrentPage = 1;
	}

	public void GotoNextItems() {
		if (CurrentPage <= TotalPages) {
			CurrentPage++;
		}
	}

	/// <summary>
	/// The items of the current page.
	/// </summary>
	public IEnumerable<T> SelectedItems() {
		if (CurrentPage < 1 || CurrentPage > TotalPages) {
			return Enumerable.Empty<T> ();
		}
		if (ItemAtOnce <= 0) {
			return items.ToList ();
		}
		return items.Skip ((CurrentPage - 1) * ItemAtOnce).Take (ItemAtOnce).ToList ();
	}
}
