/// <summary>
/// Read-only bundle of the company id and flags passed to recruiteInfoPanel.setup. The values are
/// set only in the constructor.
/// </summary>
public class RecruiteInfoPanelData {

	int companyId;
	bool isRecruit;

	bool isMyCompany;
	bool isOfficials;

	public RecruiteInfoPanelData(int companyId, bool isRecruit, bool isMyCompany, bool isOfficials) {
		this.companyId = companyId;
		this.isRecruit = isRecruit;

		this.isMyCompany = isMyCompany;
		this.isOfficials = isOfficials;
	}

	/// <summary>
	/// 会社IDを取得
	/// </summary>
	/// <value>The company identifier.</value>
	public int CompanyId {
		get {
			return this.companyId;
		}
	}

	/// <summary>
	/// 社員募集中フラグを取得
	/// </summary>
	/// <value><c>true</c> if this instance is recruit; otherwise, <c>false</c>.</value>
	public bool IsRecruit {
		get {
			return this.isRecruit;
		}
	}

	/// <summary>
	/// 自社かどうかを取得
	/// </summary>
	/// <value><c>true</c> if this instance is my company; otherwise, <c>false</c>.</value>
	public bool IsMyCompany {
		get {
			return this.isMyCompany;
		}
	}

	/// <summary>
	/// 会社役員かどうかを取得
	/// </summary>
	/// <value><c>true</c> if this instance is officials; otherwise, <c>false</c>.</value>
	public bool IsOfficials {
		get {
			return this.isOfficials;
		}
	}
}
