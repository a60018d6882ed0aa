using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 報酬情報
/// </summary>
public class RewardData
{
	/// <summary>
	/// The private constructor forces every reward to be built with its title, received state and
	/// item list.
	/// </summary>
	private RewardData ()
	{
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="titleName">報酬種類名</param>
	/// <param name="isReceived">その報酬が受け取り済みであるか</param>
	/// <param name="items">報酬</param>
	public RewardData (string titleName, bool isReceived, List<RewardItemData> items)
	{
		this.titleName = titleName;
		this.isReceived = isReceived;
		// The list is kept by reference, not copied; null or empty means the panel draws no items.
		this.items = items;
	}

	/// <summary>
	/// 報酬種類名
	/// </summary>
	public string titleName { get; private set; }

	/// <summary>
	/// その報酬が受け取り済みであるか
	/// </summary>
	public bool isReceived { get; private set; }

	/// <summary>
	/// 報酬
	/// </summary>
	public List<RewardItemData> items { get; private set; }
}
