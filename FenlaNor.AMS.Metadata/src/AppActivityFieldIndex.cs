/*
 * Numbers the eleven fields of an app activity record from 0 to 10; Count, 11, is one past the
 * last.
 */
namespace FenlaNor.AMS.Metadata
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public enum AppActivityFieldIndex
	{
		fldAppActivity = 0,
		fldRoleMembership = 1,
		fldDeviceString = 2,
		fldDateTimeUpdatedUtc = 3,
		fldDateTimeCreatedUtc = 4,
		fldDeviceOSVersion = 5,
		fldDeviceType = 6,
		fldAppVersion = 7,
		fldIPAddress = 8,
		fldDataVersion = 9,
		fldFreeSpaceMB = 10,
		Count = 11
	}
}
