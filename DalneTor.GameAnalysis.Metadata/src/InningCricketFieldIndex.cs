/*
 * Names the field positions of an innings record, numbered from 0 in declaration order, and the
 * status codes an innings can carry.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum InningCricketFieldIndex
    {
        fldMatch,
        fldTeamBatting,
        fldInning,
        fldSession,
        fldDayCount,
        fldMins,
        fldTeamBowling,
        fldNorthAtTop,
        fldPitchCondition,
        fldOutfieldCondition,
        fldNEndUmpire,
        fldSEndUmpire,
        fldTemperatureId,
        fldHumidityId,
        fldWindConditionId,
        fldCloudCoverId,
        fldCloudColorId,
        fldPowerPlayIds,
        fldPowerPlayStartOvers,
        fldPowerPlayEndOvers,
        fldPowerPlayOutfieldMaxFielderCounts,
        fldBattingReferralsLimit,
        fldBowlingReferralsLimit,
        /// <summary>
        /// The ten external id slots take indexes 23 to 32, so Count comes out as 33.
        /// </summary>
        fldExternalIds0,
        fldExternalIds1,
        fldExternalIds2,
        fldExternalIds3,
        fldExternalIds4,
        fldExternalIds5,
        fldExternalIds6,
        fldExternalIds7,
        fldExternalIds8,
        fldExternalIds9,
        Count
    }

    /// <summary>
    /// Status values step by 100, and share Unknown = 28 with several other code enums here.
    /// </summary>
    public enum InningStatusId
    {
        Unknown = 28,
        NotYetStarted = 100,
        InProgress = 200,
        Completed = 300
    }
}
