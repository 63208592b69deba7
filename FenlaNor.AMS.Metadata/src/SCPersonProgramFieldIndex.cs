using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCPersonProgramEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SCPersonProgramFieldIndex
	{
		/// <summary>
		/// Implicit numbering from zero means this list order is the index contract; append new
		/// fields just before Count.
		/// </summary>
		fldPersonProgramId,
		fldPersonId,
		fldDateStart,
		fldDateEnd,
		fldProgramId,
		fldName,
		fldRegionId,
		fldCreatedById,
		fldUpdatedById,
		fldDateCreated,
		fldDateUpdated,
		fldDescription,
		fldProgramType,
		fldLevelId,
		/// <summary>The fldBatchId field</summary>
		fldBatchId,
		/// <summary>The PersonProgramEntity field.</summary>
		Count,
	};
}
