/*
 * Forwards each pointer click on this object to a UnityEvent set in the Inspector, through
 * IPointerClickHandler; the null check skips the call when no event exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// スクロールバー上で動作するボタン。
/// ScrollRect上でボタンを表示させメッセージを送付するためのコンポーネント。
/// </summary>
public class ClickHandlerInsideScrollRect : MonoBehaviour, IPointerClickHandler {

	/// <summary>
	/// ボタンをクリックしたときに実行するイベント
	/// </summary>
	[SerializeField]
	private UnityEvent onPointerClick;

	public void OnPointerClick(PointerEventData eventData) {
		if(onPointerClick != null) {
			onPointerClick.Invoke();
		}
	}
}
