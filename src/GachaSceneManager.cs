/*
 * Plays the draw sequence for a gacha result carried over on the GachaData object. Start registers
 * an image holder for this visit and queues each gift's image onto the card. Once the slider
 * reaches its end, GachaStart plays a shutter animation. It then shows each gift in rarity order
 * and finally swaps the skip button for the result button.
 */
using game.common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GachaSceneManager : MonoBehaviour {

    public Slider slider;
	Animation animation;

	public Text yuunaText;
	public Text partsNameText;
	public Text partsParamText;

	string yuunaStr;

   public GameObject skipButton;
    public GameObject resultButton;
    public GameObject rarity;

    GachaData gachaData;
    gachaApi._executeGachaResponseBody gachaBody;

    public Image card;

	/// <summary>
	/// Awake runs before Start, so the result button stays hidden until GachaStart has shown every
	/// card.
	/// </summary>
	void Awake() {
        skipButton.SetActive(true);
        resultButton.SetActive(false);
	}

	void Start () {

        gachaData = GameObject.Find("GachaDataObject").GetComponent<GachaData>();
        // Appending UnixTime.Now() gives each visit a different holder name.
        gachaData.imageHolderName = "ImageHolder_Gacha_" + UnixTime.Now();

        ImageHolder.Inject(gachaData.imageHolderName, true);

        gachaBody = gachaData.gachaResult;
		animation = this.gameObject.GetComponent<Animation> ();

        for (int i = 0; i < gachaBody.gachaGift.Count; i++)
        {
            gachaApi.gachaGift gacha = gachaBody.gachaGift[i];
            ImageHolder.GetInstance(gachaData.imageHolderName).AddParts(gacha.imgPath, card);
            ImageHolder.GetInstance(gachaData.imageHolderName).DownloadGachaPartsImage(gacha);
        }
	}

    public void TapGachaSlider()
    {
        // Only a slider pushed fully to 1 starts the sequence, and any smaller value is ignored.
        if(slider.value == 1)
        {
            GachaAnimation();
        }
    }

	void GachaAnimation(){
		StartCoroutine (GachaStart ());
    }

	public IEnumerator GachaStart (){
		animation.Play ("shutter");

		while (animation.isPlaying) {
			yield return null;
		}

        // The comparator a.rarity - b.rarity sorts ascending, so rarities 7, 1, 5 are shown as 1,
        // 5, 7 and the rarest card comes last.
        gachaBody.gachaGift.Sort((a, b) => a.rarity - b.rarity);

        for (var i = 0; i < gachaBody.gachaGift.Count; i++){
            var master = gachaBody.gachaGift[i];
			partsNameText.text = null;
			partsNameText.text = master.name;
			partsParamText.text = null;
            string baseAtk = "攻撃" + gachaBody.gachaGift[i].baseAtk;
            string baseDef = "防御" + gachaBody.gachaGift[i].baseDef;
            string hissAtk = "必殺攻撃" + gachaBody.gachaGift[i].baseHissatsuAtk;
            string hissDef = "必殺防御" + gachaBody.gachaGift[i].baseHissatsuDef;
			// A stat is appended only when it is above zero, so a part with attack 0 and defense
			// 12 shows just the defense label and value.
			partsParamText.text += gachaBody.gachaGift [i].baseAtk <= 0 ? string.Empty : baseAtk;
			partsParamText.text += gachaBody.gachaGift [i].baseDef <= 0 ? string.Empty : baseDef;
			partsParamText.text += gachaBody.gachaGift [i].baseHissatsuAtk <= 0 ? string.Empty : hissAtk;
			partsParamText.text += gachaBody.gachaGift [i].baseHissatsuDef <= 0 ? string.Empty : hissDef;
			// Every badge is hidden first so the previous card's badge does not carry over;
			// rarities 1 and 3 leave none shown.
			foreach(Transform child in rarity.transform){
				child.gameObject.SetActive (false);
			}
            switch (gachaBody.gachaGift[i].rarity){
                case 1:
                case 3:
                    break;
                case 5:
                    rarity.transform.FindChild("SR").gameObject.SetActive(true);
                    break;
                case 7:
                    rarity.transform.FindChild("SSR").gameObject.SetActive(true);
                    break;
            }
			animation.Play ("card");

			// The loop moves to the next gift only after this card's animation finishes, one card
			// per animation.
			while (animation.isPlaying) {
				yield return null;
			}
		}

        skipButton.SetActive(false);
        resultButton.SetActive(true);
		yield return 0;
	}

	public void GachaResultButton(){
        // A tutorial draw only sets a flag and stays in this scene, while a normal draw moves on
        // to the result scene.
        if (gachaData.tutorialGacha)
        {
            gachaData.tutorialGachaFinished = true;
        }
        else
        {
            Application.LoadLevel("GachaResult");
        }
	}
}
