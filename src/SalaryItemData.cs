using UnityEngine;

/// <summary>
/// Holds one salary reward entry for display. Setters are private, so values are set only by the
/// constructor below.
/// </summary>
public class SalaryItemData{

	/// <summary>
	/// 未初期化禁止処理.
	/// </summary>
	SalaryItemData(){}

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public SalaryItemData( salaryApi.salaryData data )
	{
		// Fields are copied as they are, without checks, so null strings from the API pass through
		// unchanged.
		this.rewardName = data.name;
		this.rewardValue = data.value;
		this.imageUrl = data.imgUrl;
		this.imageUrl3D = data.imgUrl3D;
		this.description = data.description;
		this.message = data.message;
		this.categoryName = data.categoryName;
	}

	/// <summary>
	/// 賞与報酬名.
	/// </summary>
	public string rewardName{ get; private set;}

	/// <summary>
	/// 賞与報酬数量.
	/// </summary>
	public int rewardValue {get; private set;}

	/// <summary>
	/// 報酬画像URL.
	/// </summary>
	public string imageUrl {get; private set;}

	/// <summary>
	/// 報酬3D画像URL.
	/// </summary>
	public string imageUrl3D { get; private set; }

	/// <summary>
	/// 報酬説明文.
	/// </summary>
	public string description {get; private set;}

	/// <summary>
	/// 報酬コメント.
	/// </summary>
	public string message { get; private set; }

	/// <summary>
	/// 報酬のカテゴリー名
	/// </summary>
	public string categoryName {get; private set;}

}
