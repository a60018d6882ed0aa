/*
 * Renders one item row and turns its single button into either an exchange action or a limit-over
 * action, depending on the item's kind. setup must run before a press, since onButtonPressed reads
 * the stored data to choose which of the two handlers to call. Each handler is skipped when unset.
 * The button is greyed and its Button component disabled when the holdings fall short.
 */
using UnityEngine;

public class LimitOverItemNode : MonoBehaviour {

	public delegate void OnLimitOverButtonPressDelegate ( LimitOverItemData data );
	public delegate void OnExchangeButtonPressDelegate ( LimitOverItemData data );

	[SerializeField]
	private game.common.UrlToImage urlToImage;
	[SerializeField]
	private UnityEngine.UI.Text itemNameText;
	[SerializeField]
	private UnityEngine.UI.Text messageText;

	[SerializeField]
	private UnityEngine.UI.Text possessionNumText;
	[SerializeField]
	private UnityEngine.UI.Text needNumText;
	[SerializeField]
	private GameObject needNumTextParent;

	[SerializeField]
	private GameObject buttonObject;
	[SerializeField]
	private UnityEngine.UI.Text buttonText;

	private LimitOverItemData data;

	private event OnLimitOverButtonPressDelegate onLimitOverButtonPressEvent;
	private event OnExchangeButtonPressDelegate onExchangeButtonPressEvent;

	public void setOnLimitOverButtonPressEvent ( OnLimitOverButtonPressDelegate e ) {

		this.onLimitOverButtonPressEvent = e;
	}

	public void setOnExchangeButtonPressEvent ( OnExchangeButtonPressDelegate e ) {

		this.onExchangeButtonPressEvent = e;
	}

	public void onButtonPressed () {

		// The same on-screen button fires different callbacks. The item's kind decides which, not
		// the label.
		if ( this.data.getIsExchangeItem () ) {

			if ( this.onExchangeButtonPressEvent != null ) {

				this.onExchangeButtonPressEvent ( data );
			}
		} else {

			if ( this.onLimitOverButtonPressEvent != null ) {

				this.onLimitOverButtonPressEvent ( data );
			}
		}
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void setup ( LimitOverItemData data ) {

		this.data = data;

		this.urlToImage.setUrl ( data.getItemImageUrl () );
		// The image load is started right after the URL is set, each time the node is set up
		// again.
		this.urlToImage.excute ();

		itemNameText.text = data.getName ();
		messageText.text = data.getDescription ();

		if ( data.getIsExchangeItem () ) {

			needNumTextParent.SetActive ( true );

			this.possessionNumText.text = data.getPossessionNumber().ToString();
			this.needNumText.text = data.getNeedExchangeNumber().ToString();

			buttonText.text = "交換";
	
			// 交換する数に足りなければボタンを押せなくする
			if ( data.getPossessionNumber() < data.getNeedExchangeNumber() ) {

				// Example: holding 4 with 5 needed greys the row, while 5 of 5 enables it.
				// Disabling the Button component stops clicks, and the grey tint shows that state.
				this.buttonText.color = Color.gray;
				var colorOb = this.buttonObject.GetComponent<UnityEngine.UI.Image>();
				colorOb.color = Color.gray;
				var btn = this.buttonObject.GetComponent<UnityEngine.UI.Button>();
				btn.enabled = false;

			} else {

				// The enabled branch resets the colours and the component explicitly because the
				// view reuses nodes. Otherwise a node greyed for an earlier item would stay grey.
				this.buttonText.color = Color.white;
				var colorOb = this.buttonObject.GetComponent<UnityEngine.UI.Image>();
				colorOb.color = Color.white;
				var btn = this.buttonObject.GetComponent<UnityEngine.UI.Button>();
				btn.enabled = true;
			}
		} else {

			// Limit-over items hide the required count and need at least one held to be usable.
			needNumTextParent.SetActive ( false );

			this.possessionNumText.text = data.getPossessionNumber().ToString();

			buttonText.text = "限界突破へ";

			// 限界突破に足りなければボタンを押せなくする
			if ( data.getPossessionNumber() <= 0 ) {

				this.buttonText.color = Color.gray;
				var colorOb = this.buttonObject.GetComponent<UnityEngine.UI.Image>();
				colorOb.color = Color.gray;
				var btn = this.buttonObject.GetComponent<UnityEngine.UI.Button>();
				btn.enabled = false;

			} else {

				this.buttonText.color = Color.white;
				var colorOb = this.buttonObject.GetComponent<UnityEngine.UI.Image>();
				colorOb.color = Color.white;
				var btn = this.buttonObject.GetComponent<UnityEngine.UI.Button>();
				btn.enabled = true;
			}
		}
	}
}
