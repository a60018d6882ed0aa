/*
 * Unifies two EvolutionApi entry types into one item for the list view. isExchangeItem records
 * which constructor built it and decides which button path LimitOverItemNode takes.
 */
using UnityEngine;

public class LimitOverItemData {

	private string id;
	private string name;
	private string itemImageUrl;
	private string description;
	private int possessionNumber;
	private int needExchangeNumber;
	private bool isExchangeItem;
	private string dialogMessage;
	private int rarity;

	private LimitOverItemData()  {

	}

	/// <summary>
	/// Pieces are exchangeable. The required count and dialog message come from the API; the node's
	/// enable check and EvolutionTop's confirmation dialog use them.
	/// </summary>
	public LimitOverItemData ( EvolutionApi.pieceData data ) {

		this.id = data.pieceId;
		this.name = data.pieceName;
		this.itemImageUrl = data.pieceImageUrl;
		this.description = data.pieceDescription;
		this.possessionNumber = data.pieceCount;
		this.needExchangeNumber = data.exchangeCount;
		this.isExchangeItem = true;
		this.dialogMessage = data.dialogMessage;
		this.rarity = data.rarity;
	}

	/// <summary>
	/// Lumps are not exchangeable, so the required count is 0 and the dialog message is empty. Only
	/// possession decides their button.
	/// </summary>
	public LimitOverItemData ( EvolutionApi.lumpItemData data ) {

		this.id = data.lumpId;
		this.name = data.lumpName;
		this.itemImageUrl = data.lumpImageUrl;
		this.description = data.lumpDescription;
		this.possessionNumber = data.lumpCount;
		this.needExchangeNumber = 0;
		this.isExchangeItem = false;
		this.dialogMessage = string.Empty;
		this.rarity = data.rarity;
	}

	public string getId () {

		return id;
	}

	public string getName () {

		return name;
	}

	public string getItemImageUrl () {

		return itemImageUrl;
	}

	public string getDescription () {

		return description;
	}

	public int getPossessionNumber () {

		return possessionNumber;
	}

	public int getNeedExchangeNumber () {

		return needExchangeNumber;
	}

	public bool getIsExchangeItem () {

		return isExchangeItem;
	}

	public string getDialogMessage () {

		return dialogMessage;
	}

	public int getRarity () {

		return rarity;
	}
}
