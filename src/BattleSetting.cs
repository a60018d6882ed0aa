/*
 * Shows one match's time range and two button pairs reflecting isKetujo. A click passes the
 * match's game_count and the chosen flag to BattleSettingManager, which saves the change and then
 * refreshes every row.
 */
using UnityEngine;

public class BattleSetting : MonoBehaviour {

    [SerializeField]
    UnityEngine.UI.Text time;
    [SerializeField]
    GameObject dontButtonOn;
    [SerializeField]
    GameObject dontButtonOff;
    [SerializeField]
    GameObject doButtonOn;
    [SerializeField]
    GameObject doButtonOff;
    BattleSettingManager manager;

    public battleSettingApi.settings settingInfo;
    
    void Awake()
    {
        // All four buttons stay hidden until SetBattleSettingInfo supplies data.
        dontButtonOn.SetActive(false);
        dontButtonOff.SetActive(false);
        doButtonOn.SetActive(false);
        doButtonOff.SetActive(false);
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetBattleSettingInfo(BattleSettingManager manager, battleSettingApi.settings info)
    {
        this.manager = manager;
        settingInfo = info;
        time.text = info.start_disp + "～" + info.end_disp;
        // Exactly one button of each pair is active. When isKetujo is true, dontButtonOff and
        // doButtonOn are shown.
        dontButtonOn.SetActive(!info.isKetujo);
        dontButtonOff.SetActive(info.isKetujo);
        doButtonOn.SetActive(info.isKetujo);
        doButtonOff.SetActive(!info.isKetujo);
    }

    //欠場するかどうかを決定するボタンを押下した時に実行する処理
    public void OnClickKetsujoButton(bool isKetsujo)
    {
        // SetBattleSettingInfo must have run first, because manager and settingInfo are null until
        // then.
        manager.setKetsujo(settingInfo.game_count, isKetsujo);
    }
}
