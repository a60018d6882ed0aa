using UnityEngine;

/// <summary>
/// Carries drop into the next scene; it must be found by the name MadonnaArguments.
/// </summary>
public class MadonnaArguments : MonoBehaviour {
    public int drop;

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
        
    }
}
