/*
 * Shakes this object sideways with iTween: 20 units on x, none on y, for one second, then calls
 * OnCompleteShake, which does nothing.
 */
using UnityEngine;

public class WorkCamera : MonoBehaviour
{
    void Start()
    {
    }

    void Update () {
	}

    public void ExecShakeEffect()
    {
        iTween.ShakePosition(
            gameObject,
            iTween.Hash(
                "x",
                20.0f,
                "y",
                0.0f,
                "time",
                1.0f,
                "oncomplete",
                "OnCompleteShake"
            )
        );
    }

    private void OnCompleteShake()
    {
    }
}
