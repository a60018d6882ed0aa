/*
 * Base for components that play a named sound. Start calls play when isAutoPlay is set, and
 * getSoundSystem finds the system by GameObject name using the subclass's getSystemName.
 * Subclasses override both play and the name.
 */
using UnityEngine;

/// <summary>
/// サウンドデータの基本クラスです。
/// </summary>
public class SoundBaseData : MonoBehaviour {
    [SerializeField]
    protected string soundName;
    
    [SerializeField]
    private bool isAutoPlay = true;
    
    //システム名を返します。
    protected virtual string getSystemName () {
        return "AnonSystem";
    }
    
    protected virtual void Start () {
        if (this.isAutoPlay) {
            //自動で再生
            this.play ();
        }
    }
    
    //サウンドを再生します。
    public virtual void play () {
        Debug.LogWarning ("SoundBaseData - 派生先のクラスにてplayメソッドが実装されていません。");
    }

    /// <summary>
    /// 派生先のgetSystemName()を呼び出して、登録済みサウンドシステムコンポーネントを取得し返します。
    /// 見つからない場合はnullを返し、エラーコンソールにログが出力されます。
    /// </summary> 
    protected SoundBaseSystem getSoundSystem () {
        //派生先のクラスから、名前を取得
        string systemName = this.getSystemName ();
        
        //サウンドシステムを取得
        GameObject obj = GameObject.Find (systemName);
        // GameObject.Find runs on every call, finds only active objects, and its result is not
        // cached.
        if (obj == null) {
            Debug.LogError ("SoundBaseData - Error - サウンドシステムのGameObjectが見つかりませんでした。 SoudSystemName=" + systemName);
            return null;
        }
        
        //サウンドシステムを取得
        SoundBaseSystem soundSystem = obj.GetComponent<SoundBaseSystem> ();
        // GetComponent<SoundBaseSystem> matches any subclass, so callers cast the result to the
        // type they need and get null on a mismatch.
        if (soundSystem == null) {
            Debug.LogError ("SoundBaseData - Error - オブジェクト「" + systemName + "」に、SoundBaseSystemを継承したサウンドシステムコンポーネントがアタッチされていません。");
            return null;
        }
        
        return soundSystem;
    }
}
