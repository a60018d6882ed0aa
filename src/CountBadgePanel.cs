/*
 * Shows a count badge. It hides itself for counts of zero or less, shows the number for 1 to 99,
 * and shows "99+" for anything above 99 (for example, 150).
 */
using UnityEngine;
using UnityEngine.UI;

public class CountBadgePanel : MonoBehaviour
{

    private const int kMax = 99;

    [SerializeField] Text countText = null;

    // 表示.
    public void setup(int count)
    {

        // もしカウントが0もしくは0より小さいだったら表示しない.
        if (count <= 0)
        {

            gameObject.SetActive(false);

        }else{

            gameObject.SetActive(true);

            // 99より値が大きい場合.
            if (kMax < count)
            {

                countText.text = kMax + "+";

            }else{

                countText.text = count.ToString();
            }
        }
    }
}
