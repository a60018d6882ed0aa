// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic: a UI element's color and mesh (kept, never drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }

		// The texture the graphic draws with; none for a plain graphic.
		public virtual Texture mainTexture { get { return null; } }

		// Fills the mesh with one quad over the element's rect in its color, as Unity's default does.
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			var rt = transform as RectTransform;
			var r = rt != null ? rt.rect : new Rect(0f, 0f, 0f, 0f);
			vh.AddVert(new Vector3(r.x, r.y, 0f), color);
			vh.AddVert(new Vector3(r.x, r.y + r.height, 0f), color);
			vh.AddVert(new Vector3(r.x + r.width, r.y + r.height, 0f), color);
			vh.AddVert(new Vector3(r.x + r.width, r.y, 0f), color);
		}
	}

	public abstract class MaskableGraphic : Graphic { }
}
