/*
 * Column positions of a fielding-setup record keyed by bowler, striker and sequence number,
 * followed by eleven fielder locations of four columns each.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public enum FielderLocationsCricketFieldIndex
	{
		Invalid_				=	-1,
		fldBowlerId				=	0,
		fldStrikerId,
		fldSeqNo,
		fldDescription,
		/// <summary>
		/// Location n's fielder id sits at 4 × n, with angle, length and id after it; for example
		/// location 3 uses indexes 12 to 15, and location 11 ends at 47, giving Count 48.
		/// </summary>
		fldLocation1FielderId,
		fldLocation1Angle,
		fldLocation1Length,
		fldLocation1Id,
		fldLocation2FielderId,
		fldLocation2Angle,
		fldLocation2Length,
		fldLocation2Id,
		fldLocation3FielderId,
		fldLocation3Angle,
		fldLocation3Length,
		fldLocation3Id,
		fldLocation4FielderId,
		fldLocation4Angle,
		fldLocation4Length,
		fldLocation4Id,
		fldLocation5FielderId,
		fldLocation5Angle,
		fldLocation5Length,
		fldLocation5Id,
		fldLocation6FielderId,
		fldLocation6Angle,
		fldLocation6Length,
		fldLocation6Id,
		fldLocation7FielderId,
		fldLocation7Angle,
		fldLocation7Length,
		fldLocation7Id,
		fldLocation8FielderId,
		fldLocation8Angle,
		fldLocation8Length,
		fldLocation8Id,
		fldLocation9FielderId,
		fldLocation9Angle,
		fldLocation9Length,
		fldLocation9Id,
		fldLocation10FielderId,
		fldLocation10Angle,
		fldLocation10Length,
		fldLocation10Id,
		fldLocation11FielderId,
		fldLocation11Angle,
		fldLocation11Length,
		fldLocation11Id
		,Count
	}
}
