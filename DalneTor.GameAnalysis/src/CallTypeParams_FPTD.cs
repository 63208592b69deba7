namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// Concrete class holding call type params for FPTD tennis.
	/// </summary>
	public class CallTypeParams_FPTD : CallTypeParams_Tennis
	{
		#region methods declared virtual, to test the Analyst product configurability
		/// <summary>
		/// Tennis defaults with the compressed playlist turned off.
		/// </summary>
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			base.InitCallTypeParams(@params);
			@params.SupportsCompressedPlaylist = false;
		}
		#endregion
	}

}
