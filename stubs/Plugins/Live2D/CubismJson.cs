// Stand-in for the namespace Live2D.Cubism.Framework.Json of the Live2D Cubism 3 SDK, which three
// event windows import without using anything from it. A namespace exists only with a type in
// it, so its model-settings reader is declared, without members (none is called).
namespace Live2D.Cubism.Framework.Json
{
	public sealed class CubismModel3Json
	{
		private CubismModel3Json()
		{
		}
	}
}
