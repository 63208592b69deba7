/*
 * Mutable injury record held in public fields: a date, two integer code ids, two return texts, an
 * id and a link string. It has no logic and no checks.
 */
using System;

namespace FenlaNor.AMS.Core
{
    /// <summary>
    /// Summary description for bodychart_injury
    /// </summary>
    #region bodychart_injury Class
    public sealed class BodyChartInjury
    {
        /// <summary>
        /// Nothing assigns defaults, so an unset date is DateTime.MinValue and unset strings stay
        /// null.
        /// </summary>
        public DateTime InjuryDate;		// md_datetime_not_null
        public Int32 InjuryCode;		// fp_code_type_id
        public Int32 InjurySide;		// fp_code_type_id
        public string ReturnToTraining;				// mdrep_text
        public string ReturnToPlaying;				// mdrep_text        
        public Int32 Id;        
        public string HtmlLink;
        public BodyChartInjury()
        {
        }
    }

    #endregion // bodychart_injury Class
}
