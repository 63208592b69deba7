/*
 * Starts at Invalid_ = -1 so that fldPlayer gets 0 and Count becomes 8, the number of real fields.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum KeeperStatsCricketFieldIndex
    {
        Invalid_ = -1,
        fldPlayer,
        fldMatch,
        fldTeam,
        fldInning,
        fldStumpingsUngraded,
        fldStumpingsGrade1,
        fldStumpingsGrade2,
        fldStumpingsGrade3,
        Count,
    }
}
