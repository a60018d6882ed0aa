/// <summary>
/// Resets its own scale on Start. On a tap it creates popupPrefab under the object named "Canvas"
/// at scale 1 and position 0,0.
/// </summary>
public class BattleStatusListItem : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject popupPrefab;
    public UnityEngine.UI.Text title;
    public UnityEngine.UI.Text label;

	// Use this for initialization
	void Start () {
        this.transform.localScale = new UnityEngine.Vector2(1, 1);
	}

    public void onTap()
    {
        UnityEngine.Debug.Log ("Tap!!");
        UnityEngine.GameObject canvas = UnityEngine.GameObject.Find ("Canvas");
        UnityEngine.GameObject popup = UnityEngine.Object.Instantiate (this.popupPrefab) as UnityEngine.GameObject;
        popup.transform.parent = canvas.transform;
        popup.transform.localScale = new UnityEngine.Vector2 (1, 1);
        popup.transform.localPosition = new UnityEngine.Vector2 (0, 0);
    }
}
