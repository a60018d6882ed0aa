// Stand-in for Unity's UnityEngine.UI.Image: holds the sprite shown and the fill amount.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

		// Clamped to 0..1 as in Unity.
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = System.Math.Clamp(value, 0f, 1f); } }

		public override Texture mainTexture { get { return m_Sprite != null ? m_Sprite.texture : null; } }
	}
}
