/*
 * Numbers each call-type with a fixed integer, leaving gaps between values. It derives Count from
 * the highest value, so arrays indexed directly by call-type number hold every member.
 */
using System;

namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// A value identifying a call-type.
    /// </summary>
    public enum CallTypeNumber
    {
        AllCombined = -1,
        Minimum     = 1,
        STD         = 2,
        SDSF        = 5,
        HFP         = 6,
        NET         = 7,
        SHRD        = 9,
        FULL        = 11,
        FPRL        = 12,
        WCHR        = 14,
        IPA         = 15,
        SELVATEC7        = 16,
        IREF        = 17,
        FPTS        = 21,
        FPR         = 22,
        CAMS        = 23,
        CLTD        = 24,
        FPRC        = 25,
        FPTD        = 26,
        INTP        = 27,
        Unknown     = 28,
        CTRN        = 30,
        FPTM        = 32,
        OPRU        = 33,
        OPRL        = 34,
        /// <summary>
        /// Maximum aliases OPRL (34), so Count is 35. A new higher call-type needs Maximum moved to
        /// it, or arrays sized by Count will be too small.
        /// </summary>
        Maximum     = OPRL,
     //
        Count = Maximum+1 // Array sizes
    }

}
