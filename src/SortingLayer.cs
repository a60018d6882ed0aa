/*
 * Copies a serialized sorting layer name and order onto every Renderer on this GameObject,
 * reapplying both on Awake and on each inspector change, including in edit mode.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode()]

public class SortingLayer : MonoBehaviour {
	[SerializeField]
	private int orderInLayer;
	Renderer _renderer;
	[SerializeField]
	[SortingLayerAttribute]
	string layerName = "Default";

	void Awake(){

		LayerName = layerName;
		OrderInLayer = orderInLayer;

	}

	void OnValidate(){

		LayerName = layerName;
		OrderInLayer = orderInLayer;

	}

	public string LayerName {
		get { return layerName; }
		set { 
			layerName = value;
			// Every Renderer on the GameObject gets the same layer, not just the one
			// RequireComponent guarantees.
			foreach (Renderer r in GetComponents<Renderer>()) {
				r.sortingLayerName = layerName;
			}
		}
	}

	public int OrderInLayer {
		get { return orderInLayer; }
		set { 
			orderInLayer = value;
			foreach (Renderer r in GetComponents<Renderer>()) {
				r.sortingOrder = orderInLayer;
			}
		}
	}
}

class SortingLayerAttribute : PropertyAttribute { }
