/*
 * Configures OPRL on top of the rugby league family defaults. The base runs first, and this
 * override then enables game clock, pools, media, history, GPS, sideline and related views, turns
 * exports and distance-out off, and applies continuity masks 0, 1, 1 and 1. It also defines one
 * external link keyed by club video file code.
 */
using System;

namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Concrete class holding call type params for OPRL
    /// </summary>
    public class CallTypeParams_OPRL : CallTypeParams_RLeague
    {
        #region properties unique to this product: db ref masks
        /// <summary>
        /// Zero marks no bit as using the earliest start, while bit 0 is used for the end and is
        /// required to be both initiated and terminated.
        /// </summary>
        public const int MaskContinuityUsesEarliestStart = 0;  // must be defined very first textually
        public const int MaskContinuityUsesEarliestEnd = 1; // must be defined very first textually
        public const int MaskContinuityMustBeInitiated = 1;
        public const int MaskContinuityMustBeTerminated = 1;
        #endregion

        #region methods declared virtual, to test the Analyst product configurability
        public override void InitCallTypeParams(CallTypeParams @params)
        {
            // Runs first, so RLeague values such as UsesDistances true and the 13-player limit
            // stay in force unless reassigned below.
            base.InitCallTypeParams(@params);
            @params.UseGameClock = true;
            @params.UsesPools = true;
            @params.TraceCallerDelaySecs = 1;
            @params.SupportsDumpLevels = true;
            @params.ReportsMatchCountsAsIntegers = true;
            @params.SupportsStatsHistSpecific = true;
            @params.SupportsMedia = true;
            @params.SupportsLegacyDatabaseTypes = true;
            @params.ShowMatchAttendance = true;
            @params.ShowMatchCoverage = true;
            @params.ShowMatchMultiHeaderCount = true;
            @params.SupportsHistory = true;
            @params.SupportsDCHistory = true;
            @params.UsesMatchTOD = true;
            @params.AtLeastOneModeBroadcasts = true;
            // Set false explicitly rather than left to whatever the base classes assign.
            @params.AtLeastOneModeExports = false;
            @params.SupportsDistanceOut = false; // only RU, OPRU, IPA
            @params.SupportsMatchView = true;
            @params.SupportsGps = true;
            @params.SupportsSideline = true;
            @params.SupportsRefCode = true;
            @params.SupportsRepHistory = true;

            @params.MaskContinuityUsesEarliestStart = MaskContinuityUsesEarliestStart;
            @params.MaskContinuityUsesEarliestEnd = MaskContinuityUsesEarliestEnd;
            @params.MaskContinuityMustBeInitiated = MaskContinuityMustBeInitiated;
            @params.MaskContinuityMustBeTerminated = MaskContinuityMustBeTerminated;

            @params.ExternalLinkDefs =
            [
                // link by club video file code
                // format rules are internal to OPRL
                // src_StotsDb sets and exports it
                new ExternalLinkDef(
                    dataType: ExternalLinkDataType.String,
                    scopes: [ExternalLinkScope.Club],
                    indexInProduct: 0,
                    displayName: "Video file code"
                ),
            ];
            // Points the known legacy-id slot at index 0, which is the indexInProduct of the
            // single club video-file-code definition above.
            @params.KnownExternalLinkIndex_OptaLegacyId = 0;
        }
        #endregion
    }
}
