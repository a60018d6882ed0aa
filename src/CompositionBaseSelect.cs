using UnityEngine;

/// <summary>
/// Base-part step of the composition screen: remembers the part picked in the base list and, on commit,
/// hands it to the material step, as CompositionTop does for a base part passed in from another scene.
/// </summary>
public class CompositionBaseSelect : MonoBehaviour {

	[SerializeField]
	private CompositionSelect compositionSelect;

	[SerializeField]
	private CompositionSelect materialSelect;

	private CompositionTop.PartsDataWrapper basePartsItem;

	private void Start() {
		compositionSelect.OnPartsItemSelectedEvent += OnPartsItemSelected;
	}

	/// <summary>
	/// Base mode allows one selection; null means the selection was cleared.
	/// </summary>
	private void OnPartsItemSelected(CompositionTop.PartsDataWrapper selectedPartsItem) {
		basePartsItem = selectedPartsItem;
	}

	/// <summary>
	/// Moves to material selection with the chosen base part; without one the screen stays as it is.
	/// </summary>
	public void OnBasePartsComit() {
		if (basePartsItem == null) {
			return;
		}

		gameObject.SetActive(false);
		materialSelect.gameObject.SetActive(true);

		compositionSelect.SetupMaterialSelect(materialSelect, basePartsItem);
		materialSelect.GetComponent<CompositionMaterialSelect>().SetUp(basePartsItem);
	}
}
