/*
 * Shows one rank tier's prize row. The reward names and counts go into two parallel columns
 * separated by newlines, so line i of each column belongs to reward i.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrizeItem : MonoBehaviour
{
	//個別のリワード情報
	public leaguePrizeApi.prizeList prizeList;
	//ウィンドウ
	private RankingPrizeWindow manager;
	[SerializeField]
	private Text rank;
	[SerializeField]
	private Text prize;
	[SerializeField]
	private Text count;
	[SerializeField]
	private Text subText;

	/**
	 * リワード情報をセットして描画する
	 */
	public void SetPrizeInfo(RankingPrizeWindow manager,leaguePrizeApi.prizeList info)
	{
		prizeList = info;
		this.manager = manager;

		rank.text = info.rank;
		subText.text = info.sub;
		prize.text = string.Empty;
		count.text = string.Empty;

		// The separator is added only between entries: three rewards give "a\nb\nc", and an empty
		// list leaves both columns empty.
		for(int i = 0; i < info.reward.Count; i++){
			prize.text += info.reward[i].name;
			if(i < info.reward.Count-1){
				prize.text += "\n";
			}

			count.text += info.reward[i].count;
			if(i < info.reward.Count-1){
				count.text += "\n";
			}
		}

	}
}
