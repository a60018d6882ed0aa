using UnityEngine;

/// <summary>
/// Destroys its GameObject once time seconds have passed; added to one-shot effects such as the
/// fire of a camera shake.
/// </summary>
public class DP_DestroySelf : MonoBehaviour
{
	/// <summary>
	/// Seconds to live, counted from this component's first frame; callers set it right after
	/// AddComponent, before Start runs.
	/// </summary>
	public float time = 1f;

	void Start()
	{
		Destroy(gameObject, time);
	}
}
