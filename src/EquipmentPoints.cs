/*
 * Runs the equipment-point screen. Start clears the cell container, fetches the current
 * allocation, and creates one PointsCell per returned category, each wired back to
 * changeAvailablePoint. The remaining pool lives in a static property that the cells change
 * directly. beforeAvailablePoints keeps the fetched value, so confirmation is enabled only after
 * some points are spent, and the recommend button only while points remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentPoints : MonoBehaviour
{
	public GameObject pointsCellPrefab;
	public Transform pointsCellParent;
	public Text availablePointsText;
	
	static private int _availablePoints;
	private int beforeAvailablePoints;
	
	static GameObject canvas;
	
	[SerializeField]
	private game.common.button.ButtonController recommendedButtonController;
	[SerializeField]
	private game.common.button.ButtonController confirmationButtonController;
	
	/// <summary>
	/// Static, so every PointsCell reads and writes the same pool without holding a reference to
	/// this component; the value also persists across scene loads until the next fetch.
	/// </summary>
	public static int availablePoints
	{
		get { return _availablePoints; }
		set { 
			_availablePoints = value; 
		}
	}
	
	void changeAvailablePoint()
	{
		availablePointsText.text = _availablePoints.ToString();
		
		// Example: fetched 10 and now 7 enables confirm; returning to 10 disables it again.
		if(_availablePoints < beforeAvailablePoints){
			confirmationButtonController.enable();
		} else {
			confirmationButtonController.disable();
		}
		
		if(_availablePoints > 0){
			recommendedButtonController.enable();
		} else {
			recommendedButtonController.disable();
		}
	}
	
	void Start()
	{
		// 子フィールドを空に。
		foreach (Transform childTransform in this.pointsCellParent) {
			GameObject.Destroy (childTransform.gameObject);
		}
		
		// Both buttons start disabled and stay so until the response arrives and the cells exist.
		recommendedButtonController.disable();
		confirmationButtonController.disable();

		// 29. 装備ポイント設定初期化(#25245)
		EquipPointApi.getEquipPoint(this, 
			( decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<EquipPointApi._getEquipPointResponseBody> _body) => 
			{
				EquipPointApi._getEquipPointResponseBody body = _body.result.body;

				beforeAvailablePoints = body.available_point;
				availablePoints = body.available_point;
				
				availablePointsText.text = _availablePoints.ToString();
				
				foreach (EquipPointApi.categoryGetInfo o in body.categoryList)
				{
					var pointsCell = Instantiate(pointsCellPrefab);
					pointsCell.transform.SetParent(pointsCellParent, false);
					
					var script = pointsCell.GetComponent<PointsCell>();
					script.init(o);
					
					script.SetChangeAvailablePointEvent(changeAvailablePoint);
				}

				// Only enabling is done here; confirm stays off because nothing has been spent
				// yet.
				if(_availablePoints > 0){
					recommendedButtonController.enable();
				}
			}
		);

		// The scenario starts right after the request is sent, without waiting for the response.
		InterScenarioModeController.StartScenarioIfNotCompleted ("FirstEquipmentPoints");
		
	}
	
	public void OnSetRecommended()
	{
		// canvas is static and cached; Unity's == null is also true for a destroyed object, so
		// Find runs again after the scene is reloaded.
		if(canvas == null){
			canvas = GameObject.Find("EquipmentPointCanvas");
		}
		
		var pointsCells = canvas.GetComponentsInChildren<PointsCell>();
		foreach(PointsCell pc in pointsCells){
			pc.SetRecommended();
		}
	}
}
