
/*
 * Gives AppNumber.Analyzer the short name and name "Analyzer"; AppShortName2AppNumber matches this
 * short name ignoring case.
 */
namespace DalneTor.GameAnalysis
{
	#region AppParams_Analyzer

	public class AppParams_Analyzer : AppParamsBase
	{
        
		#region AppParams_Analyzer Overrides
        public override void InitAppParams(AppParams @params)
        {
            base.InitAppParams(@params);

			@params.ShortName = "Analyzer";
			@params.Name = "Analyzer";
        }
        #endregion
	}

	#endregion

}
