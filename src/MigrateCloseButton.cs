/*
 * Chooses which migration panel opens and where closing leads. Awake switches from the menu to the
 * get-migration panel when the depot's BannerCommand command is get_migration. OnClose destroys
 * this object on Splash and otherwise fades to Menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MigrateCloseButton : MonoBehaviour {
	private string bannerCommand;
	
	[SerializeField]
	GameObject getMigration;
	[SerializeField]
	GameObject menuPanel;
	// Use this for initialization

	private void Awake() {
		var depot = game.common.ISingleton<game.common.delivery.Depot>.instance();
		var parcels = depot.get ("BannerCommand");
		if (parcels != null) {
			var parcel = parcels.get ("command");
			// If the BannerCommand entry is missing, bannerCommand stays null and the menu panel
			// stays as it is.
			bannerCommand = parcel.obtain (string.Empty);
		}

		if (bannerCommand == "get_migration") {
			menuPanel.SetActive (false);
			getMigration.SetActive (true);
		}
	}

	public void OnClose() {
		if (SceneManager.GetActiveScene().name == "Splash") {
			Destroy (this.gameObject);
		} else {
			SceneUtils.Instance.LoadSceneWithFade ("Menu");
		}
	}
}
