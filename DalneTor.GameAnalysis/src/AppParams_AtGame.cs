
/*
 * AtGame app settings: ShortName is "AtGame" for lookups, and Name is "At Game", with a space, for
 * display.
 */
namespace DalneTor.GameAnalysis
{
	#region AppParams_AtGame

	public class AppParams_AtGame : AppParamsBase
	{
        
		#region AppParams_AtGame Overrides
        public override void InitAppParams(AppParams @params)
        {
            base.InitAppParams(@params);

			@params.ShortName = "AtGame";
			@params.Name = "At Game";
        }
        #endregion
	}

	#endregion

}
