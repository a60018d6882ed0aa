/*
 * Sets the message text, then fires the "Show" trigger on both the 2D and the 3D effect animators
 * together.
 */
using UnityEngine;
using UnityEngine.UI;

public class BiyakuEffect : MonoBehaviour {
    [SerializeField] Animator biyakuEffect2d;
    [SerializeField] Animator biyakuEffect3d;
    [SerializeField] Text message;

    public void ShowBiyaku(string msg)
    {
        message.text = msg;
        biyakuEffect2d.SetTrigger("Show");
        biyakuEffect3d.SetTrigger("Show");
    }
}
