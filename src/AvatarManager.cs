/*
 * Builds and caches one skinned avatar GameObject per AvatarType, either from asset bundles named
 * in an AvatarPartsInfoList or from prefab parts. A request goes through
 * AvatarManager.GetAvatarObject, which finds or creates the Avatar for that type. The Avatar
 * queues the caller's callback and, when no build is running, starts a coroutine on the manager.
 * That coroutine loads or clones each part, clones the right weapon part as the skeleton root,
 * rebinds each part's SkinnedMeshRenderer bones onto that skeleton, and then calls every queued
 * callback with the root. At scene exit, persistent types are hidden and lose their pending
 * callbacks, while the others are destroyed and dropped from the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CysaVelExtensions;

/// <summary>
/// Scene component found by its GameObject name; it owns the avatars dictionary, runs the build
/// coroutines and keeps finished roots parented under its own transform.
/// </summary>
public class AvatarManager : MonoBehaviour
{ 
    /// <summary>
    /// Keys the avatars dictionary, so each type has at most one avatar at a time; Equip also uses
    /// its name as the name of the built root object.
    /// </summary>
    public enum AvatarType
    {
        UserAvatar,
        LicenseAvatar,
        EnemyAvatar,
        MannequinAvatar,

        TutorialMaleAvatar,
        TutorialFemaleAvatar,

        WorkEnemyAvatarRed,
        WorkEnemyAvatarBlue,
        WorkEnemyAvatarYellow,
        WorkEnemyAvatarRainbow,
    }
    
    /// <summary>
    /// Per-avatar build state: Init until a build starts, Building while a coroutine runs, Ready
    /// once the root exists; a changed parts list or a build without a right weapon part puts it
    /// back to Init.
    /// </summary>
    public enum AvatarBuildStatus
    {
        Init,
        Building,
        Ready
    }

    /// <summary>
    /// Cache for Instance, filled on first access.
    /// </summary>
    static AvatarManager _avatar_manager = null;
    /// <summary>
    /// Looks up the GameObject named "AvatarManager" on first use and caches its component; if
    /// GameObject.Find finds nothing it returns null and the GetComponent call throws
    /// NullReferenceException.
    /// </summary>
    public static AvatarManager Instance
    {
        get
        {
            if (_avatar_manager == null)
            {
                _avatar_manager = GameObject.Find("AvatarManager").GetComponent<AvatarManager>();
            }
            return _avatar_manager;
        }
    }

    /// <summary>
    /// Build state for one avatar type: queued callbacks, build status, the parts list last built
    /// from, the built root, and the source parts held while a build runs.
    /// </summary>
    private class Avatar
    {
        /// <summary>
        /// Taken from persistentAvatarTypes in the constructor; it decides DontDestroyOnLoad for
        /// every object this avatar creates and how scene exit treats it.
        /// </summary>
        public bool isPersistent;
        /// <summary>
        /// Multicast delegate that collects callbacks until a root is Ready; each delivery invokes
        /// all of them with the root and then sets the field to null, so each callback fires once.
        /// </summary>
        public Action<GameObject> getAvatarCallback;
        public AvatarManager.AvatarBuildStatus buildStatus; //!< アバターのビルド(見た目の更新)ステータス
        /// <summary>
        /// Used here only to name the built root.
        /// </summary>
        AvatarManager.AvatarType _avatarType;
        public AvatarPartsInfoList partsInfoList; // 配分情報リファレンス

        public AvatarManager.AvatarParts avatarPartsRefs = new AvatarManager.AvatarParts();
        /*!< パーツ情報のリファレンス. AvatarManagerからこの情報を返して見た目を更新する. */
        
        public AvatarManager.AvatarParts avatarAssetBundleRefs = new AvatarManager.AvatarParts(); 
        /*!< AvatarPartsInfoListから取得したパーツリファレンス */

        public Avatar(AvatarManager.AvatarType avatarType)
        {
            // Starts in Init, the enum's default value, with empty part sets; persistence is fixed
            // for the avatar's whole lifetime.
            _avatarType = avatarType;
            avatarPartsRefs = new AvatarManager.AvatarParts();
            isPersistent = persistentAvatarTypes.Contains(avatarType);
        }

        
        // Avatarを初期化する
        public void InitAvatar()
        {
            // Parks the built root inactive under the manager with an identity local transform.
            // Each finished build, and each Ready request that passes a parts list, calls this
            // before handing the root out, so callbacks receive it inactive and must activate and
            // place it themselves. Does nothing before a build has produced a root.
            if (avatarPartsRefs.root == null)
            {
                return;
            }
            DontDestroyIfNeeded(avatarPartsRefs.root);
            avatarPartsRefs.root.SetActive(false);
            avatarPartsRefs.root.transform.SetParent(AvatarManager.Instance.transform, false);
            avatarPartsRefs.root.transform.localPosition = Vector3.zero;
            avatarPartsRefs.root.transform.localRotation = Quaternion.identity;
            avatarPartsRefs.root.transform.localScale = Vector3.one;        
        }

        // Avatarを削除する
        public void Cleanup()
        {
            // Destroys the source parts, the built part set and the root; the root needs its own
            // Destroy call because DestroyAvatarParts skips the root slot.
            DestroyAvatarParts(avatarAssetBundleRefs);
            DestroyAvatarParts(avatarPartsRefs);
            UnityEngine.Object.Destroy(avatarPartsRefs.root);
        }


        private void DontDestroyIfNeeded(UnityEngine.Object target)
        {
            if (isPersistent)
            {
                UnityEngine.Object.DontDestroyOnLoad(target);
            }
        }

        // シーン遷移する際に練れが切れていない場合は非アクティブにしておく
        public void OnExitScene()
        {
            // Called only for persistent avatars from ExitSceneEventHandler: a Ready root is moved
            // back under the manager, and any existing root is hidden either way.
            if (avatarPartsRefs.root != null && buildStatus == AvatarBuildStatus.Ready && isPersistent)
            {
                avatarPartsRefs.root.transform.SetParent(AvatarManager.Instance.transform, false);
                avatarPartsRefs.root.SetActive(false);
            }
            if (avatarPartsRefs.root != null)
            {
                avatarPartsRefs.root.SetActive(false);
            }
            // Pending callbacks belong to the scene being left; with the delegate cleared, a build
            // still running finishes without calling any of them.
            getAvatarCallback = null;
        }

        /* 管理している情報からアバターオブジェクトを生成する
         */
        public void GetAvatarObject(AvatarPartsInfoList newPartsInfoList, Action<GameObject> callback)
        {
            // Entry point for bundle builds. The callback is queued first. A non-null list that
            // differs from the stored one (by AvatarPartsInfoList.Equals) while no build runs
            // resets the avatar to Init. Example: Ready with list A, called with list B: old
            // objects are destroyed, status becomes Init, and a build for B starts in the same
            // call. Called with null while Init: the callback just waits for a later request that
            // brings a list.
            getAvatarCallback += callback;

            // 配分情報に更新がある
            if (newPartsInfoList != null && !newPartsInfoList.Equals(partsInfoList) && buildStatus != AvatarBuildStatus.Building)
            {
                // ビルド済みの場合はクリーンアップ 
                if (buildStatus != AvatarBuildStatus.Init)
                {
                    // Reached only from Ready, because Building is excluded by the condition above
                    // and Init has nothing to destroy.
                    this.Cleanup();
                    this.DestroyAvatarParts(avatarAssetBundleRefs);
                }
                buildStatus = AvatarBuildStatus.Init;
            }
            // ビルド中
            if(buildStatus == AvatarBuildStatus.Building)
            {
                // A request during a build only adds its callback; a different parts list given
                // now is dropped.
                return;
            }
            // ビルド済み かつ 配分情報に更新がない
            if (buildStatus == AvatarBuildStatus.Ready)
            {
                // 新規の配分情報を使う場合は、最新の配分情報でビルドする
                if (newPartsInfoList != null)
                {
                    // A non-null list reaches this point only when it equals the stored one; the
                    // cached root is parked again before it is handed out.
                    this.InitAvatar();
                }
                
                // Delivers to every queued callback, then clears the delegate so none fires twice.
                getAvatarCallback(this.avatarPartsRefs.root);
                getAvatarCallback = null;
            }
            else
            {
                if (newPartsInfoList != null)
                {
                    // Status switches to Building before the coroutine starts, so requests made
                    // during the download only add callbacks.
                    buildStatus = AvatarBuildStatus.Building;
                    AvatarManager.Instance.StartCoroutine(EquipParts(newPartsInfoList));
                    // StartCoroutine runs the build up to its first yield before this line;
                    // EquipParts reads its own parameter, not this field, so the order does not
                    // change what is loaded.
                    partsInfoList = newPartsInfoList;
                }
            }
        }

        /*!< Prefabから取得したパーツリファレンスからアバターオブジェクトを生成する
         */
        public void GetAvatarObject(AvatarManager.AvatarParts prefabPartsRefs, Action<GameObject> callback)
        {
            // Builds from prefab parts instead of a parts list. It never compares or resets: once
            // Ready, a later prefab set is ignored and the cached root is returned, and
            // partsInfoList is never set here.
            getAvatarCallback += callback;

            // ビルド中
            if(buildStatus == AvatarBuildStatus.Building)
            {
                return;
            }
            // ビルド済み かつ 配分情報に更新がない
            if (buildStatus == AvatarBuildStatus.Ready)
            {
                // 新規の配分情報を使う場合は、最新の配分情報でビルドする
                if (partsInfoList != null)
                {
                    // Checks the stored list, not the prefab argument, so an avatar built only
                    // from prefabs is handed out without being parked again.
                    this.InitAvatar();
                }
                getAvatarCallback(this.avatarPartsRefs.root);
                getAvatarCallback = null;
            }
            else
            {
                // A null prefab set while Init leaves the callback queued.
                if (prefabPartsRefs != null)
                {
                    buildStatus = AvatarBuildStatus.Building;
                    AvatarManager.Instance.StartCoroutine(EquipParts(prefabPartsRefs));
                }
            }
        }

        /*!< キャッシュされているアバターオブジェクトを取得する
         */
        public void GetAvatarObject(Action<GameObject> callback)
        {
            // Returns a cached root and never starts a build: Ready delivers at once and without
            // re-parking, while Init or Building leaves the callback queued until a build started
            // by another overload completes.
            getAvatarCallback += callback;
	        
            // ビルド中
            if(buildStatus == AvatarBuildStatus.Building)
            {
                return;
            }
            // ビルド済み かつ 配分情報に更新がない
            if (buildStatus == AvatarBuildStatus.Ready)
            {
                getAvatarCallback(this.avatarPartsRefs.root);
                getAvatarCallback = null;
            }
        }

        IEnumerator EquipParts(AvatarPartsInfoList partsInfoList)
        {
            // The flag stays true from the first download until Equip has finished, and that
            // includes an Equip that gives up early.
            AvatarManager.dontUnloadAvatarAssets = true;
            // Yielding the nested enumerator makes Unity run it to completion before resuming; its
            // Current is then the last value it yielded, which is the filled AvatarParts.
            IEnumerator coroutine = DownloadAndInstantiateParts(partsInfoList);
            yield return coroutine;
		    avatarAssetBundleRefs = (AvatarManager.AvatarParts)coroutine.Current;

            yield return this.Equip();
            AvatarManager.dontUnloadAvatarAssets = false;
        }

        /*!< Prefabからアバターパーツを装着する
         */
        IEnumerator EquipParts(AvatarManager.AvatarParts partsPrefabs)
        {
            // A new container, so slots the prefab set leaves null stay null instead of carrying
            // objects from an earlier build.
            avatarAssetBundleRefs = new AvatarManager.AvatarParts();
            AvatarManager.dontUnloadAvatarAssets = true;

            // Each non-null prefab slot is cloned rather than used directly, because setSkinBones
            // moves children out of a part and can destroy the part; the body and root slots are
            // not copied, and the Material slots are cloned the same way.
            if (partsPrefabs.bottoms != null)
            {
                avatarAssetBundleRefs.bottoms = GameObject.Instantiate(partsPrefabs.bottoms);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.bottoms);
            }
            if (partsPrefabs.glasses != null)
            {
                avatarAssetBundleRefs.glasses = GameObject.Instantiate(partsPrefabs.glasses);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.glasses);
            }
            if (partsPrefabs.hair != null)
            {
                avatarAssetBundleRefs.hair = GameObject.Instantiate(partsPrefabs.hair);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.hair);
            }
            if (partsPrefabs.head != null)
            {
                avatarAssetBundleRefs.head = GameObject.Instantiate(partsPrefabs.head);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.head);
            }
            if (partsPrefabs.shoes != null)
            {
                avatarAssetBundleRefs.shoes = GameObject.Instantiate(partsPrefabs.shoes);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.shoes);
            }
            if (partsPrefabs.tops != null)
            {
                avatarAssetBundleRefs.tops = GameObject.Instantiate(partsPrefabs.tops);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.tops);
            }
            if (partsPrefabs.hat != null)
            {
                avatarAssetBundleRefs.hat = GameObject.Instantiate(partsPrefabs.hat);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.hat);
            }
            if (partsPrefabs.inner != null)
            {
                avatarAssetBundleRefs.inner = GameObject.Instantiate(partsPrefabs.inner);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.inner);
            }
            if (partsPrefabs.rightWeapon != null)
            {
                avatarAssetBundleRefs.rightWeapon = GameObject.Instantiate(partsPrefabs.rightWeapon);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.rightWeapon);
            }
            if (partsPrefabs.leftWeapon != null)
            {
                avatarAssetBundleRefs.leftWeapon = GameObject.Instantiate(partsPrefabs.leftWeapon);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.leftWeapon);
            }
            if (partsPrefabs.faceLook != null)
            {
                avatarAssetBundleRefs.faceLook = GameObject.Instantiate(partsPrefabs.faceLook);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.faceLook);
            }
            if (partsPrefabs.mask != null)
            {
                avatarAssetBundleRefs.mask = GameObject.Instantiate(partsPrefabs.mask);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.mask);
            }
            if (partsPrefabs.groves != null)
            {
                avatarAssetBundleRefs.groves = GameObject.Instantiate(partsPrefabs.groves);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.groves);
            }
            if (partsPrefabs.socks != null)
            {
                avatarAssetBundleRefs.socks = GameObject.Instantiate(partsPrefabs.socks);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.socks);
            }
            if (partsPrefabs.earrings != null)
            {
                avatarAssetBundleRefs.earrings = GameObject.Instantiate(partsPrefabs.earrings);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.earrings);
            }
            if (partsPrefabs.leftHand != null)
            {
                avatarAssetBundleRefs.leftHand = GameObject.Instantiate(partsPrefabs.leftHand);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.leftHand);
            }
            if (partsPrefabs.rightHand != null)
            {
                avatarAssetBundleRefs.rightHand = GameObject.Instantiate(partsPrefabs.rightHand);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.rightHand);
            }
            if (partsPrefabs.necklace != null)
            {
                avatarAssetBundleRefs.necklace = GameObject.Instantiate(partsPrefabs.necklace);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.necklace);
            }
            if (partsPrefabs.background != null)
            {
                avatarAssetBundleRefs.background = GameObject.Instantiate(partsPrefabs.background);
                this.DontDestroyIfNeeded(avatarAssetBundleRefs.background);
            }

            // Unlike the bundle path, all the cloning happens in one frame; only Equip yields.
            yield return Equip();
            AvatarManager.dontUnloadAvatarAssets = false;
        }

        /// <summary>
        /// Assembles the avatar from avatarAssetBundleRefs over several frames, then marks it Ready
        /// and serves the queued callbacks.
        /// </summary>
        IEnumerator Equip()
        {
            // The skeleton comes from the right weapon part: without it (none in the list, or its
            // bundle not loaded) nothing is built, and the next request starts a new build; the
            // callbacks wait for that build.
            if (avatarAssetBundleRefs.rightWeapon == null)
            {
                // Destroys any loaded parts. partsInfoList keeps its value, but status Init means
                // the next request that brings a list starts a new build.
                DestroyAvatarParts(avatarAssetBundleRefs);
                buildStatus = AvatarBuildStatus.Init;
                yield break;
            }
            // Creates the root from a clone of the right weapon part and moves each other part's
            // mesh onto its bones.
            this.setAvatar(avatarAssetBundleRefs, avatarPartsRefs);
            yield return null;

            this.avatarPartsRefs.root.name = _avatarType.ToString();
            yield return null;
            avatarPartsRefs.root.SetLayerRecursively("Avatar");

            buildStatus = AvatarBuildStatus.Ready;
            // Callbacks therefore receive the root already parked inactive under the manager.
            InitAvatar();

            // Avatarの初期化が終わった段階でユーザーアバターを要求していたメソッドを実行する
            if (getAvatarCallback != null)
            {
                getAvatarCallback(avatarPartsRefs.root);
            }
            // Clearing the delegate after the call means each queued callback fires once per
            // build.
            getAvatarCallback = null;
            yield return null;

            // One frame later the source parts are destroyed; meshes that setSkinBones moved under
            // the root survive because they are no longer children of those objects.
            DestroyAvatarParts(avatarAssetBundleRefs);
            if (isPersistent)
            {
                DontDestroyIfNeeded(avatarPartsRefs.root);
            }
            yield return null;
        }

        /*!< PartsInfoが何かしらのアセットパスを持っているかチェックする
         */
		private bool hasValue(PartsInfo info){
			// True only when the slot names an asset bundle; null info, a null name or an empty
			// name all skip the slot, so no download is attempted for it.
			if(info == null){
				return false;
            }
            if(info.assetBundleName == null){
                return false;
            }
            if(info.assetBundleName == String.Empty){
                return false;
            }
            return true;
		}


        /*!< アセットバンドルをダウンロードしてGameObjectをインスタンス化させる
         */
        IEnumerator DownloadAndInstantiateParts(AvatarPartsInfoList partsInfoList)
        {
		    // Loads each used slot's bundle in turn, waiting for AssetBundleManager.getAssetBundle
		    // each time, and instantiates the first asset of the slot's type. Its final yield
		    // hands the filled AvatarParts to EquipParts through Current. A slot whose bundle
		    // comes back null stays empty; if that slot is the right weapon, Equip then stops.
		    AvatarManager.AvatarParts partsRefs = new AvatarManager.AvatarParts();

            
            Transform parent;
            // Persistent avatars hold their loaded parts under the manager; the others get a new
            // "tmpRoot" object as holder.
            if(isPersistent){
                parent = AvatarManager.Instance.transform;
            } else {
                var tmpRoot = new GameObject("tmpRoot");
                parent = tmpRoot.transform;
            }

            if (hasValue(partsInfoList.bottoms))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.bottoms.assetBundleName);
			    // The bundle loader runs as its own coroutine on the manager; once it ends, its
			    // Current holds the last value it yielded, which is read as the AssetBundle.
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    // The as cast gives null for any other kind of value, and a null result skips the
			    // slot.
			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    // Only the first GameObject in the bundle is used, so each bundle supplies one
				    // part; a bundle with no GameObject makes the index throw.
				    partsRefs.bottoms = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.bottoms);
                    // SetParent with false keeps the part's local transform values under the
                    // holder.
                    partsRefs.bottoms.transform.SetParent(parent, false);
			    }			
            }

            if (hasValue(partsInfoList.glasses))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.glasses.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.glasses = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.glasses);
				    partsRefs.glasses.transform.SetParent(parent, false);
			    }			
            }

            if (hasValue(partsInfoList.hair))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.hair.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.hair = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.hair);
				    partsRefs.hair.transform.SetParent(parent, false);
			    }			
            }

            if (hasValue(partsInfoList.faceLine))
            {
			    // The list's faceLine entry is what fills the head slot.
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.faceLine.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.head = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.head);
				    partsRefs.head.transform.SetParent(parent, false);
			    }			
            }

            if (hasValue(partsInfoList.shoes))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.shoes.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.shoes = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.shoes);
				    partsRefs.shoes.transform.SetParent(parent, false);
			    }			
            }

            if (hasValue(partsInfoList.tops))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.tops.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    // Unity's bool conversion on the bundle is true only for a live object, the same
			    // test as the != null checks in the other slots.
			    if (bundle)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.tops = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.tops);
				    partsRefs.tops.transform.SetParent(parent, false);
			    }			
            }
            
            if (hasValue(partsInfoList.hat))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.hat.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.hat = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.hat);
				    partsRefs.hat.transform.SetParent(parent, false);
			    }			
            }
            
            if (hasValue(partsInfoList.inner))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.inner.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.inner = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.inner);
				    partsRefs.inner.transform.SetParent(parent, false);
			    }			
            }

            if (hasValue(partsInfoList.rightWeapon))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.rightWeapon.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.rightWeapon = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.rightWeapon);
				    partsRefs.rightWeapon.transform.SetParent(parent, false);
			    }			
            }

            if (hasValue(partsInfoList.leftWeapon))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.leftWeapon.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.leftWeapon = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.leftWeapon);
				    partsRefs.leftWeapon.transform.SetParent(parent, false);
			    }			
            }


            if (hasValue(partsInfoList.faceLook))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.faceLook.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    // faceLook, groves and socks are Material slots: the first Material in the
				    // bundle is cloned and not parented, and setAvatar later applies it to the
				    // head, hand and leg meshes.
				    var allAssets = bundle.LoadAllAssets<Material>();
				    partsRefs.faceLook = GameObject.Instantiate(allAssets [0]) as Material;
                    this.DontDestroyIfNeeded(partsRefs.faceLook);
			    }			
            }

            
            if (hasValue(partsInfoList.mask))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.mask.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.mask = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.mask);
				    partsRefs.mask.transform.SetParent(parent, false);
			    }			
            }
            
            if (hasValue(partsInfoList.groves))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.groves.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<Material>();
				    partsRefs.groves = GameObject.Instantiate(allAssets [0]) as Material;
                    this.DontDestroyIfNeeded(partsRefs.groves);
			    }			
            }
            
            if (hasValue(partsInfoList.socks))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.socks.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<Material>();
				    partsRefs.socks = GameObject.Instantiate(allAssets [0]) as Material;
                    this.DontDestroyIfNeeded(partsRefs.socks);
			    }			
            }
            
            if (hasValue(partsInfoList.earrings))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.earrings.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.earrings = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.earrings);
				    partsRefs.earrings.transform.SetParent(parent, false);
			    }			
            }
            
            if (hasValue(partsInfoList.leftHand))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.leftHand.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.leftHand = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.leftHand);
				    partsRefs.leftHand.transform.SetParent(parent, false);
			    }			
            }
            
            if (hasValue(partsInfoList.rightHand))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.rightHand.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.rightHand = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.rightHand);
				    partsRefs.rightHand.transform.SetParent(parent, false);
			    }			
            }
            
            if (hasValue(partsInfoList.necklace))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.necklace.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.necklace = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.necklace);
				    partsRefs.necklace.transform.SetParent(parent, false);
			    }			
            }
            
            if (hasValue(partsInfoList.background))
            {
			    IEnumerator coroutine = AssetBundleManager.getAssetBundle(partsInfoList.background.assetBundleName);
			    yield return AvatarManager.Instance.StartCoroutine(coroutine);

			    var bundle = coroutine.Current as AssetBundle;
			
			    if (bundle != null)
			    {
				    var allAssets = bundle.LoadAllAssets<GameObject>();
				    partsRefs.background = GameObject.Instantiate(allAssets [0]) as GameObject;
                    this.DontDestroyIfNeeded(partsRefs.background);
				    partsRefs.background.transform.SetParent(parent, false);
			    }			
            }

            if(parent == null){
                // 一時利用していた場合、ここで削除する
                this.DestroyAvatarParts(partsRefs);    
            }
        
		    // The last value yielded, which EquipParts reads as Current.
		    yield return partsRefs;
	    }

        /*!< アセットバンドルのGameObjectをインスタンス化したヒエラルキー上から削除する
         */
        void DestroyAvatarParts(AvatarManager.AvatarParts partsRefs)
        {
            // Destroys every slot except root, Materials included; Object.Destroy takes effect at
            // the end of the current frame.
            GameObject.Destroy (partsRefs.body);
            GameObject.Destroy (partsRefs.bottoms);
            GameObject.Destroy (partsRefs.glasses);
            GameObject.Destroy (partsRefs.hair);
            GameObject.Destroy (partsRefs.head);
            GameObject.Destroy (partsRefs.shoes);
            GameObject.Destroy (partsRefs.tops);
            GameObject.Destroy (partsRefs.hat);
            GameObject.Destroy (partsRefs.inner);
            GameObject.Destroy (partsRefs.rightWeapon);
            GameObject.Destroy (partsRefs.leftWeapon);
            GameObject.Destroy (partsRefs.faceLook);
            GameObject.Destroy (partsRefs.mask);
            GameObject.Destroy (partsRefs.groves);
            GameObject.Destroy (partsRefs.socks);
            GameObject.Destroy (partsRefs.earrings);
            GameObject.Destroy (partsRefs.leftHand);
            GameObject.Destroy (partsRefs.rightHand);
            GameObject.Destroy (partsRefs.necklace);
            GameObject.Destroy (partsRefs.background);
        }

        /*!< 各パーツにBoneの割り当てを行う
         */
        void setAvatar(AvatarManager.AvatarParts partsAssetBundleRefs, AvatarManager.AvatarParts partsRefs)
        {
            // Builds the skeleton and dresses it. A clone of the right weapon part becomes the
            // root under the manager, and the bones of its first SkinnedMeshRenderer form a lookup
            // by name. setSkinBones then binds each part's named child to those bones.
            var tmp = GameObject.Instantiate (partsAssetBundleRefs.rightWeapon) as GameObject;
            tmp.transform.parent = AvatarManager.Instance.transform;
            tmp.transform.localPosition = Vector3.zero;
		    var baseSmr = tmp.GetComponentsInChildren<SkinnedMeshRenderer> ();
		    // Only the first renderer's bone list is used, so it must hold every bone that any
		    // attached part refers to.
		    var bones = baseSmr [0].bones;
            var boneDict = new Dictionary<string, Transform>();
            foreach ( var bone in bones)
            {
                // Dictionary.Add throws on a repeated key, so bone names in this list must be
                // unique.
                boneDict.Add( bone.name, bone);
            }

            partsRefs.root = tmp; 
            // The head mesh gets a clone of the faceLook material, and the head part object is
            // destroyed once its child has been moved.
            setSkinBones (partsAssetBundleRefs.head, partsRefs, "head", boneDict, true, partsAssetBundleRefs.faceLook);

            // 服を装着させる
            // ボーネームに合った骨にロードしたボーンを割り当てる
            setSkinBones(partsAssetBundleRefs.tops, partsRefs, "tops", boneDict, false); 
            // tops is read twice: the first call keeps the part (delete false) so this call can
            // still find its "hand" child, which gets the groves material; then the part is
            // destroyed.
            setSkinBones(partsAssetBundleRefs.tops, partsRefs, "hand", boneDict, true, partsAssetBundleRefs.groves); 

            //ズボンを装着させる
            setSkinBones(partsAssetBundleRefs.bottoms, partsRefs, "bottoms", boneDict, false);
            // Same pattern as tops: "bottoms" is moved with the part kept, then "leg" gets the
            // socks material and the part is destroyed.
            setSkinBones(partsAssetBundleRefs.bottoms, partsRefs, "leg", boneDict, true, partsAssetBundleRefs.socks); 

            // くつを装着させる
            setSkinBones(partsAssetBundleRefs.shoes, partsRefs, "shoes", boneDict);

            //メガネを装着させる
            setSkinBones(partsAssetBundleRefs.glasses, partsRefs, "glass", boneDict);
			// The inner part's "body" child is the one attached.
			setSkinBones(partsAssetBundleRefs.inner, partsRefs, "body", boneDict);
            //武器、防具の装着
            setSkinBones(partsAssetBundleRefs.rightWeapon, partsRefs, "prop", boneDict);
            // Both weapons attach their "prop" child; the right weapon source is a separate object
            // from the root clone, so its prop is attached as well.
            setSkinBones(partsAssetBundleRefs.leftWeapon, partsRefs, "prop", boneDict);

            //海女マスクの装着
            setSkinBones(partsAssetBundleRefs.mask, partsRefs, "mask", boneDict);

            //ピアスの装着
            setSkinBones(partsAssetBundleRefs.earrings, partsRefs, "pierce", boneDict);

            //リストバンドの装着
            setSkinBones(partsAssetBundleRefs.leftHand, partsRefs, "wrist", boneDict);
            setSkinBones(partsAssetBundleRefs.rightHand, partsRefs, "wrist", boneDict);

            //ネックレスの装着
            setSkinBones(partsAssetBundleRefs.necklace, partsRefs, "necklace", boneDict);

            //帽子 or 髪型orハチマキorバンダナの装着
            if ( partsAssetBundleRefs.hat != null && !partsAssetBundleRefs.hat.name.Contains("blank") )
            {
                // A hat whose name contains "blank" counts as no hat. Example: a hat plus hair
                // with no "hachimaki" object found in the hat attaches the "hat" child of both; no
                // hat, or a blank one, attaches only the hair's "hair" child.
                if(partsAssetBundleRefs.hair){
                    // The headband case is chosen by findObject finding "hachimaki" in the hat;
                    // the hair's and the hat's "hachimaki" children are then both attached.
                    if(partsAssetBundleRefs.hat.findObject("hachimaki", true)){
                        // ハチマキ
                        setSkinBones (partsAssetBundleRefs.hair, partsRefs, "hachimaki", boneDict);    
                        setSkinBones (partsAssetBundleRefs.hat,  partsRefs, "hachimaki", boneDict);
                    } else {
                        // 帽子
                        setSkinBones (partsAssetBundleRefs.hair, partsRefs, "hat", boneDict);    
                        setSkinBones (partsAssetBundleRefs.hat,  partsRefs, "hat", boneDict);
                    }
                } else {
                    // 帽子
                    setSkinBones (partsAssetBundleRefs.hat,  partsRefs, "hat", boneDict);
                }

            }
            else
            {
                // 帽子を被っていないなら髪型を装着させる
                setSkinBones (partsAssetBundleRefs.hair, partsRefs, "hair", boneDict);
            }
            
        }

        /*!< アセットバンドルにある目的のBoneをAvatarの骨格にセットする
         */
        void setSkinBones(
            GameObject partsObject, 
            AvatarManager.AvatarParts partsRefs,
            string partsName,
            Dictionary<string, Transform> srcBoneDict, 
            bool delete = true, 
            Material mat = null
        ){
            // Moves the part's child named partsName under the root and points its first
            // SkinnedMeshRenderer at the skeleton bones with the same names, optionally with a
            // clone of mat. When delete is true the part is then destroyed. A null part returns at
            // once; if findObject throws, the part is left untouched.
            if(partsObject == null){
                return;
            }
            Transform targetTransform;
            try {
                targetTransform = partsObject.findObject(partsName, true).transform;
            } catch ( Exception ){
                return;
            }
            // The child is reparented before the part can be destroyed, which is what lets it
            // survive the DestroyImmediate below.
            targetTransform.parent = partsRefs.root.transform;
            targetTransform.localPosition = Vector3.zero;

            var smr = targetTransform.GetComponentsInChildren<SkinnedMeshRenderer>();
            // GetComponentsInChildren returns an empty array, not null, when nothing matches; in
            // that case the moved child stays under the root and the part is not destroyed.
            if(smr == null || smr.Count() == 0){
                return;    
            }

            Transform[] targetBones = smr[0].bones;
            var newBones = new List<Transform>();
            foreach(var bone in targetBones){
                // Every bone name the part uses must exist in the skeleton; otherwise the
                // Dictionary indexer throws KeyNotFoundException.
                newBones.Add ( srcBoneDict[bone.name]);
            }
            smr[0].bones = newBones.ToArray();
            smr[0].updateWhenOffscreen = true;

            if(mat){
                // Each renderer gets its own material clone, so a later change to it affects only
                // this renderer.
                smr[0].sharedMaterial = GameObject.Instantiate (mat) as Material;
            }

            if(delete){
                // DestroyImmediate removes the rest of the part at once, within this frame,
                // instead of at the end of the frame.
                GameObject.DestroyImmediate (partsObject);
            }
        }
    }

    /// <summary>
    /// Slot set used three ways: as prefab input, as loaded source parts, and as the built avatar,
    /// whose root is set by setAvatar. GameObject slots hold parts whose named children setAvatar
    /// attaches; the Material slots hold materials applied to the head, hand and leg meshes.
    /// </summary>
    [Serializable]
    public class AvatarParts {
        public GameObject root;        //!< 大元のゲームオブジェクト
        public GameObject body;        //!< 体
        public GameObject bottoms;     //!< 服下
        public GameObject glasses;     //!< メガネ
        public GameObject hair;        //!< 髪
        public GameObject head;        //!< 顔
        public GameObject shoes;       //!< 靴
        public GameObject tops;        //!< 服
        public GameObject hat;         //!< 帽子
        public GameObject inner;       //!< 下着
        public GameObject rightWeapon; //!< 右手武器
        public GameObject leftWeapon;  //!< 左手武器
        public Material   faceLook;    //!< 顔につける柄
        public GameObject mask;        //!< アクセサリー    
        public Material   groves;      //!< 手袋
        public Material   socks;       //!< 靴下
        public GameObject earrings;    //!< イヤリング
        public GameObject leftHand;    //!< 左腕
        public GameObject rightHand;   //!< 右腕
        public GameObject necklace;    //!< ネックレス
        public GameObject background;  //!< 背景
    }

    /*!< アバターの装着部位タイプ
     */
    private enum PartsType
    {
        body,
        buttons,
        glasses,
        hair,
        head,
        shoes,
        tops,
        hat,
        inner,
        rightWeapon,
        leftWeapon,
        faceLook,
        mask,
        groves,
        socks,
        earrings,
        leftHand,
        rightHand,
        necklace,
        background,
    }

    /// <summary>
    /// One Avatar per type, created on first request; entries for non-persistent types are removed
    /// at scene exit or by RemoveInpersistentAvatar.
    /// </summary>
    Dictionary<AvatarManager.AvatarType, AvatarManager.Avatar> avatars;
    /// <summary>
    /// Types whose avatars survive scene loads: their objects get DontDestroyOnLoad, and scene exit
    /// only hides them.
    /// </summary>
    static AvatarManager.AvatarType[] persistentAvatarTypes = new AvatarManager.AvatarType[]{
        AvatarManager.AvatarType.UserAvatar,
        AvatarManager.AvatarType.WorkEnemyAvatarRed,
        AvatarManager.AvatarType.WorkEnemyAvatarBlue,
        AvatarManager.AvatarType.WorkEnemyAvatarYellow,
        AvatarManager.AvatarType.WorkEnemyAvatarRainbow
    };
    
    // パーツデータを取得
    public static AvatarPartsInfoList GetAvatarPartsInfoList(AvatarManager.AvatarType avatarType)
    {
        // Static access through Instance to the list a type was last built from with
        // GetAvatarObject.
        return GetInstance().getAvatarPartsInfoList(avatarType);
    }

    /*!< パーツ情報取得
     */
    AvatarPartsInfoList getAvatarPartsInfoList(AvatarManager.AvatarType avatarType)
    {
        // TryGetValue overwrites the Avatar built on this line; a type with no entry returns null.
        var avatar = new Avatar(avatarType);
        if (avatars.TryGetValue(avatarType, out avatar))
        {
			return avatar.partsInfoList;
        }
        return null;
    }

    public static AvatarManager.AvatarParts GetAvatarPartsRefs(AvatarManager.AvatarType truckType)
    {
        return GetInstance().getAvatarPartsRefs(truckType);
    }

    /*!< パーツ参照情報取得
     */
    AvatarParts getAvatarPartsRefs(AvatarManager.AvatarType avatarType)
    {
        // Same lookup, returning the built part set whose root is the avatar object; null for a
        // type with no entry.
        var avatar = new Avatar(avatarType);
        if (avatars.TryGetValue(avatarType, out avatar))
        {
			return avatar.avatarPartsRefs;
        }
        return null;
    }


    void Awake()
    {
        // Calling the handler here registers the exit listener for the scene the manager starts
        // in; the dictionary is still empty, so no avatar is touched.
        avatars = new Dictionary<AvatarType, Avatar>();
        OnLevelWasLoaded(-1);
    }

    /*!< シーン切替時の処理
     */
    void OnLevelWasLoaded(int level)
    {
        // Unity calls this after each scene load: it registers the exit listener with SceneUtils
        // again and parks every avatar's root inactive under the manager.
        SceneUtils.Instance.AddExitSceneEventLlistener(ExitSceneEventHandler);
        var keys = new List<AvatarType>(avatars.Keys);
        foreach (AvatarType avatarType in keys)
        {
			var avatar = avatars[avatarType];
            avatar.InitAvatar();
        }
    }

    // シーン離脱時に実行される
    private void ExitSceneEventHandler()
    {
        // Persistent avatars are hidden and lose their pending callbacks; all others are destroyed
        // and removed. The keys are copied first because removing from a Dictionary while
        // enumerating it throws InvalidOperationException.
        var keys = new List<AvatarType>(avatars.Keys);
        foreach (AvatarType avatarType in keys){
            var avatar = avatars[avatarType];
            if (avatar.isPersistent)
            {
                avatar.OnExitScene();
            }
            else
            {
                avatar.Cleanup();
                avatars.Remove(avatarType);
            }
        }
    }

    // シーン離脱時にアバター破棄する（リザルト画面のトラックのような扱いを受けるアバター用）
    public void RemoveInpersistentAvatar(AvatarType avatar)
    {
        // Only non-persistent avatars can be removed here; a persistent type fails Debug.Assert
        // and stays, and a type with no entry does nothing.
        if(avatars.ContainsKey(avatar)){
            var target = avatars[avatar];
            if(!target.isPersistent){
                target.Cleanup();
	            avatars.Remove(avatar);
            } else {
                Debug.Assert(false);
            }
        }
    }

    public bool isBuilding
    {
        get
        {
            // True while any avatar is Building; false when the dictionary is empty.
            foreach( var item in avatars)
            {
                if( item.Value.buildStatus == AvatarBuildStatus.Building)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /* 配分情報を使ってアバターをビルドする
     */
    public void GetAvatarObject(AvatarManager.AvatarType avatarType, AvatarPartsInfoList newPartsInfoList, Action<GameObject> callback)
    {
        // Finds or creates the avatar for the type, then lets it decide whether to queue, deliver
        // or build. TryGetValue sets the out variable to null on a miss, so a new Avatar is
        // created and stored.
        var avatar = new Avatar(avatarType);
        if (!avatars.TryGetValue(avatarType, out avatar))
        {
            avatar = new Avatar(avatarType);
            avatars.Add(avatarType, avatar);
        }

        avatar.GetAvatarObject(newPartsInfoList, callback);

    }

    /* パーツデータからアバターをビルドする
     */
    public void GetAvatarObject(AvatarManager.AvatarType avatarType, AvatarParts partsPrefabs, Action<GameObject> callback)
    {
        // Same find-or-create step; the prefab set is passed on unchanged.
        var avatar = new Avatar(avatarType);
        if (!avatars.TryGetValue(avatarType, out avatar))
        {
            avatar = new Avatar(avatarType);
            avatars.Add(avatarType, avatar);
        }

        avatar.GetAvatarObject(partsPrefabs, callback);

    }

    /* キャッシュされたアバター情報を元にアバターをビルドする
     */
    public void GetAvatarObject(AvatarManager.AvatarType avatarType, Action<GameObject> callback)
    {
        // キャッシュされている場合は取得する
        // 存在しない場合は生成する
        var avatar = new Avatar(avatarType);
        // An entry is created even when the type has never been built, and the callback then waits
        // there until another overload builds this type.
        if (!avatars.TryGetValue(avatarType, out avatar))
        {
            avatar = new Avatar(avatarType);
            avatars.Add(avatarType, avatar);
        }
        
        avatar.GetAvatarObject(callback);
    }

    // アバターのビルドステータスを取得
    public static AvatarManager.AvatarBuildStatus GetBuildStatus(AvatarManager.AvatarType avatarType)
    {
        // Indexes the dictionary directly, so a type with no entry throws KeyNotFoundException
        // instead of reporting Init.
        return AvatarManager.Instance.avatars[avatarType].buildStatus;
    }

    public static AvatarManager GetInstance()
    {
        // Returns the same object as Instance.
        return AvatarManager.Instance;
    }

    /// <summary>
    /// Shared by all avatars: each EquipParts run sets it true when it starts and false when its
    /// Equip step ends.
    /// </summary>
    public static bool dontUnloadAvatarAssets = false;
}
