/*
 * Plays the scenario-mode presentation steps, such as characters, two guidance panels, a guidance
 * icon and an area story, each as a coroutine that switches its child view on, waits for that
 * view's coroutine and sometimes switches it off again. It also runs full-screen colour fades
 * through iTween, shows and hides the loading and download views, and keeps a per-character sprite
 * cache. Sprites come from asset bundles through downloadScenrioCharacterAssetBundle and are read
 * back by GetScenarioCharacterImage. A character's sprite must be registered before the view asks
 * for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.scenario;
using game.scenario.commands;

public class ScenarioMode : MonoBehaviour
{
	[SerializeField]
	private ScenarioModeCharacters	characters;

	[SerializeField]
	private ScenarioModeGuidance	guidanceA;

	[SerializeField]
	private ScenarioModeGuidance	guidanceC;

	[SerializeField]
	private AreaScenario			areaScenario;

	[SerializeField]
	private ScenarioModeShowGuidanceIcon			showGuidanceIcon;

	[SerializeField]
	private GameObject				loading;

	[SerializeField]
	private GameObject				loadingPanelPrefab;

	[SerializeField]
	private GameObject				loadingPanelRef;

	[SerializeField]
	private GameObject				downloading;

	[SerializeField]
	private Image					downloadProgress;

	[SerializeField]
	private Camera					scenarioModeCamera;

	[SerializeField]
	private GameObject				fadeObject;

	[SerializeField]
	private Image					fadePanel;

	[SerializeField]
	private Camera					fadeCamera;

	/// <summary>
	/// Set by ExecFade and cleared only by the iTween completion callback; one flag serves every
	/// fade, so any completion ends the wait of all running fades.
	/// </summary>
	private bool					fadeExecuting;

	[SerializeField]
	public Canvas        			uiCanvas;

	[SerializeField]
	private SEData                 tapSe;

	/// <summary>
	/// The child is activated before its coroutine starts because Unity cannot start a coroutine on
	/// an inactive object; the coroutine runs on the child's own component.
	/// </summary>
	public IEnumerator ShowCharacters(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
	{
		this.characters.gameObject.SetActive(true);
		yield return this.characters.StartCoroutine(this.characters.ShowCharacters(this, command));
		this.characters.gameObject.SetActive(false);
	}

	/// <summary>
	/// If the command does not ask for auto-hide, the panel stays active after the coroutine ends
	/// and must be hidden elsewhere.
	/// </summary>
	public IEnumerator ShowGuidanceA(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
	{
		this.guidanceA.gameObject.SetActive(true);
		yield return this.StartCoroutine(this.guidanceA.ShowGuidance(command));

		var guidanceCommand = command as ShowGuidanceCommand;
		if (guidanceCommand.autoHideOnSerifFinish)
		{
			// セリフ終了時にガイダンスを閉じる
			this.guidanceA.gameObject.SetActive(false);
		}
	}

	public IEnumerator ShowGuidanceC(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
	{
		this.guidanceC.gameObject.SetActive(true);
		yield return this.StartCoroutine(this.guidanceC.ShowGuidance(command));

		var guidanceCommand = command as ShowGuidanceCommand;
		if (guidanceCommand.autoHideOnSerifFinish)
		{
			// セリフ終了時にガイダンスを閉じる
			this.guidanceC.gameObject.SetActive(false);
		}
	}

	public IEnumerator ShowGuidanceIcon(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command_)
	{
		var command = command_ as ShowGuidanceIconCommand;
		this.showGuidanceIcon.gameObject.SetActive(true);
		yield return showGuidanceIcon.StartCoroutine(showGuidanceIcon.ShowGuidanceIcon(scenarioModeScene, command));
	}

	/// <summary>
	/// Yields one frame so it can be chained like the other command handlers.
	/// </summary>
	public IEnumerator HideGuidanceIcon(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command_)
	{
		this.showGuidanceIcon.gameObject.SetActive(false);

		yield return null;
	}
	public IEnumerator ShowAreaStory(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
	{
		this.areaScenario.gameObject.SetActive(true);
		yield return this.StartCoroutine(this.areaScenario.ShowAreaStory(scenarioModeScene, command));
		this.areaScenario.gameObject.SetActive(false);
	}

	public IEnumerator ExecFadeInBlack(float transitionTime, Action onFadeStart = null)
	{
        yield return this.StartCoroutine(this.ExecFade(true, Color.black, transitionTime, onFadeStart));
	}

	public IEnumerator ExecFadeOutBlack(float transitionTime, Action onFadeStart = null)
	{
        yield return this.StartCoroutine(this.ExecFade(false, Color.black, transitionTime, onFadeStart));
	}

	public IEnumerator ExecFadeInWhite(float transitionTime, Action onFadeStart = null)
	{
        yield return this.StartCoroutine(this.ExecFade(true, Color.white, transitionTime, onFadeStart));
    }

    public IEnumerator ExecFadeOutWhite(float transitionTime, Action onFadeStart = null)
    {
        yield return this.StartCoroutine(this.ExecFade(false, Color.white, transitionTime, onFadeStart));
    }

    public IEnumerator ExecFade(bool fadeIn, Color color, float transitionTime, Action onFadeStart = null)
	{
		this.fadeExecuting = true;
		this.fadeObject.SetActive(true);
        // A fade in starts fully opaque and goes to transparent, revealing the scene; a fade out
        // starts transparent and ends covering it.
        this.fadePanel.color = new Color(color.r, color.g, color.b, fadeIn ? 1 : 0);
		this.fadePanel.gameObject.SetActive(true);
		this.fadeCamera.gameObject.SetActive(true);
		// iTween calls "updateAlpha" and "OnCompleteFade" by name through messages on this object,
		// so renaming either private method silently breaks the fade.
		iTween.ValueTo(this.gameObject, 
			iTween.Hash("from", fadeIn ? 1f : 0f, "to", fadeIn ? 0f : 1f, "time", transitionTime,
				"onupdate", "updateAlpha",
				"oncomplete", "OnCompleteFade",
				"oncompletetarget", this.gameObject
			));

		// Runs after the tween is queued but before the first wait frame, so callers can swap
		// content while the screen is covered.
		if (onFadeStart != null)
		{
			onFadeStart();
		}
		// Polls each frame until OnCompleteFade clears the flag; only then are the panel, camera
		// and fade root switched off.
		while (this.fadeExecuting)
		{
			yield return null;
		}

		this.fadePanel.gameObject.SetActive(false);
		this.fadeCamera.gameObject.SetActive(false);
		this.fadeObject.SetActive(false);
	}

	/// <summary>
	/// Receives the tweened value and replaces only alpha, keeping the colour ExecFade chose.
	/// </summary>
	private void updateAlpha(float value)
	{
		var color = this.fadePanel.color;
		color.a = value;
		this.fadePanel.color = color;
	}

	private void OnCompleteFade()
	{
		this.fadeExecuting = false;
	}

	public void ShowLoading()
	{
		this.loading.SetActive(true);
	}

	/// <summary>
	/// Each call instantiates a new panel under the loading root and overwrites the stored
	/// reference.
	/// </summary>
	public void ShowLoadingPanel()
	{
		loadingPanelRef = GameObject.Instantiate( loadingPanelPrefab );
		loadingPanelRef.GetComponent<LoadingPanel> ().loadingImmediate = true;
		loadingPanelRef.transform.SetParent( loading.transform, false );
	}

	public void HideLoading()
	{
		this.loading.SetActive(false);
	}

	/// <summary>
	/// Hides the most recent loading panel, if any, so the download view replaces it.
	/// </summary>
	public void ShowDownloading()
	{
		this.downloading.SetActive(true);
		if ( this.loadingPanelRef != null)
		{
			this.loadingPanelRef.SetActive(false);
		}
	}

	public void HideDownloading()
	{
		this.downloading.SetActive(false);
	}

	public void UpdateDownloadProgress(int current, int total)
	{
		// Both counts are cast before dividing to avoid integer division; for example 3 of 4 gives
		// a fill of 0.75.
		this.downloadProgress.fillAmount = ((float) current) / ((float) total);
	}

	public IEnumerator downloadScenrioCharacterAssetBundle(ScenarioCharacters character, string assetBundleath, Action<Texture2D> callback) 
	{
		// The bundle is read from the coroutine's last yielded value once it has finished.
		IEnumerator getAssetBundleCoroutine = AssetBundleManager.getAssetBundle (assetBundleath, null, true);
		yield return StartCoroutine(getAssetBundleCoroutine);

		var bundle = getAssetBundleCoroutine.Current as AssetBundle;
		if ( bundle != null )
		{
			// Only the first asset name in the bundle is loaded, and it is cast to Texture2D.
			var abr = bundle.LoadAssetAsync (bundle.GetAllAssetNames () [0]);
			yield return abr;

			if (abr.asset != null) {
				var tmpTex = (Texture2D)abr.asset;

				// The callback gets the raw texture before the sprite is built and cached.
				if (callback != null) {
					callback (tmpTex);
				}

				// Covers the whole texture with a bottom-left pivot at 100 pixels per unit, so a
				// 512×1024 texture becomes 5.12×10.24 units.
				var sprite = Sprite.Create (tmpTex, new Rect (0, 0, tmpTex.width, tmpTex.height), new Vector2(0, 0), 100);
				if (sprite != null) {
					this.RegistScenarioCharacterImage(character, sprite);
				}
			}
		}
	}

	public void RegistScenarioCharacterImage(ScenarioCharacters character, Sprite sprite)
	{
		if (this.characterAssetBundleMap == null) {
			this.characterAssetBundleMap = new Dictionary<ScenarioCharacters, Sprite> ();
		}

		// The first sprite registered for a character is kept; later registrations for it are
		// ignored.
		if (!this.characterAssetBundleMap.ContainsKey (character)) {
			this.characterAssetBundleMap.Add (character, sprite);
		}
	}

	private Dictionary<ScenarioCharacters, Sprite> characterAssetBundleMap = null;

	public Sprite GetScenarioCharacterImage(ScenarioCharacters character)
	{
		if(this.characterAssetBundleMap != null && this.characterAssetBundleMap.ContainsKey(character))
		{
			return this.characterAssetBundleMap [character];
		}

		// An unregistered character trips the debug assertion and yields a null sprite.
		Debug.Assert(false);
		return null;
	}

	public void playTapSe() {
		this.tapSe.play ();
	}
}
