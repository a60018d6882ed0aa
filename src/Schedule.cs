/*
 * Shows one battle slot in the schedule. Awake hides the result, help, history and accordion parts
 * and clears the texts, and SetSchedule then switches on what game_status requires. Statuses 4 and
 * 5 show only the time window, the message and the help button, with the accordion disabled. Every
 * other status shows the opponent and the time. On top of that, 3 adds the win or lose background,
 * 6 the aggregating message, and the rest the win-point offer; 2 and 3 also show history and both
 * deco points. The enemy button goes to the note callback when note_flg is set, and otherwise to
 * the company callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class Schedule : MonoBehaviour
{
	public delegate void OnNoteButtonPressDelegate(battleScheduleApi.scheduleInfo scheduleInfo, bool isMyCompany);
	public delegate void OnEnemyCompanyButtonPressDelegate(int companyId);
	public delegate void OnLogButtonPressDelegate(battleScheduleApi.scheduleInfo scheduleInfo);

	/// <summary>
	/// Each event holds at most one handler, because each setter assigns instead of adding.
	/// </summary>
	private event OnNoteButtonPressDelegate onNoteButtonPressEvent;
	private event OnEnemyCompanyButtonPressDelegate onEnemyCompanyButtonPressEvent;
	private event OnLogButtonPressDelegate onLogButtonPressEvent;

	public battleScheduleApi.scheduleInfo scheduleInfo;

	[SerializeField]
	private GameObject Accordion;
	[SerializeField]
	private GameObject WinBg;
	[SerializeField]
	private GameObject LoseBg;
	[SerializeField]
	private GameObject[] battleTextMatch;
	[SerializeField]
	private Text vsCompanyName;
	[SerializeField]
	private GameObject battleResult;
	[SerializeField]
	private GameObject noMatchingHelpButton;
	[SerializeField]
	private Text messageText;

	[SerializeField]
	private Text MyDecoPoint;
	[SerializeField]
	private Text EnemyDecoPoint;
	[SerializeField]
	private Text vsTime;
	[SerializeField]
	private Text winPoint;
	[SerializeField]
	private Text noteTime;
	[SerializeField]
	private Text ketsujoSetting;

	[SerializeField]
	private GameObject historyButton;
	[SerializeField]
	private GameObject noteButtonOn;
	[SerializeField]
	private GameObject noteButtonOff;

	[SerializeField]
	private GameObject accordionButton;
	[SerializeField]
	private GameObject AccordionOpen;
	[SerializeField]
	private GameObject AccordionClose;

	/// <summary>
	/// Starts closed to match Awake and is flipped only by OnClickAccordionButton.
	/// </summary>
	private bool isOpenAccordion = false; //アコーディオンを開いているか、閉じているか

	public void setOnNoteButtonPressEvent(OnNoteButtonPressDelegate e)
	{
		onNoteButtonPressEvent = e;
	}

	public void setOnEnemyCompanyButtonPressEvent(OnEnemyCompanyButtonPressDelegate e)
	{
		onEnemyCompanyButtonPressEvent = e;
	}

	public void setOnLogButtonPressEvent(OnLogButtonPressDelegate e)
	{
		onLogButtonPressEvent = e;
	}

	void Awake()
	{
		// Everything that SetSchedule may switch on starts hidden or empty.
		WinBg.SetActive(false);
		LoseBg.SetActive(false);
		noMatchingHelpButton.SetActive(false);
		battleResult.SetActive(false);
		historyButton.SetActive(false);

		Accordion.SetActive(false);
		AccordionOpen.SetActive(true);
		AccordionClose.SetActive(false);

		foreach (GameObject obj in battleTextMatch){
			obj.SetActive(false);
		}

		vsCompanyName.text = string.Empty;
		vsTime.text = string.Empty;
		winPoint.text = string.Empty;
		messageText.text = string.Empty;
	}

	public void SetSchedule(battleScheduleApi.scheduleInfo info)
	{
		// Kept for the click handlers. game_count_display is then used as a 1-based index into
		// battleTextMatch, so 1 shows element 0, and it must lie between 1 and the array's length.
		scheduleInfo = info;

		//戦績の1~5のテキストマッチを表示
		battleTextMatch[info.game_count_display - 1].SetActive(true);

		// Statuses 4 and 5 hide the accordion and its button and show no opponent name.
		if (info.game_status == 4 || info.game_status == 5) {	// バトルがない、自社不参加
			noMatchingHelpButton.SetActive(true);
			Accordion.SetActive(false);
			accordionButton.SetActive(false);
			vsTime.text = info.game_info.start_disp + "～" + info.game_info.end_disp;
			messageText.text = info.message;
		} else {
			vsCompanyName.text = info.vs_company_name;
			vsTime.text = info.game_info.start_disp + "～" + info.game_info.end_disp;

			if (info.game_status == 3) {			// 試合済み
				battleResult.SetActive(true);
				// Only the exact strings "win" and "lose" are matched; any other value leaves both
				// backgrounds hidden.
				if (info.victory_or_defeat == "win") {
					WinBg.SetActive(true);
				} else if (info.victory_or_defeat == "lose") {
					LoseBg.SetActive(true);
				}
			} else if (info.game_status == 6) {		// 集計中
				battleResult.SetActive(false);
				messageText.text = "バトル結果　集計中";
			} else {// バトル前（試合中含む）
				// The rich-text color tag highlights the point count.
				winPoint.text = "バトルに勝つと勝点 <color=#ffff00>" + info.win_point + "</color>獲得！";
			}

			if(info.is_setting_miss_battle){
				ketsujoSetting.text = "する";
			}else{
				ketsujoSetting.text = "しない";
			}

			//NoteROM表示
			noteButtonOn.SetActive(info.note_flg);
			// Exactly one of the two note buttons is active.
			noteButtonOff.SetActive(!info.note_flg);
			//NoteROMの時間帯
			noteTime.text = info.game_info.note_disp;

			// For statuses other than 2 and 3 the deco point texts are left unchanged and history
			// stays hidden.
			if (info.game_status == 2 || info.game_status == 3) {// 戦績ボタンを表示、対戦中、試合済みなら
				historyButton.SetActive(true);

				MyDecoPoint.text = info.deko_p.ToString();
				EnemyDecoPoint.text = info.vs_deko_p.ToString();
			}
		}
	}

	public void OnClickNoteButton()
	{
		if (onNoteButtonPressEvent != null) {
			// The own note button always passes true; the enemy button's note path passes false.
			onNoteButtonPressEvent(scheduleInfo, true);
		}
	}

	/**
	 * 相手会社クリック時、Note表示ならNote画面、OFFなら会社情報画面へ
	 */
	public void OnclickEnemyCompanyButton()
	{
		// With note_flg set, the enemy click opens the note view with isMyCompany false; otherwise
		// it sends vs_company_id to the company callback.
		if (scheduleInfo.note_flg) {	// Note表示ならON
			if (onNoteButtonPressEvent != null) {
				onNoteButtonPressEvent(scheduleInfo, false);
			}
		} else {			// OFFなら会社情報画面へ
			if (onEnemyCompanyButtonPressEvent != null) {
				onEnemyCompanyButtonPressEvent(scheduleInfo.vs_company_id);
			}
		}
	}

	public void OnClickLogButton()
	{
		if (onLogButtonPressEvent != null) {
			onLogButtonPressEvent(scheduleInfo);
		}
	}

	public void OnClickAccordionButton()
	{
		// Each click flips the state and swaps which of the open and close indicators is visible.
		if (isOpenAccordion) { // 開いている
			isOpenAccordion = false;
			Accordion.SetActive(false);
			AccordionOpen.SetActive(true);
			AccordionClose.SetActive(false);
		} else { // 閉じている
			isOpenAccordion = true;
			Accordion.SetActive(true);
			AccordionOpen.SetActive(false);
			AccordionClose.SetActive(true);
		}
	}
}
