/*
 * Holds one prize entry from exchangeApi, with its price converted to int. Every value is fixed at
 * construction except limitCount, which ExchangeItem lowers after an exchange through
 * setLimitCount.
 */
using UnityEngine;

public class ExchangeItemData {

	public int constId { get; private set; }

	public string prizeType { get; private set; }
	public string itemName { get; private set; }
	public string itemId { get; private set; }
	public string description { get; private set; }
	public string itemImageUrl { get; private set; }

	public int limitCount { get; private set; }

	public int price { get; private set; }

	public bool isLimit { get; private set; }

	public void setLimitCount ( int limitCount ) {

		this.limitCount = limitCount;
	}

	public ExchangeItemData ( exchangeApi.prizeData data ) {

		constId = data.id;
		prizeType = data.prizeType;

		itemName = data.name;

		itemId = data.prizeId;

		description = data.description;

		itemImageUrl = data.images;

		price = System.Convert.ToInt32 ( data.price );

		isLimit = data.isLimit;

		limitCount = data.limitCount;
	}

	/// <summary>
	/// Private, so instances only come from API data.
	/// </summary>
	private ExchangeItemData () {

	}
}
