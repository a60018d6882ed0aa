using UnityEngine;

public class shake_test : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	/// <summary>
	/// Each call adds 0.1 to the Canvas x and y scale, and nothing restores it.
	/// </summary>
	private void shake()
	{
        Debug.Log("shake");
        GameObject canvasObj = GameObject.Find("Canvas");
        canvasObj.transform.localScale += new Vector3(0.1f, 0.1f, 0);
    }
}
