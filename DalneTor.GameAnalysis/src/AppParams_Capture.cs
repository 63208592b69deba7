
/*
 * Capture app settings: after the base hook runs, the default "App" and "Application" names are
 * replaced by "Capture".
 */
namespace DalneTor.GameAnalysis
{
	#region AppParams_Capture

	public class AppParams_Capture : AppParamsBase
	{
        
		#region AppParams_Capture Overrides
        public override void InitAppParams(AppParams @params)
        {
            base.InitAppParams(@params);

			@params.ShortName = "Capture";
			@params.Name = "Capture";
        }
        #endregion
	}

	#endregion

}
