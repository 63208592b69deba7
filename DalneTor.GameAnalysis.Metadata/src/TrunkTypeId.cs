/*
 * Holds two explicit, widely spaced type numbers, 101 and 1004, rather than a range.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrunkTypeId // SystemTypeId.cs
    {
        ImportXmlOverrideErrors = 101,

        TrunkUpload = 1004
    }
}
