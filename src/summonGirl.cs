using UnityEngine;
using UnityEngine.UI;
using static garageApi;
using System.Collections.Generic;

public class summonGirl : MonoBehaviour
{
	/// <summary>
	/// Slot number 1 is the main slot and subs start at 2, matching the heading offset in
	/// equipedSummonGirl.
	/// </summary>
	private const int EquipMainNumber = 1;
	private const int EquipSubStartNumber = 2;

	[System.Serializable]
	public class summonGirlSpriteInfo
	{
		[SerializeField]
		int id;
		[SerializeField]
		Sprite icon;
		[SerializeField]
		Sprite image;
		[SerializeField]
		Sprite halfImage;

		public int Id
		{
			get{
				return id;
			}
		}
		public Sprite Icon
		{
			get{
				return icon;
			}
		}
		public Sprite Image
		{
			get{
				return image;
			}
		}
		public Sprite HalfImage
		{
			get{
				return halfImage;
			}
		}
	}

	[SerializeField]
	List<summonGirlSpriteInfo> summonGirlSpriteList;

	[SerializeField]
	Image mainSummonGirl;


    [SerializeField]
    Text nameLabel;

    [SerializeField]
    Text descriptionLabel;

    [SerializeField]
    Text serifLabel;

    [SerializeField]
    Text levelLabel;

    [SerializeField]
    Text nextExpLabel;

    [SerializeField]
	int subNoMax;

	[SerializeField]
	GameObject expBar;

	[SerializeField]
	List<summonGirlApi.summonGirlInfo> summonGirlList;

	int exp;
	int nextFullExp;
	float gaugeSizeMax;

    void Start()
    {
		getSummonGirlList ();
    }

	public void getSummonGirlList()
	{
		summonGirlApi.getSummonGirlList (this, delegate (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<summonGirlApi._getSummonGirlListResponseBody> res) {
			if (error != null) {
				Debug.LogError ("error = " + error.message);
			} else if (res != null) {
				// The bar's full width is read when the list arrives, so the gauge scales against
				// the layout at that moment.
				setupGaugeSizeMax();

				var body = res.result.body;
				// The list is rebuilt on every response, replacing any earlier one.
				summonGirlList = new List<summonGirlApi.summonGirlInfo>();

				foreach(var itr in body.summonGirlList)
				{
					summonGirlList.Add(itr);	
				}

				if (summonGirlList.Count > 0) {
					var main = summonGirlList.Count - 1;
					setupCurrentSummonGirlInfo(summonGirlList[main].userPartsId);
				}
			}
		});
	}

	private void setupGaugeSizeMax()
	{
		RectTransform rt = expBar.GetComponent<RectTransform> ();
		gaugeSizeMax = rt.rect.width;
	}

	/// <summary>
	/// Call only after getSummonGirlList has returned; before that the list holds only the
	/// serialized entries.
	/// </summary>
	public void setupCurrentSummonGirlInfo(int currentId)
	{
		var info = summonGirlList.Find(sgi => sgi.userPartsId == currentId);
		if (info == null) {
			Debug.Log ("Not Found SummonGirlInfo. currentId=" + currentId);
			return;
		}

		// An unknown id falls back to the first sprite entry, so the sprite list must not be
		// empty.
		var spriteInfo = summonGirlSpriteList.Find (sgsi => sgsi.Id == info.userPartsId);
		if (spriteInfo == null) {
			spriteInfo = summonGirlSpriteList [0];
		}

		mainSummonGirl.sprite = spriteInfo.HalfImage;

        nameLabel.text = info.name;
        levelLabel.text = info.secretsLevel.ToString();
        descriptionLabel.text = info.secretsDescription;
        serifLabel.text = info.serif;

		exp = info.secretsExp;
		nextFullExp = info.nextFullSecretsExp;

		RectTransform rt = expBar.GetComponent<RectTransform> ();
		if (rt != null) {
			Vector2 size = rt.sizeDelta;

			// Zero or negative experience empties the bar, and a zero target fills it, avoiding
			// division by zero.
			if (exp <= 0) {
				size.x = 0f;
			} else if (nextFullExp <= 0) {
				size.x = gaugeSizeMax;
			} else {
				// For example 30 of 120 experience with a 200-unit bar gives a width of 50.
				float per = (float)exp / (float)nextFullExp;
				size.x = gaugeSizeMax * per;
			}

			rt.sizeDelta = size;
		}

        // The remaining amount can be negative if experience exceeds the target.
        var nextExp = nextFullExp - exp;
        nextExpLabel.text = "次のレベルまであと" + nextExp.ToString();
    }

    public void openSelectPage()
    {
        // Returning from Garage leads back to SummonGirlMain.
        var link = new LinkButton ();
        link.BackSceneName = "SummonGirlMain";
        link.SceneName = "Garage";
        link.OnClick ();
    }
}
