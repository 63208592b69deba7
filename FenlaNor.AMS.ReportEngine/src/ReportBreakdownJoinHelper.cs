/*
 * Decides whether two breakdown joins are equivalent by comparing target type, the date-from and
 * date-to strings, the condition expression text and the nested condition tree, returning false at
 * the first difference.
 */
using FenlaNor.AMS.Reporting;
using System;

namespace FenlaNor.AMS.ReportEngine {
	internal static class ReportBreakdownJoinHelper {
		public static bool EqualsForResolver(ReportBreakdownJoin join1, ReportBreakdownJoin join2) {
			if((join1 == null) != (join2 == null)) return false;

			if(join1 != null) {
				if(join1.TargetType != join2.TargetType) return false;

				// A null string and an empty string count as equal; otherwise the strings must
				// match ordinally, so a difference in case makes the joins unequal.
				if(string.IsNullOrEmpty(join1.DateFrom) != string.IsNullOrEmpty(join2.DateFrom)) return false;
				if(!string.IsNullOrEmpty(join1.DateFrom)) {
					if(!join1.DateFrom.Equals(join2.DateFrom, StringComparison.Ordinal)) return false;
				}

				if(string.IsNullOrEmpty(join1.DateTo) != string.IsNullOrEmpty(join2.DateTo)) return false;
				if(!string.IsNullOrEmpty(join1.DateTo)) {
					if(!join1.DateTo.Equals(join2.DateTo, StringComparison.Ordinal)) return false;
				}

				if(string.IsNullOrEmpty(join1.ConditionExpression) != string.IsNullOrEmpty(join2.ConditionExpression)) return false;
				if(!string.IsNullOrEmpty(join1.ConditionExpression)) {
					if(!join1.ConditionExpression.Equals(join2.ConditionExpression, StringComparison.Ordinal)) return false;
				}

				if(!ReportBreakdownJoinConditionHelper.EqualsForResolver(join1.Condition, join2.Condition)) return false;
			}

			return true;
		}
	}
}
