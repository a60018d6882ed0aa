/*
 * Plays background music on two AudioSources created by the base class and tracks which one is
 * current in useBgmCannnel. play fades or starts a clip on the current channel. playCrossFade
 * starts the new clip on the other channel, fades the old one out and then swaps the current
 * channel. Fades are coroutines timed in real seconds over FadeTime; one fade-in handle and one
 * fade-out handle are kept, and starting a new fade stops the previous one. The private play
 * returns early when the BGM setting flag is off. Volume is the clip volume times the system
 * coefficient times the caller's coefficient.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BgmSystem : SoundBaseSystem {
    //フェード時間 [s]
    private const float FadeTime = 1.0f;
    
    //bgmチャンネル
    private const int BgmChannel1 = 0;
    /// <summary>
    /// These are indices into the base class's audioSource list, which holds two sources because
    /// this class keeps the default channel count.
    /// </summary>
    private const int BgmChannel2 = 1;
    /// <summary>
    /// Index of the channel treated as current. playCrossFade flips it between 0 and 1 after each
    /// cross-fade, and pause, setVolume, the faded stop and the public play all act on it.
    /// </summary>
    private int useBgmCannnel  ;
    /// <summary>
    /// Shared by both fade coroutines. Each sets it when it starts and reads it every frame, so a
    /// fade started later also restarts the elapsed time seen by a fade that is still running.
    /// </summary>
    private float time = 0f;
    private IEnumerator fadeInCoroutine_;
    private IEnumerator fadeOutCoroutine_;
    /// <summary>
    /// Records the source the current fade-out runs on, so play cancels a fade-out only when it
    /// targets that same source.
    /// </summary>
    private AudioSource fadeOutAudio_;
    
    //bgmのオンオフの確認
    bool isEnabledBGM () {
        // Reads a global setting flag. When it is false, both play overloads return without
        // touching any source.
        return Constants.Settings.bgm;
    }
    
    //アウェイク時の処理
    protected override void Awake () {
        // The base Awake creates the AudioSources, so it must run before any channel index is
        // used.
        base.Awake ();
        
        //使用するチャンネルを明示的に指定
        useBgmCannnel = BgmChannel1;
    }
    
    //サウンドを再生します。
    //フェードイン、フェードアウトの同時機能は実装していないので、順番に使用してください。
    public void play (string soundName, bool isFade = true
    , float volumeCoefficient = 1.0f) {
        
        //オンオフの確認
        if (isEnabledBGM () == false) return;
        
        //AudioClipDataを取得
        AudioClipData clipData = getAudioClipData (soundName);
        // getAudioClipData logs and returns null for an unknown name or a missing clip. If the
        // same clip is already playing on the current channel, nothing happens. An idle channel or
        // a different clip goes to the private play, which swaps the clip without a separate stop.
        if (clipData != null) {
            
            //使用するチャンネルを取得（ユーザー指定のチャンネルを使用）
            AudioSource audio = audioSource [useBgmCannnel];
            
            //サウンドを再生
            //再生中の音がない場合は、再生
            if (audio.isPlaying == false) {
                
                //再生
                play (clipData, audio, isFade,volumeCoefficient);
            }
            
            //既に、bgmを再生中の場合、別の音を流す場合は、現在再生中のbgmを先に止める。
            else {
                
                //同じサウンドではない場合、これから再生するサウンドをFadeInで流す。
                if (audio.clip != clipData.Clip) {
                    
                    //再生
                    play (clipData, audio, isFade,volumeCoefficient);
                }
            }
        }
    }
    
    //サウンドを再生します。
    void play (AudioClipData clipData,AudioSource audio, bool isFade,float volumeCoefficient) {
        // Both paths aim at volume = clip SoundVolume × system coefficient × volumeCoefficient;
        // for example, 0.8 × 1 × 0.5 = 0.4.
        if (clipData == null || audio == null) {
            return;
        }
        
        //オンオフの確認
        if (isEnabledBGM () == false) return;
        
        //音量を計算（音の大きさをゲームの設定により変更可能）
        float volume = clipData.SoundVolume * getSoundVolumeCoefficient () * volumeCoefficient;
        
        //フェードする場合
        if (isFade == true) {
            
            //音クリップを入れて、ボリュームを下げて、再生して、フェードインコルーチンスタート
            audio.clip = clipData.Clip;
            // The volume starts at 0. setupFadeIn calls Play and then raises the volume to the
            // computed target.
            audio.loop = clipData.Loop;
            audio.volume = 0f;
            
            
            // Only one fade-in handle is kept. A running fade-in on either channel is stopped,
            // which leaves that source at whatever partial volume it had reached.
            if(fadeInCoroutine_ != null){
                StopCoroutine(fadeInCoroutine_);
            }
            // A fade-out still running on this same source would later stop it and clear the new
            // clip, so it is cancelled. A fade-out on the other channel keeps running.
            if(fadeOutCoroutine_ != null && fadeOutAudio_ == audio){
                StopCoroutine(fadeOutCoroutine_);
                fadeOutCoroutine_ = null;
            }
            fadeInCoroutine_ = setupFadeIn (audio, volume);
                
            // StartCoroutine runs setupFadeIn up to its first yield at once, so Play happens
            // within this call.
            StartCoroutine (fadeInCoroutine_);
        }
        else {
            
            //音クリップを入れて、再生
            audio.clip = clipData.Clip;
            audio.loop = clipData.Loop;
            audio.volume = volume;
            audio.Play ();
        }
    }
    
    //サウンドを停止します。
    public void stop(bool isFade = true){
        
        // A faded stop acts only on the current channel, and only if that channel is playing. An
        // immediate stop halts and clears both channels.
        if (isFade == true) {
            
            //再生中の音がない場合は、再生
            AudioSource audio = audioSource [useBgmCannnel];
            if (audio.isPlaying == true) {
                stop (audio, isFade);
            }
        }
        else {
            stop (audioSource[BgmChannel1], false);
            stop (audioSource[BgmChannel2], false);
        }
    }
    
    //サウンドを停止する
    void stop(AudioSource audio, bool isFade) {
        
        //フェードアウト機能を使用する場合
        if (isFade == true) {
            
            //フェードアウトのコルーチンスタート
            if(fadeOutCoroutine_ != null){
                // Only one fade-out runs at a time. A new one cancels the previous one; if that
                // was on another channel, that channel is stopped at once.
                StopCoroutine(fadeOutCoroutine_);
                if (fadeOutAudio_ != null && fadeOutAudio_ != audio) {
                    fadeOutAudio_.Stop ();
                    fadeOutAudio_.clip = null;
                }
            }
            // fadeOutCoroutine_ and fadeOutAudio_ are replaced together so that play's same-source
            // check stays in step with the running fade-out.
            fadeOutCoroutine_ = setupFadeOut (audio);
            fadeOutAudio_ = audio;
            StartCoroutine (fadeOutCoroutine_);
        }
        
        //フェードアウト機能を使用しない場合、再生を停止する。
        else {
            // Clearing the clip means playCrossFade's same-clip check no longer matches, so the
            // same name can start again.
            audio.Stop ();
            audio.clip = null;
        }
    }
    
    //クロスフォードに対応したサウンドの再生
    public void playCrossFade (string soundName,float volumeCoefficient) {
        
        //AudioClipDataを取得
        AudioClipData clipData = getAudioClipData (soundName);
        if (clipData != null) {
            
            //使用しているチャンネルを取得
            AudioSource audio1,audio2;
            // audio1 is the idle channel that receives the new clip, and audio2 is the current
            // one. With useBgmCannnel at 0, audio1 is source 1 and audio2 is source 0.
            if(useBgmCannnel == BgmChannel1){
                audio1 = audioSource [BgmChannel2];	
                audio2 = audioSource [BgmChannel1];	
            }
            else{
                audio1 = audioSource [BgmChannel1];	
                audio2 = audioSource [BgmChannel2];	
            }
            
            //サウンドを再生
            //同じサウンドではない場合、これから再生するサウンドをFadeInで流す。
            if (audio2.clip != clipData.Clip) {
                //再生
                play (clipData, audio1, true,volumeCoefficient);
                
                //再生中のBGMがある場合はフェードアウトする
                if (audio2.isPlaying == true) {
                    // The old channel fades out from its present volume while audio1 fades in,
                    // both over FadeTime.
                    stop (audio2, true);
                }
                
                //次のチャンネルに切り替え
                if(useBgmCannnel == BgmChannel1){
                    useBgmCannnel = BgmChannel2;
                }
                else{
                    useBgmCannnel = BgmChannel1;
                }
            }
            else{
                // If the same clip is already on the current channel, only its volume is set,
                // directly, with no fade and no channel swap.
                audioSource[useBgmCannnel].volume = clipData.SoundVolume * getSoundVolumeCoefficient () * volumeCoefficient;
            }
        }
    }
    
    //フェードイン処理
    IEnumerator setupFadeIn (AudioSource audio, float volume) {
        audio.volume = 0f;
        audio.Play ();
        time = Time.realtimeSinceStartup;
        
        while (true) {
            float now = Time.realtimeSinceStartup - time;
            
            if (now >= FadeTime) {
                break;
            }
            // Volume rises linearly with real time. For example, 0.25 s into the 1 s fade with a
            // target of 0.4 gives 0.1. The loop exits at FadeTime and the exact target is then
            // set.
            float rate = 0f < now ? now / FadeTime : 0f;
            audio.volume = rate * volume;
            yield return new WaitForEndOfFrame ();
        }
        audio.volume = volume;
    }
    
    //フェードアウト処理 
    IEnumerator setupFadeOut (AudioSource audio) {
        //現在の音量を取得
        float volume = audio.volume;
        // Fades from whatever volume the source has when the fade starts. At the end the source is
        // stopped and its clip cleared, which frees the channel for playCrossFade's clip
        // comparison.
        time = Time.realtimeSinceStartup;
        while (true) {
            float now = Time.realtimeSinceStartup - time;
            if (now >= FadeTime) {
                break;
            }
            float rate = 0f < now ? now / FadeTime : 0f; 
            audio.volume = (1f - rate) * volume;
            yield return new WaitForEndOfFrame ();
        }
        audio.volume = 0f;
        audio.Stop();
        audio.clip = null;
    }
    
    
    //一時停止
    public void pause(){
        
        AudioSource audio = audioSource [useBgmCannnel];
        // Pauses only the current channel. A paused source reports isPlaying false, so the next
        // play call on it is not skipped as a duplicate.
        audio.Pause();
    }
    
    //ボリュームの設定
    public void setVolume(float volume){
        
        AudioSource audio = audioSource [useBgmCannnel];
        // Sets a raw volume with no coefficients applied. A running fade on this source overwrites
        // it on its next frame.
        audio.volume = volume;
    }
    
    //現在の音量を出力
    public float getCurrentAudioVolume(string soundName){
        
        AudioClipData clipData = getAudioClipData (soundName);
        // Returns clip volume times the system coefficient, without any caller coefficient. The
        // name must be registered with a clip, because getAudioClipData returns null otherwise.
        return clipData.SoundVolume * getSoundVolumeCoefficient ();
    }
}
