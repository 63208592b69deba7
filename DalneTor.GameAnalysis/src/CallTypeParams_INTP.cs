namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// Concrete class holding call type params for INTP
	/// </summary>
	public class CallTypeParams_INTP : CallTypeParams_Rugby
	{
		#region properties unique to this product: db ref masks
		/// <summary>
		/// In binary, 4095 is twelve bits set and 4094 is the same bits without bit 0. 3073 sets
		/// bits 0, 10 and 11.
		/// </summary>
		public const int MaskContinuityUsesEarliestStart = 4094; // must be defined very first textually
		public const int MaskContinuityUsesEarliestEnd = 4095; // must be defined very first textually
		public const int MaskContinuityMustBeInitiated = 4095; // INTP uses entire db, subject to any UpUnused flags
		public const int MaskContinuityMustBeTerminated = 3073; // INTP calculates & stores stats but most are not in any telestrator modes so not used
		#endregion

		#region methods declared virtual, to test the Analyst product configurability
		/// <summary>
		/// Runs the rugby defaults first, then sets the masks and INTP features.
		/// </summary>
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			base.InitCallTypeParams(@params);

			// db ref masks
			@params.MaskContinuityUsesEarliestStart = MaskContinuityUsesEarliestStart;
			@params.MaskContinuityUsesEarliestEnd = MaskContinuityUsesEarliestEnd;
			@params.MaskContinuityMustBeInitiated = MaskContinuityMustBeInitiated;
			@params.MaskContinuityMustBeTerminated = MaskContinuityMustBeTerminated;

			@params.SupportsCompressedPlaylist = true;
			@params.SupportsActivityCycleStartEnd = true;
			@params.SupportsPossessionStartEnd = true;
			@params.UsesDistances = true;
			// Repeats the rugby hard limit of 60, so the value holds even if the base changes.
			@params.HardMaxMinsPerPeriod = 60;
			@params.SupportsMedia = true;
			@params.SupportsMatchView = true;
			@params.AtLeastOneModeBroadcasts = true;
			// Allows up to 20 tackle (phase) pointers, more than the rugby default.
			@params.MaxTacklePtr = 20;
			@params.SupportsImportMatchFromCsv = true;
			@params.SupportsGps = true;
			@params.SupportsSideline = true;
			@params.SupportsHistory = true;
			@params.SupportsDCHistory = true;
		}
		#endregion
	}
}
