/*
 * Spawns one randomly chosen prefab from itemPrefabs as a child of this object when it starts.
 */
using System;
using UnityEngine;

public class GotItem3DView : MonoBehaviour
{
	public GameObject[] itemPrefabs;

	private void Start()
	{
		// The integer Range excludes its upper bound, so the index runs from 0 to Length − 1.
		int i = UnityEngine.Random.Range(0, this.itemPrefabs.Length);
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.itemPrefabs[i]);
		gameObject.transform.SetParent(base.transform, false);
	}
}
