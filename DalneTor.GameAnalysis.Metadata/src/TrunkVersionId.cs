/*
 * Its only member, None, is 1, so a zero default is not None.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrunkVersionId
    {
        None = 1,
    }
}
