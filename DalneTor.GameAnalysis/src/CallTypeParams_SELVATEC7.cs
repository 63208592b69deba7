/*
 * Configures the sevens product on the Rugby defaults, cutting the run-on squad to 7 and using
 * one-minute transaction intervals with a pointer limit of 7. Otherwise it mirrors IPA: the same
 * continuity masks, half start and end stat types, reviewer role and the two Opta external links
 * at indexes 3 and 4.
 */
using System;

namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// Concrete call types comprising the SELVATEC Sevens Match Analyst product family
	/// </summary>
	public class CallTypeParams_SELVATEC7 : CallTypeParams_Rugby
	{
		#region methods declared virtual, to test the Analyst product configurability
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			base.InitCallTypeParams(@params);

			@params.MaskContinuityUsesEarliestStart = 6;
			@params.MaskContinuityUsesEarliestEnd = 7;
			@params.MaskContinuityMustBeInitiated = 7;
			@params.MaskContinuityMustBeTerminated = 1;

			@params.UsesDistances = false; // IPA was GPS; # 2852

			@params.SupportsActivityCycleStartEnd = true;
			@params.SupportsPossessionStartEnd = true;
			@params.TraceIndependentOfCoding = false;
			@params.SupportsLegacyDatabaseTypes = true;
			// Overrides the Rugby default of 15 set in the base call.
			@params.MaxRunOnPlayersInTeam = 7;
			@params.AtLeastOneModeBroadcasts = true;
			@params.MaxTacklePtr = 19;
			@params.SupportsMatchView = true;

			@params.TrxMinuteIntervalName = "One";
			// Replaces the Rugby value of 9.
			@params.MaxTrxMinuteIntervalPtr = 7;
			@params.MinsInTrxMinuteInterval = 1;
			// Reads the MinsInTrxMinuteInterval value just assigned, giving 60 * 1 = 60 seconds;
			// moving this line above the previous one would use the earlier value instead.
			@params.SecsInTrxMinuteInterval = 60 * @params.MinsInTrxMinuteInterval;

			// FantasyViewer support (#7717)
			@params.StartPeriodStatType = "SHLF";
			@params.EndPeriodStatType = "EHLF";

			@params.SupportsGAPersonReviewerRole = true;

			@params.ExternalLinkDefs =
			[
					new ExternalLinkDef(
						dataType: ExternalLinkDataType.Int32,
						scopes: [ExternalLinkScope.Match, ExternalLinkScope.Season, ExternalLinkScope.Series, ExternalLinkScope.Pool, ExternalLinkScope.Round, ExternalLinkScope.Club, ExternalLinkScope.Player, ExternalLinkScope.Official, ExternalLinkScope.Venue],
						indexInProduct: 3,
						displayName: "Opta Legacy Id"
					),
					new ExternalLinkDef(
						dataType: ExternalLinkDataType.String,
						scopes: [ExternalLinkScope.Match, ExternalLinkScope.Season, ExternalLinkScope.Series,  ExternalLinkScope.Pool, ExternalLinkScope.Round, ExternalLinkScope.Club, ExternalLinkScope.Player, ExternalLinkScope.Official, ExternalLinkScope.Venue],
						indexInProduct: 4,
						displayName: "Opta UUID"
					),
			];
			// Must match indexInProduct 3 and 4 of the definitions above.
			@params.KnownExternalLinkIndex_OptaLegacyId = 3;
			@params.KnownExternalLinkIndex_OptaUuid = 4;

			// Opta import may auto-create players only, not every kind of entity.
			@params.AllowImportToAutoCreateAll_Opta = false;
			@params.AllowImportToAutoCreatePlayers_Opta = true;
		}
		#endregion
	}

}
