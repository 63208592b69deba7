using DalneTor.GameAnalysis.Base;
using DalneTor.GameAnalysis.Polymorphics;
using DalneTor.GameAnalysis.Resources;
using DalneTor.GameAnalysis.Tables;
using DalneTor.Security.Entity;
using DalneTor.Utils;

namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// The only change from the generic cricket defaults is turning on the legacy database types.
	/// </summary>
	public class CallTypeParams_CTRN : CallTypeParams_CricketGeneric
	{

        public override void InitCallTypeParams(CallTypeParams @params)
        {
            base.InitCallTypeParams(@params);
			@params.SupportsLegacyDatabaseTypes = true;
		}
	}
}
