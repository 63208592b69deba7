namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Base class defining call type params for tennis.
    /// </summary>
    public abstract class CallTypeParams_Tennis : CallTypeParamsBase
    {
        /// <summary>
        /// Tennis settings: a tackle means a whole point, a period means a set, and player and
        /// position features are turned off.
        /// </summary>
        public override void InitCallTypeParams(CallTypeParams @params)
        {
            base.InitCallTypeParams(@params);
            // make tackle be whole point
            @params.SupportsThisTackle = true;
            @params.ThisTackleLiteral="Whole point";

            // score parts
            @params.UsesScoreParts = [
                true, // attack: needed for ongoing - all analysts are attack by team
                false, // attack in sets
				false, // attack in games
				false, // attack in points
				false, // defence in sets
				false, // defence in games
			];

            // Tennis uses 100 zones, far more than the rugby and rules products.
            @params.ZoneCount = 100;
            // 5 periods covers up to five sets.
            @params.MaxPeriodId = 5;
            @params.NormalMaxPeriodId = 5;
			@params.HardMaxPeriodId = 5;
            @params.MaxTrxMinuteIntervalPtr = 18;
            @params.HardMaxMinsPerPeriod = 90;
            @params.MaxMinsPerPeriod = 90;

			@params.SupportsEventOutcomes = true; // #3660
			// The serve code starts a tackle (point) for event outcomes.
			@params.EventOutcomeTackleStartCode = "SRVS";
			@params.OutcomeParametersInheritedFromSourceEvents = "$Long2$";

			@params.UsesPositions = false;
			@params.UsesCompetitionTables = false;
			@params.UsesNaturalHand = true; // ball hand is natural dominant for tennis, not deliberate
			@params.SupportsCoachBiographicalDetails = false; // no biographical data collection
			@params.SupportsFreeReason = false;
			@params.SupportsJuniorClub = false;
			@params.SupportsPlayerNumber = false;
			@params.SupportsPlayerPosition = false;
			@params.SupportsPlayerPosition2 = false;
			@params.SupportsPlayerCaptain = false;
			@params.SupportsOfficialNumber = false;

			@params.ReportsMatchCountsAsIntegers = true;
			// unchecked is required because 0xffffff00 is above int.MaxValue. The value is the
			// ARGB bits for opaque yellow.
			@params.BallColorArgb = unchecked((int)0xffffff00); // Yellow

			@params.SupportsScoreOnTrx = true;

			@params.SupportsTraceShowByTackle = true; // show by rally (#4052)
			@params.SupportsTraceShowByShot = true;

			@params.TraceIndependentOfCoding = false;
			@params.SupportsTraceShowDotsEverySecond = false;
			@params.SupportsTraceShowStraightLines = false;
			@params.RequiresMergeTraceDigital = false; // #6167


			// Set to 50 so a single period will not exceed the tackle pointer limit.
			@params.MaxTacklePtr = 50; // generous

			@params.SupportsSeriesGender = true;
			@params.SupportsClubGender = true;
			@params.SupportsPlayerGender = true;

			@params.SupportsPossessionTime = false; // #3660
			@params.UsesDistances = false;
		}
	}

}
