namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// Concrete class holding call type params for FPTM tennis.
	/// </summary>
	public class CallTypeParams_FPTM : CallTypeParams_Tennis
	{
		#region methods declared virtual, to test the Analyst product configurability
		/// <summary>
		/// Tennis defaults with the compressed playlist turned off.
		/// </summary>
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			base.InitCallTypeParams(@params);
			@params.SupportsCompressedPlaylist = false; // only one version
		}
		#endregion
	}

}
