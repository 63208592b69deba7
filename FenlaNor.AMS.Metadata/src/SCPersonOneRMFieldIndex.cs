using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Field index enum for the SCPersonOneRMEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SCPersonOneRMFieldIndex
	{
		/// <summary>
		/// Indexes run from zero in declaration order; adding a field anywhere but just before
		/// Count renumbers the fields after it.
		/// </summary>
		fldPersonOneRM,
		fldOneRM,
		fldPerson,
		fldValue,
		fldCreator,
		fldModifiedBy,
		fldDateCreatedUtc,
		fldDateModifiedUtc,
		/// <summary>
		/// With nine fields above it, Count takes the value 9.
		/// </summary>
		fldSourceDataDateUtc,
		/// <summary>The PersonOneRMEntity field.</summary>
		Count,
	};
}
