/*
 * Codes match events, mostly as Start and End pairs where the end code is the start code plus one,
 * such as drinks 30 and 31.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum MatchEventId
    {
        StartDay = 5,
        StartSession = 10,
        EndSession = 11,
        /// <summary>
        /// Codes 20 to 24 group the innings events together.
        /// </summary>
        StartInnings = 20,
        AllOut = 21,
        Declaration = 22,
        EndOfTime = 23,
        EndInnings = 24,
        StartDrinks = 30,
        EndDrinks = 31,
        StartTimeout = 35,
        EndTimeout = 36,
        StartOtherDelay = 40,
        EndOtherDelay = 41,
        StartInjuryDelay = 45,
        EndInjuryDelay = 46,
        StartLunch = 50,
        EndLunch = 51,
        StartTea = 52,
        EndTea = 53,
        Stumps = 54,
        StartLightDelay = 55,
        EndLightDelay = 56,
        StartRainDelay = 57,
        EndRainDelay = 58,
        MilestoneMatchWin = 59,
        MilestoneSeriesWin = 60,
        StartDinner = 61,
        EndDinner = 62,
        InningTimePenalty = 500,
        /// <summary>
        /// The 700 range pairs each Replaces code with its Replaced code one higher: 700 and 701,
        /// 710 and 711, 712 and 713.
        /// </summary>
        ReplacesCovid19 = 700,
        ReplacedCovid19 = 701,
        ReplacesConcussion = 710,
        ReplacedConcussion = 711,
        ReplacesXFactor = 712,
        ReplacedXFactor = 713
    }
}
