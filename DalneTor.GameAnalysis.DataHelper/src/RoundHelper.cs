/*
 * Supports deleting and matching rounds. ValidDelete searches for any match still using the
 * round's season, series, optional pool and round, and returns a blocking message. EntitiesAgree
 * and GetCompareText share one comparison routine that either stops at the first differing field
 * or joins every difference into one comma-separated string.
 */
using System;
using System.Linq;
using System.Text;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class RoundHelper
	{
		/// <summary>
		/// Full table name for rounds, built from the shared metadata prefix.
		/// </summary>
		private const string _tableName = DBMetadata.TblPrefix + "Round";

		public static bool ValidDelete(DBDatabase db, int seasonId, int seriesId, int poolId, int roundId, bool dbUsesPools, string matchLiteralUL, string roundLiteralUL, bool allowMatches, out string message)
		{
			SqlBuilder builder = db.CreateSqlBuilder();
			builder.AppendNameEqualsValue(MatchFieldIndex.fldSeason, seasonId);
			builder.AppendAnd();
			builder.AppendNameEqualsValue(MatchFieldIndex.fldSeries, seriesId);
			// The pool condition is added only when dbUsesPools is true, yet the message below
			// still shows poolId.
			if (dbUsesPools)
			{
				// poolId is optional we only care about it if DB uses pools
				builder.AppendAnd();
				builder.AppendNameEqualsValue(MatchFieldIndex.fldPool, poolId);
			}
			builder.AppendAnd();
			builder.AppendNameEqualsValue(MatchFieldIndex.fldRound, roundId);
			Match[] matches = MatchOrm.FindAll(db.Orm, new MatchFieldIndex[] { MatchFieldIndex.fldMatch }, builder.ToString(), null, 1);
			if (matches.Length > 0)
			{
				// E.g. literals "Game" and "Round" with ids 2/5/0/3 give "At least one game uses
				// round [2/5/0/3], so it cannot be deleted"; the result is then allowMatches, so
				// callers may still permit the delete.
				message = "At least one " + matchLiteralUL.ToLower() + " uses " + roundLiteralUL.ToLower() + " [" + seasonId + "/" + seriesId + "/" + poolId + "/" + roundId + "], so it cannot be deleted";
				return allowMatches;
			}
			message = string.Empty;
			return true;
		}

		#region match logic

		public static bool EntitiesAgree(CallTypeParams callTypeParams, Round round1, Round round2)
		{
			return string.IsNullOrEmpty(GetCompareTextInternal(callTypeParams, round1, round2, true));
		}

		public static string GetCompareText(CallTypeParams callTypeParams, Round round1, Round round2)
		{
			return GetCompareTextInternal(callTypeParams, round1, round2, false);
		}

		private static string GetCompareTextInternal(CallTypeParams callTypeParams, Round round1, Round round2, bool returnAtFirstDifference)
		{
			// A null round on either side yields an empty string, which EntitiesAgree reads as
			// agreement.
			if (round1 == null || round2 == null)
				return "";
			StringBuilder bf = new StringBuilder();
			string sep = "";

			// name
			if (string.Equals(round1.Name, round2.Name, StringComparison.InvariantCulture) == false)
			{
				// Fields are checked in a fixed order (name, contemporary name, round number,
				// active flag, then external ids), so with returnAtFirstDifference the earliest
				// difference in that order is the one reported.
				string compareName = "Name: '" + round1.Name + "' v '" + round2.Name + "'";
				if (returnAtFirstDifference)
					return compareName;
				bf.Append(sep).Append(compareName);
				sep = ", ";
			}

			// contemporary name
			if (string.Equals(round1.ContemporaryName, round2.ContemporaryName, StringComparison.InvariantCulture) == false)
			{
				string compareContemporaryName = "Contemporary Name: '" + round1.ContemporaryName + "' v '" + round2.ContemporaryName + "'";
				if (returnAtFirstDifference)
					return compareContemporaryName;
				bf.Append(sep).Append(compareContemporaryName);
				sep = ", ";
			}

			// round number
			if (round1.RoundNumber != round2.RoundNumber)
			{
				string compareRoundNumber = string.Format("Rnd Number: '{0}' v '{1}'", round1.RoundNumber, round2.RoundNumber);
				if (returnAtFirstDifference)
					return compareRoundNumber;
				bf.Append(sep).Append(compareRoundNumber);
				sep = ", ";
			}

			// active
			if (round1.ActiveFlag != round2.ActiveFlag)
			{
				string compareActive = string.Format("Active ? '{0}' v '{1}'", round1.ActiveFlag, round2.ActiveFlag);
				if (returnAtFirstDifference)
					return compareActive;
				bf.Append(sep).Append(compareActive);
				sep = ", ";
			}

			// external ids
			foreach (ExternalLinkDef externalLinkDef in callTypeParams.ExternalLinkDefs.Where(l => l.Scope.Contains(ExternalLinkScope.Round)))
			{
				// Only external link definitions whose scope includes Round are compared; e.g.
				// description "X" with ids ["1","2"] against ["3"] gives "X: 1, 2 v 3".
				string[] ids1 = round1.GetExternalIdsByIndex(externalLinkDef.Index);
				string[] ids2 = round2.GetExternalIdsByIndex(externalLinkDef.Index);
				if (ExternalIdsHelper.AreEqual(ids1, ids2) == false)
				{
					string compareExternalIds = externalLinkDef.Description + ": " + string.Join(", ", ids1) + " v " + string.Join(", ", ids2);
					if (returnAtFirstDifference)
						return compareExternalIds;
					bf.Append(sep).Append(compareExternalIds);
					sep = ", ";
				}
			}

			return bf.ToString();
		}
		#endregion
	}
}
