/*
 * Zero-based positions of the eight fields of a per-role layout field permission record, so Count
 * is 8.
 */
namespace FenlaNor.AMS.Metadata
{
	using System.Reflection;
	using DalneTor.Core;

	[ObfuscationAttribute(Exclude = true)]
	public enum LayoutFieldRolePermissionFieldIndex
	{
		fldLayout,
		fldLayoutField,
		fldRole,
		fldPermissionLevel,
		fldDateCreated,
		fldCreator,
		fldDateModified,
		fldModifier,
		Count
	}
}
