namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// Concrete class holding call type params for SW05
	/// </summary>
	public class CallTypeParams_SW05 : CallTypeParams_Rugby
	{
		#region methods declared virtual, to test the Analyst product configurability
		/// <summary>
		/// SW05 turns off ball trace, legacy database types and zones on top of the rugby defaults.
		/// </summary>
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			base.InitCallTypeParams(@params);
			@params.SupportsBallTrace = false;
			@params.SupportsLegacyDatabaseTypes = false; // only really old not even Titanxml back populated
			@params.UsesZones = false; // #6719
		}
		#endregion
	}

}
