// Stand-in for Unity's Resources: a text asset from <AppContext.BaseDirectory>/Resources/<path>.{txt,xml,json,bytes} where the
// file exists; a prefab = a blank GameObject named after the last path part, carrying the game's script of that name if any;
// a sprite, texture or clip: a blank one. The same path gives the same asset again (until EngineHost.Reset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly string[] TextExtensions = { ".txt", ".xml", ".json", ".bytes" };
		private static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();
		private static Dictionary<string, Type> s_Scripts;
		private static int s_ScannedAssemblies;

		internal static void Clear() { s_Cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			var key = (path, systemTypeInstance);
			if (s_Cache.TryGetValue(key, out var cached) && Object.IsAlive(cached)) return cached;
			var asset = Create(path, systemTypeInstance);
			if (asset != null) s_Cache[key] = asset;
			return asset;
		}

		// Done at the end of the next frame.
		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			var request = new ResourceRequest();
			request.m_Step = op => { request.m_Asset = Load(path, typeof(T)); return true; };
			return request;
		}

		private static Object Create(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				var file = TextFile(path);
				if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = name };
				if (type == typeof(TextAsset)) return null;
			}
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var prefab = Prefab(path, name);
				if (type == typeof(Object) || type == typeof(GameObject)) return prefab;
				return prefab.Existing(type) ?? (type.IsAbstract ? null : prefab.AddComponent(type));
			}
			if (type.IsAbstract && type != typeof(Texture)) return null;
			Object blank;
			if (type == typeof(Texture) || type == typeof(Texture2D)) blank = new Texture2D(1, 1);
			else if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				blank = (Object)Activator.CreateInstance(type, true);
			else return null;
			blank.name = name;
			return blank;
		}

		private static string TextFile(string path)
		{
			var basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			foreach (var ext in TextExtensions)
				if (File.Exists(basePath + ext)) return basePath + ext;
			return null;
		}

		// The prefab lives outside the scenes: it gets placeholders but no messages until it is instantiated.
		private static GameObject Prefab(string path, string name)
		{
			if (s_Cache.TryGetValue((path, typeof(GameObject)), out var cached) && Object.IsAlive(cached)) return (GameObject)cached;
			var go = new GameObject(name, null, true) { m_Blank = true };
			var script = ScriptType(name);
			if (script != null) go.AddComponent(script);
			s_Cache[(path, typeof(GameObject))] = go;
			EngineHost.RaisePrefabMade(go);
			return go;
		}

		// The game's MonoBehaviour of that simple name, from any loaded assembly but the engine's.
		internal static Type ScriptType(string name)
		{
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();
			if (s_Scripts == null || s_ScannedAssemblies != assemblies.Length)
			{
				s_Scripts = new Dictionary<string, Type>();
				s_ScannedAssemblies = assemblies.Length;
				foreach (var a in assemblies)
				{
					if (a == typeof(Object).Assembly || a.IsDynamic) continue;
					Type[] types;
					try { types = a.GetTypes(); }
					catch (ReflectionTypeLoadException e) { types = e.Types; }
					foreach (var t in types)
						if (t != null && !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(MonoBehaviour).IsAssignableFrom(t) && !s_Scripts.ContainsKey(t.Name))
							s_Scripts[t.Name] = t;
				}
			}
			if (string.IsNullOrEmpty(name)) return null;
			if (s_Scripts.TryGetValue(name, out var type)) return type;
			foreach (var pair in s_Scripts)
				if (string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase)) return pair.Value;
			return null;
		}
	}
}
