/*
 * Plays a voice line through the SESystem-derived component named by seSystemName (VoiceSystem by
 * default) and keeps the returned AudioSource so it can report playback and stop it. playVoice
 * sets soundName before playing. The overload with a callback stores that callback in cko, and
 * Update calls it once when the source stops playing, then clears it.
 */
using UnityEngine;

public class VoiceData : SoundBaseData {
    
    [SerializeField]
    private string seSystemName = "VoiceSystem";
    private AudioSource audioSourceRef = null;
    
    public delegate void OnPlayedDelegate();
    private OnPlayedDelegate cko;
    event OnPlayedDelegate onPlayedEvent {
        add { cko += value; }
        remove { cko -= value; }
    }

    //システム名を返します。
    protected override string getSystemName () {
        return seSystemName;
    }
    
    //音声名の値を設定する
    public void setVoiceName(string voiceName){
        base.soundName = voiceName;
    }

	//音声名の値を設定し、再生をする
	public void playVoice (string voiceName)
	{
        base.soundName = voiceName;
        play ();
	}

	//音声名の値を設定し、再生をする コールバック付き
	public void playVoice (string voiceName, OnPlayedDelegate playedEvent)
	{
        //この時に、登録した関数をcko(コールバック)に登録する
        //再生終了したときにこの関数のメモリを開放できるように
        cko = playedEvent;
        // Replaces any earlier callback, so only the latest one runs.
        playVoice(voiceName);
	}

    public void play () {
        
        SESystem voiceSystem = (this.getSoundSystem () as SESystem);
        if (voiceSystem != null) {
            //サウンドを再生して、AudioSourceを取得
            audioSourceRef = voiceSystem.play (soundName);
        }
    }
    
    //音声が再生中ならTrue
    public bool isPlaying () {
        // Returns false after Update has seen the end, after stop, and when the system refused the
        // play.
        return this.audioSourceRef != null && this.audioSourceRef.isPlaying;
    }
    
    //音声を停止
    public void stop () {
        if (this.audioSourceRef != null) {
            this.audioSourceRef.Stop();
            // Clearing the reference here means Update never sees the end, so stop does not run a
            // stored callback.
            this.audioSourceRef = null;
        }
    }

    void Update () {
        if(this.audioSourceRef != null) {
            if(!this.audioSourceRef.isPlaying) {
                // 再生終了時はコールバックの実行と、メモリ開放を行う。
                audioSourceRef = null;
                if(cko!=null){
                    cko();
                    cko = null;    
                }
            }
        }
    }
}
