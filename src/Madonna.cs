/*
 * Reads a drop number left by a MadonnaArguments object, shows the matching sprite, and loads the
 * "Work" scene when Fire1 is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Madonna : MonoBehaviour {
    public Image resultImage;

    public Sprite[] dropImages;

    private int drop;

    // Use this for initialization
    void Awake () {
        GameObject obj = GameObject.Find("MadonnaArguments");
        if(obj != null){
            var args = obj.GetComponent<MadonnaArguments>();
            // The carrier object is destroyed once it has been read, so it does not carry over.
            Destroy(obj);

            drop = args.drop;
        }
    }
    void Start() {
        // drop counts from 1, so a drop of 1 shows dropImages[0].
        resultImage.sprite = dropImages[drop-1];
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetButtonDown("Fire1")) {
            SceneUtils.Instance.LoadScene("Work", SceneUtils.SceneEffectType.fade, string.Empty, false, false, null);
        }
    }
}
