/*
 * Zero-based positions of a tournament type's fields; Count evaluates to 9, the field total.
 */
using System.Reflection;

namespace FenlaNor.AMS.Metadata;

[Obfuscation(Exclude = true)]
public enum TournamentTypeFieldIndex
{
    fldTournamentTypeId,
    fldName,
    fldWildcardCutoffDays,
    fldColor,
    fldForeColor,
    fldColor2,
    fldForeColor2,
    fldIconImage,
    fldSortOrder,

    Count
}
