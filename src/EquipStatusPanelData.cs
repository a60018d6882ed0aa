/*
 * Turns a garage parts response into panel totals: equipped parts' stats are summed, point totals
 * come from per-category info, and changeEquipPartsStatus can recompute stats later.
 */
using System.Collections.Generic;

public class EquipStatusPanelData
{
	public EquipStatusPanelData(garageApi._getGaragePartsListResponseBody getGaragePartsListBody) {
		if (getGaragePartsListBody.partsData != null) {
			var partsList = getGaragePartsListBody.partsData.ConvertAll(d => new GaragePartsItemData(d));
			changeEquipPartsStatus(partsList);
		} else {
			totalAtk = 0;
			totalDef = 0;
			totalHissatuAtk = 0;
			totalHissatuDef = 0;
			totalEquipPoint = 0;
		}

		totalUsedPoint = 0;
		// Resetting here discards the parts-based sum, so after construction totalEquipPoint comes
		// only from infoData.
		totalEquipPoint = 0;
		if (getGaragePartsListBody.infoData != null) {
			foreach (var category in getGaragePartsListBody.infoData) {
				totalUsedPoint += category.equipMaxPoint;
				totalEquipPoint += category.equipedTotalPoint;
			}
		}
		availablePoint = getGaragePartsListBody.available_point;
	}

	public int totalAtk { get; private set; }
	public int totalDef { get; private set; }
	public int totalHissatuAtk { get; private set; }
	public int totalHissatuDef { get; private set; }
	public int totalUsedPoint { get; private set; }
	public int totalEquipPoint { get; private set; }
	public int availablePoint { get; private set; }

	public void changeEquipPartsStatus(List<GaragePartsItemData> datas) {
		// Entries with equipNumber 0 are removed from the caller's own list, so only equipped
		// parts are summed.
		datas.RemoveAll(d => d.equipNumber == 0);
		totalAtk = 0;
		totalDef = 0;
		totalHissatuAtk = 0;
		totalHissatuDef = 0;
		// A later call leaves totalEquipPoint as the parts' equipPoint sum, not the infoData
		// total.
		totalEquipPoint = 0;
		foreach (GaragePartsItemData data in datas) {
			totalAtk += data.atk;
			totalDef += data.def;
			totalHissatuAtk += data.hissatuAtk;
			totalHissatuDef += data.hissatuDef;
			totalEquipPoint += data.equipPoint;
		}
	}
}
