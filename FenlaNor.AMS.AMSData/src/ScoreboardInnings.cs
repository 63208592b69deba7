/*
 * Groups one innings of a scoreboard under a title, with batting and bowling lines kept as
 * separate lists that stay null until assigned.
 */
using DalneTor.Playlist;

namespace FenlaNor.AMS.AMSData
{
    public sealed class ScoreboardInnings
    {
        public string Title { get; set; }
        public System.Collections.Generic.IList<ScoreboardLine> Batting { get; set; }
        public System.Collections.Generic.IList<ScoreboardLine> Bowling { get; set; }
    }
}
