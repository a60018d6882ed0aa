// Stand-in engine host (not a Unity type): the object registry and the frame loop that the start program and the tests drive.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		private static readonly List<GameObject> s_Objects = new List<GameObject>();      // every object made, in creation order
		private static readonly List<GameObject> s_Roots = new List<GameObject>();        // root order (sibling index of roots)
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
		private static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		private static double s_LastFrameReal = -1;
		private static string s_DataPath;
		private static bool s_InFrame;

		internal static int FrameCount;
		internal static bool InEndOfFrame;

		// Raised when a scene's roots are built, before their Awake/OnEnable: what the scene file held beyond the
		// table can be arranged here (the host's part).
		public static event Action<string> SceneBuilt;

		internal static void RaiseSceneBuilt(string name)
		{
			var handler = SceneBuilt;
			if (handler == null) return;
			try { handler(name); } catch (Exception e) { Debug.LogException(e); }
		}

		// Raised when a prefab asset is made (Resources.Load or a prefab field), its script added: what the prefab file held
		// beyond the placeholders can be arranged here.
		public static event Action<GameObject> PrefabMade;

		internal static void RaisePrefabMade(GameObject prefab)
		{
			var handler = PrefabMade;
			if (handler == null) return;
			try { handler(prefab); } catch (Exception e) { Debug.LogException(e); }
		}

		public static event Action<string, string> SceneChanged;
		public static event Action<string> Log;
		public static bool Quiet { get; set; }

		// Folder of the PlayerPrefs file, persistentDataPath and temporaryCachePath.
		public static string DataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					var env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
					s_DataPath = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), ".data") : env;
				}
				return s_DataPath;
			}
			set
			{
				s_DataPath = value;
				PlayerPrefs.Reload();
			}
		}

		internal static double RealTime { get { return s_Clock.Elapsed.TotalSeconds; } }

		// Destroys every object and scene, drops coroutines, invokes and cached resources, reloads PlayerPrefs.
		public static void Reset()
		{
			foreach (var go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null) Lifecycle.DestroyNow(go);
			s_Objects.Clear();
			s_Roots.Clear();
			s_Behaviours.Clear();
			s_Operations.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			Lifecycle.Clear();
			Resources.Clear();
			Scenes.Clear();
			PlayerPrefs.Reload();
		}

		public static void RegisterScene(string name, params Type[] components) { Scenes.Register(name, components); }

		public static bool HasScene(string name) { return Scenes.Has(name); }

		// Scene data the table cannot hold otherwise: the default (intro) Animator state of a scene's objects.
		public static readonly Dictionary<string, string> IntroStates = new Dictionary<string, string>();
		// ... and, keyed "scene/trigger", the state a trigger leads to, chosen from the Animator's bool parameters.
		public static readonly Dictionary<string, Func<Func<string, bool>, string>> TriggerStates = new Dictionary<string, Func<Func<string, bool>, string>>();
		// ... and, keyed "scene/state", the animation event at the end of that state's clip (given the Animator's object).
		public static readonly Dictionary<string, Action<GameObject>> StateEndEvents = new Dictionary<string, Action<GameObject>>();
		// ... and, keyed "scene/state", the states whose clip does not loop: they stay on their last frame.
		public static readonly HashSet<string> HeldStates = new HashSet<string>();
		// ... and the default state of one Animator's controller (a prefab's, say), where the scene's does not fit it.
		public static void SetIntroState(Animator animator, string state) { animator.SetIntroState(state); }
		// ... and the name of a root whose object is not named after its component (e.g. GachaData on "GachaDataObject").
		public static readonly Dictionary<Type, string> RootNames = new Dictionary<Type, string>();

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		// The player's input reaches the scripts in a frame's Update, after the Start of every script made before it: a host
		// that passes input in between frames runs those Starts first.
		public static void RunPendingStarts() { if (!s_InFrame) Lifecycle.RunStarts(); }

		// Runs frames (about 1 ms apart) until done() is true; false when maxFrames or maxSeconds ran out first.
		public static bool RunUntil(Func<bool> done, int maxFrames = 100000, double maxSeconds = 30)
		{
			var start = RealTime;
			for (int i = 0; i < maxFrames && RealTime - start < maxSeconds; i++)
			{
				if (done()) return true;
				Frame();
				Thread.Sleep(1);
			}
			return done();
		}

		// One frame: Start (before a script's first Update), FixedUpdate, Update, Invoke timers, coroutines, LateUpdate,
		// end-of-frame coroutines, then destroys, scene loads and async operations.
		public static void Frame()
		{
			if (s_InFrame) throw new InvalidOperationException("EngineHost.Frame called from inside a frame");
			s_InFrame = true;
			try
			{
				FrameCount++;
				var now = RealTime;
				var delta = s_LastFrameReal < 0 ? 0.02 : Math.Min(now - s_LastFrameReal, 0.1);
				s_LastFrameReal = now;
				Time.Advance((float)delta);

				Lifecycle.RunStarts();
				Lifecycle.Broadcast(Messages.FixedUpdateName, true);
				Lifecycle.Broadcast(Messages.UpdateName, true);
				Animator.RunEndEvents();
				Invokes.Run();
				Coroutines.Run(false);
				Lifecycle.Broadcast(Messages.LateUpdateName, true);
				InEndOfFrame = true;
				Coroutines.Run(true);
				InEndOfFrame = false;
				Lifecycle.RunDestroys();
				Scenes.RunPending();
				foreach (var op in s_Operations.ToArray())
					if (op.m_StartFrame < FrameCount && op.Step()) s_Operations.Remove(op);
				Compact();
			}
			finally
			{
				InEndOfFrame = false;
				s_InFrame = false;
			}
		}

		public static IEnumerable<GameObject> AllObjects()
		{
			foreach (var go in s_Objects.ToArray())
				if (!go.m_Destroyed && !go.m_IsAsset) yield return go;
		}

		public static IEnumerable<GameObject> RootObjects()
		{
			foreach (var go in s_Roots.ToArray())
				if (!go.m_Destroyed && !go.m_IsAsset) yield return go;
		}

		internal static IEnumerable<GameObject> LiveObjects() { return AllObjects(); }

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		internal static void AddRoot(GameObject go) { if (!s_Roots.Contains(go)) s_Roots.Add(go); }

		internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }

		internal static List<Transform> RootTransforms()
		{
			var list = new List<Transform>();
			foreach (var go in s_Roots) list.Add(go.transform);
			return list;
		}

		internal static void MoveRoot(GameObject go, int index)
		{
			s_Roots.Remove(go);
			s_Roots.Insert(Math.Max(0, Math.Min(index, s_Roots.Count)), go);
		}

		internal static void Forget(GameObject go)
		{
			s_Roots.Remove(go);
		}

		internal static void AddOperation(AsyncOperation op) { s_Operations.Add(op); }

		internal static void RaiseSceneChanged(string what, string scene) { SceneChanged?.Invoke(what, scene); }

		internal static void WriteLog(string line)
		{
			if (!Quiet) Console.WriteLine(line);
			Log?.Invoke(line);
		}

		private static void Compact()
		{
			s_Objects.RemoveAll(go => go.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			Coroutines.Compact();
		}
	}
}
