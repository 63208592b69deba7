namespace FenlaNor.AMS.ReportEngine
{
    using FenlaNor.AMS.Reporting;
    using System;

    public static class ReportSortExpressionHelper
    {
        /// <summary>
        /// Two nulls are equal. A null expression and an empty one count as equal. Formulas are
        /// compared ignoring case, so "Score" matches "score".
        /// </summary>
        public static bool IsEqual(ReportSortExpression sortExpression1, ReportSortExpression sortExpression2, bool ascendingMustMatch)
        {
            // If nulls don't match, return false.
            if ((sortExpression1 == null) != (sortExpression2 == null)) return false;

            if (sortExpression1 != null)
            {
                // If one has a sort expression and the other does not, the resolvers are not equal.
                if (string.IsNullOrEmpty(sortExpression1.Expression) != string.IsNullOrEmpty(sortExpression2.Expression)) return false;

                // Only if both have non-empty sort formula, we compare it; ascending flags are compared if 1. formulae match, and 2. caller is requesting a match.
                if (!string.IsNullOrEmpty(sortExpression1.Expression))
                {
                    if (!string.Equals(sortExpression1.Expression, sortExpression2.Expression, StringComparison.OrdinalIgnoreCase)) return false;
                    // Ascending is checked only when both formulas are non-empty; with no formula
                    // the direction is ignored.
                    if (ascendingMustMatch && sortExpression1.Ascending != sortExpression2.Ascending) return false;
                }
            }

            return true;
        }
    }
}
