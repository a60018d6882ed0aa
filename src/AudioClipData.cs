/*
 * Holds one named sound as a Unity audio clip plus its volume and loop flag, set through the
 * constructor or Unity's inspector and then exposed read-only.
 */
using UnityEngine;

[System.Serializable]
public class AudioClipData
{
    [SerializeField]
    private string soundName = null;
    
    [SerializeField]
    private AudioClip clip = null;
    
    [SerializeField]
    private float soundVolume = 1f;

    /// <summary>
    /// Looping is on by default, unlike the clip and name, which start null.
    /// </summary>
    [SerializeField]
    private bool loop = true;

    public AudioClipData(string soundName, AudioClip clip, float volume, bool loop)
    {
        this.soundName = soundName;
        this.clip = clip;
        this.soundVolume = volume;
        this.loop = loop;
    }

    public string SoundName => soundName;
    public AudioClip Clip => clip;
    public float SoundVolume => soundVolume;
    public bool Loop => loop;
}
