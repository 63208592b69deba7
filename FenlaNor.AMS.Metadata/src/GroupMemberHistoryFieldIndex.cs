/*
 * Positions of a membership history row: a history id at 0, then the GroupMemberFieldIndex fields
 * in the same order shifted up by one, then two last-updated fields.
 */
namespace FenlaNor.AMS.Metadata
{
	using System.Reflection;
	using DalneTor.Core;

	[ObfuscationAttribute(Exclude = true)]
	public enum GroupMemberHistoryFieldIndex
	{
		fldGroupMemberHistoryId,
		/// <summary>
		/// For example, fldGroup is 1 in GroupMemberFieldIndex but 2 here, so the two enums cannot
		/// be cast into each other.
		/// </summary>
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
		fldDateLastUpdatedUtc,
		fldLastUpdatedById,
		/// <summary>
		/// Count is 20.
		/// </summary>
		Count
	}
}
