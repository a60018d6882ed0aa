// Stand-in for Unity's SkinnedMeshRenderer: a Renderer that keeps its bone list; draws nothing.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public bool updateWhenOffscreen { get; set; }
	}
}
