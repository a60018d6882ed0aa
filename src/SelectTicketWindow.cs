/*
 * Runs the reinforcement confirmation dialog. Setup requests a preview from the server, fills in
 * name, level, icon, before and after stats, ticket counts and required time, and leaves the
 * decide button disabled. Picking a ticket stores its name and enables decide. Deciding sends the
 * stored id and ticket name to the server, then raises reinforceEvent or, with no handler, opens
 * the reinforcement scene with the current scene as the way back. The window closes after the
 * execute response in every case and destroys itself when the close animation ends.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.window;
using game.common.delivery;
using System.Collections.Generic;

public class SelectTicketWindow : WindowBase {

	public delegate void onReinforceDelegate();
	public event onReinforceDelegate reinforceEvent;

	[SerializeField]
	private SelectTicketView selectTicketView;

	[SerializeField]
	private GameObject notEnoughTicketField;

	[SerializeField]
	private Button decideButton;

	[SerializeField]
	private PartsChangeStatusView statusView;

	[SerializeField]
	private Text partsName;

	[SerializeField]
	private Text equipLevel;

	[SerializeField]
	private UrlToImage partsIcon;

	[SerializeField]
	private GameObject reinforcementBadge;

	[SerializeField]
	private Text reinforcementBadgeText;

	/// <summary>
	/// Taken from the preview response rather than the setup argument, and sent back when
	/// executing.
	/// </summary>
	private int primaryId;

	/// <summary>
	/// Holds the clicked node's GameObject name, which the execute request sends as the chosen
	/// ticket.
	/// </summary>
	private string selectTicketName;

	[SerializeField]
	private NeedTimeView needTime;

	protected override void initialize(){
		// Once the close animation ends, the window is removed instead of left hidden.
		setOnEndCloseAnimationEvent( delegate {
			gameObject.SetActive( false );
			Destroy( gameObject );
		});
	}

	public void setup( int primaryId, int enhancedCount ){
		avatarApi.confReinforcementAvatar( this, primaryId, enhancedCount, delegate(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<avatarApi._confReinforcementPartsResponseBody> res) {
			if( error != null ){
				Debug.LogError( "Error = " + error.message );
				return;
			}

			if( res != null ){
				var responseBody = res.result.body;
				this.primaryId = responseBody.avatarData.primaryId;
				partsName.text = responseBody.avatarData.name;
				equipLevel.text = "装備可能Lv" + responseBody.avatarData.enableEquipLevel;
				partsIcon.setUrl( responseBody.avatarData.avatarImageUrl );
				partsIcon.excute();

				//強化値ブランク
				if( responseBody.avatarData.beforeReinforceCount > 0 ){
					// Shows the current reinforcement count, for example 2 becomes "+2"; the badge
					// is hidden at zero or below.
					reinforcementBadge.SetActive( true );
					reinforcementBadgeText.text = "+" + responseBody.avatarData.beforeReinforceCount;
				}
				else{
					reinforcementBadge.SetActive( false );
				}

				var before = new List<int>();
				// Both lists use the same order (attack, defence, then the two Hissatsu values),
				// so index i in each refers to the same stat.
				before.Add( responseBody.avatarData.beforeAtk );
				before.Add( responseBody.avatarData.beforeDef );
				before.Add( responseBody.avatarData.beforeHissatsuAtk );
				before.Add( responseBody.avatarData.beforeHissatsuDef );

				var after = new List<int>();
				after.Add( responseBody.avatarData.afterAtk );
				after.Add( responseBody.avatarData.afterDef );
				after.Add( responseBody.avatarData.afterHissatsuAtk );
				after.Add( responseBody.avatarData.afterHissatsuDef );

				statusView.setParam( before, after );
				statusView.setReinforceStatus( responseBody.avatarData.beforeReinforceCount
                                               , responseBody.avatarData.afterReinforceCount
				                               , responseBody.avatarData.enhanceMax );

				//[Reinforcement]チケット所持数テキスト			
				selectTicketView.setup( responseBody.needNormalTicket
				                       , responseBody.normalTicketCount
				                       , responseBody.needBronzeTicket
				                       , responseBody.bronzeTicketCount );
				selectTicketView.setClickEvent( selectTicket );

				//[Reinforcement]チケット不足フィールドの見極め
				var isEnough = ( responseBody.needNormalTicket <= responseBody.normalTicketCount || responseBody.needBronzeTicket <= responseBody.bronzeTicketCount ) ? true : false;
				notEnoughTicketField.SetActive( !isEnough );
				
				//[Reinforcement]決定ボタンのインタラクト可能性
				decideButton.interactable = false;

				needTime.setTime( responseBody.needTime );
			}
		});
	}

	//[Reinforcement]ボタンでチケット選択時
	private void selectTicket( string ticketName, int needTicket, int userTicket ){
		// Decide stays disabled until here because the execute request needs selectTicketName.
		decideButton.interactable = true;
		selectTicketName = ticketName;
	}

	public void onClickCancelButton(){
		disableButtons();
		close();
	}

	public void onDecideButton(){
		disableButtons();
		executeReinforceParts();
	}

	private void executeReinforceParts(){
		avatarApi.execReinforcementAvatar( this, primaryId, selectTicketName, delegate(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<avatarApi._execReinforcementPartsResponseBody> res) {
			if( error != null ){
				Debug.LogError( "Error = " + error.message );
			}
			else if( res != null ){
				var responseBody = res.result.body;
				// Only a true status triggers the follow-up. A false status just closes the
				// window.
				if( responseBody.status == true ){
					if( reinforceEvent != null ){
						reinforceEvent();
					}
					else{
						LinkButton lb = new LinkButton();
						lb.SceneName = "AvatarReinforcement";
						lb.BackSceneName = Application.loadedLevelName;
						lb.OnClick();
					}
				}
			}
			// Runs after an error, a null response and a success alike.
			close();
		});
	}

	public static void createInstance( GameObject prefab, int primaryId, int enhancedCount, onReinforceDelegate e ){
		var go = WindowInstantiater.create( prefab );

		var select = go.GetComponent<SelectTicketWindow>();
		select.setup( primaryId, enhancedCount );
		// Runs after setup has only started the preview request. The handler is read later, when
		// the execute response arrives.
		select.setEvent( e );
	}

	public void setEvent( onReinforceDelegate e ){
		reinforceEvent = e;
	}

	public void onBuyTicketButton(){
		Parcels depotParcels = new Parcels();
		depotParcels.add( Parcel.create( "TabName", "SideBizTab" ) );
		// Stores a parcel under the "ItemShop" key in the Depot singleton, then closes the window
		// the same way Cancel does.
		ISingleton<Depot>.instance().add( "ItemShop", depotParcels );
		onClickCancelButton();
	}
}
