/*
 * Zero-based positions of a video quality level's fields; Count evaluates to 5.
 */
using System.Reflection;

namespace FenlaNor.AMS.Metadata;

[Obfuscation(Exclude = true)]
public enum VideoQualityLevelFieldIndex
{
    fldVideoQualityLevelId,
    fldName,
    fldVideoFileNameSuffix,
    fldSortOrder,
    fldStoredFileEncodedFormat,

    Count
}
