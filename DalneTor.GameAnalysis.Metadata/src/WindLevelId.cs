/*
 * Names wind levels; the known levels step by 100, and Unknown has the lowest value.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum WindLevelId
    {
        Unknown = 28,
        NoWind = 100,
        Breeze = 200,
        Windy = 300,
        Gale = 400,
    }
}
