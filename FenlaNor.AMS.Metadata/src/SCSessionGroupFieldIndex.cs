using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCSessionGroupEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SCSessionGroupFieldIndex
	{
		/// <summary>
		/// Indexes are positional from zero; append only just before Count.
		/// </summary>
		fldSessionGroupId,
		fldName,
		fldDateSession,
		fldCreatedById,
		fldUpdatedById,
		fldDateCreated,
		fldDateUpdated,
		fldTimeMinutes,
		/// <summary>
		/// Nine fields precede Count, so Count is 9.
		/// </summary>
		fldDateSessionEnd,
		/// <summary>The SessionGroupEntity field.</summary>
		Count,
	};
}
