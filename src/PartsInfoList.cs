/*
 * Groups the PartsInfo slots for a set of vehicle parts, cabin through visor, and gives the set
 * value equality: Equals compares slot by slot and GetHashCode combines the slot hashes.
 */
using UnityEngine;

[System.Serializable]
public class PartsInfoList
{

	public PartsInfo cabin = new PartsInfo();
	public PartsInfo mirrorStay = new PartsInfo();
	public PartsInfo andon = new PartsInfo();
	public PartsInfo frontBumper = new PartsInfo();
	public PartsInfo sideBumper = new PartsInfo();
	public PartsInfo hako = new PartsInfo();
	public PartsInfo hakoe = new PartsInfo();
	public PartsInfo rocket = new PartsInfo();
	public PartsInfo chassis = new PartsInfo();
	public PartsInfo visor = new PartsInfo();
	
	public override bool Equals( object _obj )
	{
		if( _obj == null || GetType() != _obj.GetType() ) {
			return false;
		}

		PartsInfoList v = (PartsInfoList)_obj;
		
		// Checks run in declaration order and return false at the first slot that differs, so no
		// later slot is compared.
		if( ! cabin.Equals( v.cabin ) ) { return false; }
		if( ! mirrorStay.Equals( v.mirrorStay ) ) { return false; }
		if( ! andon.Equals( v.andon ) ) { return false; }
		if( ! frontBumper.Equals( v.frontBumper ) ) { return false; }
		if( ! sideBumper.Equals( v.sideBumper ) ) { return false; }
		if( ! hako.Equals( v.hako ) ) { return false; }
		if( ! hakoe.Equals( v.hakoe ) ) { return false; }
		if( ! rocket.Equals( v.rocket ) ) { return false; }
		if( ! chassis.Equals( v.chassis ) ) { return false; }
		if( ! visor.Equals( v.visor ) ) { return false; }
		return true;
	}
	public override int GetHashCode()
	{
		// XOR ignores order and cancels equal values: if cabin and andon both hash to 5, together
		// they add 5 ^ 5 = 0. Equal lists still get equal hashes while PartsInfo keeps its hash
		// consistent with its Equals.
		return cabin.GetHashCode()
			^ mirrorStay.GetHashCode()
			^ andon.GetHashCode()
			^ frontBumper.GetHashCode()
			^ sideBumper.GetHashCode()
			^ hako.GetHashCode()
			^ hakoe.GetHashCode()
			^ rocket.GetHashCode()
			^ chassis.GetHashCode()
			^ visor.GetHashCode();
	}
}
