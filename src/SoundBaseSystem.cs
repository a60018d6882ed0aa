/*
 * Base for sound players. Awake adds getCreateChannelNum AudioSources to its own GameObject, and
 * clipDataList holds the registered clips by name. Protected helpers look up a clip and start it
 * on a given source at clip volume times soundVolumeCoefficient. Subclasses override the channel
 * count and Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundBaseSystem : MonoBehaviour {
    /// <summary>
    /// Filled once in Awake and indexed by subclasses, so it is empty before Awake runs.
    /// </summary>
    protected List<AudioSource> audioSource = new List<AudioSource> ();

    //作成するAudioSourceの数
    protected virtual int getCreateChannelNum () {
        return 2;
    }
    
    //音の登録リスト
    [SerializeField]
    protected List<AudioClipData> clipDataList ;
    
    //音量調整（全音ボリュームに影響）
    [SerializeField]
    private float soundVolumeCoefficient = 1f;
    //音量取得用プロパティ
    protected float getSoundVolumeCoefficient(){
        return soundVolumeCoefficient;
    }
    protected virtual void Awake () {
        int channel = this.getCreateChannelNum ();
        for (int i = 0; i < channel; i++) {
        	this.audioSource.Add(gameObject.AddComponent<AudioSource> ());
        }
    }
    
    protected virtual void Start () {
        
    }
    
    protected virtual void Update () {
        
    }
    
    //サウンド追加
    public void entryClipData (AudioClipData clipData) {
        // 同名のサウンドがなかった場合に追加する
        if (this.clipDataList.Find(d => d.SoundName == clipData.SoundName) == null) {
        // Names stay unique: a second entry with an existing SoundName is dropped, not replaced.
        this.clipDataList.Add (clipData);
    }
    }
    
    //サウンドリストをクリア
    public void clearClipData () {
        this.clipDataList.Clear ();
    }
    
    //指定したサウンドデータを取得
    protected AudioClipData getAudioClipData (string soundName) {
        if (this.clipDataList == null) {
            return null;
        }
        
        // Find returns the first match. A missing name or a null clip is logged and returns null,
        // so callers only need to check for null.
        AudioClipData clipData = this.clipDataList.Find (s => s.SoundName == soundName);
        if (clipData == null) {
            Debug.LogError ("SoundBaseSystem - Error - 指定された音データは登録されていません。soundName=" + soundName);
            return null;
        }
        if (clipData.Clip == null) {
            Debug.LogError ("SoundBaseSystem - Error - 指定された音名に音データが割り当てられていません。soundName=" + soundName);
            return null;
        }
        
        return clipData;
    }
    
    //サウンドを再生します。
    protected void play (AudioClipData clipData, AudioSource audio) {
        audio.clip = clipData.Clip;
        audio.loop = clipData.Loop;
        // For example, SoundVolume 0.5 with soundVolumeCoefficient 0.8 gives a volume of 0.4.
        audio.volume = clipData.SoundVolume * getSoundVolumeCoefficient ();
        audio.Play ();
    }
}
