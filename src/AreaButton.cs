/*
 * Sets up one area-select button's display from caller-supplied values: its label, whether it can
 * be clicked, an enemy-count text, a running effect and a "next" marker.
 */
using UnityEngine;
using UnityEngine.UI;
public class AreaButton : MonoBehaviour
{
	[SerializeField]
	private Button button;

	[SerializeField]
	private Text buttonLabel;

	[SerializeField]
	private Animator effectAnimator;

	[SerializeField]
	private Image effectImage;

	[SerializeField]
	private GameObject nextObject;

	[SerializeField]
	private Text enemyNumText;

	public void SetAreaName(string areaName)
	{
		buttonLabel.text = areaName;
	}

	public void SetAreaButtonEnabled(bool enabled, bool running, bool isNewest, string enemyNumText)
	{
		button.enabled = enabled;
		// A disabled button gets a gray label and an enabled one a white label.
		buttonLabel.color = ((!enabled) ? Color.gray : Color.white);
		this.enemyNumText.text = enemyNumText;
		// The animator and the effect image are switched together, so the effect plays and shows
		// only while running.
		effectAnimator.enabled = running;
		effectImage.gameObject.SetActive(running);
		nextObject.SetActive(isNewest);
	}
}
