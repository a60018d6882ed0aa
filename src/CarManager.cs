/*
 * Builds the car once and queues callers until it is ready. GetSelfCarInstance adds each callback
 * to a multicast delegate and starts DownloadAssets only from Init. When the status is already
 * Ready, it runs the queue at once. DownloadAssets loads the cube bundle, parents its first asset
 * under the truck and then flushes the queue.
 */
using UnityEngine;
using System.Collections;


public class CarManager : MonoBehaviour
{
	private enum CarBuildStatus
	{
		Init,
		Building,
		Ready,
	}

	System.Func<int> getCarInstanceCallback;

	CarBuildStatus status = CarBuildStatus.Init;

	PartsInfoList currentPartsInfoList;


	public void GetSelfCarInstance(PartsInfoList partsInfoList, System.Func<int> callback){

		getCarInstanceCallback += callback;
		// Later calls overwrite this, but only the call that leaves Init passes it on.
		currentPartsInfoList = partsInfoList;

		if (status == CarBuildStatus.Building) {
			return;
		}

		if (status == CarBuildStatus.Ready) {
			// Invoking the multicast delegate runs every queued callback; clearing it stops them
			// from running twice.
			getCarInstanceCallback ();
			getCarInstanceCallback = null;
			return;
		}

		status = CarBuildStatus.Building;
		// DownloadAssets sets status to Ready and runs the queued callbacks when it finishes.
		StartCoroutine (DownloadAssets (currentPartsInfoList));
	}


	IEnumerator DownloadAssets(PartsInfoList partsInfoList){

		//AssetBundle準備
		var coroutine = AssetBundleManager.getAssetBundle("cube.unity3d",null,false);
		yield return StartCoroutine(coroutine);
		AssetBundle bundle = coroutine.Current as AssetBundle;
		// Only the first GameObject in the bundle is instantiated.
		var cube = Instantiate(bundle.LoadAllAssets<GameObject>()[0]);

		//AssetBundle利用後はキャッシュ
		bundle.Unload(false);

		// The truck is found by name in the scene, and the cube is set at its origin.
		GameObject truck = GameObject.Find ("unity_base_truck_4_baked");

		//truckのchildで紐付ける
		cube.transform.parent = truck.transform;
		cube.transform.localPosition = new Vector3 (0f, 0f, 0f);

		status = CarBuildStatus.Ready;
		if (getCarInstanceCallback != null) {
			getCarInstanceCallback ();
			getCarInstanceCallback = null;
		}
	}
}
