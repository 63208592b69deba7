
/*
 * AnalyzerMobile app settings: both names become "AnalyzerMobile". Short-name lookups compare
 * whole strings, so this never matches "Analyzer".
 */
namespace DalneTor.GameAnalysis
{
	#region AppParams_AnalyzerMobile

	public class AppParams_AnalyzerMobile : AppParamsBase
	{
        
		#region AppParams_AnalyzerMobile Overrides
        public override void InitAppParams(AppParams @params)
        {
            base.InitAppParams(@params);

			@params.ShortName = "AnalyzerMobile";
			@params.Name = "AnalyzerMobile";
        }
        #endregion
	}

	#endregion

}
