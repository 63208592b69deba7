/*
 * Zero-based positions of a health data field's six columns, so Count is 6.
 */
namespace FenlaNor.AMS.Metadata
{
	using System.Reflection;
	using DalneTor.Core;

	[ObfuscationAttribute(Exclude = true)]
	public enum HealthDataFieldFieldIndex
	{
		fldHealthDataPointId,
		fldHealthDataFieldId,
		fldInt32Value,
		fldStringValue,
		fldFloatValue,
		fldFieldType,
		Count
	}
}
