// Stand-in for Unity's Material: a named bag of shader properties (colours, floats, textures, texture
// offsets) that reads back what was set; draws nothing. Unset colours read as clear, floats as 0.
// Each change replaces the property table, so a copy made by Instantiate never shares changes.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private const string MainTexture = "_MainTex";
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private Dictionary<string, float> floats = new Dictionary<string, float>();
		private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		// Stand-in constructor for a blank material (Unity needs a shader).
		public Material() { }

		public Material(Material source)
		{
			if (source == null) return;
			name = source.name;
			shader = source.shader;
			colors = source.colors;
			floats = source.floats;
			textures = source.textures;
			offsets = source.offsets;
		}

		public Shader shader { get; set; }

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset(MainTexture); }
			set { SetTextureOffset(MainTexture, value); }
		}

		public void SetColor(string name, Color value) { colors = With(colors, name, value); }
		public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : Color.clear; }
		public void SetFloat(string name, float value) { floats = With(floats, name, value); }
		public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
		public void SetTexture(string name, Texture value) { textures = With(textures, name, value); }
		public void SetTextureOffset(string name, Vector2 value) { offsets = With(offsets, name, value); }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }

		private static Dictionary<string, T> With<T>(Dictionary<string, T> table, string name, T value)
		{
			var copy = new Dictionary<string, T>(table);
			copy[name] = value;
			return copy;
		}
	}
}
