/// <summary>
/// パーツ枠部分を管理するビュー
/// </summary>
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
/// <summary>
/// Goメコンガラージ
/// 
/// パーツ枠部分を管理するビュー
/// </summary>
public class GaragePartsView : MonoBehaviour {
	
	[SerializeField]
	private GameObject					nodeParent; // パーツ枠ノードの親
	
	[SerializeField]
	private GameObject					garagePartsMainNodePrefab; // ガレージパーツのメイン枠
	
	[SerializeField]
	private GameObject					summonGirlMainNodePrefab; // 召喚した乙女のメイン枠
	
	[SerializeField]
	private GameObject					garagePartsSubNodePrefab; // ガレージパーツのサブ枠
	
	[SerializeField]
	private GameObject					summonGirlSubNodePrefab; // 召喚した乙女のサブ枠
	
	[SerializeField]
	private GameObject					mainCategoryTitleBerPrefab; // メイン枠の上に置かれるタイトルバー
	
	[SerializeField]
	private Text						equipPointText; // 装備ポイント

	private List<GameObject> nodes = new List<GameObject>(); // 現在表示してるノード一覧

	// 変更ボタンイベント
	public delegate void OnChangeButtonPressDelegate(GaragePartsItemData data, int equipNumber, string subCategory);

	private event OnChangeButtonPressDelegate onChangeButtonPressEvent;

	// 強化ボタンイベント
	public delegate void OnReinforcementButtonPressDelegate(GaragePartsItemData data);

	private event OnReinforcementButtonPressDelegate onReinforcementButtonPressEvent;

	// 画像長押しイベント
	public delegate void OnImageLongPressDelegate(GaragePartsItemData data);

	private event OnImageLongPressDelegate onImageLongPressEvent;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// 変更ボタンイベントをセット
	public void setOnChangeButtonPressEvent(OnChangeButtonPressDelegate e) {
		this.onChangeButtonPressEvent = e;
	}

	private void onChangeButtonPressed(GaragePartsItemData data, int equipNumber, string subCategory) {
		if (this.onChangeButtonPressEvent != null) {
			this.onChangeButtonPressEvent(data, equipNumber, subCategory);
		}
	}

	// 強化ボタンイベント
	public void setOnReinforcementPressEvent(OnReinforcementButtonPressDelegate e) {
		this.onReinforcementButtonPressEvent = e;
	}

	private void onReinforcementPressed(GaragePartsItemData data) {
		if (this.onReinforcementButtonPressEvent != null) {
			this.onReinforcementButtonPressEvent(data);
		}
	}

	// 画像長押しイベント
	//--------------------------------------------------------------------------
	public void setOnImageLongPressEvent(OnImageLongPressDelegate e) {
		this.onImageLongPressEvent = e;
	}

	private void onImageLongPressed(GaragePartsItemData data) {
		if (this.onImageLongPressEvent != null) {
			this.onImageLongPressEvent(data);
		}
	}
		
	public void setupMainView(List<string> mainCategoryNames, List<string> subCategories, List<GaragePartsItemData> datas, garageApi.garageCategoryInfoData info) {
		// メイン枠をセットアップ
		
		// ノードを削除
		foreach (GameObject node in this.nodes) {
			Destroy(node);
		}
		this.nodes.Clear();
		
		for (int i = 0; i < mainCategoryNames.Count; i++) {
			string mainCategoryName = mainCategoryNames[i];
			string subCategory = subCategories[i];
			
			GaragePartsItemData data = datas[i];
			
			if (data != null) {
				if (data.equipNumber == 1 || (data.equipNumber > 2 && data.equipNumber < 101)) {
					// タイトルバーを生成
					GameObject barObj = game.common.GameObjectInstantiater.create(this.mainCategoryTitleBerPrefab, this.nodeParent.transform);
					this.nodes.Add(barObj);
						
					GameObject textObj = barObj.transform.GetChild(0).gameObject;
					Text text = textObj.GetComponent<Text>();
					text.text = mainCategoryName;
				}
			}
			
			// ノードを表示
			GameObject obj;
			if (subCategory == "girl") {
				// 乙女
				obj = game.common.GameObjectInstantiater.create(this.summonGirlMainNodePrefab, this.nodeParent.transform);
			} else {
				// パーツ
				obj = game.common.GameObjectInstantiater.create(this.garagePartsMainNodePrefab, this.nodeParent.transform);
			}
			this.nodes.Add(obj);
			
			GaragePartsNode node = obj.GetComponent<GaragePartsNode>();
			if (data != null) {
				node.setup(data, data.equipNumber, subCategory);
			} else {
				if (subCategory.Equals("girl")) {
					node.setup(101, subCategory);
				} else {
					node.setup(1, subCategory);
				}
			}

			node.setOnChangeButtonPressEvent(new GaragePartsNode.OnChangeButtonPressDelegate(this.onChangeButtonPressed));
			node.setOnReinforcementPressEvent(new GaragePartsNode.OnReinforcementButtonPressDelegate(this.onReinforcementPressed));
			node.setOnImageLongPressEvent(new GaragePartsNode.OnImageLongPressDelegate(this.onImageLongPressed));
		}
		
		this.equipPointText.text = info.equipedTotalPoint + "/" + info.equipMaxPoint;
	}
	
	public void setupSubView(List<GaragePartsItemData> datas, garageApi.garageCategoryInfoData info) {
		// サブ枠をセットアップ
		
		// ノードを削除
		foreach (GameObject node in this.nodes) {
			Destroy(node);
		}
		this.nodes.Clear();
		
		for (int i = 0; i < datas.Count; i++) {
			GaragePartsItemData  data = datas[i];
			
			// ノードを表示
			GameObject obj;
			if (data != null && data.category == "girl") {
				// 乙女
				obj = game.common.GameObjectInstantiater.create(this.summonGirlSubNodePrefab, this.nodeParent.transform);
			} else {
				// パーツ
				obj = game.common.GameObjectInstantiater.create(this.garagePartsSubNodePrefab, this.nodeParent.transform);
			}
			this.nodes.Add(obj);
			
			GaragePartsNode node = obj.GetComponent<GaragePartsNode>();
			int equipNumber = i + 2; // 1はメイン枠
			if (data != null) {
				node.setup(data, equipNumber, string.Empty);
			} else {
				node.setup(equipNumber, string.Empty);
			}
			
			node.setOnChangeButtonPressEvent(new GaragePartsNode.OnChangeButtonPressDelegate(this.onChangeButtonPressed));
			node.setOnReinforcementPressEvent(new GaragePartsNode.OnReinforcementButtonPressDelegate(this.onReinforcementPressed));
			node.setOnImageLongPressEvent(new GaragePartsNode.OnImageLongPressDelegate(this.onImageLongPressed));
		}
		
		this.equipPointText.text = info.equipedTotalPoint + "/" + info.equipMaxPoint;
	}
}
