using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCWeekEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SCWeekFieldIndex
	{
		/// <summary>
		/// Indexes are positional from zero; append new fields directly before Count.
		/// </summary>
		fldWeekId,
		fldName,
		fldProgramId,
		fldCreatedById,
		fldUpdatedById,
		fldDateCreated,
		fldDateUpdated,
		fldDescription,
		/// <summary>
		/// Nine fields precede Count, so Count is 9.
		/// </summary>
		fldExercisesIncludeInWeekPlanner,
		/// <summary>The WeekEntity field.</summary>
		Count,
	};
}
