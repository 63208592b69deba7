/*
 * Names the stroke a batter played as single-byte codes, so a stored value must fit 0 to 255 and
 * match one of these numbers to map back to a name.
 */
namespace DalneTor.GameAnalysis.Metadata
{   // See ShotQ.H ShotQCricketStrokeIc
    /// <summary>
    /// Byte codes; 0 means not coded manually.
    /// </summary>
    public enum TrxCricketStrokeId : byte
    {   // Default 0 is not manual

        /// <summary>
        /// As the enum's default value, an unset field or array slot of this type reads as Unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Values 1 to 27 run without gaps.
        /// </summary>
        Leave = 1,
        Lofted = 2,
        BackDefence = 3,
        FrontDefence = 4,
        Advance = 5,
        CutOrDab = 6,
        Drive = 7,
        Pull = 8,
        Sweep = 9,
        Glance = 10,
        DownLeg = 11,
        Slog = 12,
        SlogAttempt = 13,
        NoShot = 14,
        SlogSweep = 15,
        Hook = 16,
        Ramp = 17,
        ReverseSweep = 18,
        Worked = 19,
        Pushed = 20,
        Flick = 21,
        Steer = 22,
        LateCut = 23,

        /// <summary>
        /// Value 28 is left unassigned between SwitchHit and Padded.
        /// </summary>
        Fended = 24,
        Dropped = 25,
        Scoop = 26,
        SwitchHit = 27,

        /// <summary>
        /// After the gap at 28, values run consecutively from 29 to 54.
        /// </summary>
        Padded = 29,
        Strong = 30,
        Neutral = 31,
        ReverseScoop = 32,
        BackCut = 33,
        BackDriveOnOff = 34,
        Bunt = 35,
        CutOff = 36,
        CutOn = 37,
        Forward = 38,
        ForwardCut = 39,
        ForwardDriveOnOff = 40,
        HookCut = 41,
        PullOff = 42,
        PullOn = 43,
        Ignored = 44,
        NO_OFF = 45,
        NO_ON = 46,
        NO_OUT = 47,
        NO_THI = 48,
        SpoonOff = 49,
        SpoonOn = 50,
        SpoonOut = 51,
        SpoonThi = 52,
        Upper = 53,
        /// <summary>
        /// 54 is the highest value here; casting a larger byte still succeeds but gives an unnamed
        /// value.
        /// </summary>
        UH_OH = 54,
    }
}
