namespace game.pages.companyRecruit {
	/// <summary>
	/// One company of a search result page, as the result list shows it: the filter values are
	/// display names and the record is already formatted ("3勝 1敗").
	/// </summary>
	public class CompanyInfo {
		public readonly int id;
		public readonly string imageUrl;
		public readonly string companyName;
		public readonly string recruitLevel;
		public readonly string recruitCorporateCulture;
		public readonly string recruitCareer;
		public readonly string recruitChat;
		public readonly string recruitProgress;
		public readonly string record;
		public readonly string userCount;
		public readonly string comment;
		public readonly string truckImageUrl;

		public CompanyInfo(int id, string imageUrl, string companyName, string recruitLevel,
		                   string recruitCorporateCulture, string recruitCareer, string recruitChat,
		                   string recruitProgress, string record, string userCount, string comment,
		                   string truckImageUrl) {
			this.id = id;
			this.imageUrl = imageUrl;
			this.companyName = companyName;
			this.recruitLevel = recruitLevel;
			this.recruitCorporateCulture = recruitCorporateCulture;
			this.recruitCareer = recruitCareer;
			this.recruitChat = recruitChat;
			this.recruitProgress = recruitProgress;
			this.record = record;
			this.userCount = userCount;
			this.comment = comment;
			this.truckImageUrl = truckImageUrl;
		}
	}
}
