using UnityEngine;

/// <summary>
/// 報酬アイテム情報
/// </summary>
public class RewardItemData
{

	/// <summary>
	/// The private constructor requires the name, image URL and count to be given together.
	/// </summary>
	private RewardItemData ()
	{
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="name">報酬アイテム名</param>
	/// <param name="imageUrl">報酬アイテム画像URL</param>
	/// <param name="number">報酬アイテム数</param>
	public RewardItemData (string name, string imageUrl, int number)
	{
		this.name = name;
		this.imageUrl = imageUrl;
		// Shown as "×" plus the count, for example 3 becomes "×3".
		this.number = number;
	}

	/// <summary>
	/// 報酬アイテム名
	/// </summary>
	public string name { get; private set; }

	/// <summary>
	/// 報酬アイテム画像URL
	/// </summary>
	public string imageUrl { get; private set; }

	/// <summary>
	/// 報酬アイテム数
	/// </summary>
	public int number { get; private set; }

}
