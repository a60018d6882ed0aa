/*
 * Lets a UI element be dragged with the pointer, then tests the release point against a list of
 * drop target rectangles. OnBeginDrag records the element's sibling index and local position, and
 * OnDrag moves it to the pointer. OnEndDrag restores both and raises dropEvent for each target
 * whose rectangle holds the release point. Observers subscribe to the begin, drag, drop and end
 * events, each receiving this GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace game.common {
/// <summary>
/// NguiのドラッグをUGUIで実現したもの.
/// </summary>
public class DragAndDrop : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler{

	/// <summary>
	/// When null, the pointer's screen position is used directly as the world position.
	/// </summary>
	[SerializeField]
	private Camera camera_;
	/// <summary>
	/// When true, the element becomes the last sibling while dragged, so it draws above its
	/// siblings.
	/// </summary>
	public bool autoLastSibling;

	public List<GameObject> dropTargets = new List<GameObject>();

	private RectTransform dragTarget;
	private Vector3 pressLocalPositon;
	private int pressSiblingIndex;

	public delegate void onBeginDragEvent(GameObject dragObject);
	public event onBeginDragEvent beginDragEvent;
	public delegate void onDragEvent(GameObject dragObject);
	public event onDragEvent dragEvent;
	public delegate void onDropEvent(GameObject dragObject , GameObject targetObject);
	public event onDropEvent dropEvent;
	public delegate void onEndDragEvent(GameObject dragObject);
	public event onEndDragEvent endDragEvent;
	
	public void setCamera(Camera camera) {
		camera_ = camera;
	}


	/// <summary>
	/// This must be called by the owner of EventSystem.
	/// </summary>
	/// <param name="e">GameObject's Data</param>
	public void OnBeginDrag(PointerEventData e)
	{
		// dragTarget is set only here, so OnDrag and OnEndDrag depend on OnBeginDrag having run
		// first.
		dragTarget = GetComponent<RectTransform>();
		pressSiblingIndex = dragTarget.GetSiblingIndex();
		pressLocalPositon = dragTarget.localPosition;
		if(autoLastSibling){
			dragTarget.SetAsLastSibling();
		}
		if(beginDragEvent != null){
			beginDragEvent(this.gameObject);
		}
	}

	/// <summary>
	/// Sets the position with follow to mouse.
	/// </summary>
	/// <param name="e">GameObject's Data</param>
	public void OnDrag(PointerEventData e)
	{
		if (camera_ == null) {
			// UGUIのCanvasが独自のカメラを利用していない場合の処理
			dragTarget.position = e.position;
		}else{
			// UGUIのCanvasが独自のカメラを利用している場合の処理
			Vector3 position = Vector3.zero;
			// Projects the screen point onto the plane of dragTarget through camera_.
			RectTransformUtility.ScreenPointToWorldPointInRectangle(dragTarget , e.position , camera_ , out position);
			dragTarget.position = position;
		}
		if(dragEvent != null){
			dragEvent(this.gameObject);
		}
	}

	/// <summary>
	/// This must be called by the owner of EventSystem.
	/// </summary>
	/// <param name="e">GameObject's Data</param>
	public void OnEndDrag(PointerEventData e)
	{
		// The release position must be read before the restore below overwrites localPosition.
		Vector3 endLocalPosition = dragTarget.localPosition;

		dragTarget.SetSiblingIndex(pressSiblingIndex);
		// The element always returns to where the drag began; any move onto a target is left to
		// dropEvent handlers.
		dragTarget.localPosition = pressLocalPositon;

		// Every target that contains the point raises dropEvent, so overlapping targets all
		// receive the same drop.
		foreach(var dropTarget in dropTargets){
			RectTransform target = dropTarget.GetComponent<RectTransform>();

			var sizeDelta = target.sizeDelta;
			float w = sizeDelta.x / 2;
			float h = target.sizeDelta.y / 2;

			// Local positions are compared, so the test is only meaningful when targets share the
			// dragged element's parent and have centred pivots. Example: a target at x 100 with
			// width 60 accepts release x from 70 to 130, edges included.
			if(target.localPosition.x - w <= endLocalPosition.x){
				if(target.localPosition.x + w >= endLocalPosition.x){
					if(target.localPosition.y - h <= endLocalPosition.y){
						if(target.localPosition.y + h >= endLocalPosition.y){
							if(dropEvent != null){
								dropEvent(this.gameObject,dropTarget);
							}
						}
					}
				}
			}
		}

		if(endDragEvent != null){
			endDragEvent(this.gameObject);
		}
	}
}
}
