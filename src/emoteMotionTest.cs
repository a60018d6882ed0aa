/*
 * Test screen for an EmotePlayer that sets its mainTimelineLabel. motionMap gives the label for
 * each MotionType, and Start plays the idle label. Update fills the dropdown with the player's
 * main timeline labels once they are available, and picking an option plays that label. Repeated
 * taps on SecretButtoun step through four blush motions and then anger.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class motion {
	public string motionName;
	public MotionType motionType;
}

public class emoteMotionTest : MonoBehaviour {
	[SerializeField]
	private EmotePlayer emote;

	private string[] timelineLavels;
	
	Dictionary<MotionType, string> motionMap = new Dictionary<MotionType, string> () {
		{ MotionType.Enter, "登場" },
		{ MotionType.Idle, "待機" },
		{ MotionType.Exit, "退場" },
		{ MotionType.Anger_1, "怒り1" },
		{ MotionType.Anger_2, "怒り2" },
		{ MotionType.Blush_1, "恥じらい1" },
		{ MotionType.Blush_2, "恥じらい2" },
		{ MotionType.Blush_3, "恥じらい3" },
		{ MotionType.Blush_4, "恥じらい4" },
		{ MotionType.Happy_1, "喜び1" },
		{ MotionType.Happy_2, "喜び2" },
		{ MotionType.Happy_3, "喜び3" },
		{ MotionType.Happy_4, "喜び4" },
		{ MotionType.Tension_1, "緊迫1" },
		{ MotionType.Tension_2, "緊迫2" },
		{ MotionType.Tension_3, "緊迫3" },
		{ MotionType.Tension_4, "緊迫4" },
		{ MotionType.Tension_5, "緊迫5" },
		{ MotionType.Amaze_1, "呆れ1" },
		{ MotionType.Amaze_2, "呆れ2" },
		{ MotionType.Amaze_3, "呆れ3" },
		{ MotionType.Sorrow, "憂い" }
	};
	
	[SerializeField]
	private Dropdown dropDown;
	
	[SerializeField]
	private Text lavelName;
	
	void Start () {
		lavelName.text = motionMap [MotionType.Idle];
		DoMotion (MotionType.Idle);
	}
	
	// Update is called once per frame
	void Update () {
		InitDropDown ();
	}
	
	void InitDropDown(){
		// timelineLavels doubles as the done flag: while mainTimelineLabels yields null the check
		// repeats the next frame, and once it is set the options are added only once.
		if (timelineLavels == null) {
			timelineLavels = emote.mainTimelineLabels;

			foreach (var name in timelineLavels) {
				Dropdown.OptionData dropdown = new Dropdown.OptionData(name);
				dropDown.options.Add(dropdown);
			}
		}
	}
	
	/// <summary>
	/// The num argument is not read. dropDown.value indexes timelineLavels, which matches the
	/// options only if the dropdown had none before InitDropDown appended them.
	/// </summary>
	public void SelectDropDown(int num){
		lavelName.text = timelineLavels [dropDown.value];
		emote.mainTimelineLabel=timelineLavels [dropDown.value];
	}
	
	private int secretTouchCount;
	public void SecretButtoun(){
		secretTouchCount++;
		
		// The count is never reset: taps 1 to 4 give Blush_1 to Blush_4, and the fifth and every
		// later tap give Anger_1.
		if (secretTouchCount < 2) {
			DoMotion (MotionType.Blush_1);
		} else if (secretTouchCount < 3) {
			DoMotion (MotionType.Blush_2);
		} else if (secretTouchCount < 4) {
			DoMotion (MotionType.Blush_3);
		} else if (secretTouchCount < 5) {
			DoMotion (MotionType.Blush_4);
		} else {
			DoMotion (MotionType.Anger_1);
		}
	}

	private void DoMotion(MotionType motionType) {
		// A MotionType absent from motionMap makes the indexer throw KeyNotFoundException.
		var name = motionMap [motionType]; 

		emote.mainTimelineLabel=name;
	}
}
