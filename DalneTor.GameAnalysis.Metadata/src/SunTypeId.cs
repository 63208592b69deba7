/*
 * Repeats SunLevelId's two values, Unknown 28 and NoSun 100, as a separate type.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public enum SunTypeId
    {
        Unknown = 28,

        NoSun = 100
    }
}
