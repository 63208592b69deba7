using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>Field index enum for the SiteParamsEntity. </summary>
    [Obfuscation(Exclude=true)] 
	public enum SiteParamsFieldIndex
	{
		/// <summary>The ParamId field.</summary>
		fldParamId,
		/// <summary>The RegionId field.</summary>
		fldRegionId,
		/// <summary>The RoleId field.</summary>
		fldRoleId,
		/// <summary>The StringValue field.</summary>
		fldStringValue,
		/// <summary>The IntegerValue field.</summary>
		fldIntegerValue,
		/// <summary>The FloatValue field.</summary>
		fldFloatValue,

		/// <summary>The SiteParamsEntity field.</summary>
		Count
	};
}
