using System;
using System.Globalization;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.Playlist.NonCricket
{
    /// <summary>
    /// The video stream that a non-cricket playlist row plays, stored in its stream sequence
    /// number column. Rows built from touches play the called video of their period.
    /// </summary>
    public enum VideoSequenceType
    {
        Call
    }

    public static class PlaylistNonCricket
    {
        /// <summary>
        /// Only tennis keeps a player score in the touch. Any other product throws.
        /// </summary>
        public static string PlayerScoreFromTrx(ProductNumber product, int playerScore)
        {
            if (product == ProductNumber.Tennis)
            {
                return TrxScoreToString_Tennis.PlayerScoreToString(playerScore);
            }
            throw new ArgumentOutOfRangeException("product", "Unexpected product number = " + product.ToString());
        }

        /// <summary>
        /// Produces the zero-padded match id, then the period character, then the period. For
        /// example, match 42 with 'P' and period 2 gives "000042P2".
        /// </summary>
        public static string GetDefaultVideoFilename(int matchId, char periodChar, int periodId)
        {
            IFormatProvider formatProvider = CultureInfo.InvariantCulture;
            return string.Concat(matchId.ToString(new string('0', 6), formatProvider), periodChar.ToString(), periodId.ToString(formatProvider));
        }
    }

    public static class TrxScoreToString_Tennis
    {
        /// <summary>
        /// One player's points in the current game, held as a four-bit Scores_Tennis point value:
        /// "0", "15", "30", "40" or "Ad". A tie-break value counts points up from xTBLo, so xTBLo
        /// + 3 gives "3".
        /// </summary>
        public static string PlayerScoreToString(int playerScore)
        {
            switch ((Scores_Tennis)playerScore)
            {
                case Scores_Tennis.x00: return "0";
                case Scores_Tennis.x15: return "15";
                case Scores_Tennis.x30: return "30";
                case Scores_Tennis.x40: return "40";
                case Scores_Tennis.xAd: return "Ad";
            }
            if (playerScore >= (int)Scores_Tennis.xTBLo && playerScore <= (int)Scores_Tennis.xTBHi)
            {
                return (playerScore - (int)Scores_Tennis.xTBLo).ToString(CultureInfo.InvariantCulture);
            }
            return playerScore.ToString(CultureInfo.InvariantCulture);
        }
    }
}
