using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCOneRMEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SCOneRMFieldIndex
	{
		/// <summary>
		/// Members take implicit values from zero in declaration order, so each name's position is
		/// its field index; insert new fields only before Count.
		/// </summary>
		fldOneRM,
		fldName,
		fldDefaultValue,
		fldCreator,
		fldModifiedBy,
		fldDateCreatedUtc,
		fldDateModifiedUtc,
		fldRoundingAmount,
		/// <summary>
		/// Count equals the number of fields above it, 9 here, so it can size per-field arrays;
		/// keep it last.
		/// </summary>
		fldLoadingType,
		/// <summary>The OneRMEntity field.</summary>
		Count,
	};
}
