/*
 * Numbers the fields of a cricket striker statistics record by position from fldPlayer at 0, so
 * Count is 15. Invalid_ at -1 marks no field.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public enum StrikerStatsCricketFieldIndex   // StrikerStatsCricketFieldIndex NOT the same as StrikerStatsFieldIndex
    {
        Invalid_ = -1,

        fldPlayer,
        fldMatch,
        fldTeam,
        fldInning,

        fldSPos,

        fldHowOut,

        fldHowOutDescription,
        fldHowOutBowler,
        fldHowOutFielder,
        fldBallFaced,
        fldMinutesBatted,
        fldRunsScored,
        fldNotOuts,
        fldFoursHit,
        fldSixesHit,

        Count
    }
}
