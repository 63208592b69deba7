using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCTagEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SCTagFieldIndex
	{
		/// <summary>
		/// fldTagId is 0, fldName is 1, fldSortOrder is 2 and Count is 3.
		/// </summary>
		fldTagId,
		fldName,
		fldSortOrder,
		/// <summary>The SCTagEntity field.</summary>
		Count,
	};
}
