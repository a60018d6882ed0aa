/*
 * Shows one exchange-shop entry, the number the user can pick and whether exchange is allowed,
 * then reports the choice to a single handler. setup fills the texts and subscribes to the select
 * button. updatePanel rebuilds the choice list and the button state from the user's current
 * holdings. The handler receives a callback that subtracts the chosen number from the item's
 * remaining limit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using game.common.selectItemWindow;

public class ExchangeItem : MonoBehaviour {

	public delegate void exchangeDelegate(string itemName, int constId, string itemId, int price, int exchangeNumber, string prizeType, string imageUrl, System.Action callback = null, bool isEnableExchange = true);

	[SerializeField] private Text needKindText;
	[SerializeField] private Text priceText;
	[SerializeField] private Text itemName;
	[SerializeField] private Text description;
	[SerializeField] private Text limitCountText;
	[SerializeField] private GameObject limitObject;
	[SerializeField] private SelectButton selectButton;
	[SerializeField] private game.common.UrlToImage urlToImage;

	public event exchangeDelegate exchangeEvent;

	private int currentSelectNumber;
	private ExchangeItemData itemData;

	[SerializeField]
	private GameObject medalIcon;
	[SerializeField]
	private GameObject badgeIcon;

	[SerializeField]
	private game.common.button.ButtonController exchangeButton;

	public void setup ( ExchangeItemData itemData, bool isMedal, int userPossession ) {
			
		this.medalIcon.SetActive ( isMedal );
		this.badgeIcon.SetActive ( !isMedal );

		this.itemData = itemData;

		urlToImage.setUrl ( itemData.itemImageUrl );

		selectButton.onSelectedEvent += this.onChangeNumber;

		itemName.text = itemData.itemName;
		description.text = itemData.description;
		priceText.text = itemData.price.ToString () + "枚";

		updatePanel ( userPossession );
	}

	/// <summary>
	/// Options run from 1 to 10, then from 20 to 100 in steps of 10. They are capped by how many
	/// the holdings can buy and, if the item is limited, by the remaining count. Example: 250 held
	/// at price 10 gives max 25, so the options are 1-10 and 20. With a limit of 3, only 1-3 are
	/// offered. With a price of 0 or less, nothing changes, including the current selection.
	/// </summary>
	private void setSelectButton ( int possessionMedal, int price, int exchangeCount, bool isLimit ) {

		if ( price > 0 ) {

			var datas = new List<SelectItemData> ();
			int max = possessionMedal / price;

			if ( max == 0 ) max = 1;// 持っているメダルでは購入できないので「１個」だけ

			for ( int i = 1; i <= max; i++ ) {

				if ( ( isLimit == true && i > exchangeCount ) || i > 10 ) break;

				datas.Add ( new SelectItemData ( i + "個" ) );
			}

			for ( int i = 20; i <= max; i += 10 ) {

				if ( ( isLimit == true && i > exchangeCount ) || i > 100 ) break;

				datas.Add ( new SelectItemData ( i + "個" ) );
			}

			selectButton.setDatas ( datas.ToArray () );
			currentSelectNumber = 1;
			selectButton.setCurrentSelectedItem ( currentSelectNumber + "個" );
		}
	}

	private void checkEnoughMedal ( int possessionMedal, int price, int exchangeCount, bool isLimit ) {

		// Compares holdings with the price of one unit, not with the price times the selected
		// number. A limited item with none left is disabled regardless.
		bool flag = ( ( possessionMedal >= price ) ? true : false );

		if ( isLimit == true && exchangeCount <= 0 ) {

			flag = false;
		}

		if ( flag ) {

			exchangeButton.enable ();
		}
		else {

			exchangeButton.disable ();
		}
	}

	public void updatePanel ( int possessionMedal ) {

		setSelectButton ( possessionMedal, itemData.price, itemData.limitCount, itemData.isLimit );
		checkEnoughMedal ( possessionMedal, itemData.price, itemData.limitCount, itemData.isLimit );

		limitObject.SetActive ( itemData.isLimit );

		if ( itemData.isLimit ) {

			limitCountText.text = itemData.limitCount.ToString () + "個";

			if ( itemData.limitCount <= 0 ) {

				exchangeButton.disable ();
			}
		}
	}

	private void onChangeNumber ( string number ) {

		// Labels are built as a number plus the "個" suffix, so stripping the suffix leaves digits
		// for the conversion.
		number = number.Replace ( "個", string.Empty );

		currentSelectNumber = System.Convert.ToInt32 ( number );
	}

	public void onClickExchangeButton () {
		
		if (this.exchangeEvent != null) {

			this.exchangeEvent ( itemName.text, itemData.constId, itemData.itemId, itemData.price, currentSelectNumber, itemData.prizeType, itemData.itemImageUrl, () => {

				// currentSelectNumber is read when the callback runs, not when the button was
				// pressed. The panel text is not refreshed here.
				updateLimitCount ( currentSelectNumber );
			} );
		}
	}

	public void setEvent ( exchangeDelegate e ) {
			
		// Assignment replaces any earlier handler instead of adding one.
		this.exchangeEvent = e;
	}

	public void updateLimitCount ( int exchangeNum ) {

		// No lower bound is applied here. updatePanel shows zero or less as unavailable.
		itemData.setLimitCount ( itemData.limitCount - exchangeNum );
	}
}
