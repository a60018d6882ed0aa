/*
 * Plays sound effects on a pool of createChannelNum AudioSources, picking the first idle one for
 * each request and returning it to the caller. A request returns null when the SE setting is off,
 * or the name is in invalidSound_. It also returns null when the same name already played this
 * frame and isOneFrameMultiplePlay is false, when the name has no usable clip, or when every
 * channel is busy. playSoundNames_ collects the names played since the last Update, which empties
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using System; 

public class SESystem : SoundBaseSystem {
    //再生する音のチャンネル数
    //1チャンネルで、1つの音のみ再生が可能
    //ただし、完全に同等の音であれば、別チャンネルでも再生されない
    //たとえば、同じAudioClip設定のサウンドデータを２つ作成し、
    //それぞれのサウンドデータを再生すると、同じ音として扱われ、後から再生に入る音は再生されない。
    [SerializeField]
    private bool isOneFrameMultiplePlay = false;
    private List<string> playSoundNames_ = new List<string>();

	//作りたいチャンネル数
	[SerializeField]
    private int createChannelNum = 5;
    [SerializeField]
    private List<string> invalidSound_ = new List<string>();

    //無効音タグを指定でSeSystemに追加
    public void AddInvalidSound(string name) {
        // The Contains check keeps each name listed once, so a single Remove clears it.
        if (!invalidSound_.Contains(name))
            invalidSound_.Add(name);
    }
    //無効音タグを指定でSeSystemに追加削除
    public void RemoveInvalidSound(string name) {
        invalidSound_.Remove(name);
    }

    //SEのオンオフの確認
    protected virtual bool isEnabledSe () {
        return Constants.Settings.se;
    }

	//サウンドのチャンネルは指定数になるように調整
	protected override int getCreateChannelNum ()
	{
		return createChannelNum;
	}

    //サウンドを再生します。
    // 再生時は使用したAudioSourceが返る
    public AudioSource play (string soundName) {
        //オンオフの確認
        if (isEnabledSe () == false) return null;

        // この音が無効音に登録されてたら終了
        if (invalidSound_.Contains(soundName)) {
            Debug.Log("無効音の為、再生されませんでした。 SoundName=" + soundName);
            return null;
        }
        
        //複数回数の再生を禁止した音がある場合
        if (this.isOneFrameMultiplePlay == false && this.playSoundNames_.Contains(soundName)) return null;
        
        //AudioClipDataを取得
        AudioClipData clipData = getAudioClipData (soundName);
        if (clipData == null) return null;
        
        //使用するチャンネルを取得（未使用の音のチャンネルを使用）
        AudioSource audioGet = this.getNoPlayAudioSource();
        // A null here means every source is playing. Nothing is stopped to make room.
        if (audioGet == null) {
            Debug.LogWarning ("SESystem - Warning - SEの同時再生数が超過している為、これ以上の音を再生できませんでした。: SoundName=" + soundName);
            return null;
        }
        
        //音を再生
        play (clipData, audioGet);
        // Names are added only after a successful play, so a refused request does not block a
        // retry in the same frame.
        Debug.Log("PlaySE=" + soundName);
        
        // 一回のループで登録したものは再生しない対象に加える。
        playSoundNames_.Add(soundName);
        return audioGet;
	}
    
    //サウンドを停止します。
    public void stop () {
        // Stops every channel but leaves their clips assigned.
        foreach (AudioSource audio in this.audioSource) {
            audio.Stop();
        }
    }
    
    //未使用のAudioSourceを返却
    private AudioSource getNoPlayAudioSource () {
    
        foreach (AudioSource audio in this.audioSource) {
            if (audio.isPlaying == false) {
                return audio;
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// The same-frame block lasts only until this Update runs once per frame.
    /// </summary>
    protected override void Update () {
        //保持しておく再生済みサウンドを削除
        this.playSoundNames_.Clear();
    }
}
