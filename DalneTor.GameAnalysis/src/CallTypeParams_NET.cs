/*
 * Adds nothing of its own; the NET call type takes every setting from CallTypeParams_Netball.
 */
namespace DalneTor.GameAnalysis
{
	public class CallTypeParams_NET : CallTypeParams_Netball
	{
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			base.InitCallTypeParams(@params);
		}
	}
}
