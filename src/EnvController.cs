/*
 * Runs the roadside backdrop: which scenery groups are visible, two tunnel modes that hide them,
 * and a looping four-stage lighting cycle. Each stage is an index into parallel four-entry arrays
 * holding probe position, sky color and blend, mountain color, light angle and color, bloom
 * threshold and building blend. setSceneBySceneIndex copies one index into target fields, and
 * Update damps the live values toward those targets every frame. The show and hide methods save
 * and restore the visibility flags, and setDisplayBG applies the flags each frame. Start finds the
 * scene objects and must run before Update.
 */
using System;
using CysaVelExtensions;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class EnvController : MonoBehaviour
{
	private GameObject sceneDirLightObject;

	private Light sceneDirLight;

	/// <summary>
	/// Flags ending in _L drive the *_right objects and flags ending in _R drive the *_left
	/// objects, as setDisplayBG maps them.
	/// </summary>
	public bool show_buills_L;

	public bool show_buills_R = true;

	public bool show_trees_L;

	public bool show_trees_R = true;

	public bool show_mountains_L = true;

	public bool show_mountains_R;

	public bool show_road_lights = true;

	/// <summary>
	/// Entries 0 to 6 hold the seven roadside flags in declaration order and start equal to those
	/// flags' defaults, so a restore before any save brings back the defaults.
	/// </summary>
	private bool[] show_switch_store = new bool[]
	{
		false,
		true,
		false,
		true,
		true,
		false,
		true,
		false
	};

	public bool show_sutadon;

	public bool show_battleTunnel;

	/// <summary>
	/// Set to true to toggle the sutadon tunnel; Update acts on it once and clears it.
	/// </summary>
	public bool sutadon_trigger;

	public Texture sutadonTexture;

	public Texture battleTunnelTexture;

	public BloomOptimized bloom;

	/// <summary>
	/// When true, Start picks the first stage from the local clock hour; otherwise it starts at
	/// stage 1.
	/// </summary>
	public bool useCurrentTimeToStart = true;

	public EelRoadController eelRoadController;

	/// <summary>
	/// SmoothDamp times in seconds, roughly how long each value takes to reach its target.
	/// </summary>
	private float refProbeSmoothTime = 0.8f;

	private float envSkyColorSmoothTime = 0.8f;

	private float envSkyBlendSmoothTime = 0.8f;

	private float mountainColorSmoothTime = 0.8f;

	private float dirLightRotationSmoothTime = 2f;

	private float dirLightColorSmoothTime = 0.8f;

	private float bloomThresholdSmoothTime = 0.8f;

	private float buildingTextureBlendSmoothTime = 0.8f;

	/// <summary>
	/// Per-value SmoothDamp velocities; they must persist across frames for the damping to stay
	/// continuous.
	/// </summary>
	private Vector3 refProbeVelocity = Vector3.zero;

	private Vector3 envSkyColorVelocity = Vector3.zero;

	private Vector3 mountainColorVelocity = Vector3.zero;

	private Vector3 dirLightRotationVelocity = Vector3.zero;

	private Vector3 dirLightColorVelocity = Vector3.zero;

	private float envSkyBlendVelocity;

	private float bloomThresholdVelocity;

	private float buildingTextureBlendVelocity;

	private float cabinWindowAlphaVelocity;

	private Color envSkyColor = Color.black;

	private Vector3 envSkyColor_targetColor = Vector3.zero;

	private GameObject envSky;

	private Material envSkyMat;

	private float envSkyBlend_target;

	private Color mountainColor = Color.black;

	private Vector3 mountainColor_targetColor = Vector3.zero;

	private Material mountainMat;

	private Material treeMat;

	private GameObject buildings_right;

	private GameObject buildings_left;

	private GameObject trees_right;

	private GameObject trees_left;

	private GameObject mountains_right;

	private GameObject mountains_left;

	private GameObject roadLights;

	private GameObject sutadon_tunnel;

	private GameObject rootRefProbes;

	private GameObject rootRefProbe_sutadon;

	private GameObject rootRefProbe_battleTunnel;

	private Vector3 rootRefProbes_targetLocalPosition = Vector3.zero;

	/// <summary>
	/// Indexed by stage, like every four-entry array below; setSceneBySceneIndex reads all of them
	/// with the same index, so each must keep four entries.
	/// </summary>
	private Vector3[] refProbePositions = new Vector3[]
	{
		new Vector3(0f, 0f, 30f),
		new Vector3(0f, 0f, -16f),
		new Vector3(0f, 0f, -92f),
		new Vector3(0f, 0f, -50f)
	};

	private Vector3 dirLight_localEulerDeg = Vector3.zero;

	private Vector3 dirLight_targetLocalEulerDeg = Vector3.zero;

	private Color dirLightColor = Color.black;

	private Vector3 dirLightColor_targetColor = Vector3.zero;

	private float bloomThreshold = 1f;

	private float bloomThreshold_targetThreshold = 1f;

	private float buildingTextureBlend;

	private float buildingTextureBlend_targetBlend;

	private Material buildingMat;

	private float cabinWindowAlpha;

	private float cabinWindowAlpha_target;

	private MeshRenderer cabinMeshRenderer;

	/// <summary>
	/// A multiplier of 0 or 1 that selects which timer runs. The interval timer holds a stage, and
	/// the transition timer counts toward the next stage. Exactly one of the two is 1 at a time,
	/// starting with the interval timer.
	/// </summary>
	private float dayTimeTransitionTicker;

	private float dayTimeIntervalTicker = 1f;

	private float dayTimeInterval;

	private float dayTime;

	private float dayTimeTransitionTime = 2f;

	/// <summary>
	/// Seconds each stage is held before the 2 s transition timer starts.
	/// </summary>
	private float[] dayTimeIntervalTime = new float[]
	{
		10f,
		5f,
		10f,
		5f
	};

	private int daySceneIndex;

	/// <summary>
	/// Step added to the stage index on each change; the wrap in setTimeBG resets the index only
	/// once it passes 3.
	/// </summary>
	private int daySceneInc = 1;

	private Vector3[] envSkyColors = new Vector3[]
	{
		new Vector3(0.82f, 0.82f, 0.82f),
		new Vector3(0.68f, 0.68f, 0.68f),
		new Vector3(0.78f, 0.83f, 0.88f),
		new Vector3(0.88f, 0.88f, 0.88f)
	};

	private Vector3[] mountainColors = new Vector3[]
	{
		new Vector3(0.88f, 0.88f, 0.88f),
		new Vector3(0.3f, 0.15f, 0.1f),
		new Vector3(0.02f, 0.02f, 0.04f),
		new Vector3(0.3f, 0.15f, 0.1f)
	};

	private Vector3[] dirLightEulerDegs = new Vector3[]
	{
		new Vector3(62.3f, 138.5f, 55.8f),
		new Vector3(23.87f, 3.32f, 89.66f),
		new Vector3(43.07f, 358.06f, 357.86f),
		new Vector3(23.87f, 3.32f, 89.66f)
	};

	private Vector3[] dirLightColors = new Vector3[]
	{
		new Vector3(0.937f, 0.929f, 0.882f),
		new Vector3(0.83f, 0.764f, 0.57f),
		new Vector3(0.302f, 0.353f, 0.412f),
		new Vector3(0.765f, 0.718f, 0.827f)
	};

	private float[] bloomThresholds = new float[]
	{
		0.67f,
		0.7f,
		0.28f,
		0.7f
	};

	private float[] buildingTextureBlends = new float[]
	{
		0f,
		1f,
		1f,
		1f
	};

	private float[] cabinWindowAlphaValues = new float[]
	{
		0.213f,
		0.34f,
		0.372f,
		0.34f
	};

	private float[] envSkyBlends = new float[]
	{
		0f,
		0.25f,
		0.75f,
		0.5f
	};

	/// <summary>
	/// Applies the visibility flags to the scenery objects every frame; while the sutadon tunnel is
	/// up, all seven groups are hidden whatever their flags say.
	/// </summary>
	private void setDisplayBG()
	{
		// The tunnel object is null-checked; it is active while either tunnel mode is on.
		if (this.sutadon_tunnel)
		{
			this.sutadon_tunnel.SetActive(this.show_sutadon || this.show_battleTunnel);
		}
		this.buildings_right.SetActive(this.show_buills_L && !this.show_sutadon);
		this.buildings_left.SetActive(this.show_buills_R && !this.show_sutadon);
		this.trees_right.SetActive(this.show_trees_L && !this.show_sutadon);
		this.trees_left.SetActive(this.show_trees_R && !this.show_sutadon);
		this.mountains_right.SetActive(this.show_mountains_L && !this.show_sutadon);
		this.mountains_left.SetActive(this.show_mountains_R && !this.show_sutadon);
		this.roadLights.SetActive(this.show_road_lights && !this.show_sutadon);
	}

	/// <summary>
	/// Advances the stage cycle with two timers. Example from stage 0: the interval timer runs for
	/// 10 s, then the transition timer runs for 2 s, then the index becomes 1 and its targets are
	/// set. Each stage change therefore takes the hold time plus 2 s, and the damping starts only
	/// after that.
	/// </summary>
	private void setTimeBG()
	{
		this.dayTime += Time.deltaTime * this.dayTimeTransitionTicker;
		this.dayTimeInterval += Time.deltaTime * this.dayTimeIntervalTicker;
		if (this.dayTime > this.dayTimeTransitionTime)
		{
			this.dayTime = 0f;
			this.daySceneIndex += this.daySceneInc;
			// Wraps 3 back to 0, giving the order 0, 1, 2, 3, 0.
			if (this.daySceneIndex > 3)
			{
				this.daySceneIndex = 0;
			}
			this.setSceneBySceneIndex(this.daySceneIndex);
			this.dayTimeTransitionTicker = 0f;
			this.dayTimeIntervalTicker = 1f;
		}
		// Checked after the index may have changed, so the new stage's hold time applies at once.
		if (this.dayTimeInterval > this.dayTimeIntervalTime[this.daySceneIndex])
		{
			this.dayTimeInterval = 0f;
			this.dayTimeTransitionTicker = 1f;
			this.dayTimeIntervalTicker = 0f;
		}
	}

	/// <summary>
	/// Only sets targets; nothing moves until Update damps toward them. id must be from 0 to 3.
	/// </summary>
	private void setSceneBySceneIndex(int id)
	{
		this.rootRefProbes_targetLocalPosition = this.refProbePositions[id];
		this.envSkyColor_targetColor = this.envSkyColors[id];
		this.mountainColor_targetColor = this.mountainColors[id];
		this.dirLight_targetLocalEulerDeg = this.dirLightEulerDegs[id];
		this.dirLightColor_targetColor = this.dirLightColors[id];
		this.bloomThreshold_targetThreshold = this.bloomThresholds[id];
		this.buildingTextureBlend_targetBlend = this.buildingTextureBlends[id];
		this.cabinWindowAlpha_target = this.cabinWindowAlphaValues[id];
		this.envSkyBlend_target = this.envSkyBlends[id];
	}

	// Saves the roadside flags so that hiding a tunnel can restore them.
	private void StoreShowSwitches()
	{
		this.show_switch_store[0] = this.show_buills_L;
		this.show_switch_store[1] = this.show_buills_R;
		this.show_switch_store[2] = this.show_trees_L;
		this.show_switch_store[3] = this.show_trees_R;
		this.show_switch_store[4] = this.show_mountains_L;
		this.show_switch_store[5] = this.show_mountains_R;
		this.show_switch_store[6] = this.show_road_lights;
	}

	/// <summary>
	/// Does nothing if the tunnel is already shown. The texture goes on the shared material, so
	/// every renderer using that material changes with it.
	/// </summary>
	public void showSutadon()
	{
		if (this.show_sutadon)
		{
			return;
		}
		SkinnedMeshRenderer component = this.sutadon_tunnel.GetComponent<SkinnedMeshRenderer>();
		component.sharedMaterial.SetTexture("_MainTex", this.sutadonTexture);
		this.show_sutadon = true;
		// Saves the current flags before clearing them so hideSutadon can restore them; when the
		// battle tunnel is already up, the flags are already cleared, so the saved ones are kept.
		if (!this.show_battleTunnel)
		{
			this.StoreShowSwitches();
		}
		// The cleared flags take effect on the next Update through setDisplayBG.
		this.show_buills_L = (this.show_buills_R = (this.show_trees_L = (this.show_trees_R = (this.show_mountains_L = (this.show_mountains_R = (this.show_road_lights = false))))));
		// Swaps the stage-driven probe root for the tunnel's own probe.
		this.rootRefProbes.SetActive(false);
		this.rootRefProbe_sutadon.SetActive(true);
	}

	public void showBattleTunnel()
	{
		if (this.show_battleTunnel)
		{
			return;
		}
		SkinnedMeshRenderer component = this.sutadon_tunnel.GetComponent<SkinnedMeshRenderer>();
		component.sharedMaterial.SetTexture("_MainTex", this.battleTunnelTexture);
		this.show_battleTunnel = true;
		// When the sutadon tunnel is already up, the flags are already cleared, so the saved ones
		// are kept.
		if (!this.show_sutadon)
		{
			this.StoreShowSwitches();
		}
		this.show_buills_L = (this.show_buills_R = (this.show_trees_L = (this.show_trees_R = (this.show_mountains_L = (this.show_mountains_R = (this.show_road_lights = false))))));
		// With sutadon up, its probe stays active and the battle tunnel probe stays off.
		if (!this.show_sutadon)
		{
			this.rootRefProbes.SetActive(false);
			this.rootRefProbe_battleTunnel.SetActive(true);
		}
	}

	/// <summary>
	/// Restores the saved flags and the stage probe root; does nothing when the sutadon tunnel is
	/// not shown.
	/// </summary>
	public void hideSutadon()
	{
		if (!this.show_sutadon)
		{
			return;
		}
		this.show_sutadon = false;
		this.show_buills_L = this.show_switch_store[0];
		this.show_buills_R = this.show_switch_store[1];
		this.show_trees_L = this.show_switch_store[2];
		this.show_trees_R = this.show_switch_store[3];
		this.show_mountains_L = this.show_switch_store[4];
		this.show_mountains_R = this.show_switch_store[5];
		this.show_road_lights = this.show_switch_store[6];
		this.rootRefProbes.SetActive(true);
		this.rootRefProbe_sutadon.SetActive(false);
	}

	public void hideBattleTunnel()
	{
		if (!this.show_battleTunnel)
		{
			return;
		}
		this.show_battleTunnel = false;
		// While sutadon stays up, the flags remain cleared.
		if (!this.show_sutadon)
		{
			this.show_buills_L = this.show_switch_store[0];
			this.show_buills_R = this.show_switch_store[1];
			this.show_trees_L = this.show_switch_store[2];
			this.show_trees_R = this.show_switch_store[3];
			this.show_mountains_L = this.show_switch_store[4];
			this.show_mountains_R = this.show_switch_store[5];
			this.show_road_lights = this.show_switch_store[6];
		}
		this.rootRefProbes.SetActive(true);
		this.rootRefProbe_battleTunnel.SetActive(false);
		// If sutadon is still up, its texture and probe are put back, which undoes the probe swap
		// just made.
		if (this.show_sutadon)
		{
			SkinnedMeshRenderer component = this.sutadon_tunnel.GetComponent<SkinnedMeshRenderer>();
			component.sharedMaterial.SetTexture("_MainTex", this.sutadonTexture);
			this.rootRefProbes.SetActive(false);
			this.rootRefProbe_sutadon.SetActive(true);
		}
	}

	public void Start()
	{
		// Each lookup goes through the findObject extension with the given string; Update later
		// uses every object found here without null checks.
		this.sceneDirLightObject = this.gameObject.findObject("DP_dirLight", true);
		this.sceneDirLight = this.sceneDirLightObject.GetComponent<Light>();
		this.envSky = this.gameObject.findObject("envSky", true);
		// .material gives this renderer its own material instance. The mountain, tree and building
		// materials below are shared, so damping them changes every renderer that uses them.
		this.envSkyMat = this.envSky.GetComponent<MeshRenderer>().material;
		this.rootRefProbes = this.gameObject.findObject("RefProbes", true);
		this.rootRefProbe_sutadon = this.gameObject.findObject("RefProbe_sutadon", true);
		// The tunnel probes start hidden, leaving the stage probe root as the active one.
		this.rootRefProbe_sutadon.SetActive(false);
		this.rootRefProbe_battleTunnel = this.gameObject.findObject("RefProbe_battleTunnel", true);
		this.rootRefProbe_battleTunnel.SetActive(false);
		MeshRenderer[] componentsInChildren = this.gameObject.findObject("mountains_left", true).GetComponentsInChildren<MeshRenderer>();
		this.mountainMat = componentsInChildren[0].sharedMaterial;
		componentsInChildren = this.gameObject.findObject("trees_left", true).GetComponentsInChildren<MeshRenderer>();
		this.treeMat = componentsInChildren[0].sharedMaterial;
		// Probe position, light rotation and bloom start at stage 0 directly. The chosen stage's
		// targets are set at the end of Start, so these values then damp from stage 0 toward that
		// stage.
		this.rootRefProbes.transform.localPosition = this.refProbePositions[0];
		this.envSkyColor_targetColor = this.envSkyColors[0];
		this.sceneDirLightObject.transform.localRotation = Quaternion.Euler(this.dirLightEulerDegs[0].x, this.dirLightEulerDegs[0].y, this.dirLightEulerDegs[0].z);
		this.dirLight_localEulerDeg = this.dirLightEulerDegs[0];
		this.dirLightColor_targetColor = this.dirLightColors[0];
		componentsInChildren = this.gameObject.findObject("buildings_left", true).GetComponentsInChildren<MeshRenderer>();
		this.buildingMat = componentsInChildren[0].sharedMaterial;
		this.bloomThreshold = this.bloomThresholds[0];
		this.sutadon_tunnel = this.gameObject.findObject("sutadon_tunnel", true);
		this.buildings_right = this.gameObject.findObject("buildings_right", true);
		this.buildings_left = this.gameObject.findObject("buildings_left", true);
		this.trees_right = this.gameObject.findObject("trees_right", true);
		this.trees_left = this.gameObject.findObject("trees_left", true);
		this.mountains_right = this.gameObject.findObject("mountains_right", true);
		this.mountains_left = this.gameObject.findObject("mountains_left", true);
		this.roadLights = this.gameObject.findObject("road_lights", true);
		if (this.useCurrentTimeToStart)
		{
			// Hours map to stages as follows: 19–4 gives 2, 5–8 gives 3, 9–15 gives 0 and 16–18
			// gives 1, which covers all 24 hours; for example, hour 17 gives stage 1.
			int hour = DateTime.Now.Hour;
			if (hour >= 19 || hour <= 4)
			{
				this.daySceneIndex = 2;
			}
			else if (hour >= 5 && hour <= 8)
			{
				this.daySceneIndex = 3;
			}
			else if (hour >= 9 && hour <= 15)
			{
				this.daySceneIndex = 0;
			}
			else if (hour >= 16 && hour <= 18)
			{
				this.daySceneIndex = 1;
			}
		}
		else
		{
			this.daySceneIndex = 1;
		}
		this.setSceneBySceneIndex(this.daySceneIndex);
	}

	private void Update()
	{
		// A set trigger toggles the sutadon tunnel once and is then cleared.
		if (this.sutadon_trigger)
		{
			if (this.show_sutadon)
			{
				this.hideSutadon();
			}
			else
			{
				this.showSutadon();
			}
			this.sutadon_trigger = false;
		}
		// Flags are applied before the timers advance, so a tunnel change made earlier in this
		// frame shows at once.
		this.setDisplayBG();
		this.setTimeBG();
		if (this.eelRoadController)
		{
			Vector3 localPosition = this.envSky.transform.localPosition;
			// Sky height follows the eel road pitch: a rate of 0 gives (1·2 − 1)·25 + 10 = 35, a
			// rate of 0.5 gives 10, and a rate of 1 gives −15.
			localPosition.y = ((1f - this.eelRoadController.undulationRate()) * 2f - 1f) * 25f + 10f;
			this.envSky.transform.localPosition = localPosition;
		}
		this.rootRefProbes.transform.localPosition = Vector3.SmoothDamp(this.rootRefProbes.transform.localPosition, this.rootRefProbes_targetLocalPosition, ref this.refProbeVelocity, this.refProbeSmoothTime);
		// The material color is the damped state; it is read back each frame and written back
		// after one SmoothDamp step.
		this.envSkyColor = this.envSkyMat.GetColor("_Color");
		Vector3 vector = new Vector3(this.envSkyColor.r, this.envSkyColor.g, this.envSkyColor.b);
		vector = Vector3.SmoothDamp(vector, this.envSkyColor_targetColor, ref this.envSkyColorVelocity, this.envSkyColorSmoothTime);
		this.envSkyMat.SetColor("_Color", new Color(vector.x, vector.y, vector.z, 1f));
		float num = this.envSkyMat.GetFloat("_Blend");
		num = Mathf.SmoothDamp(num, this.envSkyBlend_target, ref this.envSkyBlendVelocity, this.envSkyBlendSmoothTime);
		this.envSkyMat.SetFloat("_Blend", num);
		this.mountainColor = this.mountainMat.GetColor("_Color");
		Vector3 vector2 = new Vector3(this.mountainColor.r, this.mountainColor.g, this.mountainColor.b);
		vector2 = Vector3.SmoothDamp(vector2, this.mountainColor_targetColor, ref this.mountainColorVelocity, this.mountainColorSmoothTime);
		this.mountainMat.SetColor("_Color", new Color(vector2.x, vector2.y, vector2.z, 1f));
		// Tree emission takes the same damped value as the mountain color.
		this.treeMat.SetColor("_EmissionColor", new Color(vector2.x, vector2.y, vector2.z, 1f));
		// Each axis is damped with SmoothDampAngle so it takes the shorter way round; going from
		// 358.06 toward 3.32 moves about 5 degrees rather than 355. The angles are kept in a field
		// rather than read back from the transform.
		this.dirLight_localEulerDeg.x = Mathf.SmoothDampAngle(this.dirLight_localEulerDeg.x, this.dirLight_targetLocalEulerDeg.x, ref this.dirLightRotationVelocity.x, this.dirLightRotationSmoothTime);
		this.dirLight_localEulerDeg.y = Mathf.SmoothDampAngle(this.dirLight_localEulerDeg.y, this.dirLight_targetLocalEulerDeg.y, ref this.dirLightRotationVelocity.y, this.dirLightRotationSmoothTime);
		this.dirLight_localEulerDeg.z = Mathf.SmoothDampAngle(this.dirLight_localEulerDeg.z, this.dirLight_targetLocalEulerDeg.z, ref this.dirLightRotationVelocity.z, this.dirLightRotationSmoothTime);
		this.sceneDirLightObject.transform.localRotation = Quaternion.Euler(this.dirLight_localEulerDeg.x, this.dirLight_localEulerDeg.y, this.dirLight_localEulerDeg.z);
		this.dirLightColor = this.sceneDirLight.color;
		Vector3 vector3 = new Vector3(this.dirLightColor.r, this.dirLightColor.g, this.dirLightColor.b);
		vector3 = Vector3.SmoothDamp(vector3, this.dirLightColor_targetColor, ref this.dirLightColorVelocity, this.dirLightColorSmoothTime);
		this.sceneDirLight.color = new Color(vector3.x, vector3.y, vector3.z, 1f);
		this.bloomThreshold = Mathf.SmoothDamp(this.bloomThreshold, this.bloomThreshold_targetThreshold, ref this.bloomThresholdVelocity, this.bloomThresholdSmoothTime);
		// bloom is used without a null check, so it must be assigned.
		this.bloom.threshold = this.bloomThreshold;
		this.buildingTextureBlend = Mathf.SmoothDamp(this.buildingTextureBlend, this.buildingTextureBlend_targetBlend, ref this.buildingTextureBlendVelocity, this.buildingTextureBlendSmoothTime);
		this.buildingMat.SetFloat("_Blend", this.buildingTextureBlend);
	}
}
