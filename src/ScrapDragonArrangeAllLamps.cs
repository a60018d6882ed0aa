/*
 * At start, passes each non-null lamp parent's transform and name to TruckManager.arrangeAllLamps.
 */
using UnityEngine;

public class ScrapDragonArrangeAllLamps : MonoBehaviour
{
	public GameObject[] lampParents;

	private void Start()
	{
		foreach (GameObject gameObject in this.lampParents)
		{
			if (gameObject != null)
			{
				TruckManager.arrangeAllLamps(gameObject.transform, gameObject.name);
			}
		}
	}
}
