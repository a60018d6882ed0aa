/*
 * Switches between five parts list panels and the filter buttons that belong to them.
 * ChageCategory hides every button and panel, then shows the chosen tab's buttons and list.
 * ChagePartsList first reactivates all rows in the top, side and under lists, then hides the rows
 * of the chosen list whose category_2 differs. Awake starts with only the top list visible.
 */
using UnityEngine;

public class SelectPartsCategory : MonoBehaviour {

	public GameObject partsButtonGrp;
	//全部見る
	public GameObject TopAllPartsButtton;
	public GameObject SideAllPartsButtton;
	public GameObject UnderAllPartsButtton;
	//上
	public GameObject visorPartsButtton;
	public GameObject mirrorPartsButtton;
	//サイド
	public GameObject rocketPartsButtton;
	public GameObject sidePartsButtton;
	//下
	public GameObject andonPartsButtton;
	public GameObject bumperPartsButtton;
	//各リストのオブジェクト
	public GameObject topList;
	public GameObject sideList;
	public GameObject underList;
	public GameObject hakoeList;
	public GameObject sozaiList;

	void Awake(){
		InitPartsList ();
	}

	/// <summary>
	/// Shows only the top tab's buttons, to match the initial top list; the list panels are left
	/// unchanged.
	/// </summary>
	public void InitButtons(){
		HideAllButtons ();
		TopAllPartsButtton.SetActive (true);
		visorPartsButtton.SetActive (true);
		mirrorPartsButtton.SetActive (true);
	}

	void HideAllButtons(){
		foreach (Transform btn in partsButtonGrp.transform) {
			btn.gameObject.SetActive (false);
		}
	}

	public void ChageCategory(string tab){
		HideAllButtons ();
		HideAllPartsList ();
		// Rows hidden by an earlier filter are turned back on so they don't stay hidden after a
		// tab change. Rows in hakoe and sozai are not affected.
		PartsListAllActive (true);
		// An unknown tab leaves every list and every button hidden.
		switch (tab) {
		case "top":
			TopAllPartsButtton.SetActive (true);
			visorPartsButtton.SetActive (true);
			mirrorPartsButtton.SetActive (true);
			topList.SetActive (true);
			break;
		case "side":
			SideAllPartsButtton.SetActive (true);
			rocketPartsButtton.SetActive (true);
			sidePartsButtton.SetActive (true);
			sideList.SetActive (true);
			break;
		case "under":
			UnderAllPartsButtton.SetActive (true);
			andonPartsButtton.SetActive (true);
			bumperPartsButtton.SetActive (true);
			underList.SetActive (true);
			break;
		case "hakoe":
			hakoeList.SetActive (true);
			break;
		case "sozai":
			sozaiList.SetActive (true);
			break;
		default:
			break;
		}
	}

	//最初はTOPだけ表示
	public void InitPartsList(){
		topList.SetActive (true);
		sideList.SetActive (false);
		underList.SetActive (false);
		hakoeList.SetActive (false);
		sozaiList.SetActive (false);
	}

	//全てのリストを非表示
	void HideAllPartsList(){
		topList.SetActive (false);
		sideList.SetActive (false);
		underList.SetActive (false);
		hakoeList.SetActive (false);
		sozaiList.SetActive (false);
	}

	public void ChagePartsList(string category){
		// Resetting first lets one filter replace another, e.g. visor then mirrorStay. An unknown
		// category leaves every row in these three lists visible.
		PartsListAllActive (true);
		switch (category) {
		case "visor":
		case "mirrorStay":
			// Requires a direct child named Contents_top, and each row must carry partsData with
			// data set.
			foreach(Transform child in topList.transform.FindChild ("Contents_top").transform){
				if(child.GetComponent<partsData> ().data.category_2 != category){
					child.gameObject.SetActive (false);
				}
			}
			break;
		case "rocket":
		case "sideBumper":
			foreach(Transform child in sideList.transform.FindChild ("Contents_side").transform){
				if(child.GetComponent<partsData> ().data.category_2 != category){
					child.gameObject.SetActive (false);
				}
			}
			break;
		case "andong":
		case "bumper":
			foreach(Transform child in underList.transform.FindChild ("Contents_under").transform){
				if(child.GetComponent<partsData> ().data.category_2 != category){
					child.gameObject.SetActive (false);
				}
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// PartsListAllActive(false) hides every row in these three lists.
	/// </summary>
	public void PartsListAllActive(bool active){
		foreach(Transform child in topList.transform.FindChild ("Contents_top").transform){
			child.gameObject.SetActive (active);
		}
		foreach(Transform child in sideList.transform.FindChild ("Contents_side").transform){
			child.gameObject.SetActive (active);
		}
		foreach(Transform child in underList.transform.FindChild ("Contents_under").transform){
			child.gameObject.SetActive (active);
		}
	}
}
