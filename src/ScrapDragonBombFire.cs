/*
 * On its first collision, a bomb spawns the fire particle effect at the first contact point plus
 * an offset, gives the effect a self-destruct timer equal to its duration, and destroys itself.
 */
using UnityEngine;

public class ScrapDragonBombFire : MonoBehaviour
{
    public ParticleSystem fireParticle;
    public Vector3 firePositionOffset = Vector3.zero;

    void OnCollisionEnter(Collision collision)
    {
        ContactPoint contact = collision.contacts[0];
        Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
        Vector3 pos = contact.point + firePositionOffset;
        ParticleSystem fxObj = GameObject.Instantiate(fireParticle);
        fxObj.gameObject.SetActive(true);
        DP_DestroySelf destroySelf = fxObj.gameObject.AddComponent<DP_DestroySelf>();
        destroySelf.time = fxObj.duration;
        fxObj.transform.position = pos;
        Destroy(gameObject);
    }
}
