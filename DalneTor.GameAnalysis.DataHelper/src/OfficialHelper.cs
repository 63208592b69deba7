/*
 * Decides whether an official may be deleted and, when not, builds a user-facing reason. The
 * reserved unknown id is refused outright. Otherwise a single query ORs together every official
 * column of the match table against the id, and any match that references it blocks the delete,
 * with the match ids listed in the message.
 */
using System;
using System.Linq;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class OfficialHelper
	{
		public static bool ValidDelete(DBDatabase db, int officialId, string matchLiteralUL, string matchPluralLiteralUL, string officialLiteralUL, out string message)
		{
			message = string.Empty;

			if (officialId == FP.UnknownId)
			{
				message = "This " + officialLiteralUL.ToLower() + " is required by the system, so cannot be deleted";
				return false;
			}

			MatchFieldIndex[] fieldIndexes = MatchMetadata.GetAllOfficialFieldIndexes();
			if (fieldIndexes.Length > 0)
			{
				SqlBuilder sb = db.CreateSqlBuilder();
				string insert = string.Empty;
				for (int i = 0; i < fieldIndexes.Length; i++)
				{
					// insert is empty before the first condition and " OR " after it, giving e.g.
					// colA = 5 OR colB = 5.
					sb.Append(insert).AppendNameEqualsValue(fieldIndexes[i], officialId);
					insert = " OR ";
				}

				Match[] matches = MatchOrm.FindAll(db.Orm, new MatchFieldIndex[] { MatchFieldIndex.fldMatch },
					sb.ToString(), null, -1);
				if (matches.Length > 0)
				{
					message = string.Format("{0} [{1}] is involved in", officialLiteralUL, officialId);
					if (matches.Length == 1)
					{
						message += string.Format(" {0} [{1}]", matchLiteralUL, matches[0].MatchId);
					}
					else
					{
						int[] ids = (from m in matches select m.MatchId).ToArray();
						// With several matches, e.g. ids 4 and 7, this appends "2 matches: [4],
						// [7]".
						message += string.Format(" {0} {1}: [{2}]", matches.Length, matchPluralLiteralUL.ToLower(), string.Join("], [", ids));
					}
					message += " so cannot be deleted";
					return false;
				}
			}

			return true;
		}
	}
}
