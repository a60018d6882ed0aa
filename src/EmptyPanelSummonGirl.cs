/*
 * Shows an empty equip slot that sends its own GameObject to subscribers when the add button is
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmptyPanelSummonGirl : MonoBehaviour
{
    public delegate void onClick(GameObject obj);

    [SerializeField]
    Text headerText;

    public int equipNumber { get; private set; }

    onClick addHandler;
    public void setStatus(int equipNumber)
    {
        this.equipNumber = equipNumber;

        if (headerText != null)
        {
            // The header shows one less than the stored number, so equipNumber 3 displays "2".
            headerText.text = (equipNumber - 1).ToString();
        }
    }

    public void onAddButton()
    {
        // Needs at least one subscriber; with none, addHandler is null and this call throws.
        addHandler(gameObject);
    }

    public event onClick addEvent
    {
        add
        {
            addHandler += value;
        }
        remove
        {
            addHandler -= value;
        }
    }
}
