using UnityEngine;
using game.common.delivery;
using game.common.window;

/// <summary>
/// Merge scene (gousei_animatic_0) after a composition: reads the result the composition screen
/// left under "CompositionProduction" and shows the base part before and after in the result
/// window. Its close goes back to the composition screen with the same base part.
/// </summary>
public class CompositionProduction : MonoBehaviour {

	[SerializeField]
	private GameObject compositionResultWindowPrefab;

	void Start()
	{
		// The true argument also removes the entry, so reopening the scene without new data shows
		// nothing. An older selection screen keeps its CompositionData object across the load
		// instead.
		var parcels = Depot.instance().get("CompositionProduction", true);
		CompositionData data;
		if (parcels != null)
		{
			data = parcels.get("compositionData").obtain<CompositionData>();
		}
		else
		{
			data = FindObjectOfType<CompositionData>();
			if (data == null)
			{
				return;
			}
		}

		var window = WindowInstantiater.create(compositionResultWindowPrefab).GetComponent<CompositionResultWindow>();
		window.setup(data.basePartsData, data.executeCompositionResult.parts_data, data.basePartsSprite);
		window.setOnCloseButtonEvent(() =>
		{
			// CompositionTopScene honours the base id only while the part can still be enhanced;
			// otherwise it opens on base selection.
			Depot.instance().add("Composition", Parcel.create<int>("base_parts_id", data.basePartsData.id));
			SceneUtils.Instance.LoadScene("CompositionTopScene", SceneUtils.SceneEffectType.fade, "GarageTop");
		});
	}
}
