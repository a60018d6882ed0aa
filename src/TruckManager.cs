using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CysaVelExtensions;

/// <summary>
/// Builds one truck object per TruckType from its parts (asset bundles named by a PartsInfoList, or
/// prefabs), keeps it between requests and hands it to the callers; AvatarManager is the avatar
/// counterpart.
/// </summary>
public class TruckManager : MonoBehaviour
{
	public enum TruckType
	{
		UserTruck,
		EnemyTruck,
		SplashTruck,

		WorkEnemyTruckRed,
		WorkEnemyTruckBlue,
		WorkEnemyTruckYellow,
		WorkEnemyTruckRainbow,
	}

	public enum TruckBuildStatus
	{
		Init,
		Building,
		Ready
	}

	[Serializable]
	public class TruckWheels
	{
		public GameObject frontLeft;
		public GameObject frontRight;
		public GameObject rearLeft;
		public GameObject rearRight;
		public GameObject rear2Left;   //!< 後ろから2軸目(無い車種もある)
		public GameObject rear2Right;
	}

	[Serializable]
	public class TruckPivots
	{
		public GameObject accel;
		public GameObject steer;
		public GameObject drift;
		public GameObject roll;
		public GameObject avatar;      //!< 運転手の座る位置
	}

	/// <summary>
	/// As prefabs (set in a scene) the part fields hold the models to build from; as the refs of a
	/// built truck they hold the parts inside it, with chassis being the root handed to callers.
	/// </summary>
	[Serializable]
	public class TruckParts
	{
		public GameObject chassis;     //!< シャーシ(トラックの大元)
		public GameObject cabin;       //!< キャビン
		public GameObject mirrorStay;  //!< ミラーステー
		public GameObject andon;       //!< 行灯
		public GameObject frontBumper; //!< フロントバンパー
		public GameObject sideBumper;  //!< サイドバンパー
		public GameObject hako;        //!< 箱
		public Texture    hakoe;       //!< 箱絵
		public GameObject rocket;      //!< ロケット
		public GameObject visor;       //!< バイザー
		public TruckWheels wheels = new TruckWheels();
		public TruckPivots pivots = new TruckPivots();
		public Animator accelPivotAnimator;
	}

	/// <summary>
	/// Shader names swapped by ReplaceStandardWithDP / RestoreStandardShaders.
	/// </summary>
	const string StandardShaderName = "Standard";
	const string DPShaderName = "DP/Standard";

	static TruckManager _truck_manager = null;
	public static TruckManager Instance
	{
		get
		{
			if (_truck_manager == null)
			{
				GameObject go = GameObject.Find("TruckManager");
				if (go == null)
				{
					// Kept across scenes like the other persistent managers.
					go = new GameObject("TruckManager");
					DontDestroyOnLoad(go);
					_truck_manager = go.AddComponent<TruckManager>();
				}
				else
				{
					_truck_manager = go.GetComponent<TruckManager>();
				}
			}
			return _truck_manager;
		}
	}

	/// <summary>
	/// Only these types survive scene changes; all other trucks are destroyed when a scene is left.
	/// </summary>
	static TruckType[] persistentTruckTypes = new TruckType[]{
		TruckType.UserTruck,
		TruckType.WorkEnemyTruckRed,
		TruckType.WorkEnemyTruckBlue,
		TruckType.WorkEnemyTruckYellow,
		TruckType.WorkEnemyTruckRainbow
	};

	private class Truck
	{
		public bool isPersistent;
		public Action<GameObject> getTruckCallback;
		public TruckBuildStatus buildStatus;
		public PartsInfoList partsInfoList;
		public TruckParts truckPartsRefs = new TruckParts();
		TruckType _truckType;

		public Truck(TruckType truckType)
		{
			_truckType = truckType;
			isPersistent = Array.IndexOf(persistentTruckTypes, truckType) >= 0;
		}

		GameObject root
		{
			get { return truckPartsRefs.chassis; }
		}

		// トラックを初期化する(非表示にしてマネージャーの下に戻す)
		public void InitTruck()
		{
			if (root == null)
			{
				return;
			}
			DontDestroyIfNeeded(root);
			root.SetActive(false);
			root.transform.SetParent(TruckManager.Instance.transform, false);
			root.transform.localPosition = Vector3.zero;
			root.transform.localRotation = Quaternion.identity;
			root.transform.localScale = Vector3.one;
		}

		// トラックを削除する
		public void Cleanup()
		{
			if (root != null)
			{
				// The driver is AvatarManager's avatar, not a part: it is hidden under the manager, not destroyed with the truck.
				Transform seat = truckPartsRefs.pivots.avatar.transform;
				while (seat.childCount > 0)
				{
					seat.GetChild(0).gameObject.SetActive(false);
					seat.GetChild(0).SetParent(TruckManager.Instance.transform, false);
				}
				UnityEngine.Object.Destroy(root);
			}
			truckPartsRefs = new TruckParts();
			buildStatus = TruckBuildStatus.Init;
			partsInfoList = null;
		}

		void DontDestroyIfNeeded(GameObject target)
		{
			// DontDestroyOnLoad only takes root objects, so the truck is made a root first.
			if (isPersistent && target.transform.parent == null)
			{
				UnityEngine.Object.DontDestroyOnLoad(target);
			}
		}

		// シーン離脱時: 持ち越すトラックはマネージャーの下に戻す
		public void OnExitScene()
		{
			if (root != null && buildStatus == TruckBuildStatus.Ready)
			{
				root.transform.SetParent(TruckManager.Instance.transform, false);
				root.SetActive(false);
			}
			// Callbacks of the leaving scene are dropped so they are not called on destroyed objects.
			getTruckCallback = null;
		}

		void HandOver()
		{
			var callback = getTruckCallback;
			// Cleared first: a request made inside a callback gets the root at once.
			getTruckCallback = null;
			if (callback != null)
			{
				callback(root);
			}
		}

		/* 配分情報からトラックオブジェクトを生成する */
		public void GetTruckObject(PartsInfoList newPartsInfoList, Action<GameObject> callback)
		{
			getTruckCallback += callback;

			// 配分情報に更新がある: 作り直す
			if (newPartsInfoList != null && !newPartsInfoList.Equals(partsInfoList))
			{
				if (buildStatus == TruckBuildStatus.Building)
				{
					// A request during a build only adds its callback and gets the truck being
					// built; its different list is dropped.
					return;
				}
				if (buildStatus == TruckBuildStatus.Ready)
				{
					Cleanup();
				}
				buildStatus = TruckBuildStatus.Building;
				partsInfoList = newPartsInfoList;
				TruckManager.Instance.StartCoroutine(BuildFromAssetBundles(newPartsInfoList));
				return;
			}
			if (buildStatus == TruckBuildStatus.Ready)
			{
				// A Ready truck is hidden and put back under the manager before it is handed out,
				// since a caller may have moved it into its scene.
				InitTruck();
				HandOver();
			}
		}

		/* Prefabのパーツからトラックオブジェクトを生成する */
		public void GetTruckObject(TruckParts prefabParts, Action<GameObject> callback)
		{
			getTruckCallback += callback;

			if (buildStatus == TruckBuildStatus.Building)
			{
				return;
			}
			if (buildStatus == TruckBuildStatus.Ready)
			{
				InitTruck();
				HandOver();
				return;
			}
			// Without a chassis there is nothing to build; the callback waits for a later build.
			if (prefabParts != null && prefabParts.chassis != null)
			{
				buildStatus = TruckBuildStatus.Building;
				partsInfoList = null;
				TruckManager.Instance.StartCoroutine(Build(prefabParts));
			}
		}

		/* キャッシュされているトラックオブジェクトを取得する */
		public void GetTruckObject(Action<GameObject> callback)
		{
			// Nothing is built here; in the Init state the callback waits for another request's build.
			getTruckCallback += callback;
			if (buildStatus == TruckBuildStatus.Ready)
			{
				HandOver();
			}
		}

		static bool HasValue(PartsInfo info)
		{
			return info != null && !string.IsNullOrEmpty(info.assetBundleName);
		}

		/*!< アセットバンドルの最初のアセットを取得する */
		IEnumerator LoadAsset<T>(PartsInfo info, Action<T> onLoaded) where T : UnityEngine.Object
		{
			if (!HasValue(info))
			{
				yield break;
			}
			IEnumerator coroutine = AssetBundleManager.getAssetBundle(info.assetBundleName);
			yield return TruckManager.Instance.StartCoroutine(coroutine);
			// getAssetBundle ends by yielding the bundle; anything else leaves the slot empty.
			var bundle = coroutine.Current as AssetBundle;
			if (bundle != null)
			{
				T[] assets = bundle.LoadAllAssets<T>();
				if (assets != null && assets.Length > 0)
				{
					onLoaded(assets[0]);
				}
			}
		}

		IEnumerator BuildFromAssetBundles(PartsInfoList list)
		{
			// Each slot is loaded one bundle at a time; an empty bundle name skips the slot.
			var prefabs = new TruckParts();
			yield return LoadAsset<GameObject>(list.chassis, a => prefabs.chassis = a);
			yield return LoadAsset<GameObject>(list.cabin, a => prefabs.cabin = a);
			yield return LoadAsset<GameObject>(list.mirrorStay, a => prefabs.mirrorStay = a);
			yield return LoadAsset<GameObject>(list.andon, a => prefabs.andon = a);
			yield return LoadAsset<GameObject>(list.frontBumper, a => prefabs.frontBumper = a);
			yield return LoadAsset<GameObject>(list.sideBumper, a => prefabs.sideBumper = a);
			yield return LoadAsset<GameObject>(list.hako, a => prefabs.hako = a);
			yield return LoadAsset<Texture>(list.hakoe, a => prefabs.hakoe = a);
			yield return LoadAsset<GameObject>(list.rocket, a => prefabs.rocket = a);
			yield return LoadAsset<GameObject>(list.visor, a => prefabs.visor = a);

			if (prefabs.chassis == null)
			{
				// The truck cannot be built without its chassis; a later request retries.
				Debug.LogError("TruckManager: no chassis for " + _truckType + " (" + list.chassis.assetBundleName + ")");
				buildStatus = TruckBuildStatus.Init;
				partsInfoList = null;
				yield break;
			}
			yield return Build(prefabs);
		}

		/*!< シャーシにパーツを取り付けてトラックを組み立てる */
		IEnumerator Build(TruckParts prefabs)
		{
			var refs = new TruckParts();
			GameObject chassis = GameObject.Instantiate(prefabs.chassis);
			// The root is named after the truck type, one root per type.
			chassis.name = _truckType.ToString();
			refs.chassis = chassis;

			// The pivot chain accel > steer > drift > roll carries the body; TruckController moves
			// each of them. A model without one gets an empty pivot in its place in the chain.
			refs.pivots.accel = FindOrCreate(chassis, "accel_pivot", chassis);
			refs.pivots.steer = FindOrCreate(chassis, "steer_pivot", refs.pivots.accel);
			refs.pivots.drift = FindOrCreate(chassis, "drift_pivot", refs.pivots.steer);
			refs.pivots.roll = FindOrCreate(chassis, "roll_pivot", refs.pivots.drift);
			refs.pivots.avatar = FindOrCreate(chassis, "avatar_pivot", refs.pivots.roll);

			refs.wheels.frontLeft = FindOrCreate(chassis, "Wheel_FL", refs.pivots.accel);
			refs.wheels.frontRight = FindOrCreate(chassis, "Wheel_FR", refs.pivots.accel);
			refs.wheels.rearLeft = FindOrCreate(chassis, "Wheel_RL", refs.pivots.accel);
			refs.wheels.rearRight = FindOrCreate(chassis, "Wheel_RR", refs.pivots.accel);
			// The second rear axle is optional, so it is only looked up.
			refs.wheels.rear2Left = chassis.findObject("Wheel2_RL", true);
			refs.wheels.rear2Right = chassis.findObject("Wheel2_RR", true);

			refs.accelPivotAnimator = refs.pivots.accel.GetComponent<Animator>();
			if (refs.accelPivotAnimator == null)
			{
				refs.accelPivotAnimator = refs.pivots.accel.AddComponent<Animator>();
			}

			refs.cabin = AttachPart(prefabs.cabin, "cabin", refs);
			refs.mirrorStay = AttachPart(prefabs.mirrorStay, "mirrorStay", refs);
			refs.andon = AttachPart(prefabs.andon, "andon", refs);
			refs.frontBumper = AttachPart(prefabs.frontBumper, "frontBumper", refs);
			refs.sideBumper = AttachPart(prefabs.sideBumper, "sideBumper", refs);
			refs.hako = AttachPart(prefabs.hako, "hako", refs);
			refs.rocket = AttachPart(prefabs.rocket, "rocket", refs);
			refs.visor = AttachPart(prefabs.visor, "visor", refs);

			// 箱絵は箱のマテリアルに貼る
			refs.hakoe = prefabs.hakoe;
			if (refs.hako != null && refs.hakoe != null)
			{
				foreach (Renderer r in refs.hako.GetComponentsInChildren<Renderer>(true))
				{
					r.material.SetTexture("_MainTex", refs.hakoe);
				}
			}

			truckPartsRefs = refs;
			// A frame passes before the truck is handed out, as the avatar build does.
			yield return null;

			// Ready is set before the callbacks, so a request made inside one returns at once.
			buildStatus = TruckBuildStatus.Ready;
			// Callers get an inactive truck under the manager and show it themselves.
			InitTruck();
			HandOver();
		}

		/*!< パーツを取り付け位置(同名の子、無ければroll_pivot)に付ける */
		static GameObject AttachPart(GameObject prefab, string mountName, TruckParts refs)
		{
			if (prefab == null)
			{
				return null;
			}
			GameObject mount = refs.chassis.findObject(mountName, true);
			if (mount == null)
			{
				mount = refs.pivots.roll;
			}
			GameObject part = GameObject.Instantiate(prefab);
			part.transform.SetParent(mount.transform, false);
			part.transform.localPosition = Vector3.zero;
			part.transform.localRotation = Quaternion.identity;
			return part;
		}

		static GameObject FindOrCreate(GameObject root, string name, GameObject parentIfMissing)
		{
			GameObject found = root.findObject(name, true);
			if (found == null)
			{
				found = new GameObject(name);
				found.transform.SetParent(parentIfMissing.transform, false);
			}
			return found;
		}
	}

	Dictionary<TruckType, Truck> trucks;

	void Awake()
	{
		if (_truck_manager == null)
		{
			_truck_manager = this;
		}
		trucks = new Dictionary<TruckType, Truck>();
		// Called once at start so the exit listener is registered for the first scene too.
		OnLevelWasLoaded(-1);
	}

	/*!< シーン切替時の処理. 加算読み込みではUnityから呼ばれないので、読み込んだ側が-1で呼ぶ */
	public void OnLevelWasLoaded(int level)
	{
		SceneUtils.Instance.AddExitSceneEventLlistener(ExitSceneEventHandler);
		var keys = new List<TruckType>(trucks.Keys);
		foreach (TruckType truckType in keys)
		{
			var truck = trucks[truckType];
			// A truck left in an unloaded scene is gone; its entry starts over.
			if (truck.buildStatus == TruckBuildStatus.Ready && truck.truckPartsRefs.chassis == null)
			{
				trucks.Remove(truckType);
				continue;
			}
			truck.InitTruck();
		}
	}

	// シーン離脱時に実行される
	private void ExitSceneEventHandler()
	{
		var keys = new List<TruckType>(trucks.Keys);
		foreach (TruckType truckType in keys)
		{
			var truck = trucks[truckType];
			if (truck.isPersistent)
			{
				truck.OnExitScene();
			}
			else
			{
				truck.Cleanup();
				trucks.Remove(truckType);
			}
		}
	}

	Truck GetTruck(TruckType truckType)
	{
		Truck truck;
		// One Truck per type; the first request for a type makes and stores it.
		if (!trucks.TryGetValue(truckType, out truck))
		{
			truck = new Truck(truckType);
			trucks.Add(truckType, truck);
		}
		return truck;
	}

	/* 配分情報を使ってトラックをビルドする */
	public void GetTruckObject(TruckType truckType, PartsInfoList partsInfoList, Action<GameObject> callback)
	{
		GetTruck(truckType).GetTruckObject(partsInfoList, callback);
	}

	/* パーツのPrefabからトラックをビルドする */
	public void GetTruckObject(TruckType truckType, TruckParts partsPrefabs, Action<GameObject> callback)
	{
		GetTruck(truckType).GetTruckObject(partsPrefabs, callback);
	}

	/* キャッシュされたトラックを取得する */
	public void GetTruckObject(TruckType truckType, Action<GameObject> callback)
	{
		GetTruck(truckType).GetTruckObject(callback);
	}

	// トラックのビルドステータスを取得(まだ要求のない種類はInit)
	public static TruckBuildStatus GetBuildStatus(TruckType truckType)
	{
		Truck truck;
		if (Instance.trucks.TryGetValue(truckType, out truck))
		{
			return truck.buildStatus;
		}
		return TruckBuildStatus.Init;
	}

	// 組み立てたトラックのパーツ参照を取得
	public static TruckParts GetTruckPartsRefs(TruckType truckType)
	{
		Truck truck;
		if (Instance.trucks.TryGetValue(truckType, out truck))
		{
			return truck.truckPartsRefs;
		}
		return null;
	}

	// 最後にビルドした配分情報を取得
	public static PartsInfoList GetTruckPartsInfoList(TruckType truckType)
	{
		Truck truck;
		if (Instance.trucks.TryGetValue(truckType, out truck))
		{
			return truck.partsInfoList;
		}
		return null;
	}

	/// <summary>
	/// Switches the Standard-shader materials under target to the DP shader; with keepWindow the
	/// window materials keep the Standard shader.
	/// </summary>
	public static void ReplaceStandardWithDP(GameObject target, bool keepWindow)
	{
		if (target == null)
		{
			return;
		}
		Shader dpShader = Shader.Find(DPShaderName);
		if (dpShader == null)
		{
			return;
		}
		foreach (Renderer r in target.GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material m in r.sharedMaterials)
			{
				if (m == null || m.shader == null || m.shader.name != StandardShaderName)
				{
					continue;
				}
				if (keepWindow && m.name.ToLower().Contains("window"))
				{
					continue;
				}
				m.shader = dpShader;
			}
		}
	}

	/// <summary>
	/// Puts the Standard shader back on every material under target that ReplaceStandardWithDP
	/// switched.
	/// </summary>
	public static void RestoreStandardShaders(GameObject target)
	{
		if (target == null)
		{
			return;
		}
		Shader standardShader = Shader.Find(StandardShaderName);
		if (standardShader == null)
		{
			return;
		}
		foreach (Renderer r in target.GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material m in r.sharedMaterials)
			{
				if (m != null && m.shader != null && m.shader.name == DPShaderName)
				{
					m.shader = standardShader;
				}
			}
		}
	}

	/// <summary>
	/// Lights every renderer of target with the reflection probes around anchor, so the truck
	/// picks up the probes of the scene it is placed in.
	/// </summary>
	public static void SetProbeAnchor(GameObject target, GameObject anchor)
	{
		if (target == null || anchor == null)
		{
			return;
		}
		foreach (Renderer r in target.GetComponentsInChildren<Renderer>(true))
		{
			r.probeAnchor = anchor.transform;
		}
	}

	/// <summary>
	/// Lines up the lamps under parent: the first and last child stay where they are and the ones
	/// between are spaced evenly on the line between them; each lamp is named name_index.
	/// </summary>
	public static void arrangeAllLamps(Transform parent, string name)
	{
		int count = parent.childCount;
		if (count == 0)
		{
			return;
		}
		Vector3 first = parent.GetChild(0).localPosition;
		Vector3 last = parent.GetChild(count - 1).localPosition;
		for (int i = 0; i < count; i++)
		{
			Transform lamp = parent.GetChild(i);
			if (count > 2)
			{
				float t = (float)i / (count - 1);
				lamp.localPosition = first + (last - first) * t;
			}
			lamp.name = name + "_" + i;
		}
	}
}
