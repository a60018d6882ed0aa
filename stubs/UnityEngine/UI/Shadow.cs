// Stand-in for Unity's UnityEngine.UI mesh effects (BaseMeshEffect, Shadow, Outline): hold the effect color; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : UIBehaviour { }

	public class Shadow : BaseMeshEffect
	{
		// Unity's default: half-transparent black.
		[SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

		public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
	}

	public class Outline : Shadow { }
}
