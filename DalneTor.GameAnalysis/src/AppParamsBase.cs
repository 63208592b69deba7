
namespace DalneTor.GameAnalysis
{
	#region AppParamsBase

	/// <summary>
	/// Specifies call information for specific app
	/// </summary>
	public abstract class AppParamsBase
	{
		#region AppParamsBase Public Virtual Methods

	    /// <summary>
	    /// Does nothing here; subclasses call it first and then set their own names.
	    /// </summary>
	    public virtual void InitAppParams(AppParams @params)
		{
		}

		#endregion

	}
    #endregion

}
