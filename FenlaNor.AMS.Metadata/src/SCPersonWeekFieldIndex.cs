using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCPersonWeekEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SCPersonWeekFieldIndex
	{
		/// <summary>
		/// Indexes are implicit and positional from zero; append new fields just before Count so
		/// existing indexes stay fixed.
		/// </summary>
		fldPersonWeekId,
		fldPersonProgramId,
		fldPersonId,
		fldDateStart,
		fldDateEnd,
		fldWeekId,
		fldName,
		fldProgramId,
		fldCreatedById,
		fldUpdatedById,
		fldDateCreated,
		fldDateUpdated,
		/// <summary>
		/// Thirteen fields precede Count, so Count is 13.
		/// </summary>
		fldDescription,
		/// <summary>The PersonWeekEntity field.</summary>
		Count,
	};
}
