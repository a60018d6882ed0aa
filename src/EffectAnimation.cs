/*
 * Runs a one-shot effect through the Animator on the same GameObject. It caches the Animator and
 * its starting speed, then polls layer 0 every frame. When the current state ends, it calls the
 * end handlers and then, depending on three serialized flags, destroys the object, deactivates it
 * or turns off its Animator.
 */
using UnityEngine;

public class EffectAnimation : MonoBehaviour
{
    [SerializeField]
    bool isDestroyOnAfterAnim;
    [SerializeField]
    bool isDisEnableOnAfterAnim;
    [SerializeField]
    bool isDisableAnimatorOnAfterAnim;

    Animator animator;
    string animName;
    /// <summary>
    /// Captured at initialization; play writes it back, undoing stop, which sets speed to 0.
    /// </summary>
    float animSpeed;

    public delegate void OnAnimationEndDelegate();

    OnAnimationEndDelegate animationEndHandler;

    public event OnAnimationEndDelegate onAnimationEndEvent
    {
        add
        {
            animationEndHandler += value;
        }
        remove
        {
            animationEndHandler -= value;
        }
    }

    void Start()
    {
        animator = GetComponent<Animator>();
        if (animator == null)
        {
            Debug.LogError("Error = Animator がアタッチされていません！");
            destoryObject();
        }
        animSpeed = animator.speed;
    }

    /// <summary>
    /// Repeats the Start setup so the Animator and speed are cached as soon as the object becomes
    /// active.
    /// </summary>
    void Awake()
    {
        animator = GetComponent<Animator>();
        if (animator == null)
        {
            Debug.LogError("Error = Animator がアタッチされていません！");
            destoryObject();
        }
        animSpeed = animator.speed;
    }

    void Update()
    {
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        float normalizedTime = info.normalizedTime;
        // The integer part counts finished plays, so 1.0 means one full pass. This runs every
        // frame, so handlers fire again each frame unless a flag deactivates or destroys the
        // object.
        if (normalizedTime >= 1.0f)
        {
            if (animationEndHandler != null)
            {
                animationEndHandler();
            }

            if (isDestroyOnAfterAnim)
            {
                destoryObject();
            }
            if (isDisEnableOnAfterAnim)
            {
                setObjectState(false);
            }
            if (isDisableAnimatorOnAfterAnim)
            {
                animator.enabled = false;
            }
        }
    }

    public void play()
    {
        if (gameObject.activeInHierarchy)
        {
            animator.speed = animSpeed;
            animator.Play(0);
        }
        else
        {
            // The animator is there once Awake has run; an object never active yet has no speed to restore.
            if (animator != null)
            {
                animator.speed = animSpeed;
            }
            gameObject.SetActive(true);
        }
    }

    public void stop()
    {
        animator.speed = 0;
    }

    public void setAnimationSpeed(float speed)
    {
        animator.speed = speed;
    }

    private void destoryObject()
    {
        // Deactivating first hides the object and stops its Update at once, because Destroy only
        // takes effect at the end of the frame.
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    private void setObjectState(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void setAnimationEndEvent(OnAnimationEndDelegate e, string animeName = "EndState")
    {
        // Handlers accumulate, so adding the same delegate twice calls it twice per end.
        animationEndHandler += e;
        animName = animeName;
    }

    public void clearAnimationEndEvent()
    {
        // Drops every handler, including those added through onAnimationEndEvent.
        animationEndHandler = null;
    }

    public void setBool(string paramName, bool value)
    {
        animator.SetBool(paramName, value);
    }

    public void setTrigger(string paramName)
    {
        animator.SetTrigger(paramName);
    }

    public void setEnabled(bool value)
    {
        animator.enabled = value;
    }

    public bool compareCurrentStateHash(string animName , string layerName = "Base Layer" , int layerNum = 0)
    {
        // The full-path hash covers both layer and state, so with the defaults "Walk" is compared
        // as "Base Layer.Walk".
        bool result = animator.GetCurrentAnimatorStateInfo(layerNum).fullPathHash == Animator.StringToHash(layerName + "." + animName);
        return result;
    }
}
