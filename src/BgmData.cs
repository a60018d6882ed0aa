/*
 * Plays a named BGM through the BgmSystem found by bgmSystemName, either as a cross-fade or as a
 * plain fade-in on the current channel, after forcing an out-of-range volume coefficient back to
 * 1.
 */
using UnityEngine;

//エンジン向け
public class BgmData : SoundBaseData {
    
    [SerializeField]
    private float volumeCoefficient = 1.0f;
    [SerializeField]
    private string bgmSystemName = "BgmSystem";
    [SerializeField]
    private bool isCrossFade = true;
   

    public bool IsCrossFade{
        set{ isCrossFade = value; }
    }
    
    //システム名を返します。
    protected override string getSystemName () {
      return bgmSystemName;
    }
    
    //サウンドを再生します。
    public override void play () {
        BgmSystem bgmSystem = (getSoundSystem () as BgmSystem);
        if (bgmSystem != null) {
            // A coefficient outside 0 to 1 is logged and reset to 1 on this component, so later
            // calls also use 1; for example, 1.5 becomes 1 before it reaches BgmSystem.
            if(volumeCoefficient > 1.0f || volumeCoefficient < 0.0f){
                Debug.LogError (
                "Error: volumeCoefficientには0 ～ 1を入力して下さい。 現在値："+ volumeCoefficient);
                volumeCoefficient = 1.0f;
            }
            
            // Without cross-fade, play is still called with fade-in on, and it targets whichever
            // channel BgmSystem currently treats as current.
            if (isCrossFade == true) bgmSystem.playCrossFade (soundName,volumeCoefficient);
            else  bgmSystem.play (soundName, true, volumeCoefficient);
        }
    }
    
}
