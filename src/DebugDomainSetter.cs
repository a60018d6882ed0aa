/*
 * Turns the label of this button's first child into an API URL and writes it into the input field
 * named APIURLInputField.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugDomainSetter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void onSetDomain()
	{
		Text domainText = this.transform.GetChild (0).GetComponent<Text> ();
		var domain = domainText.text + ".";

		domain += "api-test.example";
		// The three environment labels use fixed hosts over https; any other label becomes a
		// subdomain of the test host over http.
		if (domainText.text == "開発環境")
		{
			domain = "api-test.example";
		}
		if (domainText.text == "ステージング")
		{
			domain = "api-stg.example";
		}
		if (domainText.text == "本番環境")
		{
			domain = "api.example";
		}
		string scheme = "http";
		if(domainText.text == "開発環境" ||
		   domainText.text == "本番環境" ||
		   domainText.text == "ステージング")
		{
			scheme += "s";
		}

		var APIUrlInput = GameObject.Find ("APIURLInputField").GetComponent<InputField> ();
		APIUrlInput.text = scheme + "://" + domain + "/Api";

		// Two labels then override the whole URL.
		if (domainText.text == "dev-a")
		{
			APIUrlInput.text = "http://192.168.2.106/Api";
		}
		if (domainText.text == "dev-b")
		{
			APIUrlInput.text = "http://192.168.2.138/Api";
		}
	}
}
