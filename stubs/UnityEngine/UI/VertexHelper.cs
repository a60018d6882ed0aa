// Stand-in for Unity's UnityEngine.UI.VertexHelper: the vertex list a Graphic fills in OnPopulateMesh (kept, never drawn).
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		internal readonly List<Vector3> positions = new List<Vector3>();
		internal readonly List<Color> colors = new List<Color>();

		internal void AddVert(Vector3 position, Color color) { positions.Add(position); colors.Add(color); }

		public void Clear() { positions.Clear(); colors.Clear(); }
	}
}
