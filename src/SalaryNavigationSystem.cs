using game.common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SalaryNavigationSystem : MonoBehaviour {

	/// <summary>
	/// 賞与報酬名.
	/// </summary>
	[SerializeField] private Text salaryItemRewardName;

	/// <summary>
	/// 賞与報酬カテゴリー名.
	/// </summary>
	[SerializeField] private Text salaryItemCategoryName;

	/// <summary>
	/// URLから画像ロード.
	/// </summary>
	[SerializeField] private UrlToImage urlToImage;

	/// <summary>
	/// 3DモデルDB読み込み＆表示.
	/// </summary>
	[SerializeField] private DecopriAnimationIcon animationIcon;

	/// <summary>
	/// 報酬セリフ.
	/// </summary>
	[SerializeField] private Text serif;
 
	/// <summary>
	/// 報酬受け取りスタンプ.
	/// </summary>
	[SerializeField] private GameObject stampObject;

	/// <summary>
	/// 賞与報酬データ群.
	/// </summary>
	private List<SalaryItemData> salaryItemDatas;

	/// <summary>
	/// 表示中の説明インデックス.
	/// </summary>
	private int descriptionIndex;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void setup( List<SalaryItemData> datas ){
		// An empty list leaves the page fields as they were.
		salaryItemDatas = datas;
		descriptionIndex = 0;

		if( datas.Count > descriptionIndex ){
			var data = salaryItemDatas[ descriptionIndex ];
			setDescriptionData( data );
		}
	}

	/// <summary>
	/// 賞与報酬データから賞与説明文をセットする.
	/// </summary>
	/// <param name="data">Data.</param>
	private void setDescriptionData( SalaryItemData data ){
		
		salaryItemRewardName.text = data.rewardName;
		salaryItemRewardName.text += "×" + data.rewardValue.ToString();
		salaryItemCategoryName.text = data.categoryName;

		// The 2D image is used when there is no 3D URL or it points to a .png. Otherwise the 3D
		// model is loaded. Pages change in place, so the icon from the previous page is destroyed
		// first.
		if(string.IsNullOrEmpty(data.imageUrl3D) || data.imageUrl3D.Contains(".png")) {
			animationIcon.destroy();
			urlToImage.setUrl(data.imageUrl);
			urlToImage.excute();
		}
		else{
			animationIcon.load(data.imageUrl3D);
		}

		// The stamp is hidden again on every page change.
		stampObject.SetActive( false );

		serif.text = data.message;
	}
	
	/// <summary>
	/// 次ページのボタンが押された時に呼ばれる.
	/// </summary>
	public void onNextDescriptionButtonPressed(){
		// Pages only move forward and never wrap. With 3 items, the index stops at 2 and further
		// presses do nothing.
		if( salaryItemDatas.Count > descriptionIndex + 1 ){
			++descriptionIndex;
			 var data = salaryItemDatas[ descriptionIndex ];
			 setDescriptionData( data );
		}
	}
}
