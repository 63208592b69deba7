/*
 * Configures IREF on the Rugby defaults, turning off distances and turning on ball trace, zones,
 * match view and advantage timing, with one transaction code that opens an advantage and two that
 * close it.
 */
namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// Concrete class holding call type params for IREF
	/// </summary>
	public class CallTypeParams_IREF : CallTypeParams_Rugby
	{
		#region methods declared virtual, to test the Analyst product configurability
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			base.InitCallTypeParams(@params);
			@params.UsesDistances = false;
			@params.SupportsBallTrace = true;
			@params.SupportsLegacyDatabaseTypes = true;
			@params.AtLeastOneModeBroadcasts = true;
			@params.SupportsMatchView = true;
			@params.UsesZones = true;
			@params.UsesAdvantageMillisecs = true;
			@params.TrxTypesStartingAdvantage = [
				 "ADV"
			 ];
			@params.TrxTypesEndingAdvantage = [
				 "ADOV",
					 "ADBK"
			 ];
			@params.SupportsHistory = true;
		}
		#endregion
	}

}
