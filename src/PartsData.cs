/*
 * Holds a list item's parts record, which the category filters read.
 */
using UnityEngine;
using UnityEngine.UI;

public class partsData : MonoBehaviour {

	public Image partsImage;
	public partsListApi.partsData data;
}
