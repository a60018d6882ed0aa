/*
 * Loads a named asset bundle at start, instantiates its first GameObject asset under the object
 * named Canvas at local origin, then unloads the bundle while keeping loaded assets.
 */
using UnityEngine;
using System.Collections;

public class SummonGirlSpawner : MonoBehaviour {
	// Use this for initialization
	IEnumerator Start () {
		var coroutine = AssetBundleManager.getAssetBundle("salmongirl_cutin.unity3d");

		yield return StartCoroutine(coroutine);
		
		AssetBundle girlCutin = coroutine.Current as AssetBundle;
		GameObject summonGirl = Instantiate(girlCutin.LoadAllAssets<GameObject>()[0]);
		girlCutin.Unload(false);

		GameObject canvas = GameObject.Find("Canvas");
		summonGirl.transform.parent = canvas.transform;
		summonGirl.transform.localPosition = Vector3.zero;
	}
}
