/*
 * Compares two rep levels field by field. EntitiesAgree returns true when the shared routine
 * produces no difference text, and GetCompareText returns the full comma-separated list of
 * differences.
 */
using System;
using System.Linq;
using System.Text;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class RepLevelHelper
	{
		#region match logic

		public static bool EntitiesAgree(CallTypeParams callTypeParams, RepLevel repLevel1, RepLevel repLevel2)
		{
			return string.IsNullOrEmpty(GetCompareTextInternal(callTypeParams, repLevel1, repLevel2, true));
		}

		public static string GetCompareText(CallTypeParams callTypeParams, RepLevel repLevel1, RepLevel repLevel2)
		{
			return GetCompareTextInternal(callTypeParams, repLevel1, repLevel2, false);
		}

		private static string GetCompareTextInternal(CallTypeParams callTypeParams, RepLevel repLevel1, RepLevel repLevel2, bool returnAtFirstDifference)
		{
			// If either level is null the result is empty, so EntitiesAgree treats that pair as
			// agreeing.
			if (repLevel1 == null || repLevel2 == null)
				return "";
			StringBuilder bf = new StringBuilder();
			string sep = "";

			// name
			if (string.Equals(repLevel1.Name, repLevel2.Name, StringComparison.InvariantCulture) == false)
			{
				// Name and Description are compared case-sensitively under invariant-culture
				// rules; e.g. names 'A' and 'B' give "Name: 'A' v 'B'", and with
				// returnAtFirstDifference only that first text comes back.
				string compareName = "Name: '" + repLevel1.Name + "' v '" + repLevel2.Name + "'";
				if (returnAtFirstDifference)
					return compareName;
				bf.Append(sep).Append(compareName);
				sep = ", ";
			}

			// description
			if (string.Equals(repLevel1.Description, repLevel2.Description, StringComparison.InvariantCulture) == false)
			{
				string compareDescription = "Description: '" + repLevel1.Description + "' v '" + repLevel2.Description + "'";
				if (returnAtFirstDifference)
					return compareDescription;
				bf.Append(sep).Append(compareDescription);
				sep = ", ";
			}

			// no more external ids
			return bf.ToString();
		}
		#endregion
	}
}
