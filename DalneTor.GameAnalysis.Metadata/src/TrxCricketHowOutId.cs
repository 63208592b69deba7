namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Values are user-facing ids starting at 0 and must match the listed header.
    /// </summary>
    public enum TrxCricketHowOutId : byte   // Controlled by user, use specific id starting at 0
    {   // See AnalyzerCricket\ShotQ.H - ShotQCricketHowOutId

        // ftTrxCricketHowOutId
        NotOut = 0,
        RetiredHurt = 1,
        AbsentInjured = 2,
        Absent = 3,
        Bowled = 4,
        Caught = 5,
        Lbw = 6,
        HitWicket = 7,
        Stumped = 8,
        RunOut = 9,
        HandledBall = 10,
        HitBallTwice = 11,
        ObstructedField = 12,
        Retired = 13,
        TimedOut = 14
    }
}
