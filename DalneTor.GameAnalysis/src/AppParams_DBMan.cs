
/*
 * DBMan app settings: both names become "DBMan", so AppShortName2AppNumber maps "dbman" or "DBMAN"
 * to this app.
 */
namespace DalneTor.GameAnalysis
{
	#region AppParams_DBMan

	public class AppParams_DBMan : AppParamsBase
	{
        
		#region AppParams_DBMan Overrides
        public override void InitAppParams(AppParams @params)
        {
            base.InitAppParams(@params);

			@params.ShortName = "DBMan";
			@params.Name = "DBMan";
        }
        #endregion
	}

	#endregion

}
