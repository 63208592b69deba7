
/*
 * Base for generic cricket call types such as CTRN. Unlike CallTypeParams_Cricket, it derives
 * directly from CallTypeParamsBase and sets only 42 zones and no ball trace.
 */
namespace DalneTor.GameAnalysis
{
	#region CallTypeParams_CricketGeneric

	public abstract class CallTypeParams_CricketGeneric : CallTypeParamsBase
	{
		#region CallTypeParams_CricketGeneric Overrides

        public override void InitCallTypeParams(CallTypeParams @params)
        {
            base.InitCallTypeParams(@params);

			@params.ZoneCount = 42;
			@params.SupportsBallTrace = false;
		}

        #endregion

	}

	#endregion

}
