/*
 * Behaves as SESystem but gates playback on the voice setting flag instead of the SE one.
 */
using UnityEngine;

//SEと同じ。設定したチャンネル数の数かつ、同音の同時再生三昧。同じキャラからの同一音声再生も同時再生不可という仕様も同じなので、
//クラスの派生のみ作って、SEと同様の動きをさせる。

public class VoiceSystem : SESystem {

    //SEのオンオフの確認
    override protected bool isEnabledSe () {
        return Constants.Settings.voice;
    }
}
