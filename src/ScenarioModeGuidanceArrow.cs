/*
 * Places one guidance arrow: when the component starts, it creates a single instance of the cursor
 * prefab under this object, and it does nothing each frame.
 */
using UnityEngine;
using game.scenario.commands;

//*********************************************************
// 誘導矢印を表示するクラス
//*********************************************************
public class ScenarioModeGuidanceArrow : MonoBehaviour
{	
	//---------------------------------------------
	// Inspector
	//---------------------------------------------
	
	// ガイダンス矢印のプレハブ
	[SerializeField]
	[Tooltip("ガイダンス矢印のプレハブ")]
	private GameObject cursorPrefab;
	
	//---------------------------------------------
	// メソッド
	//---------------------------------------------

	//**********************************
	// initialize
	
	void Start ()
	{
		showGuidanceArrow();
		return;
	}
	
	//**********************************
	// per update

	void Update ()
	{
		return;
	}

	//**********************************
	// 誘導矢印を表示する

	private void showGuidanceArrow()
	{
		//*****
		
		GameObject cursor = Instantiate(cursorPrefab);
		// Passing false for worldPositionStays keeps the prefab's local position, rotation and
		// scale, now measured relative to this object.
		cursor.transform.SetParent(gameObject.transform,false);
	}

}
