/*
 * Plays an item-use effect made of two EffectAnimation tracks. When the main track reaches
 * EndState the particle object turns on; when the cat track reaches EndState the registered end
 * callbacks run and the object destroys itself. Spawn instantiates the prefab, lets the caller
 * configure the component, then parents it; Init must be called to wire both end handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.window;

public class WorkItemUseEffect : MonoBehaviour
{
    [SerializeField]
    private EffectAnimation effectAnimation;
    [SerializeField]
    private EffectAnimation nekoAnimation;
    [SerializeField]
    private GameObject particle;

    public delegate void OnAnimationEndDelegate();
    public event OnAnimationEndDelegate onAnimationEndEvent;

    public delegate void InitComponentDelegate(WorkItemUseEffect c);

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {
        effectAnimation.setAnimationEndEvent(() =>
        {
            particle.SetActive(true);

        }, "EndState");

        nekoAnimation.setAnimationEndEvent(() =>
        {
            // The object is destroyed only when at least one listener was added through
            // setAnimationEndEvent; with none it stays in the scene.
            if (onAnimationEndEvent != null)
            {
                onAnimationEndEvent();
                Destroy(gameObject);
            }
        }, "EndState");
    }

    public void setAnimationEndEvent(OnAnimationEndDelegate e)
    {
        onAnimationEndEvent += e;
    }

    public static WorkItemUseEffect Spawn(GameObject prefab, Transform parent, InitComponentDelegate initComponent)
    {
        var objWindow = GameObject.Instantiate(prefab);

        var effectComponent = objWindow.GetComponent<WorkItemUseEffect>();

        if (initComponent != null)
        {
            initComponent(effectComponent);
        }

        // Passing false keeps the prefab's local layout under the new parent; this runs after
        // initComponent, so that callback sees the object before it is parented.
        objWindow.transform.SetParent(parent, false);

        return effectComponent;
    }
}
