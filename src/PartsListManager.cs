/*
 * Fetches the parts list on Start and builds one UI item per part. Each item goes under one of
 * five containers chosen by category_2. Sorting reorders defaultData in place and rebuilds every
 * item. defaultOrder keeps the server order so "new" can restore it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PartsListManager : MonoBehaviour
{
	public GameObject itemPrefab;
	public Transform list_top;
	public Transform list_side;
	public Transform list_under;
	public Transform list_hakoe;
	public Transform list_sozai;
	public GameObject sortMenu;
	decopriBaseApi.responseBaseStruct<partsListApi._getPartsListResponseBody> defaultData;
	List<partsListApi.partsData> defaultOrder;

	void Start(){
		GetPartsList ();
	}

	void GetPartsList(){
		// Nothing is built when res is null, and SortListItem depends on defaultData having been
		// set here.
		partsListApi.getPartsList (this, (err, res) => {
			if(res != null){
				// Kept as the source for SortListItem; sorting reorders this same list in place,
				// so the original server order is kept separately for "new".
				defaultData = res;
				defaultOrder = new List<partsListApi.partsData>(res.result.body.parts_data);
				CreateListItem(defaultData);
			}
		});
	}

	void CreateListItem(decopriBaseApi.responseBaseStruct<partsListApi._getPartsListResponseBody> res){
		// Stat lines appear only for values above zero, because adding null to a string adds
		// nothing. Example: cost 5, atk 3, def 0 gives the name, the cost line and an attack line.
		foreach(var data in res.result.body.parts_data){
			var item = Instantiate (itemPrefab);
			item.GetComponent<partsData> ().data = data;
			
			var text = "";
			text += data.name + "\n";
			text += "コストP：" + data.cost + "\n";
			text += (data.atk > 0 ? "攻撃：" + data.atk + "\n" : null);
			text += (data.def > 0 ? "防御：" + data.def + "\n" : null);
			text += (data.hissatsu_atk > 0 ? "必殺攻撃：" + data.hissatsu_atk + "\n" : null);
			text += (data.hissatsu_def > 0 ? "必殺防御：" + data.hissatsu_def + "\n" : null);
			item.transform.GetComponentInChildren<Text>().text = text;

			//親の設定
			Transform parent;
			// Two categories share each of the top, side and under containers, and any unlisted
			// category goes to list_sozai.
			switch(data.category_2){
			case "visor":
				parent = list_top;
				break;
			case "mirrorStay":
				parent = list_top;
				break;
			case "sideBumper":
				parent = list_side;
				break;
			case "rocket":
				parent = list_side;
				break;
			case "andong":
				parent = list_under;
				break;
			case "bumper":
				parent = list_under;
				break;
			case "boxPicture":
				parent = list_hakoe;
				break;
			case "katamari":
				parent = list_sozai;
				break;
			default:
				parent = list_sozai;
				break;
			}
			item.transform.SetParent(parent);
		}
	}

	public void SortMenuActiveButton(){
		// Toggles the sort menu.
		sortMenu.SetActive (sortMenu.activeSelf ? false : true);
	}

	public void SortListItem(string order){
		// list is the same object as defaultData, so each sort starts from the last sorted order.
		// List.Sort is unstable, so parts with equal keys can swap places.
		var list = defaultData;
		switch (order) {
		case "new":
			// Default
			list.result.body.parts_data.Sort((a, b) => {
				// Restores server order by each part's position in defaultOrder, found by linear
				// IndexOf.
				return defaultOrder.IndexOf(a) - defaultOrder.IndexOf(b);
			});
			break;
		case "rarity_des":
			list.result.body.parts_data.Sort((a, b) => {
				// Subtraction gives the order: rarity 3 against 5 returns 2, so the higher rarity
				// comes first.
				return b.rarity - a.rarity;
			});
			break;
		case "rarity_as":
			list.result.body.parts_data.Sort((a, b) => {
				return a.rarity - b.rarity;
			});
			break;
		case "cost_des":
			list.result.body.parts_data.Sort((a, b) => {
				return b.cost - a.cost;
			});
			break;
		case "cost_as":
			list.result.body.parts_data.Sort((a, b) => {
				return a.cost - b.cost;
			});
			break;
		case "atk_des":
			list.result.body.parts_data.Sort((a, b) => {
				return b.atk - a.atk;
			});
			break;
		case "atk_as":
			list.result.body.parts_data.Sort((a, b) => {
				return a.atk - b.atk;
			});
			break;
		case "def_des":
			list.result.body.parts_data.Sort((a, b) => {
				return b.def - a.def;
			});
			break;
		case "def_as":
			list.result.body.parts_data.Sort((a, b) => {
				return a.def - b.def;
			});
			break;
		case "hissatsu_atk_des":
			list.result.body.parts_data.Sort((a, b) => {
				return b.hissatsu_atk - a.hissatsu_atk;
			});
			break;
		case "hissatsu_atk_as":
			list.result.body.parts_data.Sort((a, b) => {
				return a.hissatsu_atk - b.hissatsu_atk;
			});
			break;
		case "hissatsu_def_des":
			list.result.body.parts_data.Sort((a, b) => {
				return b.hissatsu_def - a.hissatsu_def;
			});
			break;
		case "hissatsu_def_as":
			list.result.body.parts_data.Sort((a, b) => {
				return a.hissatsu_def - b.hissatsu_def;
			});
			break;

		// An unknown order leaves the list as it is but still rebuilds it.
		default:
			break;
		}

		// Destroy is deferred, so the old items stay in the containers until the end of the frame
		// while the new ones are added.
		DestroyAllList ();
		CreateListItem (list);
		sortMenu.SetActive (false);

	}

	void DestroyAllList(){
		foreach(Transform item in list_top){
			Destroy(item.gameObject);
		}
		foreach(Transform item in list_side){
			Destroy(item.gameObject);
		}
		foreach(Transform item in list_under){
			Destroy(item.gameObject);
		}
		foreach(Transform item in list_hakoe){
			Destroy(item.gameObject);
		}
		foreach(Transform item in list_sozai){
			Destroy(item.gameObject);
		}
	}
}
