/*
 * Makes an up or down button repeat while held. The Start methods step the parent PointsCell once,
 * play a tap sound and a looping sound, and arm a timer. Update then repeats the step, first after
 * a delay and then every 0.01 seconds, until the matching Stop method clears the flag. The looping
 * sound stops on release, when a step leaves the button non-interactable, or when the object is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointsButtonHandler : MonoBehaviour
{
	public GameObject scriptRootObj;
	public Button thisButton;
	
	private EquipmentPoints equipmentPoints;
	private GameObject parentObj;
	private string parentName;
	
	private float checkInterval = 0.2f;
	private float firstTapDelay = 0.3f;
	
	private bool pushUp;
	private bool pushDown;
	private float nextCheckTime;
	private float startCheckTime;
	
	[SerializeField]
	private SEData seData;

	[SerializeField]
	private SEData roopSeData;
	
	void Start()
	{		
		parentObj = gameObject.transform.parent.gameObject;
		parentName = parentObj.name;
		
		if(scriptRootObj == null){
			// Without an assigned root, the ancestor four levels up is taken as scriptRootObj.
			scriptRootObj = transform.parent.parent.parent.parent.gameObject;
		}
	}
	
	public void StartPushUp()
	{
		if (thisButton.interactable == true) {
			seData.play();
			roopSeData.play();
		}

		Debug.Log("StartPushUp");
		startCheckTime = Time.realtimeSinceStartup;
		checkInterval = 0.2f;
		pushUp = true;
		AddPoint();
		// The first repeat is due 0.5 s after the press (0.2 interval plus 0.3 first-tap delay).
		// checkInterval is reset to 0.2 because an earlier hold may have left it at 0.01.
		nextCheckTime = Time.realtimeSinceStartup + checkInterval + firstTapDelay;
	}
	
	public void StopPushUp()
	{
		Debug.Log("StopPushUp");
		pushUp = false;
		roopSeData.stop();
	}
	
	public void StartPushDown()
	{
		if (thisButton.interactable == true) {
			seData.play();
			roopSeData.play();
		}

		Debug.Log("StartPushDown");
		startCheckTime = Time.realtimeSinceStartup;
		checkInterval = 0.2f;
		pushDown = true;
		ReducePoint();
		nextCheckTime = Time.realtimeSinceStartup + checkInterval + firstTapDelay;
	}
	
	public void StopPushDown()
	{
		Debug.Log("StopPushDown");
		pushDown = false;
		roopSeData.stop();
	}
	
	void Update()
	{
		// Update reads the Button on this object, while the Start methods read thisButton.
		if(nextCheckTime < Time.realtimeSinceStartup)
		{
			if(pushUp && gameObject.GetComponent<Button>().interactable == true)
			{
				AddPoint();
			}
			else if(pushDown && gameObject.GetComponent<Button>().interactable == true)
			{
				ReducePoint();
			}
			
			// Trace for a press at t=0: the step at 0.5 sets the next check to 0.7. Since 0.7 − 0
			// exceeds 0.5, the interval drops to 0.01, so later steps follow every 0.01 s. The
			// timer also advances while nothing is held, but then no step runs.
			nextCheckTime = Time.realtimeSinceStartup + checkInterval;
			
			if (nextCheckTime - startCheckTime > 0.5f) {
				checkInterval = 0.01f;
			}
		}
	}
	
	public void AddPoint()
	{
		var parentScript = this.transform.parent.GetComponent<PointsCell>();
		parentScript.AddPoint();

		// When the cell's update has left this button non-interactable, the loop sound stops at
		// once instead of waiting for release.
		if (thisButton.interactable == false) {
			roopSeData.stop();
		}
	}
	
	public void ReducePoint()
	{
		var parentScript = this.transform.parent.GetComponent<PointsCell>();
		parentScript.ReducePoint();

		if (thisButton.interactable == false) {
			roopSeData.stop();
		}
	}

	void OnDestroy()
	{
		roopSeData.stop ();
	}
}
