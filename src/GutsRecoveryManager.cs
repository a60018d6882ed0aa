/*
 * Runs a window of recovery options whose buttons forward to callbacks that the caller registers
 * through the set methods. setup disables the salary, rookie cheer and chat buttons, then
 * re-enables each one only if the server reports it available for the schedule. The work and
 * side-business actions queue their callback and close the window, so that callback runs after the
 * close animation ends, just before the object is destroyed. The salary, rookie cheer, chat and
 * crystal actions fire at once and leave the window open.
 */
using System;
using UnityEngine;
using game.common.button;
using game.common.window;

public class GutsRecoveryManager : WindowBase {

    [SerializeField]
    private ButtonController salaryButton;
    [SerializeField]
    private ButtonController rookieCheerButton;
    [SerializeField]
    private ButtonController chatButton;
    [SerializeField]
    private ButtonController crystalbutton;

    /// <summary>
    /// Each button has one parameterless delegate type and one field below. Each setter replaces
    /// the stored callback instead of combining with it.
    /// </summary>
    public delegate void onSalaryButtonPressDelegate();
    public delegate void onWorkButtonPressDelegate();
    public delegate void onSideBizButtonPressDelegate();
    public delegate void onRookieCheerButtonPressDelegate();
    public delegate void onChatButtonPressDelegate();
    public delegate void onCloseButtonPressDelegate();
    public delegate void onCrystalButtonPressDelegate();

    private onSalaryButtonPressDelegate onSalaryButtonPressEvent = null;
    private onWorkButtonPressDelegate onWorkButtonPressEvent = null;
    private onSideBizButtonPressDelegate onSideBizButtonPressEvent = null;
    private onRookieCheerButtonPressDelegate onRookieCheerButtonPressEvent = null;
    private onChatButtonPressDelegate onChatButtonPressEvent = null;
    private onCloseButtonPressDelegate onCloseButtonPressEvent = null;
    private onCrystalButtonPressDelegate onCrystalButtonPressEvent = null;
    /// <summary>
    /// The work and side-business handlers add to this with +=, and the close-animation handler
    /// runs it once and then clears it.
    /// </summary>
    private Action onCloseAnimationEndEvent = null;

    public void setOnSalaryButtonPressEvent(onSalaryButtonPressDelegate e) {
        onSalaryButtonPressEvent = e;
    }

    public void onSalaryButtonPressed() {
        if (onSalaryButtonPressEvent != null) { onSalaryButtonPressEvent(); }
    }

    public void setOnWorkButtonPressEvent(onWorkButtonPressDelegate e) {
        onWorkButtonPressEvent = e;
    }

    public void onWorkButtonPressed() {
        // The lambda reads onWorkButtonPressEvent only when the close animation ends, so whichever
        // callback is registered at that moment is the one run.
        onCloseAnimationEndEvent += () => {
            if (onWorkButtonPressEvent != null) { onWorkButtonPressEvent(); }
        };
        // Closing also fires onCloseButtonPressEvent, so a work press triggers the close callback
        // first and the work callback later.
        onCloseButtonPressed();
    }

    public void setOnSideBizButtonPressEvent(onSideBizButtonPressDelegate e) {
        onSideBizButtonPressEvent = e;
    }

    public void onSideBizButtonPressed() {
        onCloseAnimationEndEvent += () => {
            if (onSideBizButtonPressEvent != null) { onSideBizButtonPressEvent(); }
        };
        onCloseButtonPressed();
    }

    public void setOnRookieCheerButtonPressEvent(onRookieCheerButtonPressDelegate e) {
        onRookieCheerButtonPressEvent = e;
    }

    public void onRookieCheerButtonPressed() {
        if (onRookieCheerButtonPressEvent != null) { onRookieCheerButtonPressEvent(); }
    }

    public void setOnChatButtonPressEvent(onChatButtonPressDelegate e) {
        onChatButtonPressEvent = e;
    }

    public void onChatButtonPressed() {
        if (onChatButtonPressEvent != null) { onChatButtonPressEvent(); }
    }

    public void setOnCrystalButtonPressEvent (onCrystalButtonPressDelegate e) {
        onCrystalButtonPressEvent = e;
    }

    public void onCrystalButtonPressed() {
        if (onCrystalButtonPressEvent != null) { onCrystalButtonPressEvent(); }
    }

    public void setOnCloseButtonPressEvent(onCloseButtonPressDelegate e) {
        onCloseButtonPressEvent = e;
    }

    public void onCloseButtonPressed() {
        // The close callback fires right away, before the animation, while queued actions wait for
        // the animation to end.
        if (onCloseButtonPressEvent != null) { onCloseButtonPressEvent(); }
        setOnEndCloseAnimationEvent(() => {
            if (onCloseAnimationEndEvent != null) {
                onCloseAnimationEndEvent();
                // Cleared after running so that each queued action runs only once.
                onCloseAnimationEndEvent = null;
            }
            Destroy(gameObject);
        });
        disableButtons();
        close();
    }

    // Use this for initialization
    public void setup(int scheduleId) {
        // These buttons start disabled and stay disabled on an error or null response. Only a
        // successful reply can enable them, one flag per button.
        salaryButton.disable();
        rookieCheerButton.disable();
        chatButton.disable();
        personalChatApi.confGutsRecoveryState(this, scheduleId, delegate(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<personalChatApi._confGutsRecoveryStateResponseBody> res) {
        if (error != null) {
            Debug.LogError("Error = " + error.message);
        } else if (res != null) {
                if (res.result.body.isEnableSalary) {salaryButton.enable ();}
                if (res.result.body.isEnableNewComerCheer) { rookieCheerButton.enable(); }
                if (res.result.body.isEnableChat) { chatButton.enable(); }
            }
        });
    }
}
