/*
 * Shows the player's ranking entry with up to two neighbouring entries in three fixed panels, then
 * fires the rank-in animation. setup hides every panel first, so when no entry has IsMine set all
 * three stay hidden and no trigger fires.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankingView : MonoBehaviour
{
	[SerializeField] private Animator anim_;

	[SerializeField] private GameObject rankPanelMyself;
	[SerializeField] private GameObject rankPanelOther1;
	[SerializeField] private GameObject rankPanelOther2;

	public void setup( List<RankingData> datas ) {
		rankPanelMyself.SetActive( false );
		rankPanelOther1.SetActive( false );
		rankPanelOther2.SetActive( false );

		var data = datas.Find( d => d.IsMine == true );
		if( data != null ) {
			rankPanelMyself.SetActive( true );

			var panel = rankPanelMyself.GetComponent<RankingPanel>();
			panel.setup( data );

			// Other1 normally shows the rank just above the player. If none exists, as for first
			// place, the player's panel moves to the top and Other1 shows the entry two ranks
			// below, moved to the bottom, so two lower neighbours still appear.
			var data1 = datas.Find( d => data.Rank - 1 == d.Rank );
			if( data1 != null ) {
				rankPanelOther1.SetActive( true );
				panel = rankPanelOther1.GetComponent<RankingPanel>();
				panel.setup( data1 );

			} else {
				rankPanelMyself.transform.SetAsFirstSibling();
				var data2 = datas.Find( d => data.Rank + 2 == d.Rank );
				if( data2 != null ) {
					rankPanelOther1.SetActive( true );
					rankPanelOther1.transform.SetAsLastSibling();
					panel = rankPanelOther1.GetComponent<RankingPanel>();
					panel.setup( data2 );
				}
			}

			// Mirror of the branch above. Other2 shows the rank just below; failing that, the
			// player's panel moves last and Other2, moved first, shows the entry two ranks above.
			var data3 = datas.Find( d => data.Rank + 1 == d.Rank );
			if( data3 != null ) {
				rankPanelOther2.SetActive( true );
				panel = rankPanelOther2.GetComponent<RankingPanel>();
				panel.setup( data3 );

			} else {
				rankPanelMyself.transform.SetAsLastSibling();
				var data2 = datas.Find( d => data.Rank - 2 == d.Rank );
				if( data2 != null ) {
					rankPanelOther2.SetActive( true );
					rankPanelOther2.transform.SetAsFirstSibling();
					panel = rankPanelOther2.GetComponent<RankingPanel>();
					panel.setup( data2 );
				}
			}

			// RankIn
			anim_.SetTrigger( "IsRankIn" );
		}
	}
}
