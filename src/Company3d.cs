/*
 * Builds a company's 3D showcase. The truck and avatar are requested from their managers as enemy
 * types and attached under fixed roots. Decoration trophies are loaded one by one from asset
 * bundles and placed in numbered target slots.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Company3d : MonoBehaviour {

	[SerializeField] GameObject truckRoot;
	[SerializeField] GameObject avatarRoot;

	[SerializeField] GameObject[] decorationTargets;

	public void SetTruckPartsInfoList(PartsInfoList list){
		TruckManager.Instance.GetTruckObject(TruckManager.TruckType.EnemyTruck, list, (GameObject truckObject) => {
			// Rotation is reset before parenting, and worldPositionStays false keeps this local
			// pose under truckRoot.
			truckObject.transform.localRotation = Quaternion.identity;
			truckObject.transform.SetParent(truckRoot.transform, false);
			truckObject.SetActive(true);
		});
	}

	public void SetAvatarPartsInfoList(AvatarPartsInfoList list){
		AvatarManager.Instance.GetAvatarObject(AvatarManager.AvatarType.EnemyAvatar, list, (GameObject go) => {
			go.transform.SetParent(avatarRoot.transform, false);
			go.SetActive(true);
		});
	}

	public IEnumerator SetDecorationInfoList(List<companyApi.DecorationInfo> list) {
		Debug.Log(list.ToString());
		foreach (companyApi.DecorationInfo item in list) {
			Debug.Log(item.ToString());
			var co = AssetBundleManager.getAssetBundle(item.assetBundleName, null, false);
			yield return StartCoroutine(co);
			// Waits for the bundle coroutine to finish, then reads its last yielded value as the
			// bundle.
			AssetBundle bundle = co.Current as AssetBundle;
			GameObject trophy = Instantiate(bundle.LoadAllAssets<GameObject>()[0]);
			// positionId counts from 1, so positionId 1 goes to decorationTargets[0].
			trophy.transform.SetParent(decorationTargets[item.positionId-1].transform, false);
		}
	}
}
