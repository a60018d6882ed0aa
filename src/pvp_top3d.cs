/*
 * Passes top info into the 3D view. Truck parts go to the user's TruckController, the avatar is
 * fetched through a callback and attached to the truck once delivered, and setEventCamera moves
 * the camera stand for event mode.
 */
using UnityEngine;

public class pvp_top3d : MonoBehaviour
{
	[SerializeField] private TruckController userTruckController;
	[SerializeField] private Transform camstandTrans;

	public void setTruckPartsInfo(PartsInfoList info){
		userTruckController.initialize(info, null);
	}

	public void setAvatarPartsInfo(AvatarPartsInfoList info){
		AvatarManager.Instance.GetAvatarObject(AvatarManager.AvatarType.UserAvatar, info, (avatar) => {
			avatar.SetActive(true);
			userTruckController.setAvatar(avatar);
        });
    }
    public void setEventCamera(){
        camstandTrans.localPosition = new Vector3(0.5f, 0.1f, 0.5f);
        camstandTrans.localEulerAngles = new Vector3(0f, -28f, 0f);
    }
}
