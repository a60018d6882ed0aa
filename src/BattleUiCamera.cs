using UnityEngine;

/// <summary>
/// Camera of the battle UI; ExecShakeEffect shakes it when a hit lands.
/// </summary>
public class BattleUiCamera : MonoBehaviour
{
	/// <summary>揺れの時間(秒)</summary>
	[SerializeField]
	private float shakeSeconds = 0.3f;
	/// <summary>揺れ幅</summary>
	[SerializeField]
	private float shakeMagnitude = 0.1f;

	private Vector3 basePosition;
	private float shakeRemain;

	/// <summary>
	/// A shake started during another restarts the time but keeps the first rest position, so the
	/// camera always settles where it was before any shake.
	/// </summary>
	public void ExecShakeEffect()
	{
		if (shakeRemain <= 0f)
		{
			basePosition = transform.localPosition;
		}
		shakeRemain = shakeSeconds;
	}

	void Update()
	{
		if (shakeRemain <= 0f)
		{
			return;
		}
		shakeRemain -= Time.deltaTime;
		if (shakeRemain <= 0f)
		{
			transform.localPosition = basePosition;
			return;
		}
		// The swing shrinks linearly to nothing over the shake time.
		float power = shakeMagnitude * (shakeRemain / shakeSeconds);
		transform.localPosition = basePosition + new Vector3(Random.Range(-power, power), Random.Range(-power, power), 0f);
	}
}
