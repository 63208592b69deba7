
/*
 * Call-type settings for CLTD; the override only calls base, so they are identical to the cricket
 * base.
 */
namespace DalneTor.GameAnalysis
{
	#region CallTypeParams_CLTD

	public class CallTypeParams_CLTD : CallTypeParams_Cricket
	{

        public override void InitCallTypeParams(CallTypeParams @params)
        {
            base.InitCallTypeParams(@params);
		}
	}
	#endregion

}
