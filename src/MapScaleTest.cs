/*
 * Places this object at the view centre, shifts the map opposite to the target's local position,
 * and tweens the map from half scale to full size over one second.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MapScaleTest : MonoBehaviour {

    public GameObject mapViewCenter;
    public GameObject map;
    public GameObject target;

	// Use this for initialization
	void Start () {

        this.transform.localPosition = mapViewCenter.transform.position;

        Vector3 targetPos = target.transform.localPosition;

        map.transform.localPosition = new Vector3(targetPos.x * -1, targetPos.y * -1, targetPos.z);
        map.transform.localScale = new Vector3(0.5f, 0.5f, 1f);

        iTween.ScaleTo(map, iTween.Hash("x", 1, "y", 1, "time", 1));
	}
}
