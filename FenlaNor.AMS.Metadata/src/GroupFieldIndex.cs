/*
 * Zero-based positions of a group record's fields, running from fldGroup at 0 to fldShortName at
 * 26.
 */
namespace FenlaNor.AMS.Metadata
{
	using System.Reflection;
	using DalneTor.Core;

	[ObfuscationAttribute(Exclude = true)]
	public enum GroupFieldIndex
	{
		fldGroup,
		fldName,
		fldRegion,
		fldGroupType,
		fldDateStart,
		fldDateEnd,
		fldDateCutOff,
		fldLevel,
		fldLocation,
		fldIsPrivate,
		fldIsVisibleToAthletes,
		fldIsVisibleOnlyToMembers,
		fldIsActive,
		fldCreator,
		fldModifiedBy,
		fldDateCreatedUTC,
		fldDateModifiedUTC,
		fldParentGroupId,
		fldCannotBeDeleted,
		fldImage,
		fldExternalId1,
		fldExternalId2,
		fldDescription,
		fldBackgroundColor,
		fldForegroundColor,
		fldImageDark,
		fldShortName,
		/// <summary>
		/// No member sets a value, so Count takes the next one, 27, which is the number of fields.
		/// </summary>
		Count
	}
}
