/*
 * Shows the popup for a girl gained by clearing an area. Spawn creates the window and passes it to
 * the caller's callback, which calls Init. Init fills the text, starts loading the girl's sprite
 * from an asset bundle, and runs a coroutine that waits for two taps. The first tap, once the
 * "Wait" state ends, triggers the effect; the second, once the effect ends, destroys the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using game.common.window;

public class SummonGirlGet : MonoBehaviour {

	[SerializeField]
	EffectAnimation effectAnimation;

	[SerializeField]
	Text summonGirlName;
	[SerializeField]
	Text summonGirlMessage;
	[SerializeField]
	Image summonGirlImage;
	[SerializeField]
	Image summonGirlImage2;
	[SerializeField]
	game.common.UrlToImage summonGirlCardImage;

	public void Init(areaRouteApi.AreaInfo clearedAreaInfo) {
		summonGirlName.text = clearedAreaInfo.summonGirlName;
		summonGirlMessage.text = clearedAreaInfo.summonGirlMessage;
		summonGirlCardImage.setUrl(clearedAreaInfo.summonGirlCardLargeImageUrl);
		StartCoroutine(downloadSummonGirlImage(clearedAreaInfo.summonGirlImagePath, (Texture2D t) => {
			// Makes a sprite from the whole texture with its pivot at the bottom-left, at 100
			// pixels per unit; both images share it.
			var sprite = Sprite.Create(t, new Rect(0.0f, 0.0f, t.width, t.height), new Vector2(0.0f, 0.0f), 100.0f);
			if(sprite != null) {
				summonGirlImage.sprite = sprite;
				summonGirlImage2.sprite = sprite;
			}
		}));

		waitForNextEffect = true;
		waitForTap = true;
		StartCoroutine(waitForTapCoroutine());
	}

	IEnumerator downloadSummonGirlImage(string imagePath, Action<Texture2D> callback) {
		var loadPathBase = "AssetBundles/Android/";
		var assetBundleath = loadPathBase + imagePath;
		var coroutine = AssetBundleManager.getAssetBundle(assetBundleath, null, true);
		yield return StartCoroutine(coroutine);
		var bundle = coroutine.Current as AssetBundle;
		if(bundle != null) {
			// Only the first asset name in the bundle is loaded, and it is cast to Texture2D; the
			// callback is skipped if the bundle or the asset is null.
			AssetBundleRequest abr = bundle.LoadAssetAsync(bundle.GetAllAssetNames()[0]);
			yield return abr;
			if (abr.asset != null) {
				Texture2D t = (Texture2D)abr.asset;
				if(callback != null) {
					callback(t);
				}
			}
		}
	}

	bool waitForNextEffect = false;
	bool waitForTap = false;

	/// <summary>
	/// The first tap clears waitForNextEffect and later taps clear waitForTap. Taps made before an
	/// animation finishes are kept and take effect as soon as the coroutine reaches that wait.
	/// </summary>
	public void onTap() {
		if(waitForNextEffect) {
			waitForNextEffect = false;
		} else {
			waitForTap = false;
		}
	}

	IEnumerator waitForTapCoroutine() {
		var canTap = false;
		effectAnimation.setAnimationEndEvent(() => {
			// The end event counts only if the animator is in "Wait" on the base layer, so ends of
			// other states do not unlock the first tap.
			if(effectAnimation.compareCurrentStateHash("Wait", "Base Layer", 0)) {
				canTap = true;
			}
		}, "EndState");
		
		while(!canTap) { yield return null; }

		while(waitForNextEffect) { yield return null; }
		effectAnimation.setTrigger("EffectStart");
		canTap = false;

		// The earlier handler is removed so that only the effect state's end can unlock the second
		// tap.
		effectAnimation.clearAnimationEndEvent();
		effectAnimation.setAnimationEndEvent(() => {
			if(effectAnimation.compareCurrentStateHash("SummonGirlGetAnim_Effect", "Base Layer", 0)) {
				canTap = true;
			}
		}, "EndState");

		while(!canTap) { yield return null; }

		while(waitForTap) { yield return null; }
		Destroy(this.gameObject);
	}

	public static SummonGirlGet Spawn(GameObject prefab, Action<SummonGirlGet> initComponent = null) {
		var wnd = WindowInstantiater.create(prefab);
		var com = wnd.GetComponent<SummonGirlGet>();
		if(initComponent != null) {
			initComponent(com);
		}
		return com;
	}
}
