using System;

namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// Concrete class holding call type params for OPRU. Some current or predecessor compatibility intentional.
	/// </summary>
	public class CallTypeParams_OPRU : CallTypeParams_Rugby
	{
		#region id of cross-product external links for an OPRU video file code
		/// <summary>
		/// Gives a name to link slot 0 so the def and the known index below cannot drift apart.
		/// </summary>
		public enum KnownExternalIdIndex_OPRU
		{
			OptaLegacyId = 0,
		}
		#endregion

		#region methods declared virtual, to test the Analyst product configurability
		/// <summary>
		/// Runs the rugby defaults, then sets OPRU possession codes, card stats and the link.
		/// </summary>
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			base.InitCallTypeParams(@params);

			@params.SupportsCompressedPlaylist = true;
			@params.SupportsActivityCycleStartEnd = true;
			@params.SupportsPossessionStartEnd = true;
			@params.UsesDistances = true;
			@params.HardMaxMinsPerPeriod = 60;
			@params.SupportsHistory = false; // video and/or StolDb not ready in this installation state or product config
			@params.SupportsMedia = true;
			@params.SupportsMatchView = true;
			@params.AtLeastOneModeBroadcasts = true;
			// These codes mark where a possession starts, becomes usable and ends.
			@params.TrxTypeStartingPossession = "STPS";
			@params.TrxTypeStartingUsablePossession = "STUS";
			@params.TrxTypeEndingPossession = "ENPS";
			@params.MaxTacklePtr = 20;
			@params.SupportsImportMatchFromCsv = true;

			@params.ExternalLinkDefs =
			[
				// link by video file code
				// format rules are internal to OPRU
				// src_StotsDb sets and exports it
				new ExternalLinkDef(
					dataType: ExternalLinkDataType.String,
					scopes: [ExternalLinkScope.Club],
					indexInProduct: (int)KnownExternalIdIndex_OPRU.OptaLegacyId,
					displayName: "Video file code"
				),
			];
			@params.KnownExternalLinkIndex_OptaLegacyId = (int)KnownExternalIdIndex_OPRU.OptaLegacyId;

			@params.YellowCardOffStatType = "YELS";
			@params.RedCardOffStatType = "REDS";
			// Each code here counts as a player leaving the field. It includes the yellow and red
			// card codes set above.
			@params.OffFieldStatTypes = [
				 "INOF",
					 "YELS",
					 "REDS"
			 ];
			// Each code here counts as a player coming onto the field.
			@params.OntoFieldStatTypes = [
				 "INON",
					 "YCON"
			 ];
		}
		#endregion
	}
}
