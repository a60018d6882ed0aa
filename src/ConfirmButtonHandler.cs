/*
 * Asks the player to confirm saving the equipment-point allocation. On OK it collects the assigned
 * point of every PointsCell under PointsCellParentObject, sends the list through
 * EquipPointApi.setEquipPoint, and on response loads the EquipmentPointMain scene with a fade.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmButtonHandler : MonoBehaviour
{
	public GameObject scriptRootObj;
	public GameObject SettingTextObj;
	[SerializeField]
	private GameObject messageBoxPrefab;
	[SerializeField]
	private GameObject PointsCellParentObject;
	
	private EquipmentPoints equipmentPoints;
	
	public void ActivateConfirmPanel()
	{
		equipmentPoints = scriptRootObj.GetComponent<EquipmentPoints>();
		
		// OK runs AcceptConfirmPanel and cancel runs InactivateConfirmPanel; the middle button has
		// an empty label and no callback.
		MessageBox.ShowMessageBox(
			messageBoxPrefab, 
			this.transform,
			"設定を保存",
			"設定中の装備ポイント振り分けを保存しますか？\n\n<color=#ff0000>※保存した内容は変更できません。</color>",
			"OK", string.Empty , "キャンセル",
			true, false, true,
			AcceptConfirmPanel,
			null,
			InactivateConfirmPanel
			);
	}
	
	void AcceptConfirmPanel()
	{
		List<EquipPointApi.categorySetInfo> categorySetInfoes = new List<EquipPointApi.categorySetInfo>();

		equipmentPoints = scriptRootObj.GetComponent<EquipmentPoints>();
		// GetComponentsInChildren finds cells at any depth, so the list holds one entry per cell
		// in hierarchy order, each carrying that cell's pointAfter.
		PointsCell[] pointsCells = PointsCellParentObject.GetComponentsInChildren<PointsCell>();
		foreach (var o in pointsCells) {
			Debug.Log(o.ToString());

			categorySetInfoes.Add( o.GetCategorySetInfo() );
		}

		// 33. 装備ポイント設定(#25834)
		EquipPointApi.setEquipPoint( this, categorySetInfoes,
			(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<EquipPointApi._setEquipPointResponseBody> body) =>
			{
				// 33. 装備ポイント設定-レスポンス-OKは戻ります(メイン画面)
				SceneUtils.Instance.LoadScene("EquipmentPointMain", SceneUtils.SceneEffectType.fade);
			}
		);
	}
	
	/// <summary>
	/// Cancel callback; it does no work of its own.
	/// </summary>
	void InactivateConfirmPanel()
	{
		return;
	}
}
