/*
 * Shows a scrollable list of notes for one schedule, loaded from either the battle note API or the
 * dragon note API. A static showWindow creates the window, sets its title and mode, and then
 * requests the data. The response callback builds rows under noteList in this order: a pos1
 * header, the notes, a pos2 separator before the first position-2 note, and a help button for the
 * player's own company. One frame later a coroutine measures each note row, and onValueChange uses
 * those measurements to show only the notes in view. When the effect animation reaches "EndState",
 * each note's URL is loaded once, one note per frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleNoteWindow : game.common.window.WindowBase 
{
    const int kVisibleItemMax = 6;
    [SerializeField]
    UnityEngine.UI.Text title;
    [SerializeField]
    GameObject NotePrefab;
    [SerializeField]
    GameObject pos1Prefab;
    [SerializeField]
    GameObject pos2Prefab;
    [SerializeField]
    GameObject helpButtonPrefab;
	
    [SerializeField]
    Transform noteList;
    [SerializeField]
    UnityEngine.RectTransform content;
    [SerializeField]
    UnityEngine.RectTransform scrollView;
    [SerializeField]
    UnityEngine.UI.VerticalLayoutGroup verticalLayoutGroup;
    [SerializeField]
    EffectAnimation effectAnim;

    /// <summary>
    /// Holds the schedule id for the battle path, and the appear id for the dragon path.
    /// </summary>
    int scheduleId;
    /// <summary>
    /// Chooses which NoteData setter fills the notes, and whether the help button is added.
    /// </summary>
    bool isMyCompany;
	/// <summary>
	/// Row objects destroyed at the start of the next CreateNoteList call.
	/// </summary>
	List<GameObject> noteItems = new List<GameObject>();
    /// <summary>
    /// Order in which execute loads each note's URL.
    /// </summary>
    List<NoteData> noteDataList = new List<NoteData>();
    /// <summary>
    /// Stays null until recalcScrollInfo has measured every row, and onValueChange does nothing
    /// while it is null.
    /// </summary>
    List<ScrollInfo> scrollInfoList;
    /// <summary>
    /// Set the first time executeUrlToImage runs, so later animation-end events do not start URL
    /// loading again.
    /// </summary>
    bool isOpened;

    /// <summary>
    /// Battle-note path, where the title depends on isMyCompany. SetWindowInfo runs before the
    /// request because the callback reads scheduleId and isMyCompany.
    /// </summary>
    public static void showWindow(GameObject prefab, int scheduleId, bool isMyCompany)
    {
        GameObject window = game.common.window.WindowInstantiater.create(prefab);
        var battleNoteWindow = window.GetComponent<BattleNoteWindow>();
        battleNoteWindow.SetWindowInfo(scheduleId, isMyCompany, false);
        battleNoteWindow.GetBattleNote();
    }

    /// <summary>
    /// Event path, which always passes isMyCompany true and isEvent true, so the event title is
    /// used and no help button is created.
    /// </summary>
    public static void showWindow(GameObject prefab, int appearId)
    {
        GameObject window = game.common.window.WindowInstantiater.create(prefab);
        var battleNoteWindow = window.GetComponent<BattleNoteWindow>();
        battleNoteWindow.SetWindowInfo(appearId, true, true);
        battleNoteWindow.GetDragonNote();
    }

    /// <summary>
    /// isEvent affects only the title here, and CreateNoteList gets its own isEvent argument from
    /// the caller.
    /// </summary>
    void SetWindowInfo(int scheduleId, bool isMyCompany, bool isEvent)
    {
        this.scheduleId = scheduleId;
        this.isMyCompany = isMyCompany;
        if(isEvent)
        {
            title.text = "バトル参加メンバー一覧";
        }
        else if(isMyCompany)
        {
            title.text = "人事通達";
        }
        else
        {
            title.text = "敵カンパニー";
        }
    }

	public void GetBattleNote()
    {
        // An error is only logged and no rows are built. The end-of-animation hook is registered
        // only on a successful response, just before the rows it will load are created.
        noteApi.getBattleNote(this, scheduleId, (err, res) => {
            if (err != null) {
				Debug.LogError("Error = " + err.message);
			} else if (res != null) {
                effectAnim.setAnimationEndEvent(executeUrlToImage, "EndState");
				CreateNoteList(res.result.body.note_info);
			}
        });
    }

    public void GetDragonNote()
    {
        dragonNoteApi.getDragonNote(this, scheduleId, (err, res) => {
            if (err != null) {
				Debug.LogError("Error = " + err.message);
			} else if (res != null) {
                effectAnim.setAnimationEndEvent(executeUrlToImage, "EndState");
                CreateNoteList(res.result.body.note_info, true);
			}
        });
    }

	void CreateNoteList(List<noteApi.noteInfo> note, bool isEvent = false)
    {
		// Removes rows from an earlier call and nulls scrollInfoList, so the scroll handler stops
		// using old measurements until they are recalculated.
		foreach (GameObject it in noteItems) {
			Destroy(it);
		}
        scrollInfoList = null;

        List<ScrollInfo> tmpScrollInfo = new List<ScrollInfo>();
        // Makes the pos2 separator appear once, before the first note with position 2. Positions
        // 1,1,2,2 give note, note, pos2, note, note.
        bool isSpecialSet = false;

        foreach(noteApi.noteInfo it in note)
        {
            if(it.position == 2 && !isSpecialSet)
            {
                // Moving each new row to the last sibling keeps the hierarchy order the same as
                // the order of tmpScrollInfo, which the height walk depends on.
                GameObject specialSet = game.common.GameObjectInstantiater.create(pos2Prefab, noteList);
                isSpecialSet = true;
                specialSet.transform.SetAsLastSibling();
                tmpScrollInfo.Add(new ScrollInfo { o = specialSet, });
            }
			GameObject noteSet = game.common.GameObjectInstantiater.create(NotePrefab, noteList);
			noteItems.Add(noteSet);

            NoteData noteData = noteSet.GetComponent<NoteData>();
            // isEvent takes priority over isMyCompany when choosing how a note is filled.
            if(isEvent)
            {
                noteData.SetMyCompanyDragonNoteInfo(it);
            }
            else if (isMyCompany) 
            {
                noteData.SetMyCompanyNoteInfo(it);
            }
            else
            {
                noteData.SetEnemyCompanyNoteInfo(it);
            }
            noteDataList.Add(noteData);
			// A note's event closes the whole window, not just that row.
			noteData.setOnNodeEvent(onCloseButtonPressed);
            noteSet.transform.SetAsLastSibling();
            tmpScrollInfo.Add(new ScrollInfo { note = noteData, o = noteSet, });
		}
        
        // The header is created after the notes but moved to the first sibling, and it is inserted
        // at index 0 below so the measurement list matches.
        GameObject pos1Array = game.common.GameObjectInstantiater.create(pos1Prefab, noteList);
        pos1Array.transform.SetAsFirstSibling();

        GameObject helpButton;
        if (isMyCompany && !isEvent) 
        {
            helpButton = game.common.GameObjectInstantiater.create(helpButtonPrefab, noteList);
            helpButton.transform.SetAsLastSibling();
            tmpScrollInfo.Add(new ScrollInfo { o = helpButton, });
        }
        
        tmpScrollInfo.Insert(0, new ScrollInfo { o = pos1Array, });
        // Row sizes are read in a coroutine, after one frame has passed.
        StartCoroutine(recalcScrollInfo(tmpScrollInfo));
    }

    /// <summary>
    /// Walks the rows top to bottom and adds up heights plus spacing. Only note rows get a top and
    /// bottom, while header, separator and help button rows only advance yPos.
    /// </summary>
    System.Collections.IEnumerator recalcScrollInfo(List<ScrollInfo> scrollInfoListTemp)
    {
        // Defers the measurement by one frame after the rows are instantiated.
        yield return null;
        float yPos = 0;
        for (int i = 0; i < scrollInfoListTemp.Count; i++) {
            var info = scrollInfoListTemp[i];
            RectTransform rt = info.o.GetComponent<RectTransform>();
            // Every row is followed by the layout spacing, e.g. header 40 plus
            // spacing 10 then note 120 gives the note top 50 and bottom 170.
            if (info.note != null) {
                info.top = yPos;
                info.bottom = info.top + rt.sizeDelta.y;
                // ScrollInfo is a struct, so info is a copy and must be written back for top and
                // bottom to be kept.
                scrollInfoListTemp[i] = info;
                yPos = info.bottom + verticalLayoutGroup.spacing;
            }
            else {
                yPos += rt.sizeDelta.y + verticalLayoutGroup.spacing;
            }
        }
        yPos -= verticalLayoutGroup.spacing;
        // Publishing the list only after every entry is measured keeps onValueChange from seeing
        // half-filled ranges.
        scrollInfoList = scrollInfoListTemp;
    }

    /// <summary>
    /// Called by the effect animation's end event, and guarded by isOpened so it runs once per
    /// window.
    /// </summary>
    void executeUrlToImage()
    {
        if(!isOpened)
        {
            StartCoroutine(execute());
            isOpened = true; 
        }
    }

    /// <summary>
    /// Waits for the end of a frame after each note, so URL loading is spread over frames in
    /// noteDataList order.
    /// </summary>
    System.Collections.IEnumerator execute()
    {
        for(int i=0; noteDataList.Count > i; i++)
        {
            noteDataList[i].excuteUrl();
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// disableButtons blocks repeat presses while the close animation plays, and the window is
    /// destroyed only when that animation ends.
    /// </summary>
    public void onCloseButtonPressed()
    {
        setOnEndCloseAnimationEvent(
            () => {
                Destroy (gameObject);
            }
        );
        disableButtons();
        close();
    }

    /// <summary>
    /// value.y is used as a normalized position with 1 at the top. With content 1000, view 400 and
    /// y 0.25, top is 0.75 × 600 = 450 and bottom is 850.
    /// </summary>
    public void onValueChange(Vector2 value) 
    {
        if (scrollInfoList != null) {
            Rect contentRect = content.rect;
            float height = contentRect.height;
            Rect scrollRect = scrollView.rect;
            float viewHeight = scrollRect.height;
            float top = (1 - value.y) * (height - viewHeight);
            float bottom = top + viewHeight;
            foreach(ScrollInfo si in scrollInfoList) {
                if (si.note != null) {
                    bool displayContents = false;
                    // A note fully inside the view is shown. Otherwise it is shown if either view
                    // edge falls within it, which also covers a note taller than the view. With
                    // the view at 450 to 850, a note at 400 to 520 is shown and a note at 860 to
                    // 980 is hidden.
                    if (si.top >= top && si.bottom <= bottom) {
                        displayContents = true;
                    } else {
                        displayContents = (top >= si.top && top <= si.bottom) || (bottom >= si.top && bottom <= si.bottom);
                    }
                    si.note.setVisible(displayContents);
                }
            }
        }
    }

    /// <summary>
    /// Layout record for one row. For non-note rows, note is null and top and bottom are never set.
    /// </summary>
    private struct ScrollInfo
    {
        public GameObject o;
        public NoteData note;
        public float top;
        public float bottom;
    }
}
