using UnityEngine;

/// <summary>
/// Holds the area and route to open when the work scene loads.
/// </summary>
public class WorkSceneArguments : MonoBehaviour {
    public int nextAreaId;
    public int nextRouteId;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
