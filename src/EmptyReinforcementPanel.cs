/*
 * On click, stores a parcel with isReinforcement set to true under the AvatarPartsList key in the
 * Depot; no scene changes here.
 */
using UnityEngine;
using game.common;

public class EmptyReinforcementPanel : MonoBehaviour
{
	public void onclick()
	{
		game.common.delivery.Parcels parcels = new game.common.delivery.Parcels ();
		parcels.add (game.common.delivery.Parcel.create ("isReinforcement", true));
		ISingleton<game.common.delivery.Depot>.instance().add ("AvatarPartsList", parcels);
	}
}
