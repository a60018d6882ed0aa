using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Makes the ScrollRect of its object scroll by whole pages (horizontalPages x verticalPages):
/// after a drag it settles on the nearest page, and UpdateHorizontalIndex moves to a page. The
/// update-index handler runs each time the page changes.
/// </summary>
public class ScrollRectSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler {

	public delegate void updateIndexDelegate();

	/// <summary>
	/// Share of the remaining distance covered each frame while settling.
	/// </summary>
	private const float SnapSpeed = 0.3f;

	public int horizontalPages;
	public int verticalPages;

	private int hIndex_;
	private int vIndex;
	private bool isDragging;
	private bool isSnapping;
	private ScrollRect scrollRect;
	private updateIndexDelegate onUpdateIndex;

	public int hIndex {
		get { return hIndex_; }
	}

	void Awake() {
		scrollRect = GetComponent<ScrollRect>();
	}

	/// <summary>
	/// Goes back to the first page after the pages have been set.
	/// </summary>
	public void Initialize() {
		hIndex_ = 0;
		vIndex = 0;
		isDragging = false;
		isSnapping = false;
		if (scrollRect != null) {
			// Normalized y runs from the bottom, so the first page is at 1.
			scrollRect.normalizedPosition = new Vector2(0f, 1f);
		}
	}

	public void UpdateHorizontalIndex(int index) {
		index = Mathf.Clamp(index, 0, Mathf.Max(horizontalPages - 1, 0));
		bool changed = index != hIndex_;
		hIndex_ = index;
		isSnapping = true;
		if (changed && onUpdateIndex != null) {
			onUpdateIndex();
		}
	}

	public void setUpdateIndexEvent(updateIndexDelegate e) {
		onUpdateIndex = e;
	}

	public void OnBeginDrag(PointerEventData eventData) {
		isDragging = true;
		isSnapping = false;
	}

	public void OnEndDrag(PointerEventData eventData) {
		isDragging = false;
		if (scrollRect == null) {
			return;
		}
		Vector2 position = scrollRect.normalizedPosition;
		int h = nearestPage(position.x, horizontalPages);
		int v = nearestPage(1f - position.y, verticalPages);
		bool changed = h != hIndex_ || v != vIndex;
		hIndex_ = h;
		vIndex = v;
		isSnapping = true;
		if (changed && onUpdateIndex != null) {
			onUpdateIndex();
		}
	}

	void Update() {
		if (!isSnapping || isDragging || scrollRect == null) {
			return;
		}
		Vector2 target = new Vector2(pagePosition(hIndex_, horizontalPages), 1f - pagePosition(vIndex, verticalPages));
		Vector2 position = Vector2.Lerp(scrollRect.normalizedPosition, target, SnapSpeed);
		if ((target - position).magnitude < 0.001f) {
			position = target;
			isSnapping = false;
		}
		scrollRect.normalizedPosition = position;
	}

	private static int nearestPage(float normalized, int pages) {
		if (pages <= 1) {
			return 0;
		}
		return Mathf.Clamp(Mathf.RoundToInt(normalized * (pages - 1)), 0, pages - 1);
	}

	private static float pagePosition(int index, int pages) {
		if (pages <= 1) {
			return 0f;
		}
		return (float)index / (pages - 1);
	}
}
