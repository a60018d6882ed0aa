/*
 * Shows a single streak count badge: each AddContinuousCount call destroys every child of this
 * object, then instantiates one item from the prefab, sets its count and parents it here.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkItemContinuous : MonoBehaviour {
    [SerializeField]
    private GameObject itemPrefab;

    public void AddContinuousCount(int continuousCount)
    {
        foreach (Transform child in gameObject.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        var item = GameObject.Instantiate(itemPrefab);
        var itemCtrl = item.GetComponent<WorkItemContinuousItem>();
        itemCtrl.UpdateContinuousCount(continuousCount);
        // SetParent keeps the world position by default, so local scale and position are reset
        // afterwards to sit at this object's origin.
        item.transform.SetParent(gameObject.transform);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
    }
}
