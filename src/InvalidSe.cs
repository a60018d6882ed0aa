/*
 * Adds or removes the names in soundNames_ on the SESystem of the GameObject named
 * soundSystemName, so that SESystem.play refuses those sounds while they are listed. The system is
 * looked up in Awake, and again on demand if it was not found then. on runs from Awake when
 * isAwakeApply is set. Both on and off do nothing when no system is found.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 無効音適応データ
/// 音声キャラ側がsetActive(false)した際に、SeSystemに無効音として登録をしたかったので追加。
/// 音声キャラだけ場合は、SeData（スクリプト）消して、対応サウンド、システムネームを入力すればOK。
/// </summary>
public class InvalidSe : MonoBehaviour {
	
	private SESystem seSystemRef = null;
	
	//無効音として登録するサウンドの名前を入力する。
	[SerializeField]
	private string soundSystemName = "SESystem";
	
	//無効音を適用する音データの名称
	[SerializeField]
	private List<string> soundNames_ = new List<string>();
	
	[SerializeField]
	bool isAwakeApply = true;
	
	//アウェイク時の処理
	void Awake () {
		
		//サウンドシステムを取得
		GameObject obj = GameObject.Find (soundSystemName);
		if (obj != null) {
			seSystemRef = obj.GetComponent<SESystem>();
		}
		
		if ( isAwakeApply ){
			//無効音として登録
			on ();
		}
	}
	
	//ヌルだった場合に検索を掛ける
	private void ensureSoundSystem(){
		if (seSystemRef != null) {
			return ;
		}
		//サウンドシステムを取得
		GameObject obj = GameObject.Find (soundSystemName);
		if (obj != null) {
			seSystemRef = obj.GetComponent<SESystem>();
		}
	}
	
	//無効音として登録
	public void on () {
		ensureSoundSystem ();
		if (seSystemRef == null) {
			return ;
		}
		foreach(string name in soundNames_){
			Debug.Log("無効音として登録しました SoundName=" + name);
			// AddInvalidSound skips names that are already listed, so repeated on calls add no
			// duplicates and a single off removes the name.
			seSystemRef.AddInvalidSound (name);
		}
	}
	
	//音声の無効音登録を解除
	public void off () {
		ensureSoundSystem ();
		if (seSystemRef == null) {
			return ;
		}
		foreach(string name in soundNames_){
			Debug.Log("無効音として解除しました SoundName=" + name);
			seSystemRef.RemoveInvalidSound (name);
		}
	}
	
}
