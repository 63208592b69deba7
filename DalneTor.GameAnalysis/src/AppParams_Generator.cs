
/*
 * Generator app settings: both names become "Generator". ProductParams_Generator uses the same
 * short name in the separate product table.
 */
namespace DalneTor.GameAnalysis
{
	#region AppParams_Generator

	public class AppParams_Generator : AppParamsBase
	{
        
		#region AppParams_Generator Overrides
        public override void InitAppParams(AppParams @params)
        {
            base.InitAppParams(@params);

			@params.ShortName = "Generator";
			@params.Name = "Generator";
        }
        #endregion
	}

	#endregion

}
