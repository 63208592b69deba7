using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCOneRMTagEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SCOneRMTagFieldIndex
	{
		/// <summary>
		/// Field indexes follow declaration order starting at zero, so reordering or inserting in
		/// the middle shifts every later index.
		/// </summary>
		fldOneRMTag,
		fldOneRM,
		fldName,
		fldCreator,
		fldModifiedBy,
		fldDateCreatedUtc,
		fldDateModifiedUtc,
		fldExerciseId,
		fldLayoutId,
		/// <summary>
		/// Count sits after the ten fields and so takes the value 10.
		/// </summary>
		fldLayoutFieldId,
		/// <summary>The OneRMTagEntity field.</summary>
		Count,
	};
}
