/*
 * Summon girl screen: the current girl's portrait, texts and experience gauge, plus the main and
 * sub equipment slots. Start sends two independent requests. The summon girl list fills the
 * current-girl display from its last entry, and the garage parts list fills the slots, where equip
 * number 1 is the main slot and 2 up to subNoMax + 1 are sub slots. Slot panels report button
 * presses through events handled here: enhance and change hand data to other scenes through the
 * Depot, and remove sends an update and rebuilds the slots locally.
 */
using UnityEngine;
using UnityEngine.UI;
using static garageApi;
using System.Collections.Generic;
using game.common;
using game.common.delivery;

public class summonGirl : MonoBehaviour
{
	private const int EquipMainNumber = 1;
	/// <summary>
	/// Sub slots run from this number upward, subNoMax of them.
	/// </summary>
	private const int EquipSubStartNumber = 2;

	/// <summary>
	/// Inspector-set sprites for one girl id; lookups fall back to the list's first entry when an
	/// id has none.
	/// </summary>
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

	/// <summary>
	/// The main slot's two panels (a girl, or the empty slot); the sub slots are made from the prefabs under
	/// subPanelParent, subNoMax of them.
	/// </summary>
	[SerializeField]
	equipedSummonGirl mainEquipedSummonGirl;
	[SerializeField]
	EmptyPanelSummonGirl mainEmptyPanel;
	[SerializeField]
	GameObject equipedSummonGirlPrefab;
	[SerializeField]
	GameObject emptyPanelSummonGirlPrefab;
	[SerializeField]
	Transform subPanelParent;
	[SerializeField]
	allViewSummonGirl allViewSummonGirl;

	int exp;
	int nextFullExp;
	/// <summary>
	/// Full width of the experience bar, measured when the summon girl list arrives; the gauge is
	/// scaled against it.
	/// </summary>
	float gaugeSizeMax;
	/// <summary>
	/// userPartsId of the girl shown; openAllView looks it up among the owned parts.
	/// </summary>
	int currentId;

	// The owned parts (of getGaragePartsList); the girls among them fill the slots by their equipNumber.
	List<garagePartsData> partsList = new List<garagePartsData>();
	/// <summary>
	/// Sub slot panels made by the last setup, destroyed before each rebuild.
	/// </summary>
	List<GameObject> subPanels = new List<GameObject>();

    void Start()
    {
		getSummonGirlList ();
		getEquipedSummonGirlList ();
    }

	void getEquipedSummonGirlList()
	{
		garageApi.getGaragePartsList (this, null, (error, res) => {
			if (error != null) {
				Debug.LogError ("error = " + error.message);
			} else if (res != null) {
				// A missing parts list becomes empty, so every slot then shows its empty panel.
				partsList = res.result.body.partsData ?? new List<garagePartsData> ();
				setupEquipedSummonGirls ();
			}
		});
	}

	void setupEquipedSummonGirls()
	{
		var main = findEquipedSummonGirl (EquipMainNumber);
		// Exactly one of the two main panels is active, the girl panel or the empty one.
		mainEquipedSummonGirl.gameObject.SetActive (main != null);
		mainEmptyPanel.gameObject.SetActive (main == null);
		if (main != null) {
			setupEquipedPanel (mainEquipedSummonGirl, main, EquipMainNumber);
		} else {
			setupEmptyPanel (mainEmptyPanel, EquipMainNumber);
		}

		foreach (var panel in subPanels) {
			Destroy (panel);
		}
		subPanels.Clear ();
		// With subNoMax 3 this makes slots 2, 3 and 4; with 0 no sub panel is made.
		for (int equipNumber = EquipSubStartNumber; equipNumber < EquipSubStartNumber + subNoMax; equipNumber++) {
			var girl = findEquipedSummonGirl (equipNumber);
			var panel = GameObjectInstantiater.create (girl != null ? equipedSummonGirlPrefab : emptyPanelSummonGirlPrefab, subPanelParent);
			if (girl != null) {
				setupEquipedPanel (panel.GetComponent<equipedSummonGirl> (), girl, equipNumber);
			} else {
				setupEmptyPanel (panel.GetComponent<EmptyPanelSummonGirl> (), equipNumber);
			}
			subPanels.Add (panel);
		}
	}

	garagePartsData findEquipedSummonGirl(int equipNumber)
	{
		// Only parts of category "girl" count, and if two share a slot number the first in the
		// list wins.
		return partsList.Find (p => p.category == "girl" && p.equipNumber == equipNumber);
	}

	void setupEquipedPanel(equipedSummonGirl panel, garagePartsData girl, int equipNumber)
	{
		panel.setStatus (girl, findSpriteInfo (girl.id).Icon, equipNumber);
		// Handlers are set again on each redraw of the main panel, so they are taken off first.
		panel.enhanceEvent -= onEnhance;
		panel.changeEvent -= onChange;
		panel.removeEvent -= onRemove;
		panel.enhanceEvent += onEnhance;
		panel.changeEvent += onChange;
		panel.removeEvent += onRemove;
	}

	void setupEmptyPanel(EmptyPanelSummonGirl panel, int equipNumber)
	{
		panel.setStatus (equipNumber);
		// Removing before adding keeps the reused main empty panel from calling onChange twice.
		panel.addEvent -= onChange;
		panel.addEvent += onChange;
	}

	summonGirlSpriteInfo findSpriteInfo(int id)
	{
		// Needs at least one sprite entry, which stands in for any id without its own.
		return summonGirlSpriteList.Find (sgsi => sgsi.Id == id) ?? summonGirlSpriteList [0];
	}

	// Enhance: the reinforcement screen for this girl.
	void onEnhance(GameObject obj)
	{
		var girl = obj.GetComponent<equipedSummonGirl> ().summonGirl;
		// The reinforcement scene gets the girl's id through the Depot under "SummonGirl".
		ISingleton<Depot>.instance ().add ("SummonGirl", Parcel.create<int> ("primaryId", girl.id));
		SceneUtils.Instance.LoadScene ("SummonGirlReinforcement", SceneUtils.SceneEffectType.fade, "SummonGirlMain");
	}

	// Change (or add, on an empty slot): the garage's girls, on the main or sub slots as the slot is.
	void onChange(GameObject obj)
	{
		var equiped = obj.GetComponent<equipedSummonGirl> ();
		// The panel is either an equipped one or an empty one, so the slot number comes from
		// whichever component it has.
		int equipNumber = equiped != null ? equiped.equipNumber : obj.GetComponent<EmptyPanelSummonGirl> ().equipNumber;
		Parcels parcels = new Parcels ();
		parcels.add (Parcel.create ("mainCategory", "summonGirl"));
		// Slot 1 selects main; every other slot selects sub.
		parcels.add (Parcel.create ("equipType", equipNumber == EquipMainNumber ? "main" : "sub"));
		ISingleton<Depot>.instance ().add ("Garage", parcels);
		openSelectPage ();
	}

	// Remove: the girl leaves her slot (equip number 0), which then shows as empty.
	void onRemove(GameObject obj)
	{
		var girl = obj.GetComponent<equipedSummonGirl> ().summonGirl;
		var equip = new equipParts ();
		equip.id = girl.id;
		equip.mainCategory = "summonGirl";
		equip.subCategory = girl.category;
		// Equip number 0 is the unequipped state, which matches no slot.
		equip.equipNumber = 0;
		summonGirlApi.setSummonGirl (new List<equipParts> { equip }, this, (error, res) => {
			if (error != null) {
				Debug.LogError ("error = " + error.message);
			} else if (res != null && res.result.body.status) {
				// The local copy changes only after a successful status, so the rebuild shows the
				// slot empty without fetching the parts again.
				girl.equipNumber = 0;
				setupEquipedSummonGirls ();
			}
		});
	}

	/// <summary>
	/// The girl shown on the screen, in full.
	/// </summary>
	public void openAllView()
	{
		// Nothing opens when no owned part has the current id.
		var girl = partsList.Find (p => p.id == currentId);
		if (girl != null) {
			allViewSummonGirl.setStatus (girl, findSpriteInfo (girl.id).Image);
		}
	}

	public void getSummonGirlList()
	{
		summonGirlApi.getSummonGirlList (this, delegate (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<summonGirlApi._getSummonGirlListResponseBody> res) {
			if (error != null) {
				Debug.LogError ("error = " + error.message);
			} else if (res != null) {
				// Measured before the gauge is sized, since setupCurrentSummonGirlInfo scales
				// against it.
				setupGaugeSizeMax();

				var body = res.result.body;
				summonGirlList = new List<summonGirlApi.summonGirlInfo>();

				foreach(var itr in body.summonGirlList)
				{
					summonGirlList.Add(itr);	
				}

				if (summonGirlList.Count > 0) {
					// The last entry of the response is the one shown.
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

	public void setupCurrentSummonGirlInfo(int currentId)
	{
		var info = summonGirlList.Find(sgi => sgi.userPartsId == currentId);
		if (info == null) {
			Debug.Log ("Not Found SummonGirlInfo. currentId=" + currentId);
			return;
		}

		// Sprites are matched here by userPartsId, falling back to the first entry as
		// findSpriteInfo does.
		var spriteInfo = summonGirlSpriteList.Find (sgsi => sgsi.Id == info.userPartsId);
		if (spriteInfo == null) {
			spriteInfo = summonGirlSpriteList [0];
		}

		mainSummonGirl.sprite = spriteInfo.HalfImage;
		this.currentId = currentId;

        nameLabel.text = info.name;
        levelLabel.text = info.secretsLevel.ToString();
        descriptionLabel.text = info.secretsDescription;
        serifLabel.text = info.serif;

		exp = info.secretsExp;
		nextFullExp = info.nextFullSecretsExp;

		RectTransform rt = expBar.GetComponent<RectTransform> ();
		if (rt != null) {
			Vector2 size = rt.sizeDelta;

			// With exp 30 and nextFullExp 120 the bar is a quarter of its full width; no exp gives
			// an empty bar, and a next value of 0 or less gives a full one, which also keeps the
			// division from zero.
			if (exp <= 0) {
				size.x = 0f;
			} else if (nextFullExp <= 0) {
				size.x = gaugeSizeMax;
			} else {
				float per = (float)exp / (float)nextFullExp;
				size.x = gaugeSizeMax * per;
			}

			rt.sizeDelta = size;
		}

        // Remaining experience: 120 - 30 shows 90 after the label text.
        var nextExp = nextFullExp - exp;
        nextExpLabel.text = "次のレベルまであと" + nextExp.ToString();
    }

    /// <summary>
    /// Opens the Garage scene with SummonGirlMain set as the scene to go back to.
    /// </summary>
    public void openSelectPage()
    {
        var link = new LinkButton ();
        link.BackSceneName = "SummonGirlMain";
        link.SceneName = "Garage";
        link.OnClick ();
    }
}
