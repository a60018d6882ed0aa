/*
 * Salary reward window that requests the rewards on initialize and passes one converted list to
 * both the item grid and the description pager. The close button only disables buttons and starts
 * closing. The private Close runs after the close animation ends, notifies listeners, restores the
 * user's truck outside the Battle scene and destroys the window.
 */
using UnityEngine;
using game.common.window;
using UnityEngine.SceneManagement;

public class SalaryWindow : WindowBase {

	/// <summary>
	/// 賞与報酬アイテムビュー.
	/// </summary>
	[SerializeField] private SalaryItemView itemView;

	/// <summary>
	/// 賞与説明ナビゲーションシステム.
	/// </summary>
	[SerializeField] private SalaryNavigationSystem navigationSystem;

	/// <summary>
	/// ウィンドウを閉じるイベント定義.
	/// </summary>
	public delegate void OnCloseDelegate();

	/// <summary>
	/// ウィンドウを閉じるイベント.
	/// </summary>
	public event OnCloseDelegate onCloseEvent;

	/// <summary>
	/// 閉じるボタンが押された時に呼ばれる.
	/// </summary>
	public void onCloseButtonPressed(){
		disableButtons();
		close();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void initialize(){
		// An error is only logged. Only a response with salaryData fills the views, cancels the
		// salary push, records the receipt time and hides the truck.
		salaryApi.getSalary( 
			this,
			( error, res ) => {
				if( error != null ){
					Debug.LogError( "error = " + error.message );
				}
				else if( res != null ){
					var response = res.result.body;

					if( response.salaryData != null ){

						var dataList = response.salaryData.ConvertAll<SalaryItemData>( d => {
							return new SalaryItemData( d );
						} ); 
						
						itemView.setParam( dataList );
						navigationSystem.setup( dataList );

						// 給料報酬のローカル通知をキャンセル
						NativeUtils.Instance.CancelLocalPushSchedule(NativeUtils.PushType.SalaryPushType);

                        // 給料報酬受け取り時間を記録
                        PlayerPrefs.SetString(Constants.PlayerPrefsKeys.SalaryDateKey, System.DateTime.Now.ToBinary().ToString());
                        // Save writes the receipt time, stored as DateTime.ToBinary text, to disk
                        // at once.
                        PlayerPrefs.Save();

						TruckManager.Instance.GetTruckObject(TruckManager.TruckType.UserTruck, truck => 
						{
							truck.SetActive(false);
						});
					}
				}
			} );

		setOnEndCloseAnimationEvent( () => {
			Close();
        } );
	}

    private void Close()
    {
		if(onCloseEvent != null) onCloseEvent();

		// Only outside the Battle scene is the truck shown again, with the avatar playing "drive".
		// In Battle it stays hidden.
		if(SceneManager.GetActiveScene().name != "Battle")
		{
			TruckManager.Instance.GetTruckObject(TruckManager.TruckType.UserTruck, truck =>
			{
				truck.SetActive(true);

                AvatarManager.Instance.GetAvatarObject(AvatarManager.AvatarType.UserAvatar, avatar =>
                {
					var anim = avatar.GetComponent<Animator>();
					anim.Play("drive");
                });
            });
		}
		
		// Destroy comes after the close event, so listeners run while the window still exists.
		Destroy( gameObject );
    }
}
