/*
 * Zero-based positions of a group id and a descendant id, so Count equals 2.
 */
namespace FenlaNor.AMS.Metadata
{
	using System.Reflection;
	using DalneTor.Core;

	[ObfuscationAttribute(Exclude = true)]
	public enum GroupDescendantFieldIndex
	{
		fldGroupId,
		fldDescendantId,
		Count
	}
}
