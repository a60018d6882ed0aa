/*
 * Shows one exp value as text and a fill gauge, plus a limit marker when requested and the value
 * has reached its maximum.
 */
using UnityEngine;
using UnityEngine.UI;


public class SoulExpBar : MonoBehaviour {

	[SerializeField]
	GameObject limitReleaseObject;
	[SerializeField]
	Image	gaugeImage;
	[SerializeField]
	Text 	param;



	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setup(int point, int pointMax, bool showLimit)
	{
		param.text = point.ToString() +"/"+pointMax.ToString();
		// For example, 30 of 120 fills a quarter of the gauge.
		gaugeImage.fillAmount = (float)point / (float)pointMax;
		limitReleaseObject.SetActive(showLimit && (point >= pointMax));
	}
}
