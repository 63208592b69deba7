/*
 * Holds only Unknown at 28 and NoSun at 100, the same numbers SunTypeId uses.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public enum SunLevelId
    {
        Unknown = 28,

        NoSun = 100
    }
}
