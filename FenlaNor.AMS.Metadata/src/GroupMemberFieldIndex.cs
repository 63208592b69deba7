/*
 * Zero-based positions of a group membership record's fields, running from fldId at 0 to
 * fldDateModifiedUTC at 16.
 */
namespace FenlaNor.AMS.Metadata
{
	using System.Reflection;
	using DalneTor.Core;

	[ObfuscationAttribute(Exclude = true)]
	public enum GroupMemberFieldIndex
	{
		fldId,
		fldGroup,
		fldRoleMembership,
		fldDateStart,
		fldDateEnd,
		fldMembershipStatus,
		fldMembershipType,
		fldDateApplied,
		fldDateOffered,
		fldDateRejected,
		fldDateAccepted,
		fldDateDeclined,
		fldNote,
		fldCreator,
		fldModifiedBy,
		fldDateCreatedUTC,
		fldDateModifiedUTC,
		/// <summary>
		/// Count is 17; inserting a member in the middle of the list shifts every later position
		/// and Count as well.
		/// </summary>
		Count
	}
}
