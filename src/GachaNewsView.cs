/*
 * Rebuilds a vertically snapping list of gacha news rows from a list of records. Attach destroys
 * the current rows, instantiates one prefab per record under the container and sets the snap page
 * count to the record count, or zero for null. It then resets the scroll position last, so the
 * snapper is reinitialized with the new page count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using game.common;
using game.common.delivery;

public class GachaNewsView : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{}

	// Update is called once per frame
	void Update()
	{}

    public void Attach(List<gachaApi.GachaNewsItem> gachaNews)
    {
        // clear contents.
        ResetContent();

        if(gachaNews != null)
        {
            foreach (gachaApi.GachaNewsItem n in gachaNews)
            {
                GameObject newItem = GameObject.Instantiate(gachaNewsItemPrefab);
                GachaNewsItem item = newItem.GetComponent<GachaNewsItem>();
                item.Attach(n);
                // Passing false keeps the prefab's local layout values instead of its world
                // position.
                newItem.transform.SetParent(gachaNewsItemContainer.transform, false);
            }

            // One page per row, so 5 records give 5 snap pages.
            scrollRectSnap.verticalPages = gachaNews.Count;
        }
        else
        {
            scrollRectSnap.verticalPages = 0;
        }

        this.ResetScrollPosition();
    }

    public void ResetScrollPosition()
    {
        Vector2 temp = gachaNewsItemContainer.GetComponent<RectTransform>().anchoredPosition;
        // Only y is zeroed, scrolling back to the first row while keeping x.
        temp.y = 0;
        gachaNewsItemContainer.GetComponent<RectTransform>().anchoredPosition = temp;

        scrollRectSnap.Initialize();
    }

    private void ResetContent()
    {
        // Destroy removes objects only at the end of the frame, so childCount stays fixed while
        // this loop runs.
        for (int index = 0; index < this.gachaNewsItemContainer.transform.childCount; index++)
        {
            var child = this.gachaNewsItemContainer.transform.GetChild(index);
            GameObject.Destroy(child.gameObject);
        }
    }

    [SerializeField]
    private ScrollRectSnap scrollRectSnap;
    [SerializeField]
    private GameObject gachaNewsItemContainer;
    [SerializeField]
    private GameObject gachaNewsItemPrefab;
}
