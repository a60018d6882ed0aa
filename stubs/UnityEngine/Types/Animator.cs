// Stand-in for Unity's Animator: holds parameters and a current state, no animation data. A state's clip lasts
// 1 s of animation time (real time x speed). When it ends the Animator passes through its "Exit" state for
// one more clip length and then plays the state again, so normalizedTime keeps counting (1.x = in Exit after
// the first pass, 2.x = second pass...) and code waiting for the state to change or to reach its end goes on.
// Before any Play the state is the default one: "Entry", or the intro state registered for the scene being built
// (EngineHost.IntroStates) or given to this Animator (EngineHost.SetIntroState); it ends after 1 s and holds there. A trigger moves straight to the state of its name. Switching it on again (enabled, or its object made inactive then
// active) restarts at "Entry". An animation event that the scene's clip holds at a state's end (EngineHost.StateEndEvents)
// runs once when that state has played through. A state the scene's controller does not loop (EngineHost.HeldStates)
// stays on its last frame.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private const string LayerName = "Base Layer";
		private const string EntryState = "Entry";
		private const string ExitState = "Exit";
		private static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();

		private string stateName;          // short name; null when the state is known only by a hash
		private int shortHash;
		private int fullHash;
		private double stateTime;          // animation seconds since the state was entered
		private double lastSample = -1;
		private bool sawInactive;
		private bool stopped;
		private bool holdAtEnd;            // the scene's intro state stays on its last frame instead of passing through Exit
		private float speedValue = 1f;
		private Action<GameObject> endEvent;                                   // the current state's end event, until it runs
		private static readonly List<Animator> s_Ending = new List<Animator>();  // animators whose state has one
		// Parameters; each change replaces the table, so a cloned Animator never shares changes.
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private Dictionary<string, float> floats = new Dictionary<string, float>();
		private HashSet<string> triggers = new HashSet<string>();

		public Animator()
		{
			SetState(EntryState, 0f);
			holdAtEnd = true;
			EnterIntroState();
		}

		// An Animator made while a scene with a registered intro state is built starts in that state (the scene's
		// default state, which Unity's controller would name).
		private void EnterIntroState()
		{
			var scene = Scenes.ForNewObject;
			string intro;
			if (scene != null && EngineHost.IntroStates.TryGetValue(scene.Name, out intro))
			{
				introState = intro;
				SetState(intro, 0f);
				holdAtEnd = true;
			}
		}

		private string introState;

		// The default state that this Animator's own controller names (EngineHost.SetIntroState); clones keep it.
		internal void SetIntroState(string state)
		{
			introState = state;
			Restart();
		}

		public bool isInitialized => true;

		public float speed
		{
			get { return speedValue; }
			set { Sample(); speedValue = value; }
		}

		// Unity hashes with CRC-32 of the string; the name is remembered so Play(hash) knows the state.
		public static int StringToHash(string name)
		{
			if (name == null) name = "";
			var bytes = Encoding.UTF8.GetBytes(name);
			var h = (int)Crc32.Compute(bytes, 0, bytes.Length);
			lock (hashNames) hashNames[h] = name;
			return h;
		}

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			Sample();
			var shortName = stateName ?? "";
			var dot = shortName.LastIndexOf('.');
			if (dot >= 0) shortName = shortName.Substring(dot + 1);
			if (shortName == this.stateName && float.IsNegativeInfinity(normalizedTime)) return;
			SetState(shortName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
		}

		public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			Sample();
			var start = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			if (stateNameHash == 0 || stateNameHash == shortHash || stateNameHash == fullHash)
			{
				// 0 means the current state.
				if (!float.IsNegativeInfinity(normalizedTime) || stateNameHash == 0) { stateTime = start; stopped = false; }
				return;
			}
			string name;
			lock (hashNames) hashNames.TryGetValue(stateNameHash, out name);
			if (name != null)
			{
				Play(name, layer, start);
				return;
			}
			stateName = null;
			shortHash = stateNameHash;
			fullHash = stateNameHash;
			stateTime = start;
			stopped = false;
		}

		public void Stop()
		{
			Sample();
			stopped = true;
		}

		public void SetBool(string name, bool value) { bools = new Dictionary<string, bool>(bools) { [name] = value }; }
		public void SetFloat(string name, float value) { floats = new Dictionary<string, float>(floats) { [name] = value }; }
		// With no controller graph here, a trigger moves straight to the state of the same name.
		// or to the state the scene's controller names for it (EngineHost.TriggerStates).
		public void SetTrigger(string name)
		{
			triggers = new HashSet<string>(triggers) { name };
			Func<Func<string, bool>, string> transition;
			if (EngineHost.TriggerStates.TryGetValue(gameObject.scene.name + "/" + name, out transition))
				Play(transition(p => bools.TryGetValue(p, out var b) && b));
			else
				Play(name);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Sample();
			var t = (float)stateTime;
			if (t >= 1f && !holdAtEnd && ((long)Math.Floor(t)) % 2 == 1)
			{
				return new AnimatorStateInfo(ExitState, LayerName + "." + ExitState, StringToHash(ExitState), StringToHash(LayerName + "." + ExitState), t);
			}
			return new AnimatorStateInfo(stateName, stateName != null ? LayerName + "." + stateName : null, shortHash, fullHash, t);
		}

		// Unity restarts an Animator at its default state when it is switched on again.
		public new bool enabled
		{
			get { return base.enabled; }
			set
			{
				if (value && !base.enabled) Restart();
				base.enabled = value;
			}
		}

		// Back to the default state; also for the engine to call when the Animator's object becomes active.
		internal void Restart()
		{
			SetState(introState ?? EntryState, 0f);
			holdAtEnd = true;
			lastSample = Time.realtimeSinceStartup;
			sawInactive = false;
		}

		private void SetState(string shortName, float normalizedTime)
		{
			holdAtEnd = false;
			stateName = shortName;
			shortHash = StringToHash(shortName);
			fullHash = StringToHash(LayerName + "." + shortName);
			stateTime = normalizedTime;
			stopped = false;
			endEvent = null;
			if (m_GameObject != null && EngineHost.HeldStates.Contains(gameObject.scene.name + "/" + shortName))
				holdAtEnd = true;
			if (m_GameObject != null && EngineHost.StateEndEvents.TryGetValue(gameObject.scene.name + "/" + shortName, out endEvent) && !s_Ending.Contains(this))
				s_Ending.Add(this);
		}

		// Each frame (after Update, as Unity's animators run): the end events of the states that have played through.
		internal static void RunEndEvents()
		{
			foreach (var a in s_Ending.ToArray())
			{
				if (!IsAlive(a) || a.endEvent == null) { s_Ending.Remove(a); continue; }
				if (!a.isActiveAndEnabled) continue;
				a.Sample();
				if (a.stateTime < 1) continue;
				var e = a.endEvent;
				a.endEvent = null;
				s_Ending.Remove(a);
				try { e(a.gameObject); } catch (Exception x) { Debug.LogException(x); }
			}
		}

		// Advances the animation clock by the real time since the last look, while enabled and active (the engine also
		// looks when its object turns inactive).
		internal void Sample()
		{
			double now = Time.realtimeSinceStartup;
			bool running = isActiveAndEnabled;
			if (!running)
			{
				sawInactive = true;
			}
			else if (sawInactive)
			{
				Restart();
			}
			else if (lastSample >= 0 && !stopped && now > lastSample)
			{
				stateTime += (now - lastSample) * speedValue;
			}
			lastSample = now;
		}
	}
}
