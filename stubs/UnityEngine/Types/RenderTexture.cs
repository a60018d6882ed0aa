// Stand-in for Unity's RenderTexture: a texture a camera can target; holds its size, nothing is drawn into it.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}
}
