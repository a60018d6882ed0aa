/*
 * Read-only record of one user part for a limit-over result. It carries identity, name, rarity and
 * image, plus five stats. Each stat has a current value, a maximum before and a maximum after.
 * Values are set once by the constructor and only read back through getters.
 */
using UnityEngine;

public class ExecuteEvolutionPartsData {

	/// <summary>
	/// userPartsId is an int while partsId is a string. They are separate values, and neither is
	/// derived from the other here.
	/// </summary>
	private int userPartsId;
	private string partsId;
	private string name;
	private int rarity;
	private string partsImageUrl;
	private int atk;
	private int atkMaxBefore;
	private int atkMaxAfter;
	private int def;
	private int defMaxBefore;
	private int defMaxAfter;
	private int hissatsuAtk;
	private int hissatsuAtkMaxBefore;
	private int hissatsuAtkMaxAfter;
	private int hissatsuDef;
	private int hissatsuDefMaxBefore;
	private int hissatsuDefMaxAfter;
	private int enhance;
	private int enhanceMaxBefore;
	private int enhanceMaxAfter;

	/// <summary>
	/// Private, so every instance is built with all twenty values.
	/// </summary>
	private ExecuteEvolutionPartsData () {
	}

	/// <summary>
	/// All twenty arguments are positional and most are int, so a swapped pair still compiles. Keep
	/// call sites in the field order: each stat's value, then its maximum before, then its maximum
	/// after.
	/// </summary>
	public ExecuteEvolutionPartsData ( int userPartsId, string partsId, string name, int rarity, string partsImageUrl, int atk, int atkMaxBefore, int atkMaxAfter, int def, int defMaxBefore,
		int defMaxAfter, int hissatsuAtk, int hissatsuAtkMaxBefore, int hissatsuAtkMaxAfter, int hissatsuDef, int hissatsuDefMaxBefore, int hissatsuDefMaxAfter, int enhance, int enhanceMaxBefore, int enhanceMaxAfter) {
		this.userPartsId = userPartsId;
		this.partsId = partsId;
		this.name = name;
		this.rarity = rarity;
		this.partsImageUrl = partsImageUrl;
		this.atk = atk;
		this.atkMaxBefore = atkMaxBefore;
		this.atkMaxAfter = atkMaxAfter;
		this.def = def;
		this.defMaxBefore = defMaxBefore;
		this.defMaxAfter = defMaxAfter;
		this.hissatsuAtk = hissatsuAtk;
		this.hissatsuAtkMaxBefore = hissatsuAtkMaxBefore;
		this.hissatsuAtkMaxAfter = hissatsuAtkMaxAfter;
		this.hissatsuDef = hissatsuDef;
		this.hissatsuDefMaxBefore = hissatsuDefMaxBefore;
		this.hissatsuDefMaxAfter = hissatsuDefMaxAfter;
		this.enhance = enhance;
		this.enhanceMaxBefore = enhanceMaxBefore;
		this.enhanceMaxAfter = enhanceMaxAfter;
	}

	public int getUserPartsId () {
		return userPartsId;
	}

	public string getPartsId () {
		return partsId;
	}

	public string getName () {
		return name;
	}

	public int getRarity () {
		return rarity;
	}

	public string getPartsImageUrl () {
		return partsImageUrl;
	}

	/// <summary>
	/// Each stat has three getters, following the same value, MaxBefore, MaxAfter order as the
	/// constructor.
	/// </summary>
	public int getAtk () {
		return atk;
	}

	public int getAtkMaxBefore () {
		return atkMaxBefore;
	}

	public int getAtkMaxAfter () {
		return atkMaxAfter;
	}

	public int getDef () {
		return def;
	}

	public int getDefMaxBefore () {
		return defMaxBefore;
	}

	public int getDefMaxAfter () {
		return defMaxAfter;
	}

	public int getHissatsuAtk () {
		return hissatsuAtk;
	}

	public int getHissatsuAtkMaxBefore () {
		return hissatsuAtkMaxBefore;
	}

	public int getHissatsuAtkMaxAfter () {
		return hissatsuAtkMaxAfter;
	}

	public int getHissatsuDef () {
		return hissatsuDef;
	}

	public int getHissatsuDefMaxBefore () {
		return hissatsuDefMaxBefore;
	}

	public int getHissatsuDefMaxAfter () {
		return hissatsuDefMaxAfter;
	}

	public int getEnhance () {
		return enhance;
	}

	public int getEnhanceMaxBefore () {
		return enhanceMaxBefore;
	}

	public int getEnhanceMaxAfter () {
		return enhanceMaxAfter;
	}
}
