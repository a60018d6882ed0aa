/*
 * Renders a count as a row of digit sprites under numberContainer, replacing any previous digits,
 * and destroys its own object three seconds after the update.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkItemContinuousItem : MonoBehaviour {
    [SerializeField]
    private GameObject numberImagePrefab;
    [SerializeField]
    private GameObject numberContainer;
    [SerializeField]
    private Sprite[] numberImages;
    [SerializeField]
    private Animator animator;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void UpdateContinuousCount(int continuousCount)
    {
        foreach (Transform child in numberContainer.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        string str = System.Convert.ToString(continuousCount);
        // Each decimal digit becomes one sprite in order, e.g. 105 yields sprites 1, 0 and 5, so
        // numberImages needs entries for indices 0 to 9; a negative count yields a '-' character,
        // which Convert.ToInt32 cannot parse and throws on.
        char[] chars = str.ToCharArray(0, str.Length);
        foreach (var c in chars)
        {
            var imageGameObject = GameObject.Instantiate(numberImagePrefab);
            var image = imageGameObject.GetComponent<Image>();
            int pos = System.Convert.ToInt32(System.Convert.ToString(c));
            image.sprite = numberImages[pos];
            imageGameObject.transform.SetParent(numberContainer.transform);
            imageGameObject.transform.localScale = Vector3.one;
        }

        // Every call schedules another destroy; the first one to run, three seconds after the
        // first update, removes the object.
        Invoke("Suicide", 3f);
    }

    private void Suicide()
    {
        Object.Destroy(gameObject);
    }
}
