/*
 * Calls the base initialiser first, then sets both the short and display names to VidMan.
 */
namespace DalneTor.GameAnalysis
{
	public class AppParams_VidMan : AppParamsBase
	{
		public override void InitAppParams(AppParams @params)
		{
			base.InitAppParams(@params);
			@params.ShortName = "VidMan";
			@params.Name = "VidMan";
		}
	}
}
