/*
 * Adds nothing of its own; the HFP call type takes every setting from CallTypeParams_Hockey.
 */
namespace DalneTor.GameAnalysis
{
	public class CallTypeParams_HFP : CallTypeParams_Hockey
	{
		public override void InitCallTypeParams(CallTypeParams @params)
		{
			base.InitCallTypeParams(@params);
		}
	}
}
