/*
 * Compares two breakdown limit fields by their Field name only, treating null and empty names
 * alike.
 */
using FenlaNor.AMS.Reporting;
using System;

namespace FenlaNor.AMS.ReportEngine {
	public static class ReportBreakdownLimitFieldHelper {
		public static bool IsEqual(ReportBreakdownLimitField limitField1, ReportBreakdownLimitField limitField2) {
			if((limitField1 == null) != (limitField2 == null)) return false;

			if(limitField1 != null) {
				if(string.IsNullOrEmpty(limitField1.Field) != string.IsNullOrEmpty(limitField2.Field)) return false;
				if(!string.IsNullOrEmpty(limitField1.Field)) {
					// Case is ignored here, unlike the ordinal checks used for joins.
					if(!limitField1.Field.Equals(limitField2.Field, StringComparison.OrdinalIgnoreCase)) return false;
				}
			}

			return true;
		}
	}
}
