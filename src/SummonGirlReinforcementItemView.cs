/*
 * Shows the reinforcement items as a sliding carousel with one centered item and the others in
 * left and right side slots. It reports the centered item's id, owned count and exp through
 * OnSelectedItemEvent. setup fills the list and centers the first item. The arrow buttons shift
 * the two side counts and start a move animation, and onAnimationEnd rebuilds the slots with
 * changeSelectItem once the return animation reaches the None state. isAnimation blocks arrow
 * presses from the start of a move until that rebuild.
 */
using System.Collections;
using System.Collections.Generic;
using game.common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SummonGirlReinforcementItemView : MonoBehaviour {

	private event OnSelectedItemDelegate OnSelectedItemEvent;

	public delegate void OnSelectedItemDelegate (int id, int count, int exp);

	void Start() {
		RectTransform rect = animationIconObject.GetComponent<RectTransform>();

		// Scale of the 3D icon relative to a base width of 128; an object 256 wide gives 2.
		magnification = rect.sizeDelta.x / 128;

	}

	void Update() 
	{
	}

	/// <summary>
	/// Centers the first item, shows its count and name, reports it to the listener and places the
	/// remaining items on the right; the right arrow starts hidden.
	/// </summary>
	public void setup (List<SummonGirlReinforcementItemData> datas) {

		gameObject.SetActive (true);
		int centerNumber = 0;


		for (int i = 0; i < datas.Count; i++) {
			itemList.Add(datas[i]);

		}
		if (datas.Count > centerNumber) {
			selectItemNumText.text = "× " + toCommaString(datas[centerNumber].userCount);
            itemNameText.text = datas[centerNumber].itemName;
			if (datas.Count > 1) {
				rightStackPanelNum = datas.Count - 1;
				leftButton.SetActive(true);
			} else {
				leftButton.SetActive(false);
			}

		} else {
			selectItemNumText.text = string.Empty;
		}

		if (OnSelectedItemEvent != null && datas.Count > centerNumber) {
			var selectedItemData = datas[centerNumber];
			OnSelectedItemEvent (selectedItemData.itemId, selectedItemData.userCount, selectedItemData.exp);

		}

		if (datas.Count > centerNumber) {
			changeSelectItem ();
		}

		effectAnimation.setAnimationEndEvent(onAnimationEnd, "EndState");
		rightButton.SetActive (false);
	}

	/// <summary>
	/// Moves the selection one item further along the list. The counters change now, before the
	/// animation, so the later changeSelectItem already lays out the new position.
	/// </summary>
	public void onLeftButton () {

		if (!isAnimation && rightStackPanelNum > 0) {

			OnChangeItem.Invoke ();
			reinforcementButton.interactable = false;
			++leftStackPanelNum;
			--rightStackPanelNum;
			isAnimation = true;

			effectAnimation.setBool ("isLeft", true);

			effectAnimation.setTrigger ("isMove");

			effectAnimation.play ();

			// Each arrow is shown only while items remain on the side it draws from.
			leftButton.SetActive (rightStackPanelNum > 0);
			rightButton.SetActive (leftStackPanelNum > 0);

		}
	}

	/// <summary>
	/// Mirror of onLeftButton that moves back toward the start of the list.
	/// </summary>
	public void onRightButton () {

		if (!isAnimation && leftStackPanelNum > 0) {

			OnChangeItem.Invoke ();
			reinforcementButton.interactable = false;
			++rightStackPanelNum;
			--leftStackPanelNum;
			isAnimation = true;

			effectAnimation.setBool ("isLeft", false);

			effectAnimation.setTrigger ("isMove");

			effectAnimation.play ();

			leftButton.SetActive (rightStackPanelNum > 0);
			rightButton.SetActive (leftStackPanelNum > 0);
		}
	}

	/// <summary>
	/// selectedItemData is the same object that itemList holds, so the lowered count carries over
	/// when the carousel is rebuilt.
	/// </summary>
	public void useItem () {

		selectItemNumText.text = "× " + toCommaString(selectedItemData.userCount-1);
		selectedItemData.setItemNum (selectedItemData.userCount - 1);

	}

	private void changeSelectItem() {
		// Items are taken in list order: first the left slots, then the center, then the right
		// slots. With 4 items, left 1 and right 2, item 0 goes to the left slot, item 1 to the
		// center, and items 2 and 3 to the right slots.
		Queue<SummonGirlReinforcementItemData> changeQueue = new Queue<SummonGirlReinforcementItemData> (itemList);

		hideAllPanel ();



		// Counting down fills the highest-index left slot first, so the item just before the
		// center in list order lands in slot 0.
		for (int i = leftStackPanelNum; i > 0; i--) {
			leftSideObjectList [i - 1].SetActive (true);
			Image image = leftSideObjectList [i - 1].GetComponent<Image> ();
			image.sprite = itemImageList [changeQueue.Dequeue ().imageNumber];
		}

		selectedItemData = changeQueue.Dequeue ();

		centerObject.sprite = itemImageList[selectedItemData.imageNumber];
		// Start may not have run yet when setup calls this right after activating the object, so
		// the scale is computed here if it is still 0.
		if (magnification == 0) {
			magnification = animationIconObject.GetComponent<RectTransform>().sizeDelta.x / 128;
		}
		animationIcon.setMagnification (magnification);
		animationIcon.load (selectedItemData.imageUrl3D);

		Debug.Log (selectedItemData.imageUrl3D);
		for (int i = 0; i < rightStackPanelNum; i++) {
			
			rightSideObjectList [i].SetActive (true);
			Image image = rightSideObjectList [i].GetComponent<Image> ();
			image.sprite = itemImageList [changeQueue.Dequeue ().imageNumber];
		}


		if (OnSelectedItemEvent != null) {
			OnSelectedItemEvent (selectedItemData.itemId, selectedItemData.userCount, selectedItemData.exp);

		}


		selectItemNumText.text = "× " + toCommaString(selectedItemData.userCount);
        itemNameText.text = selectedItemData.itemName;

		// Clears the lock set by the arrow buttons.
		isAnimation = false;
	}

	public void setSelectedItemEvent(OnSelectedItemDelegate e) {
		OnSelectedItemEvent = e;
	}

	/// <summary>
	/// Runs at the end of an animation. A move that ends in Left or Right triggers the return and
	/// sets isFinished; when the return then ends in None, the slots are rebuilt once.
	/// </summary>
	private void onAnimationEnd () {

		if (effectAnimation.compareCurrentStateHash ("Left", "Base Layer", 0) || effectAnimation.compareCurrentStateHash ("Right", "Base Layer", 0)) {

			effectAnimation.setTrigger ("isReturn");
			isFinished = true;

		}

		if (effectAnimation.compareCurrentStateHash ("None", "Base Layer", 0) && isFinished) {

			changeSelectItem ();
			isFinished = false;
		}
	}

	private void hideAllPanel () {
		foreach (GameObject g in rightSideObjectList) {
			g.SetActive (false);
		}

		foreach (GameObject g in leftSideObjectList) {
			g.SetActive (false);
		}
	}

	/// <summary>
	/// Turns both arrow buttons on or off together; the screen turns them off while exp is being
	/// spent.
	/// </summary>
	public void setStatePanelChangebutton(bool state) {
		
		Button b = rightButton.GetComponent<Button>();

		b.interactable = state;

		b = leftButton.GetComponent<Button>();

		b.interactable = state;
	}

	private string toCommaString(int number) {
		// Groups thousands with the current culture's separator, so 1234567 becomes 1,234,567
		// where that separator is a comma.
		return string.Format("{0:#,0}", number);
	}



	/// <summary>
	/// setup appends to this list, and changeSelectItem lays the items out in this order.
	/// </summary>
	private List<SummonGirlReinforcementItemData> itemList = new List<SummonGirlReinforcementItemData>();

	// 提示するリスト
	[SerializeField]
	private List<Sprite> itemImageList = new List<Sprite>();

	// 所持アイテム数
	[SerializeField]
	private Text selectItemNumText;

	[SerializeField]
	private List<GameObject> leftSideObjectList;

	[SerializeField]
	private List<GameObject> rightSideObjectList;

	[SerializeField]
	private Image centerObject;

	[SerializeField]
	private GameObject rightButton;

	[SerializeField]
	private GameObject leftButton;

	[SerializeField]
	private Button reinforcementButton;

	private SummonGirlReinforcementItemData selectedItemData;

	/// <summary>
	/// Number of items placed before the centered one.
	/// </summary>
	[SerializeField]
	private int leftStackPanelNum;

	/// <summary>
	/// Number of items placed after the centered one.
	/// </summary>
	[SerializeField]
	private int rightStackPanelNum;

	[SerializeField]
	private EffectAnimation effectAnimation;

	[SerializeField]
	private UnityEvent OnChangeItem;

	/// <summary>
	/// Set by an arrow press and cleared in changeSelectItem; further presses are ignored in
	/// between.
	/// </summary>
	private bool isAnimation;

	private bool isFinished;

	[SerializeField]
	private DecopriAnimationIcon animationIcon;
	[SerializeField]
	private GameObject animationIconObject;
    [SerializeField]
    private Text itemNameText;

	private float magnification;
}
