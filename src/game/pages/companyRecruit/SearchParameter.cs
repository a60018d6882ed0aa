namespace game.pages.companyRecruit {
	/// <summary>
	/// Search criteria of the company search: one key item id per filter. 0 stands for "なし"
	/// (no filter), so a new instance searches every company.
	/// </summary>
	public class SearchParameter {
		public int recruitCorporateCulture = 0;
		public int recruitCareer = 0;
		public int recruitChat = 0;
		public int recruitProgress = 0;
		public int recruitUserCount = 0;
	}
}
