/*
 * Zero-based positions of a health data point's fields, running from fldHealthDataPointId at 0 to
 * fldDeviceName at 10, so Count is 11.
 */
namespace FenlaNor.AMS.Metadata
{
	using System.Reflection;
	using DalneTor.Core;

	[ObfuscationAttribute(Exclude = true)]
	public enum HealthDataPointFieldIndex
	{
		fldHealthDataPointId,
		fldStartDate,
		fldEndDate,
		fldSource,
		fldDataType,
		fldPersonId,
		fldDateCreatedAMSUtc,
		fldAssessmentId,
		fldSourceRevision,
		fldUuid,
		fldDeviceName,
		Count
	}
}
