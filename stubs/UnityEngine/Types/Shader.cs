// Stand-in for Unity's Shader: a named shader found by name; compiles and draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Shader shader;
			if (!known.TryGetValue(name, out shader)) known[name] = shader = new Shader { name = name };
			return shader;
		}
	}
}
