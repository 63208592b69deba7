namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Byte codes; 0 covers undetermined or unavailable intent.
    /// </summary>
    public enum TrxCricketStrokeIntentId : byte // Added 31 May 2023
    {
        Unknown = 0,    // Undetermined or not available
        NoShot = 1,     // e.g. Leave or short run, no shot played at the ball
        Attacked = 2,   // e.g. Loft, dab,+ drive, pull, late cut, sweep, reverse sweep, flick, slog, ramp, reverse ramp, switch hit
        Defended = 3,   // e.g. Dead bat touch
        Neutral = 4     // e.g. Leave 6th stump, push, paddle, glance, nudge, steer
    }
}
