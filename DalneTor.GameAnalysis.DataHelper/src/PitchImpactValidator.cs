/*
 * Checks whether a recorded horizontal position is valid: it passes when Y is greater than -20000,
 * so exactly -20000 fails, and X plays no part.
 */
namespace DalneTor.GameAnalysis.DataHelper
{
    using System;
    using DalneTor.GameAnalysis.Metadata;

    #pragma warning disable 675
    public sealed class PitchImpactValidator
    {
        #region Pitch Impact

        public static Boolean GetTrxHorizontalXYIsValid(
            Int16 horizontalX,
            Int16 horizontalY)
        {
            return horizontalY > -20000;
        }
        #endregion
    }
}
