/*
 * Lets a UI element be dragged horizontally and reports on release whether the drag ended over a
 * target. The object moves by the pointer's x offset since the drag began while y stays fixed;
 * pointer up calls OnSwipeEnd with the flag set through setOnTheCollider, clears that flag and
 * snaps the object back to where the press started.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WorkBonusSwipe : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public delegate void OnSwipeEndDelegate(bool swiped);

    [Tooltip("スワイプ完了を検出するための判定用オブジェクト")]
    [SerializeField] private Transform swipeEndCollider;

    private Vector2 lastPosition;
    private Vector2 newPosition;
    private bool onTheCollider = false;
    private Vector2 draggedPosition;
    public OnSwipeEndDelegate OnSwipeEnd;

    void Start()
    {
    }

    void Update()
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        draggedPosition = eventData.position;
        lastPosition = new Vector2(transform.localPosition.x, transform.localPosition.y);
        newPosition = lastPosition;
    }

    public void OnDrag(PointerEventData data)
    {
        // With the pointer starting at x 100 and the object at x 0, moving the pointer to x 250
        // puts the object at x 150.
        newPosition.x = lastPosition.x + (data.position.x - draggedPosition.x);
        newPosition.y = lastPosition.y;
        transform.localPosition = newPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void Reset()
    {
        transform.localPosition = lastPosition;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        lastPosition = new Vector2(transform.localPosition.x, transform.localPosition.y);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onTheCollider)
        {
            OnSwipeEnd(true);
        }
        else
        {
            OnSwipeEnd(false);
        }
        onTheCollider = false;
        Reset();
    }

    public void setOnTheCollider(bool onTheCollider)
    {
        this.onTheCollider = onTheCollider;
    }
}
