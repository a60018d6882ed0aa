using UnityEngine;

/// <summary>
/// A category tab of the composition part list; category names the parts it shows ("all", "core", ...).
/// </summary>
public class CompositionCategoryButton : MonoBehaviour {

	public string category;
}
