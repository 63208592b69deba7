/*
 * Holds a tournament id with its duration, RPE and importance rating as a settable record, whose
 * three constructors fill all, some, or only placeholder values.
 */
using DalneTor.Core;

namespace FenlaNor.AMS.SC
{
    public sealed class TournamentAssignment
    {
        public int TournamentId { get; set; }
        public int Duration { get; set; }
        public int RPE { get; set; }
        public int ImportanceRating { get; set; }

        /// <summary>
        /// Only TournamentId and RPE get FP.UnknownId here, so Duration and ImportanceRating stay
        /// 0.
        /// </summary>
        public TournamentAssignment()
        {
            TournamentId = FP.UnknownId;
            RPE = FP.UnknownId;
        }

        /// <summary>
        /// ImportanceRating stays 0, and rpe comes before duration in the parameter order.
        /// </summary>
        public TournamentAssignment(int tournamentId, int rpe, int duration)
        {
            TournamentId = tournamentId;
            RPE = rpe;
            Duration = duration;
        }

        public TournamentAssignment(int tournamentId, int rpe, int duration, int importanceRating)
        {
            TournamentId = tournamentId;
            RPE = rpe;
            Duration = duration;
            ImportanceRating = importanceRating;
        }
    }
}
