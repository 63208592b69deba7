namespace FenlaNor.AMS.ReportEngine
{
    using FenlaNor.AMS.Expressions;
    using FenlaNor.AMS.Metadata;
    using FenlaNor.AMS.Reporting;
    using DalneTor.GameAnalysis.EventRef;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Compares data sources and collects their field names by delegating to ReportBreakdownHelper
    /// for each breakdown.
    /// </summary>
    internal static class ReportDataSourceHelper
    {
        /// <summary>
        /// Two nulls are equal. A null breakdown array and an empty one count as equal. Otherwise
        /// breakdowns are compared pairwise in order, so the same breakdowns in a different order
        /// do not match.
        /// </summary>
        public static bool EqualsForResolver(ReportDataSource dataSource1, ReportDataSource dataSource2, bool isAggregatedMustMatch, bool conditionFormulaeMustMatch, bool fieldDatesMustMatch, bool sortOrdersMustMatch, bool limitDetailsMustMatch)
        {
            // If nulls don't match, return false.
            if ((dataSource1 == null) != (dataSource2 == null)) return false;

            // Once the null check has passed, both sources are non-null here, so dataSource2 can
            // be dereferenced.
            if (dataSource1 != null)
            {
                var breakdowns1 = dataSource1.Breakdowns;
                var breakdowns2 = dataSource2.Breakdowns;

                // If one has breakdowns, but not the other, they don't match.
                if ((breakdowns1 == null || breakdowns1.Length == 0) != (breakdowns2 == null || breakdowns2.Length == 0)) return false;

                // Only if both have breakdowns, we loop through them.
                if (breakdowns1 != null && breakdowns1.Length > 0)
                {
                    // Number of breakdowns must match.
                    if (breakdowns1.Length != breakdowns2.Length) return false;

                    // Loop through breakdowns, all items must match as data tables are assembled by aligning the breakdown sequence.
                    for (int i = 0; i < breakdowns1.Length; i++)
                    {
                        // The match flags are passed through unchanged, so each caller chooses how
                        // strict the comparison is.
                        if (!ReportBreakdownHelper.EqualsForResolver(breakdowns1[i], breakdowns2[i], isAggregatedMustMatch, conditionFormulaeMustMatch, fieldDatesMustMatch, sortOrdersMustMatch, limitDetailsMustMatch)) return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Appends to fieldNames without removing duplicates. Unlike EqualsForResolver, this throws
        /// when dataSource or its Breakdowns is null.
        /// </summary>
        public static void GetReferencedFieldNames(SiteParametersContext siteParams, Sport sport, ReportDataSource dataSource, ReportBreakdownType breakdownType, IExpressionFunctions externalFunctions, Func<int, IEventRefLevel> findEventRefLevel, List<string> fieldNames, ReportDefinition definition)
        {
            foreach (ReportBreakdown breakdown in dataSource.Breakdowns)
            {
                ReportBreakdownHelper.GetReferencedFieldNames(siteParams, sport, breakdown, breakdownType, externalFunctions, findEventRefLevel, fieldNames, definition);
            }
        }

    }
}
