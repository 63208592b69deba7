
/*
 * Gives AppNumber.AMS the short name and name "AMS", replacing the AppParams defaults after the
 * base hook runs.
 */
namespace DalneTor.GameAnalysis
{
	#region AppParams_Ams

	public class AppParams_Ams : AppParamsBase
	{
        
		#region AppParams_Ams Overrides
        public override void InitAppParams(AppParams @params)
        {
            base.InitAppParams(@params);

			@params.ShortName = "AMS";
			@params.Name = "AMS";
        }
        #endregion
	}

	#endregion

}
