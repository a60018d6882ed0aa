/*
 * Holds one PartsInfo slot for each avatar part, from doll and hair through weapons, hands and
 * background, and lets a whole set be copied or compared. The copy constructor builds a fresh
 * PartsInfo from each of another list's slots, so the copy holds its own slot objects rather than
 * sharing r's. Equals compares the two lists slot by slot. The class is marked serializable so
 * Unity can save its public fields.
 */
using UnityEngine;

[System.Serializable]
public class AvatarPartsInfoList
{

	/// <summary>
	/// Every slot starts as a new PartsInfo, so a list made with the parameterless constructor has
	/// no null slots and Equals can call into each one.
	/// </summary>
	public PartsInfo doll = new PartsInfo();
	public PartsInfo bottoms = new PartsInfo();
	public PartsInfo glasses = new PartsInfo();
	public PartsInfo hair = new PartsInfo();
	public PartsInfo faceLine = new PartsInfo();
	public PartsInfo shoes = new PartsInfo();
	public PartsInfo tops = new PartsInfo();
	public PartsInfo hat = new PartsInfo();
	public PartsInfo inner = new PartsInfo();
	public PartsInfo rightWeapon = new PartsInfo();
	public PartsInfo leftWeapon = new PartsInfo();
	public PartsInfo faceLook = new PartsInfo();
	public PartsInfo mask = new PartsInfo();
	public PartsInfo faceType = new PartsInfo();
	public PartsInfo groves = new PartsInfo();
	public PartsInfo socks = new PartsInfo();
	public PartsInfo earrings = new PartsInfo();
	public PartsInfo leftHand = new PartsInfo();
	public PartsInfo rightHand = new PartsInfo();
	public PartsInfo necklace = new PartsInfo();
	public PartsInfo background = new PartsInfo();

	public AvatarPartsInfoList()
	{

	}

	/// <summary>
	/// Reads every slot of r, so r must not be null; a null r throws NullReferenceException at the
	/// first slot, before any field of this object is replaced.
	/// </summary>
	public AvatarPartsInfoList( AvatarPartsInfoList r )
	{
		this.doll       = new PartsInfo( r.doll );
		this.bottoms    = new PartsInfo( r.bottoms );
		this.glasses    = new PartsInfo( r.glasses );
		this.hair       = new PartsInfo( r.hair );
		this.faceLine   = new PartsInfo( r.faceLine );
		this.shoes      = new PartsInfo( r.shoes );
		this.tops       = new PartsInfo( r.tops );
		this.hat        = new PartsInfo( r.hat );
		this.inner      = new PartsInfo( r.inner );
		this.rightWeapon= new PartsInfo( r.rightWeapon );
		this.leftWeapon = new PartsInfo( r.leftWeapon );
		this.faceLook   = new PartsInfo( r.faceLook );
		this.mask       = new PartsInfo( r.mask );
		this.faceType   = new PartsInfo( r.faceType );
		this.groves     = new PartsInfo( r.groves );
		this.socks      = new PartsInfo( r.socks );
		this.earrings   = new PartsInfo( r.earrings );
		this.leftHand   = new PartsInfo( r.leftHand );
		this.rightHand  = new PartsInfo( r.rightHand );
		this.necklace   = new PartsInfo( r.necklace );
		this.background = new PartsInfo( r.background );
	}

	public override bool Equals( object _obj )
	{
		// Comparing exact runtime types means an instance of a derived class never equals a plain
		// AvatarPartsInfoList, even when all its slots match.
		if( _obj == null || GetType() != _obj.GetType() ) {
			return false;
		}

		AvatarPartsInfoList v = (AvatarPartsInfoList)_obj;
		
		// The && chain stops at the first slot whose PartsInfo.Equals returns false. Each slot on
		// this side must be non-null, because its Equals is called directly.
		return doll.Equals( v.doll ) && 
			   bottoms.Equals( v.bottoms ) && 
			   glasses.Equals( v.glasses ) && 
			   hair.Equals( v.hair ) && 
			   faceLine.Equals( v.faceLine ) && 
			   shoes.Equals( v.shoes ) && 
			   tops.Equals( v.tops ) && 
			   hat.Equals( v.hat ) && 
			   inner.Equals( v.inner ) && 
			   rightWeapon.Equals( v.rightWeapon ) && 
			   leftWeapon.Equals( v.leftWeapon ) && 
			   faceLook.Equals( v.faceLook ) && 
			   mask.Equals( v.mask ) && 
			   faceType.Equals( v.faceType ) && 
			   groves.Equals( v.groves ) && 
			   socks.Equals( v.socks ) && 
			   earrings.Equals( v.earrings ) && 
			   leftHand.Equals( v.leftHand ) && 
			   rightHand.Equals( v.rightHand ) && 
			   necklace.Equals( v.necklace ) && 
			   background.Equals( v.background );
	}
}
