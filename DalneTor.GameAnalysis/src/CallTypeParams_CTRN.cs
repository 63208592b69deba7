
/*
 * CTRN settings: the CricketGeneric defaults (42 zones, no ball trace) plus legacy database type
 * support.
 */
namespace DalneTor.GameAnalysis
{
	public class CallTypeParams_CTRN : CallTypeParams_CricketGeneric
	{

        public override void InitCallTypeParams(CallTypeParams @params)
        {
            base.InitCallTypeParams(@params);
			@params.SupportsLegacyDatabaseTypes = true;
		}
	}
}
