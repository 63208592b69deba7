/*
 * Zero-based positions of an IP address lookup record's fields, running from fldIPAddress at 0 to
 * fldDateTimeUpdatedUtc at 14, so Count is 15.
 */
namespace FenlaNor.AMS.Metadata
{
	using System.Reflection;
	using DalneTor.Core;

	[ObfuscationAttribute(Exclude = true)]
	public enum IPAddressLookupFieldIndex
	{
		fldIPAddress,
		fldCity,
		fldContinent,
		fldCountry,
		fldLongitude,
		fldLatitude,
		fldTimeZone,
		fldPostalCode,
		fldSubdivisions,
		fldISP,
		fldOrganization,
		fldAutonomousSystemOrganization,
		fldDomain,
		fldUserType,
		fldDateTimeUpdatedUtc,
		Count
	}
}
