/*
 * Shows a confirm box about receiving today's salary. Its close-button callback opens a salary
 * window. When that window closes, the caller's callback runs and the box is closed. When the box
 * is destroyed, it also destroys the salary window if one was created.
 */
using UnityEngine;
using game.common;
using game.common.window;

public class ConfSalary : MonoBehaviour {
    public static GameObject showConfSalary(
        GameObject messageBoxPrefab,
        Transform transform,
        GameObject salaryWindowPrefab,
        System.Action callback
    )
    {
        // These locals are captured by the lambdas below, so the callbacks see the window and box
        // that are assigned later.
        GameObject salaryWindow = null;
        GameObject messageBox = null;

        messageBox = MessageBox.ShowMessageBox(
                 prefab: messageBoxPrefab,
                 transform: transform,
                 title: "確認",
                 message: "本日分の給与を受け取りますか？",
                 positiveText: "受け取る",
                 negativeText: string.Empty,
                 buyText: "閉じる",
                 isOverlayDisp: true,
                 isSmall: false,
                 isClosed: true,
                 onPositiveButtonPressed: null,
                 onBuyButtonPressed: null,
                 onNegativeButtonPressed: null,
                 onCloseButtonPressed: delegate () {

                     // The salary window is created only when the box's close-button callback
                     // fires. Until then, salaryWindow stays null and the destroy hook skips it.
                     salaryWindow = WindowInstantiater.create(salaryWindowPrefab);

                     var securities = salaryWindow.GetComponent<SalaryWindow>();
                     if (securities != null)
                     {
                         // The caller is notified first and the box is closed after, so the
                         // callback runs before the box's destroy hook removes the salary window.
                         securities.onCloseEvent += () =>
                         {
                            //呼び出しもとに通知
                            if(callback != null)
                             {
                                 callback();
                             }

                            //メッセージボックスを閉じる
                            if (messageBox != null)
                             {
                                 messageBox.GetComponent<MessageBox>().OnClose();
                             }
                         };
                     }
                 },
                 onTransitionButtonPressed: null,
                 isCloseTransition: true,
                 isPNTransition: false, 
                 isInitEventDoForClose: false
             );
        // Ties the salary window's life to the box. SetActive(false) hides it right away, because
        // Unity's Destroy takes effect only at the end of the frame.
        messageBox.GetComponent<MessageBox>()
            .setOnDestroyEvent(() =>
            {
                if (salaryWindow != null)
                {
                    salaryWindow.SetActive(false);
                    UnityEngine.Object.Destroy(salaryWindow);
                }
            });

        return messageBox;
    }

}
