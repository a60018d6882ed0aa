/*
 * Groups the ticket nodes and wires the normal and bronze ones to a shared internal handler. That
 * handler moves one cursor onto whichever node was clicked, then passes the ticket name and
 * counts, without the Transform, to the handler registered through setClickEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectTicketView : MonoBehaviour {
	
	[SerializeField]
	private ReinforcementTicketNode normalTicket;

	[SerializeField]
	private ReinforcementTicketNode bronzeTicket;

	[SerializeField]
	private ReinforcementTicketNode silverTicket;

	[SerializeField]
	private ReinforcementTicketNode goldTicket;

	[SerializeField]
	private GameObject SelectCursor;

	private event onClickDelegate clickEvent;
	public delegate void onClickDelegate( string ticketName, int needTicket, int userTicket );

	public void setup( int needNormalTicket, int userNormalTicket, int needBronzeTicket, int userBronzeTicket ){
		normalTicket.setup( needNormalTicket, userNormalTicket );
		normalTicket.setClickEvent( selectUseTicket );

		bronzeTicket.setup( needBronzeTicket, userBronzeTicket );
		bronzeTicket.setClickEvent( selectUseTicket );
	}

	private void selectUseTicket( string ticketName, int needTicket, int userTicket, Transform transform ){
		// The cursor is reparented under the clicked node and reset to unit scale and zero local
		// offset, so it sits exactly on that node whichever one was picked last.
		SelectCursor.SetActive( true );
		SelectCursor.transform.SetParent( transform );
		SelectCursor.transform.localScale = Vector3.one;
		SelectCursor.transform.localPosition = Vector3.zero;

		if( clickEvent != null ){
			clickEvent( ticketName, needTicket, userTicket );
		}
	}

	public void setClickEvent( onClickDelegate e ){
		this.clickEvent = e;
	}
}
