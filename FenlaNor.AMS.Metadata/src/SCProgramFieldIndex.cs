using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCProgramEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SCProgramFieldIndex
	{
		/// <summary>
		/// Each field's index is its position from zero, so insert new fields only directly before
		/// Count.
		/// </summary>
		fldProgramId,
		fldName,
		fldRegionId,
		fldCreatedById,
		fldUpdatedById,
		fldDateCreated,
		fldDateUpdated,
		fldDescription,
		fldProgramType,
		fldCloneable,
		fldAuthor,
		fldLevelId,
        fldUseStreams,
        /// <summary>
        /// Fourteen fields precede Count, giving Count the value 14.
        /// </summary>
        fldTag,
		/// <summary>The ProgramEntity field.</summary>
		Count,
	};
}
