using UnityEngine;

/// <summary>
/// Summon-girl cut-in shown over the battle: the girl's picture slides in on her side with her
/// voice, then the cut-in removes itself.
/// </summary>
public class SummongirlCutinController : MonoBehaviour
{
	[SerializeField]
	private SummonGirlImage girlImage;
	/// <summary>レア度ごとの枠(1始まり)</summary>
	[SerializeField]
	private GameObject[] rarityFrames;
	[SerializeField]
	private Animator animator;
	[SerializeField]
	private VoiceData voiceData;
	/// <summary>表示時間(秒)</summary>
	[SerializeField]
	private float displaySeconds = 3f;

	private string voiceName;

	/// <summary>
	/// Must come before Load, which plays the voice.
	/// </summary>
	public void setVoiceName(string voiceName)
	{
		this.voiceName = voiceName;
	}

	/// <summary>
	/// Shows the frame of the given rarity (1 = first frame), plays the ally or enemy entrance and
	/// the voice, and destroys the cut-in after the display time.
	/// </summary>
	public void Load(string summonGirlId, int rarity, bool isAlly)
	{
		for (int i = 0; i < rarityFrames.Length; i++)
		{
			rarityFrames[i].SetActive(i == rarity - 1);
		}
		girlImage.Load(summonGirlId);
		animator.SetTrigger(isAlly ? "ally" : "enemy");
		if (!string.IsNullOrEmpty(voiceName))
		{
			voiceData.playVoice(voiceName);
		}
		Destroy(gameObject, displaySeconds);
	}
}
