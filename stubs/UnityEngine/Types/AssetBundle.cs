// Stand-in for Unity's AssetBundle: a bundle holds one asset named after the bundle file's stem. Its kind comes
// from the bundle's bytes: a PNG/JPEG image is a Texture2D of that size, a WAV/Ogg/MP3 file an AudioClip
// (WAV: with its length), anything else a blank model prefab GameObject (carrying what an imported rigged model
// always has: an Animator on its root and a SkinnedMeshRenderer, here with no bones, mesh or controller). Typed loads make a blank asset of the asked type
// with that name. Loads finish at once; Unload(true) destroys what was loaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		private readonly byte[] data;
		private readonly List<Object> loaded = new List<Object>();

		private AssetBundle(string name, byte[] data)
		{
			this.name = name ?? "";
			this.data = data ?? new byte[0];
		}

		public static AssetBundle LoadFromFile(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			return new AssetBundle(Path.GetFileName(path), File.ReadAllBytes(path));
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			return new AssetBundleCreateRequest(LoadFromFile(path));
		}

		// A bundle from memory has no file name until its owner sets name.
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			return binary == null ? null : new AssetBundle("", binary);
		}

		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
		{
			return new AssetBundleCreateRequest(LoadFromMemory(binary));
		}

		private string AssetName => Path.GetFileNameWithoutExtension(name);

		public string[] GetAllAssetNames()
		{
			return new[] { AssetName };
		}

		public Object LoadAsset(string name)
		{
			return name == AssetName ? Keep(MakeAsset(null)) : null;
		}

		public T[] LoadAllAssets<T>() where T : Object
		{
			return new[] { (T)Keep(MakeAsset(typeof(T))) };
		}

		public Object[] LoadAllAssets()
		{
			return new[] { Keep(MakeAsset(null)) };
		}

		public AssetBundleRequest LoadAssetAsync(string name)
		{
			var asset = LoadAsset(name);
			return new AssetBundleRequest(asset, asset == null ? new Object[0] : new[] { asset });
		}

		public AssetBundleRequest LoadAllAssetsAsync()
		{
			var all = LoadAllAssets();
			return new AssetBundleRequest(all[0], all);
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (var o in loaded) DestroyImmediate(o);
			loaded.Clear();
			DestroyImmediate(this);
		}

		private Object Keep(Object asset)
		{
			loaded.Add(asset);
			return asset;
		}

		private Object MakeAsset(Type type)
		{
			if (type == null) type = SniffType();
			Object asset;
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				var model = new GameObject(AssetName, null, true);
				model.AddComponent<Animator>();
				model.AddComponent<SkinnedMeshRenderer>();
				asset = model;
			}
			else if (type == typeof(Texture2D) || type == typeof(Texture))
			{
				var tex = new Texture2D(2, 2);
				tex.LoadImage(data);
				asset = tex;
			}
			else if (type == typeof(AudioClip))
				asset = new AudioClip { length = WavLength() };
			else if (type == typeof(TextAsset))
				asset = new TextAsset(data);
			else
				asset = (Object)Activator.CreateInstance(type);
			asset.name = AssetName;
			return asset;
		}

		private Type SniffType()
		{
			var d = data;
			if (d.Length >= 8 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47) return typeof(Texture2D);
			if (d.Length >= 3 && d[0] == 0xFF && d[1] == 0xD8 && d[2] == 0xFF) return typeof(Texture2D);
			if (d.Length >= 12 && Tag(0) == "RIFF" && Tag(8) == "WAVE") return typeof(AudioClip);
			if (d.Length >= 4 && Tag(0) == "OggS") return typeof(AudioClip);
			if (d.Length >= 3 && Tag(0).StartsWith("ID3", StringComparison.Ordinal)) return typeof(AudioClip);
			if (d.Length >= 2 && d[0] == 0xFF && (d[1] & 0xE0) == 0xE0) return typeof(AudioClip);
			return typeof(GameObject);
		}

		private string Tag(int offset)
		{
			return offset + 4 <= data.Length ? Encoding.ASCII.GetString(data, offset, 4) : "";
		}

		// Seconds of a PCM WAV: size of the "data" chunk / bytes per second of the "fmt " chunk; 0 otherwise.
		private float WavLength()
		{
			if (data.Length < 12 || Tag(0) != "RIFF" || Tag(8) != "WAVE") return 0f;
			int byteRate = 0, dataSize = 0;
			for (int i = 12; i + 8 <= data.Length;)
			{
				int size = BitConverter.ToInt32(data, i + 4);
				if (Tag(i) == "fmt " && i + 20 <= data.Length) byteRate = BitConverter.ToInt32(data, i + 16);
				if (Tag(i) == "data") dataSize = size;
				if (size < 0) break;
				i += 8 + size + (size & 1);
			}
			return byteRate > 0 ? (float)dataSize / byteRate : 0f;
		}
	}
}
