/*
 * Each enable starts a coroutine that loops forever on alternating frames: one frame sets the
 * material's _Blend to 1 and turns the object to face away from lookTarget on the horizontal
 * plane, and the next rolls it rotateValueZ degrees around its local Z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardAnimation : MonoBehaviour {

    [SerializeField]
    private GameObject lookTarget;

    [SerializeField]
    private float rotateValueZ = 90f;

    [Range(0.1f, 1.0f)]
    public float blendValue;

    void OnEnable()
    {
        StartCoroutine(PlayRotate());
    }

    IEnumerator PlayRotate()
    {
        while (true)
        {
            GetComponent<Renderer>().material.SetFloat("_Blend", 1f);
            var pos = transform.position - lookTarget.transform.position;
            pos.y = 0f;
            transform.rotation = Quaternion.LookRotation(pos);

            yield return null;

            transform.Rotate(0f, 0f, rotateValueZ);

            yield return null;
        }
    }
}
