/*
 * Every frame, sets the shared material's main texture to a random horizontal offset within the
 * min–max range, restoring the offset read at Start when disabled.
 */
using UnityEngine;

public class DP_horizontalTextureRandomScroll : MonoBehaviour
{
	Material mat;
	Vector2 offset;
	public float minOffsetU = -0.3f;
	public float maxOffsetU = 1.0f;

	void Start()
	{
		mat = gameObject.GetComponent<MeshRenderer>().sharedMaterial;
		offset = mat.GetTextureOffset( "_MainTex" );
	}
	
	void Update()
	{
		float offsetU = Random.Range( minOffsetU, maxOffsetU );
		mat.SetTextureOffset( "_MainTex", new Vector2( offsetU, 0 ) );
	}

	void OnDisable()
	{
		mat.SetTextureOffset( "_MainTex", offset );
	}
}
