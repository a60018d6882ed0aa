/*
 * Vertical swipe control on a madonna truck. AttachMadonna links it with the truck and Work.
 * Dragging moves swipeImage up or down with the finger, and releasing far enough upward, or over
 * the end collider, hides the control and asks Work to stock the madonna. A click without a drag
 * starts a normal transport instead. The truck's events hide or show the control, and RewindSwipe
 * shows it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/**
 * 要約
 * 
 * スワイプ仕様
 * 
 * できるだけ、どこからでもスワイプを始める事ができるようにして欲しいとの要望です。
 * スライドは、必ず「縦方向」に行う事ができるようにして下さい。
 * 最初にスワイプする箇所に、該当スライドの高さの５分の１のマージンを持たせるようにして下さい。
 * ライドは５分の１以上、上に行かないと完了判定にはならないようにして下さい。
 * その為、最初にタッチする場所からマイナスにスライドした場合は、完了判定にさせない事（該当スライドは上下にのみスライドできるものとする）。
 */

public class MaddonaSwiper : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler {

    Work work;
    EnemyTruck madonna;

    [SerializeField]
    [Tooltip( "オブジェクトのコンテナ" )]
    private GameObject container;

    [SerializeField]
    [Tooltip( "スワイプするオブジェクト" )]
    private GameObject swipeTarget;

    [SerializeField]
    [Tooltip( "スワイプ完了を検出するための判定用オブジェクト" )]
    private GameObject swipeEndCollider;

    [SerializeField]
    private Image swipeImage;

    private RectTransform rectTransform;
    private Vector2		lastPosition;
	private Vector2     newPosition;
	private Vector2     draggedPosition;

	// ドラッグ中の状態を管理するフラグ
	private bool		dragging;
    private bool        onTheCollider;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void AttachMadonna(Work work, EnemyTruck madonna)
    {
        this.work = work;
        this.madonna = madonna;

        // The back-reference lets the truck hide this swiper while paused and report it through
        // hasMaddonaSwiper.
        madonna.maddonaSwiper = this;

        this.madonna.OnBeginTransportEvent += (EnemyTrucke) =>
        {
            gameObject.SetActive(false);
        };

        this.madonna.onMadonnaMaxEvent += (madonnaMax) =>
        {
            gameObject.SetActive(!madonnaMax);
        };
    }

	// ドラッグ開始
	public void OnBeginDrag(PointerEventData eventData) {

		dragging = true;

		// 自分のrectTransformを取る
		rectTransform	= swipeTarget.GetComponent<RectTransform>();

		// https://docs.unity3d.com/ScriptReference/EventSystems.PointerEventData-position.html
		// フック先のイベントに引数としてベースイベントデータが入ってくる
		// そこから現在の指の位置を取る
		draggedPosition = eventData.position;

		// The start point is this object's own local position, while OnDrag and Reset move
		// swipeImage.
		lastPosition	= new Vector2( this.transform.localPosition.x, this.transform.localPosition.y );
		newPosition		= lastPosition;
	}

    public void OnDrag(PointerEventData data)
    {
        // X stays fixed and y follows the finger's vertical travel: starting from 0, a press at
        // 300 moved to 360 puts the image at 60.
        newPosition.x = lastPosition.x;
        
        // 現在位置計算(Y軸+差分だけ動かす)
        newPosition.y = lastPosition.y + (data.position.y - draggedPosition.y);

        // 移動させる
        swipeImage.transform.localPosition = newPosition;
	}

	public void OnEndDrag( PointerEventData eventData ) {
        dragging = false;
    }

    /// ストックが完了したときに外から呼ぶ
    public void RewindSwipe()
    {
        gameObject.SetActive(true);
    }

    /// クリックでマドンナを輸送する
    public void OnClick() {
		// dragging is cleared only in OnEndDrag, so a click reported while a drag is active is
		// ignored.
		if( !dragging ) {
            madonna.OnBeginTransport();
		}
    }

    public void Reset() {        
        // 自分をもとの場所に戻す
        swipeImage.transform.localPosition = lastPosition;
	}

    public void OnPointerDown(PointerEventData eventData)
    {}

    public void OnPointerUp(PointerEventData eventData) {

		float height	= gameObject.GetComponent<RectTransform>().rect.height;
		// The threshold is a fifth of this object's height: a height of 500 gives 100, so moving
		// 120 upward stocks the madonna and any downward move does not.
		float margin	= height / 5;

		if( (eventData.position.y - eventData.pressPosition.y) > margin || onTheCollider) {
            gameObject.SetActive(false);
            work.StockMaddona(container, this, madonna);
        }

        // Always reset after release, stocked or not, so the image snaps back and the collider
        // flag does not carry over to the next touch.
        onTheCollider = false;
        Reset();
    }

    public void setOnTheCollider(bool onTheCollider) {
        this.onTheCollider = onTheCollider;

    }
} // class
