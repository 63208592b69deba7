using System;

namespace FenlaNor.AMS.Core
{
    /// <summary>
    /// Summary description for bodychart_injury_code
    /// </summary>
    #region bodychart_injury_code Class
    public sealed class BodyChartInjuryCode
    {
        /// <summary>
        /// Pairs an injury code with its first category and display name. All fields are public and
        /// stay at their defaults until set.
        /// </summary>
        public Int32 InjuryCode;	// fp_code_type_id
        public Int32 Category1;	// fp_code_type_id        
        public string Name;			// fpc_name
        public BodyChartInjuryCode()
        {
        }
    }
    #endregion // bodychart_injury_code Class
}
