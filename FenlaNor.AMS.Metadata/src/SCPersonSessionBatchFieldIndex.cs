/*
 * Numbers a person session batch's fields from zero in declaration order, so Count, after
 * fldRecurrenceCount at 11, is 12.
 */
using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCPersonSessionBatchEntity. </summary>
	[Obfuscation(Exclude=true)]
	public enum SCPersonSessionBatchFieldIndex
	{
		fldBatchId,
		fldName,
		fldCreatedById,
		fldUpdatedById,
		fldDateCreated,
		fldDateUpdated,
		/// <summary>
		/// The recurrence members take 6 through 11.
		/// </summary>
		fldRecurrencePattern,
		fldRecurrenceRecurEvery,
		fldRecurrenceDays,
		fldRecurrenceEndType,
		fldRecurrenceEndDate,
		fldRecurrenceCount,
		/// <summary>The SCPersonSessionBatchEntity field.</summary>
		Count,
	};
}
