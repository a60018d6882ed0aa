using game.common;
using UnityEngine;
using UnityEngine.UI;

public class SideBizStatus : MonoBehaviour {
    [SerializeField] SideBiz sideBiz;
    private sideBizApi.SideBizStatus sideBizStatus;

	[SerializeField] Image banner = null; //副業のバナーの画像
	[SerializeField] Text needTime = null; //副業にかかる時間表示
	[SerializeField] Text description = null; //副業の説明
	[SerializeField] GameObject completeText = null; //副業がコンプリートしていましたら、表示する
	[SerializeField] GameObject notCompleteText = null; //副業が完了していなかったら、表示する
	[SerializeField] GameObject endTime = null; //副業の終了した時間を表示しているオブジェクト
	[SerializeField] Text endTimeValue = null; //副業の終了した時間
	[SerializeField] Button resultButton = null; //Result画面に進むボタン
	[SerializeField] Sprite sideBizType1; //副業の画像１
	[SerializeField] Sprite sideBizType2; //副業の画像２
	[SerializeField] Sprite sideBizType3; //副業の画像３
    
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
    
	//sideBIzという副業の時に表示するステータスをセットする
    public void Attach(sideBizApi.SideBizStatus sideBizStatus){
        this.sideBizStatus = sideBizStatus;
        description.text = sideBizStatus.sideBizDescription;

        // Types 0 and 1 both show eight hours and type 2 one hour; any other type leaves the
        // banner and time text unchanged.
        switch(sideBizStatus.sideBizType)
        {
            case 0:
                banner.sprite = sideBizType1;
                needTime.text = "８時間";
                break;
            case 1:
                needTime.text = "８時間";
                banner.sprite = sideBizType2;
                break;
            case 2:
                needTime.text = "１時間";
                banner.sprite = sideBizType3;
                break;
        }
        
        //副業の終了した時間 完了していない場合何もなし
		if(string.IsNullOrEmpty(sideBizStatus.endTime)){
			endTime.SetActive(false);
		}else{
			endTime.SetActive(true);
			endTimeValue.text = sideBizStatus.endTime;
		}
		
		// This runs after the endTime check above and overrides it, so the end time shows only
		// when the job is finished and endTime is set.
		endTime.gameObject.SetActive(sideBizStatus.sideBizComplete && !string.IsNullOrEmpty(sideBizStatus.endTime));
		resultButton.gameObject.SetActive(sideBizStatus.sideBizComplete);
		completeText.SetActive(sideBizStatus.sideBizComplete);
		notCompleteText.SetActive(!sideBizStatus.sideBizComplete);

		if(sideBizStatus.sideBizComplete){
			// Runs on every Attach with a finished job; the call is named to start the scenario
			// only if it has not been completed.
			InterScenarioModeController.StartScenarioIfNotCompleted("FirstSideBizComplete", null);
		}
		
	}
	public void OnShowSideBisResult(){
		sideBiz.ViewSideBisResult();
	}
}
