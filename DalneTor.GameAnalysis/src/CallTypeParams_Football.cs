
/*
 * Football call-type defaults, applied before subclasses such as SDSF add their own. They set 40
 * zones and a 45-minute period below a hard cap of 60, and use distances while turning tackles and
 * possessions off.
 */
namespace DalneTor.GameAnalysis
{
	#region CallTypeParams_Football

	public abstract class CallTypeParams_Football : CallTypeParamsBase
	{
		#region CallTypeParams_Football Overrides

        public override void InitCallTypeParams(CallTypeParams @params)
        {
            base.InitCallTypeParams(@params);

			@params.ZoneCount = 40;

			@params.MaxTrxMinuteIntervalPtr = 9;

			@params.HardMaxMinsPerPeriod = 60;
			@params.MaxMinsPerPeriod = 45;

			@params.ReportsMatchCountsAsIntegers = true;

			@params.SupportsDumpLevels = true;

			@params.ClampPlayingSecsInPeriod = true;
			@params.ShowInterchangeMenuInCapture = false;

			@params.UsesTackles = false;
			@params.UsesPossessions = false;
			@params.UsesDistances = true;

			// The interchange on and off codes also appear in OntoFieldStatTypes and
			// OffFieldStatTypes, so those lists must keep containing them if either code changes.
			@params.InterchangeOnStatType = "SBON";
			@params.InterchangeOffStatType = "SBOF";

			@params.OffFieldStatTypes = new[] { "INOF", "SBOF", "YCOF", "REDC" };
			@params.OntoFieldStatTypes = new[] { "INON", "SBON", "YCON" };
		}
        #endregion

	}

	#endregion

}
