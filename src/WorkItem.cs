/// <summary>
/// 配送待機列の一件（敵トラック）。getWorkItemList などの返信の workItemList からそのまま読み込まれ、
/// 敵トラックとマドンナのストックに渡される。
/// </summary>
public class WorkItem {
	public string workId;	// 配送ID（空なら空きスロット）
	public int workType;	// EnemyTruck.EnemyKindType の値
	public string name;	// マドンナの名前
	public int level;
	public int exp;	// 配送で得る経験値
	public int dm;	// 配送で得るDM
	public int color;	// EnemyTruck.EnemyColorType の値
	public int success;	// 配送の成否
}
