/*
 * Steps temperatures by 100, from VeryHot at 100 to VeryCold at 600, with Unknown at 28 below them
 * all.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public enum TemperatureIdCricket
    {
        Unknown = 28,

        VeryHot = 100,
        Hot = 200,
        Warm = 300,
        Mild = 400,
        Cold = 500,
        VeryCold = 600
    }
}
