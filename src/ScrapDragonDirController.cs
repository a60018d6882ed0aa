/*
 * Swings this object around Y toward randomly picked yaw targets, using damped smoothing. Outside
 * battle, targets span ±45 degrees with a 2 s smoothing time. BattleModeBegin narrows them to ±5
 * degrees with 0.2 s, and BattleModeEnd restores the wide, slow swing.
 */
using UnityEngine;

public class ScrapDragonDirController : MonoBehaviour
{
    private bool in_battle = false;

    private float orbitSmoothTime = 2.0f;

    private Vector3 orbitVelocity = Vector3.zero;
    private Vector3 targetEulerAngle = Vector3.zero;

    private Vector3 targetOrbitEuler = Vector3.zero;

    void Awake()
    {

    }

    public void BattleModeBegin()
    {
        orbitSmoothTime = 0.2f;
        in_battle = true;
        targetOrbitEuler = new Vector3(Random.Range(4f, 8f), Random.Range(-5f, 5f), Random.Range(-5f, 5f));
    }

    public void BattleModeEnd()
    {
        orbitSmoothTime = 2.0f;
        in_battle = false;
    }

    void LateUpdate()
    {
        // A new target is drawn whenever the damped speed falls below 2 degrees per second, and
        // that happens on every frame while the object is nearly at rest.
        if (Mathf.Abs(orbitVelocity.y) < 2f)
        {
            if (!in_battle)
            {
                targetOrbitEuler = new Vector3(Random.Range(4f, 8f), Random.Range(-45f, 45f), Random.Range(-5f, 5f));
            }
            else
            { 
                targetOrbitEuler = new Vector3(Random.Range(4f, 8f), Random.Range(-5f, 5f), Random.Range(-5f, 5f));
            }
        }
        targetEulerAngle.y = Mathf.SmoothDampAngle(targetEulerAngle.y, targetOrbitEuler.y, ref orbitVelocity.y, orbitSmoothTime);
        // The -180 offset turns the object half a turn, so a smoothed yaw of 0 gives a local yaw
        // of -180.
        transform.localRotation = Quaternion.Euler(0, targetEulerAngle.y - 180, 0);
    }
}
