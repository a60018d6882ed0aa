// Stand-in for Unity's Canvas: the root of a UI tree; draws nothing.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}
}
