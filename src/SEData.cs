/*
 * Plays sound effects through the SESystem named by seSystemName and remembers, per sound name,
 * the AudioSource each play used. A name already in audioSourceRef is replayed on its stored
 * source instead of being requested again. stop, stopSE and stopAll stop and forget entries, and
 * Update drops entries whose source has finished. With isDestroyStop set, destroying the object
 * stops all remembered sources.
 */
using UnityEngine;
using System.Collections.Generic; 

//エンジン向け
public class SEData : SoundBaseData {
    
    //対象オブジェクトの破棄時、サウンド再生を停止するか　通常効果音向け
    [SerializeField]
    private bool isDestroyStop = false;
    
    [SerializeField]
    private string seSystemName = "SESystem";
    /// <summary>
    /// Keyed by sound name, so each name maps to one source.
    /// </summary>
    private Dictionary<string, AudioSource> audioSourceRef = new Dictionary<string, AudioSource>();

    //対象オブジェクトの破棄時、再生を一度止める
    void OnDestroy () {
        if (isDestroyStop == true) {
            //staticの場合は対象のMonobehaviourで再生しているわけではないので再生が止まらないため
            stopAll();
        }
    }

    //システム名を返します。
    protected override string getSystemName () {
        return seSystemName;
    }

    //サウンドを再生します。
    public override void play () {
        SESystem seSystem = (this.getSoundSystem () as SESystem);
        // A remembered source restarts from the beginning with Play and skips SESystem's setting,
        // invalid-sound and same-frame checks.
        if (seSystem != null) {
            //AudioSourceが登録されていない場合は参照を登録
            if(audioSourceRef.ContainsKey(this.soundName)) {
                // やはり再度、初期位置から再生したい
                this.audioSourceRef[this.soundName].Play();
            } else {
                //サウンドを再生して、AudioSourceを取得
                AudioSource try_to_get = seSystem.play(this.soundName);
                // A refused play returns null and leaves no entry, so the next play asks the
                // system again. Refusal happens when the setting is off, the name is invalid, the
                // name already played this frame, the name is unknown, or no channel is free.
                if(try_to_get != null)this.audioSourceRef.Add(this.soundName, try_to_get);
            }
        }
    }

    //サウンドを再生します。
    //上書き関数 playNameを入力すると、playを実行する
    public void playSE (string name) {
            soundName = name;
            play();
    }
    
    //サウンドを止めます。
    public void stop () {
        if(this.audioSourceRef.ContainsKey(this.soundName)) {
            this.audioSourceRef[this.soundName].Stop();
            this.audioSourceRef.Remove(this.soundName);
        }
    }
    
    public void stopAll () {
        foreach (AudioSource pausingSource in this.audioSourceRef.Values) {
            pausingSource.Stop();
        }
        this.audioSourceRef.Clear();
    }
    
    //指定サウンドを止めます。
    public void stopSE (string name) {
        if(this.audioSourceRef.ContainsKey(name)) {
            this.audioSourceRef[name].Stop();
            this.audioSourceRef.Remove(name);
        }
    }
    

    void Update () {
        
        if(this.audioSourceRef != null) {
            // The keys are copied first because removing from the Dictionary while enumerating it
            // would throw.
            List<string> soundNames = new List<string>(audioSourceRef.Keys);
            foreach(string soundName in soundNames) {
                if(!audioSourceRef[soundName].isPlaying) {
                    this.audioSourceRef.Remove(soundName);
                }
            }
        }
    }
}
