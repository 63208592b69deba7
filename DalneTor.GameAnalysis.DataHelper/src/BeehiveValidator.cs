/*
 * Checks whether a recorded vertical position is valid, using the Y value alone.
 */
namespace DalneTor.GameAnalysis.DataHelper
{
    #region using ...
    using System;
    using DalneTor.GameAnalysis.Metadata;
    #endregion

    #pragma warning disable 675
    public static class BeehiveValidator
    {
        #region Beehive

        /// <summary>
        /// X has no effect here, so (100, 0) passes and (0, -1) fails.
        /// </summary>
        public static Boolean GetTrxVerticalXYIsValid(
            Int16 verticalX,
            Int16 verticalY)
        {
            // Valid if Y position >= 0.
            return verticalY >= 0;
        }

        #endregion

    }
}
