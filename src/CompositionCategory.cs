using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Category tab group of the composition part list: the active tab is shown pressed (not interactable),
/// every other tab under this group can be pressed.
/// </summary>
public class CompositionCategory : MonoBehaviour {

	public void ActivateCategory(CompositionCategoryButton activeButton) {
		foreach (CompositionCategoryButton button in GetComponentsInChildren<CompositionCategoryButton>(true)) {
			Button uiButton = button.GetComponent<Button>();
			if (uiButton != null) {
				uiButton.interactable = (button != activeButton);
			}
		}
	}
}
