/*
 * Converts chart-helper axis data into an external copy by converting each axis item in order.
 */
using System.Collections.Generic;
using FenlaNor.AMS.Core;
using System.Linq;
using DalneTor.GameAnalysis.EventRef;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    public class AxisDataExternal
    {
        public static AxisDataExternal ToAxisDataExternal(ReportChartHelper.AxisData from)
        {
            var to = new AxisDataExternal();

            // A null source list gives null Items, overriding the empty default list.
            to.Items = from.Items == null ? null : from.Items.Select(x => ResolvedAxisDataItemExternal.ToResolvedAxisDataItemExternal(x)).ToList();

            return to;
        }

        /// <summary>
        /// Empty by default, so only conversion from a null list leaves it null.
        /// </summary>
        public List<ResolvedAxisDataItemExternal> Items { get; set; } = new List<ResolvedAxisDataItemExternal>();
    }
}
