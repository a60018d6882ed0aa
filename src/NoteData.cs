/*
 * Shows one player's note card, filling either the own-company panel or the enemy-company panel
 * from a noteInfo record and keeping that record's image URLs. A Set method has to run before
 * excuteUrl, because excuteUrl reads the stored URLs to start loading the avatar and truck images.
 * onNode writes the record's user id into the Depot under "License" and then calls the single
 * registered callback. setVisible reopens whichever panel the last Set call chose, and it hides an
 * image only after that image's load has been reported.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.delivery;

public class NoteData : MonoBehaviour
{
	/// <summary>
	/// Signature of the callback that onNode calls after the user id is stored.
	/// </summary>
	public delegate void OnNodeDelegate();

	[SerializeField]
	private GameObject myCompany;
	[SerializeField]
	private GameObject enemyCompany;
	[SerializeField]
	private UrlToImage avatarImage;
	[SerializeField]
	private UrlToImage truckImage;
	[SerializeField]
	private Text userName;
	[SerializeField]
	private Text positionName;
	[SerializeField]
	private Text totalTrans;
	[SerializeField]
	private Text atk;
	[SerializeField]
	private Text def;
	[SerializeField]
	private Text hissatsuAtk;
	[SerializeField]
	private Text hissatsuDef;
	[SerializeField]
	private Text guts;
	[SerializeField]
	private Text level;
	[SerializeField]
	private Text enemyTotalTrans;
	[SerializeField]
	private Text legend;
	[SerializeField]
	private Text enemyGuts;

	[SerializeField]
	private GameObject gutsObject;
	[SerializeField]
	private GameObject dokonjyoObject;
	[SerializeField]
	private Text dokonjyo;

	[SerializeField]
	private GameObject surrenderObject;

	/// <summary>
	/// Holds one handler at most, because setOnNodeEvent assigns a new handler instead of adding
	/// one.
	/// </summary>
	private event OnNodeDelegate onNodeEvent;

	/// <summary>
	/// The record from the most recent Set call; onNode sends its user_id.
	/// </summary>
	public noteApi.noteInfo noteInfo;

	/// <summary>
	/// Written by each Set method, so setVisible(true) reactivates the own-company panel or the
	/// enemy panel, whichever was filled last.
	/// </summary>
	private bool isMyCompany;

	/// <summary>
	/// These flags become true only through onLoadedAvatarImage and onLoadedTruckImage, and
	/// setVisible(false) checks them before hiding each image.
	/// </summary>
	private bool isLoadedAvatarImage;
	private bool isLoadedTruckImage;

	/// <summary>
	/// Both URLs are copied in by the Set methods and only read in excuteUrl, so a Set method must
	/// be called first.
	/// </summary>
	private string avatarImageUrl;
	private string truckImageUrl;

	public void setOnNodeEvent(OnNodeDelegate e)
	{
		onNodeEvent = e;
	}

	void Awake()
	{
		// Both panels start hidden so that only the panel a Set method activates is shown.
		myCompany.SetActive(false);
		enemyCompany.SetActive(false);

		isLoadedAvatarImage = false;
		isLoadedTruckImage = false;
	}

	/// <summary>
	/// Fills the own-company panel and shows guts out of 100; for example, guts 45 is displayed as
	/// "45/100".
	/// </summary>
	public void SetMyCompanyNoteInfo(noteApi.noteInfo info)
	{
		noteInfo = info;

		isMyCompany = true;
		myCompany.SetActive(true);
		userName.text = info.user_name;
		positionName.text = info.position_name;
		totalTrans.text = info.total_trans.ToString();
		atk.text = info.atk.ToString();
		def.text = info.def.ToString();
		hissatsuAtk.text = info.hissatsu_atk.ToString();
		hissatsuDef.text = info.hissatsu_def.ToString();
		guts.text = info.guts.ToString() + "/100";
		level.text = "Lv " + info.user_level.ToString();

		avatarImageUrl = info.avatarImageUrl;
		truckImageUrl = info.truckImageUrl;
	}

	/// <summary>
	/// The enemy panel shows only name, position, level, total, legend and guts. It shares the
	/// userName, positionName and level Text fields with the own panel.
	/// </summary>
	public void SetEnemyCompanyNoteInfo(noteApi.noteInfo info)
	{
		noteInfo = info;

		isMyCompany = false;
		enemyCompany.SetActive(true);
		userName.text = info.user_name;
		positionName.text = info.position_name;
		level.text = "Lv " + info.user_level.ToString();
		enemyTotalTrans.text = info.total_trans.ToString();
		legend.text = info.legend.ToString();
		enemyGuts.text = info.guts.ToString() + "/100";

		avatarImageUrl = info.avatarImageUrl;
		truckImageUrl = info.truckImageUrl;
	}

	/// <summary>
	/// An own-company variant that hides the guts display and shows dokonjyo out of 200 instead, so
	/// 120 becomes "120/200". The surrender object follows surrender_flg.
	/// </summary>
	public void SetMyCompanyDragonNoteInfo(noteApi.noteInfo info)
	{
		noteInfo = info;

		isMyCompany = true;
		myCompany.SetActive(true);
		gutsObject.SetActive(false);
		dokonjyoObject.SetActive(true);
		surrenderObject.SetActive(info.surrender_flg);
		userName.text = info.user_name;
		positionName.text = info.position_name;
		totalTrans.text = info.total_trans.ToString();
		atk.text = info.atk.ToString();
		def.text = info.def.ToString();
		hissatsuAtk.text = info.hissatsu_atk.ToString();
		hissatsuDef.text = info.hissatsu_def.ToString();
		dokonjyo.text = info.dokonjyo.ToString() + "/200";
		level.text = "Lv " + info.user_level.ToString();

		avatarImageUrl = info.avatarImageUrl;
		truckImageUrl = info.truckImageUrl;
	}

	/// <summary>
	/// Each image gets its URL and the cache manager's CheckPolicyForce setting before excute is
	/// called.
	/// </summary>
	public void excuteUrl()
	{
		avatarImage.setUrl(avatarImageUrl);
		avatarImage.setModifiedCheckPolicy(ImageCacheManager.ModifiedCheckPolicy.CheckPolicyForce);
		avatarImage.excute();

		truckImage.setUrl(truckImageUrl);
		truckImage.setModifiedCheckPolicy(ImageCacheManager.ModifiedCheckPolicy.CheckPolicyForce);
		truckImage.excute();
	}

	public void onNode()
	{
		// The id is stored in the Depot before the callback runs, so the handler can already read
		// it there.
		Parcels packs = new Parcels();
		packs.add(Parcel.create("userID", noteInfo.user_id));
		ISingleton<Depot>.instance().add("License", packs);

		if (onNodeEvent != null) {
			onNodeEvent();
		}
	}

	/// <summary>
	/// Showing turns on the panel from the last Set call and both images. Hiding turns off both
	/// panels, but each image only once its loaded flag is set.
	/// </summary>
	public void setVisible(bool visible)
	{
		if (visible) {
			if (isMyCompany) {
				myCompany.SetActive(true);
			} else {
				enemyCompany.SetActive(true);
			}
			avatarImage.gameObject.SetActive(true);
			truckImage.gameObject.SetActive(true);
		} else {
			myCompany.SetActive(false);
			enemyCompany.SetActive(false);
			// An image that has not reported loading stays active here.
			if (isLoadedAvatarImage) {
				avatarImage.gameObject.SetActive(false);
			}
			if (isLoadedTruckImage) {
				truckImage.gameObject.SetActive(false);
			}
		}
	}

	public void onLoadedAvatarImage()
	{
		isLoadedAvatarImage = true;
	}

	public void onLoadedTruckImage()
	{
		isLoadedTruckImage = true;
	}
}
