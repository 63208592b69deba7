/*
 * Fills a CallTypeParams object for IPA on top of the Rugby family defaults. The base initialiser
 * runs first, and this override then replaces or adds settings such as the continuity masks, the
 * tackle pointer limit, video file suffixes, the half start and end stat types and two external
 * link definitions for Opta identifiers. The masks are public constants, so other code can read
 * them without building a params object.
 */
using System;

namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// Concrete class holding call type params for IPA. Some current or predecessor compatibility intentional.
	/// </summary>
	public class CallTypeParams_IPA : CallTypeParams_Rugby
	{
		#region properties unique to this product: db ref masks
		public const int MaskContinuityUsesEarliestStart = 6; // bits 1,2 (positions 2,3) - must be defined very first textually
		public const int MaskContinuityUsesEarliestEnd = 7; // bits 1,2,3 (positions 2,3, 4) - must be defined very first textually
		public const int MaskContinuityMustBeInitiated = 7; // required bits 1,2,3 (positions 2,3, 4)
		public const int MaskContinuityMustBeTerminated = 1; // required bit 0 (position 1)
		#endregion

		#region methods declared virtual, to test the Analyst product configurability
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			// Must come first, because any field set both here and in CallTypeParams_Rugby keeps
			// the value assigned below.
			base.InitCallTypeParams(@params);
			@params.UsesDistances = false; // IPA was GPS; # 2852
													 // db ref masks
			@params.MaskContinuityUsesEarliestStart = MaskContinuityUsesEarliestStart;
			@params.MaskContinuityUsesEarliestEnd = MaskContinuityUsesEarliestEnd;
			@params.MaskContinuityMustBeInitiated = MaskContinuityMustBeInitiated;
			@params.MaskContinuityMustBeTerminated = MaskContinuityMustBeTerminated;
			@params.SupportsActivityCycleStartEnd = true;
			@params.SupportsPossessionStartEnd = true;
			@params.TraceIndependentOfCoding = false;
			@params.SupportsLegacyDatabaseTypes = true;
			@params.AtLeastOneModeBroadcasts = true;
			@params.MaxTacklePtr = 19;
			@params.SupportsMatchView = true;
			// Eleven entries in a fixed order, so inserting one shifts the position of every later
			// one.
			@params.VideoFilenameSuffixes = [
				"",
					 "_WIDE",
					 "_END",
					 "_TIGHT",
					 "_REVERSE",
					 "E",
					 "F",
					 "G",
					 "H",
					 "I",
					 "J"
			 ];
			@params.SupportsGAPersonReviewerRole = true;
			@params.SupportsGAPersonCitingCommissionerRole = true;
			@params.StartPeriodStatType = "SHLF";
			@params.EndPeriodStatType = "EHLF";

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
			// These must equal the indexInProduct values of the two definitions above: 3 for the
			// Int32 legacy id and 4 for the string UUID.
			@params.KnownExternalLinkIndex_OptaLegacyId = 3;
			@params.KnownExternalLinkIndex_OptaUuid = 4;

			// The broad auto-create switch stays off while the player-only one is on.
			@params.AllowImportToAutoCreateAll_Opta = false;
			@params.AllowImportToAutoCreatePlayers_Opta = true;
		}
		#endregion
	}

}
