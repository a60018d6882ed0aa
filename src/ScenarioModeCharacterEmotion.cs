using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class has no behaviour of its own, since Start and Update are empty.
/// </summary>
public class ScenarioModeCharacterEmotion : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
