/*
 * Zero-based positions of a tournament's fields, covering the id, dates, type, contact details,
 * audit stamps, gender options and venue. Members take the values 0, 1, 2 and so on, in
 * declaration order.
 */
using System.Reflection;

namespace FenlaNor.AMS.Metadata;

[Obfuscation(Exclude = true)]
public enum TournamentFieldIndex
{
    fldTournament,
    fldName,
    fldDateStart,
    fldDateEnd,
    fldDateEntryStart,
    fldDateEntryEnd,
    fldTournamentType,
    fldDrawSize,
    fldSurface,
    fldPrizeMoney,
    fldContactName,
    fldContactEmail,
    fldContactTelephone,
    fldUrl,
    fldCreatedBy,
    fldDateCreatedUTC,
    fldModifiedBy,
    fldDateModifiedUTC,
    fldGenderFemales,
    fldGenderMales,
    fldVenueName,
    fldVenueAddress,
    fldVenueLocation,
    fldVenueState,
    fldExternalSource,

    /// <summary>
    /// Count is 25 because it follows the 25 field members; inserting a member shifts every later
    /// position.
    /// </summary>
    Count
}
