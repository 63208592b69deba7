
/*
 * Digitizer app settings: after the base hook runs, the default ShortName and Name are both
 * replaced by "Digitizer".
 */
namespace DalneTor.GameAnalysis
{
	#region AppParams_Digitizer

	public class AppParams_Digitizer : AppParamsBase
	{
        
		#region AppParams_Digitizer Overrides
        public override void InitAppParams(AppParams @params)
        {
            base.InitAppParams(@params);

			@params.ShortName = "Digitizer";
			@params.Name = "Digitizer";
        }
        #endregion
	}

	#endregion

}
