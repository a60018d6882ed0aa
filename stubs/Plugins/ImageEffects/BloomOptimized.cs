// Stand-in for Unity Standard Assets' BloomOptimized image effect: holds its threshold; no image
// is processed.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BloomOptimized : MonoBehaviour
	{
		public float threshold = 0.3f;
	}
}
