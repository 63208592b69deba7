/*
 * Holds one app's names and its AppNumber, which is fixed by the constructor and read-only.
 * ShortName and Name start as "App" and "Application" until an AppParamsBase override replaces
 * them.
 */
using System.Linq;

namespace DalneTor.GameAnalysis
{
	#region AppParams

	public sealed class AppParams
	{
		#region AppParams Constructor

		public AppParams(AppNumber appNumber)
		{
			AppNumber = appNumber;
		}

		#endregion

		#region AppParams Public Properties

		// Members that can be set via Init methods

        //-------------------GenerateSourceAppParams
		public string ShortName { get; set; } = "App";
		public string Name { get; set; } = "Application";
		//-------------------endGenerateSourceAppParams

		#region Retrieved from parameters

		public AppNumber AppNumber {
			get;
		}
		#endregion

		#endregion

	}
	#endregion

}
