using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Treasuere Data Unity Extension
/// 
/// https://github.com/treasure-data/td-sdk-unity
/// https://treasure-data.github.io/td-sdk-unity/api/
/// 
/// </summary>
public class TreasureDataManager : MonoBehaviour {

    static private string apiKey = "YOUR_TREASURE_DATA_API_KEY";       //開発用
    static private string dbName = "cysavel_logs";

    //staticはシーンチェンジ、Objチェンジしても値を保有し続けられる。
    static private TreasureData _td;

    //値を探す。値がなかったら新しく作る。
    static public TreasureData td{
        get{

            // The endpoint and default database are set before the instance is created.
            if(_td == null)
            {
                //インスタンスがない時はインスタンスの作成
                //送信先の読み込み
                TreasureData.InitializeApiEndpoint ("https://in.treasuredata.com");
                //データベースを指定する
                TreasureData.InitializeDefaultDatabase(dbName);
                //api Key
                _td = new TreasureData(apiKey);
                Debug.Log("TreasureData: Init!");
                //ログを表示するようになる
                TreasureData.EnableLogging();

                /**
                 * Auto Append
                 * 
                 * You can append app, device and other 
                 * auto-generated informations in iOS, 
                 * Android and Unity applications. 
                 * You need to call these methods once.
                 * 
                 * サーバーへのデータのおくり方
                 * 
                 * ① いまのところ、機能として実装しているのはアプリ情報を詰め込んで送ること
                 * アプリ情報（applicationname、applicationversion、applicationversiscode、packageName）
                 * 
                 * ② 続けて、機械情報（model、osversion、unitymodel、devicetype）
                 * 
                 * ③ uniqueID
                 * 
                 * 
                 */
                
                td.EnableAutoAppendUniqId ();
                // Reading td here returns _td, which is already assigned, so the getter does not
                // re-enter this block.
                td.EnableAutoAppendAppInformation ();
                td.EnableAutoAppendModelInformation ();
            }

            //値を返す。
            return _td;
        }
    }


    static public void AddEvent (Dictionary<string,object> events) {
        // Each event is uploaded right away rather than batched.
        td.AddEvent ("decopri_log",events);
        td.UploadEvents();
    }

    static public void AddStringEvent (params string[] keyValues) {

        // An odd count is dropped without sending anything.
        if(keyValues.Length % 2 != 0){
            return;
        }

        var properties = new Dictionary<string,object>();

        // Arguments are key then value: ("a","1","b","2") gives {a:"1", b:"2"}. A repeated key
        // makes Dictionary.Add throw.
        for(int i = 0; i < keyValues.Length; i+=2){
            properties.Add(keyValues[i],keyValues[i+1]);
        }

        td.AddEvent ("decopri_log",properties);
        td.UploadEvents();
    }

}
