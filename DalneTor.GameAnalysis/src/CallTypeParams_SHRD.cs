namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// Concrete params for the Sports Analyst portal + football + rugby + rules.
    /// </summary>
    public class CallTypeParams_SHRD : CallTypeParams_SportsAnalyst
	{
        /// <summary>
        /// Adds nothing to the SportsAnalyst defaults.
        /// </summary>
        public override void InitCallTypeParams(CallTypeParams @params)
        {
            base.InitCallTypeParams(@params);
        }
    }
}
