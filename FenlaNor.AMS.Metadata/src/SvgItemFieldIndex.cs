/*
 * Zero-based positions of an SVG item's fields; Count evaluates to 4.
 */
using System.Reflection;

namespace FenlaNor.AMS.Metadata;

[Obfuscation(Exclude = true)]
public enum SvgItemFieldIndex
{
    fldSvgItemId,
    fldTitle,
    fldCodeTypeId,
    fldValue,

    Count
}
