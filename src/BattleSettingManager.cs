/*
 * Loads the settings and hands settings[i] to the BattleSetting on ketsujo[i]. A click from a row
 * sends setKetsujo, and on success everything is fetched again, so the rows show the server's
 * current state rather than the local click.
 */
using UnityEngine;

public class BattleSettingManager : game.common.window.WindowBase 
{

    public delegate void OnCloseButtonPressDelegate();
    battleSettingApi._getBattleSettingResponseBody setting;
    [SerializeField]
    GameObject[] ketsujo;
    /// <summary>
    /// Single subscriber, where setting it replaces the earlier one.
    /// </summary>
    event OnCloseButtonPressDelegate onCloseButtonPressEvent;

    public void setOnCloseButtonPressEvent(OnCloseButtonPressDelegate e)
    {
        onCloseButtonPressEvent = e;
    }
	
    public void setup()
    {
        GetBattleSetting();
        InterScenarioModeController.StartScenarioIfNotCompleted("FirstMissConfig");
    }

    public void GetBattleSetting()
    {
        battleSettingApi.getBattleSetting(this, 
        (err,res) => {
            if (err != null) 
            {
                Debug.LogError("error = " + err.message );
            } 
            else if (res != null) 
            {
                setting = res.result.body;
                // The loop length comes from ketsujo, so the response must contain at least that
                // many settings.
                for(int i = 0; i < ketsujo.Length; i++)
                {
                    ketsujo[i].GetComponent<BattleSetting>().SetBattleSettingInfo(this, setting.settings[i]);
                }
            }
        });
    }

    public void setKetsujo(int gameCount, bool isKetsujo)
    {
        battleSettingApi.setKetsujo(this, gameCount, isKetsujo,
        (err,res) => {
            if (err != null) 
            {
                Debug.LogError("error = " + err.message );
            } 
            else if (res != null) 
            {
                // Refetching after the update redraws every row from the server.
                GetBattleSetting();
            }
        });
    }

    public void OnClickCloseButton()
    {
        if(onCloseButtonPressEvent != null) 
        {
            // The close callback runs at the press, before the close animation, while Destroy
            // waits for the animation to end.
            onCloseButtonPressEvent();
        }
        setOnEndCloseAnimationEvent(
            () => {
                Destroy (gameObject);
            }
        );
        disableButtons();
        close();
    }
}
