/*
 * Loads an animated icon prefab from an asset bundle under a fixed Android prefix, instantiates it
 * under parentObject, scales it, then fires the Inspector's onLoaded event. Start disables the
 * component when no parent is set. When auto magnification is on, Start sets the scale from the
 * parent's width against a base of 128. Each load first destroys the previous icon, then starts
 * the download coroutine.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

namespace game.common {

	/// <summary>
	/// デコプリアニメーションアイコンクラスです.
	/// </summary>
	public class DecopriAnimationIcon : MonoBehaviour {

		/// <summary>
		/// OnLoadedDelegate
		/// </summary>
		public delegate void OnLoadedDelegate();

		/// <summary>
		/// ベース倍率
		/// </summary>
		private const float kBaseMagnification = 128.0f;

		/// <summary>
		/// onLoaded
		/// </summary>
		[SerializeField]
		private UnityEvent onLoaded;
		/// <summary>
		/// 親オブジェクト
		/// </summary>
		[SerializeField]
		private GameObject parentObject;

		/// <summary>
		/// itemIcon
		/// </summary>
		private GameObject itemIcon;
		/// <summary>
		/// アイテムアニメーションの格納場所（親のパスなしのパス）
		/// </summary>
		[SerializeField]
		private string path = string.Empty;
		/// <summary>
		/// 倍率
		/// </summary>
		[SerializeField]
		private float magnification = 1.0f;
		/// <summary>
		/// 自動で倍率を決定するか
		/// </summary>
		[SerializeField]
		private bool isAutoDecideMagnification = true;

		/// <summary>
		/// 開始
		/// </summary>
		private void Start() {
			if (parentObject == null) {
				Debug.LogError ("Error = 親オブジェクトが設定されていません。");
				enabled = false;
				return;
			}

			if (isAutoDecideMagnification) {
				RectTransform rect = parentObject.GetComponent<RectTransform> ();
				if (rect != null) {
					// Example: a parent 256 wide gives magnification 2, and a parent 64 wide gives
					// 0.5; without a RectTransform the serialized value stays.
					magnification = rect.sizeDelta.x / kBaseMagnification;
				}
			}
		}

		/// <summary>
		/// 倍率の設定
		/// </summary>
		public void setMagnification(float magnification) {
			this.magnification = magnification;
		}

		/// <summary>
		/// ロード
		/// </summary>
		public void load(string path) {
			// A coroutine cannot start on an inactive object, and Start disables this component
			// when the parent is missing, so loading stops here.
			if (!isActiveAndEnabled) {
				Debug.LogError ("Error = 非アクティブ状態でデータのロードが行われようとしています。");
				return;
			}

			// Removes the earlier icon so repeated loads keep one instance.
			destroy ();

			this.path = path;

			// Example: path items/icon01 becomes AssetBundles/Android/items/icon01.
			string prefix = "AssetBundles/Android/";
			string fullPath = prefix + this.path;

			StartCoroutine(DownLoadItemIcon(fullPath, () => {
				onLoaded.Invoke();
			}));
		}

		/// <summary>
		/// アイテムアイコンのダウンロード
		/// </summary>
		/// <param name="path">.unity3c抜きでパスを記載してください。疑似署名を行っているためです。</param>
		/// <param name="callback">コールバック</param>
		private IEnumerator DownLoadItemIcon(string path, OnLoadedDelegate callback){

			//AssetBundle準備
			var coroutine = AssetBundleManager.getAssetBundle(path,null,false);

			yield return StartCoroutine (coroutine);

			//Bundle解析
			AssetBundle bundle = coroutine.Current as AssetBundle;

			if (bundle != null) {
				//Prefab取得
				itemIcon = Instantiate (bundle.LoadAllAssets<GameObject> () [0]);
				itemIcon.transform.SetParent (parentObject.transform, false);
				// Scale is reset to one before multiplying, so the magnification is applied once
				// and does not compound with the prefab's own scale.
				itemIcon.transform.localScale = Vector3.one;
				itemIcon.transform.localScale *= magnification;
			} else {
				Debug.LogError ("DecopriAnimationIcon : AssetBundleがNULLです path=" + path);
			}

			//コールバック
			if (callback != null) {
				// The callback runs even when the bundle is null, so onLoaded fires after a failed
				// load too.
				callback ();
			}
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public void destroy() {
			// Only the instantiated icon is destroyed; this component and the parent remain.
			if (itemIcon != null) {
				Destroy (itemIcon);
			}
		}
	}
}
