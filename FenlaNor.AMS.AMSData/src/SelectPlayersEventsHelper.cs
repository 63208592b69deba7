/*
 * Produces fixed, 1-based option lists for possessions, phases and five-minute periods, together
 * with the three small id-and-description classes they are made of. Possession and phase texts
 * join a product-specific literal with the number, so the wording follows ProductParams while the
 * ids stay 1 to 50 and 1 to 20.
 */
using DalneTor.Core;
using DalneTor.GameAnalysis;

namespace FenlaNor.AMS.AMSData
{
    public static class SelectPlayersEventsHelper
    {
        public static Possession[] GetPossessions(ProductParams productParams)
        {
            var ans = new Possession[50];

            for (var i = 0; i < 50; i++)
            {
                var n = i + 1;
                // Id n pairs with the literal, a space and n, e.g. index 2 gives id 3 and
                // PossessionLiteralUL + " 3".
                ans[i] = new Possession(n, productParams.PossessionLiteralUL + " " + n);
            }

            return ans;
        }

        public static Phase[] GetPhases(ProductParams productParams)
        {
            var ans = new Phase[20];

            for (var i = 0; i < 20; i++)
            {
                var n = i + 1;
                // Phases are labelled with TackleLiteralPluralUL, e.g. id 5 reads as that literal
                // followed by " 5".
                ans[i] = new Phase(n, productParams.TackleLiteralPluralUL + " " + n);
            }

            return ans;
        }

        public static Period5Minute[] Get5MinPeriods()
        {
            var periods = new Period5Minute[9];

            for (var i = 0; i < 9; i++)
            {
                var n = i + 1;
                // The id is one above the index while the text shows the minute window, e.g. i = 0
                // gives id 1 and "0 - 5 mins", and i = 8 gives id 9 and "40 - 45 mins".
                periods[i] = new Period5Minute(n, string.Format("{0} - {1} mins", 5 * i, 5 * (i + 1)));
            }

            return periods;
        }
    }

    public sealed class Period5Minute
    {
        public int Period5MinId { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Starts with FP.UnknownId and an empty description rather than 0 and null; Phase and
        /// Possession follow the same pattern.
        /// </summary>
        public Period5Minute()
        {
            Period5MinId = FP.UnknownId;
            Description = string.Empty;
        }

        public Period5Minute(int id, string description)
        {
            Period5MinId = id;
            Description = description;
        }
    }

    public sealed class Phase
    {
        public int PhaseId { get; set; }
        public string Description { get; set; }

        public Phase()
        {
            PhaseId = FP.UnknownId;
            Description = string.Empty;
        }

        public Phase(int phaseId, string description)
        {
            PhaseId = phaseId;
            Description = description;
        }
    }

    public sealed class Possession
    {
        public int PossessionId { get; set; }
        public string Description { get; set; }

        public Possession()
        {
            PossessionId = FP.UnknownId;
            Description = string.Empty;
        }

        public Possession(int possessionId, string description)
        {
            PossessionId = possessionId;
            Description = description;
        }
    }
}
