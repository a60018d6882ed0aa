// Stand-in for Unity's Renderer: keeps its material and sorting settings; draws nothing. A renderer starts
// with a blank shared material; reading material gives the renderer its own copy first, as Unity does.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material shared;
		private Renderer materialOwner;   // this renderer's own copy when == this (a clone shares, then copies)

		public Material sharedMaterial
		{
			get
			{
				if (shared == null) shared = new Material { name = "Default-Material" };
				return shared;
			}
			set { shared = value; materialOwner = null; }
		}

		public Material material
		{
			get
			{
				if (materialOwner != this)
				{
					var source = sharedMaterial;
					shared = new Material(source) { name = source.name + " (Instance)" };
					materialOwner = this;
				}
				return shared;
			}
			set { shared = value; materialOwner = this; }
		}

		public Material[] sharedMaterials
		{
			get { return new[] { sharedMaterial }; }
			set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
		}

		public Transform probeAnchor { get; set; }

		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}
}
