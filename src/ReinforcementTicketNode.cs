/*
 * Shows one ticket option with its cost and owned count, greys out and disables its button when
 * the cost exceeds the count, and on click passes its GameObject name, both counts and its
 * Transform to the one registered handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReinforcementTicketNode : MonoBehaviour {

	[SerializeField]
	private Text needTicketText;

	[SerializeField]
	private Text userTicketText;

	[SerializeField]
	private Button button;

	private int needTicket;
	private int userTicket;

	[SerializeField]
	private Image image;

	private event onClickDelegate clickEvent;
	public delegate void onClickDelegate(string ticketName, int needTicket, int userTicket, Transform transform);

	public void setup( int needCount, int possessionCount ){
		needTicket = needCount;
		userTicket = possessionCount;
		needTicketText.text = needCount.ToString() + "枚消費";
		userTicketText.text = possessionCount.ToString() + "枚";

		if( needCount > possessionCount ){
			button.interactable = false;
			image.color = new Color( 0.7f, 0.7f, 0.7f, 0.5f );
		}
	}

	public void onClickButton(){
		if( clickEvent != null ){
			// The GameObject name stands in as the ticket name, so the node's name in the scene is
			// what reaches the server.
			clickEvent( gameObject.name, needTicket, userTicket, this.transform );
		}
	}
	/// <summary>
	/// Replaces any handler set before, so only one listener is kept.
	/// </summary>
	public void setClickEvent( onClickDelegate e ){
		this.clickEvent = e;
	}
}
