/*
 * Holds player utilities for bowling style checks and labels, name case conversion, deletion with
 * its reference check, and comparison of two players. Name conversion reformats only all-uppercase
 * names. It splits the name into words, each with its leading separator, keeps the first letter
 * (and the letter after a Mac/Mc prefix) in capitals and lowercases the rest. The two comparison
 * methods share one routine. That routine either stops at the first differing field, for a yes/no
 * agreement test, or collects every difference into a comma-separated description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public static class PlayerHelper
	{
		public static bool IsSpinBowlingStyle(BowlingStyle bowlingStyle)
		{
			return bowlingStyle == BowlingStyle.OrthodoxSpin || bowlingStyle == BowlingStyle.WristSpin;
		}

		public static string ConvertNameToUL(string name)
		{
			// A name containing any character that ToUpper would change is returned unchanged;
			// only all-caps input is reformatted.
			if (!string.Equals(name, name.ToUpper()))
			{
				return name;
			}

			string[] exceptions = { "de" };
			// The first matching prefix wins. For example, "MACDONALD" becomes "MacDONALD" here
			// and ends as "MacDonald". Any word starting with MAC gets its next letter kept in
			// capitals, so "MACHIN" gives "MacHin".
			Tuple<string, string>[] changes = new Tuple<string, string>[]
			{
				Tuple.Create("MAC", "Mac"),
				Tuple.Create("MC", "Mc"),
				Tuple.Create("Mac", "Mac"),
				Tuple.Create("Mc", "Mc"),
				Tuple.Create("mac", "Mac"),
				Tuple.Create("mc", "Mc"),
			};

			string newName = string.Empty;
			foreach (Tuple<string, string> oneWordWithSep in GetWordsWithSeparators(name))
			{
				string sep = oneWordWithSep.Item1;
				string oneWord = oneWordWithSep.Item2;

				if (exceptions.Contains(oneWord))
				{
					newName += sep + oneWord;
					continue;
				}

				// Counts the characters kept as-is at the start of the word: the first letter,
				// plus the prefix length when a prefix matched, capped at the word length, so a
				// bare "MC" gives min(3, 2) = 2 and becomes "Mc".
				int numChangedChars = 1;
				foreach (Tuple<string, string> oneChange in changes)
				{
					string prefix = oneChange.Item1;
					string replacement = oneChange.Item2;

					if (oneWord.StartsWith(prefix))
					{
						oneWord = replacement + oneWord.Substring(prefix.Length);
						numChangedChars = Math.Min(numChangedChars + prefix.Length, oneWord.Length);
						break;
					}
				}

				// Each word is rejoined after its separator, e.g. "O'NEILL" splits into ("", "O")
				// and ("'", "NEILL") and becomes "O'Neill".
				newName += sep + oneWord.Substring(0, numChangedChars) + oneWord.Substring(numChangedChars).ToLower();
			}

			return newName;
		}

		/// <summary>
		/// Splits text into (preceding separator, word) pairs. When separators are adjacent, no
		/// empty word is added and only the last separator is kept, e.g. "A -B" yields ("", "A")
		/// and ("-", "B").
		/// </summary>
		private static List<Tuple<string, string>> GetWordsWithSeparators(string text)
		{
			string[] separators = { " ", "'", "-", "." };

			List<Tuple<string, string>> list = new List<Tuple<string, string>>();
			string oneWord = string.Empty;
			string seperator = string.Empty;
			for (int i = 0; i < text.Length; i++)
			{
				string oneChar = text.Substring(i, 1);
				bool thisIsASeparator = false;
				// The break means the body runs at most once, so this acts as a search for the
				// first separator matching the current character.
				foreach (string sep in separators.Where(s => DoesSeparate(oneChar, s, i)))
				{
					if (!string.IsNullOrEmpty(oneWord))
					{
						list.Add(Tuple.Create(seperator, oneWord));
					}
					thisIsASeparator = true;
					seperator = sep;
					oneWord = string.Empty;
					break;
				}
				if (!thisIsASeparator)
				{
					oneWord += oneChar;
				}
			}
			if (!string.IsNullOrEmpty(oneWord))
			{
				list.Add(Tuple.Create(seperator, oneWord));
			}
			return list;
		}

		private static bool DoesSeparate(string oneChar, string sep, int index)
		{
			if (sep != oneChar)
			{
				return false;
			}

			// An apostrophe separates only at index 0 or 1, as in "O'NEILL"; a later one stays
			// inside the word, so "DAN'S" gives "Dan's".
			if ((sep == "'") && (index >= 2))
			{
				return false;
			}

			return true;
		}

		public static bool Delete(DBDatabase db, int playerId, bool usesPlayersAsClubs)
		{
			bool success = PlayerOrm.Delete(db.Orm, playerId, false);

			// are Players also Clubs?
			if (usesPlayersAsClubs)
			{
				// The club shares the player's id, and its delete result does not affect the
				// returned value.
				ClubOrm.Delete(db.Orm, playerId, false);
			}

			return success;
		}

		public static bool ValidDelete(DBDatabase db, int playerId, string playerLiteralUL, out string message)
		{
			SqlBuilder sqlBuilder = db.CreateSqlBuilder();
			sqlBuilder.AppendNameEqualsValue(MatchPlayerFieldIndex.fldPlayer, playerId);
			// Only the match column is fetched, with a limit of 1, because a single reference is
			// enough to refuse the delete.
			MatchPlayer[] mps = MatchPlayerOrm.FindAll(db.Orm, new MatchPlayerFieldIndex[] { MatchPlayerFieldIndex.fldMatch }, sqlBuilder.ToString(), null, 1);
			if (mps.Length > 0)
			{
				message = "This " + playerLiteralUL.ToLower() + " is referred to in at least one match, so cannot be deleted";
				return false;
			}

			message = string.Empty;
			return true;
		}

		public static string GetBowlerStyleText_Cricket(BowlingStyle style)
		{
			switch (style)
			{
			case BowlingStyle.Fast:
				return "Fast";
			case BowlingStyle.FastMedium:
				return "Fast-Medium";
			case BowlingStyle.Medium:
				return "Medium";
			case BowlingStyle.OrthodoxSpin:
				return "Orthodox";
			case BowlingStyle.WristSpin:
				return "Wrist";
			default:
				return "Unknown";
			}
		}

		/// <summary>
		/// Returns true when the comparison finds no difference; the comparison stops at the first
		/// differing field.
		/// </summary>
		public static bool EntitiesAgree(CallTypeParams callTypeParams, Player player1, Player player2)
		{
			return string.IsNullOrEmpty(GetCompareTextInternal(callTypeParams, player1, player2, true));
		}

		public static string GetCompareText(CallTypeParams callTypeParams, Player player1, Player player2)
		{
			return GetCompareTextInternal(callTypeParams, player1, player2, false);
		}

		private static string GetCompareTextInternal(CallTypeParams callTypeParams, Player player1, Player player2, bool returnAtFirstDifference)
		{
			// A null player yields empty text, so EntitiesAgree reports true when either side is
			// null.
			if (player1 == null || player2 == null)
			{
				return "";
			}

			StringBuilder sb = new StringBuilder();
			string separator = "";

			// Text fields are compared case-sensitively under the invariant culture, so "Smith"
			// and "SMITH" count as different.
			if (!string.Equals(player1.Surname, player2.Surname, StringComparison.InvariantCulture))
			{
				string fieldResult = "Last name: '" + player1.Surname + "' v '" + player2.Surname + "'";
				if (returnAtFirstDifference)
				{
					return fieldResult;
				}
				sb.Append(separator).Append(fieldResult);
				separator = ", ";
			}

			if (!string.Equals(player1.OtherNames, player2.OtherNames, StringComparison.InvariantCulture))
			{
				string fieldResult = "Other names: '" + player1.OtherNames + "' v '" + player2.OtherNames + "'";
				if (returnAtFirstDifference)
				{
					return fieldResult;
				}
				sb.Append(separator).Append(fieldResult);
				separator = ", ";
			}

			if (!string.Equals(player1.Initials, player2.Initials, StringComparison.InvariantCulture))
			{
				string fieldResult = "Initials: '" + player1.Initials + "' v '" + player2.Initials + "'";
				if (returnAtFirstDifference)
				{
					return fieldResult;
				}
				sb.Append(separator).Append(fieldResult);
				separator = ", ";
			}

			if (!string.Equals(player1.NickName, player2.NickName, StringComparison.InvariantCulture))
			{
				string fieldResult = "Nick Name: '" + player1.NickName + "' v '" + player2.NickName + "'";
				if (returnAtFirstDifference)
				{
					return fieldResult;
				}
				sb.Append(separator).Append(fieldResult);
				separator = ", ";
			}

			if (player1.HeightCms != player2.HeightCms)
			{
				string fieldResult = string.Format("Height: '{0}' v '{1}'", player1.HeightCms, player2.HeightCms);
				if (returnAtFirstDifference)
				{
					return fieldResult;
				}
				sb.Append(separator).Append(fieldResult);
				separator = ", ";
			}

			if (player1.WeightKgs != player2.WeightKgs)
			{
				string fieldResult = string.Format("Weight: '{0}' v '{1}'", player1.WeightKgs, player2.WeightKgs);
				if (returnAtFirstDifference)
				{
					return fieldResult;
				}
				sb.Append(separator).Append(fieldResult);
				separator = ", ";
			}

			if (player1.GenderId != player2.GenderId)
			{
				string fieldResult = string.Format("Gender: {0} v {1}", player1.GenderId, player2.GenderId);
				if (returnAtFirstDifference)
				{
					return fieldResult;
				}
				sb.Append(separator).Append(fieldResult);
				separator = ", ";
			}

			// Only link definitions scoped to players are compared; each link's index selects the
			// external ids read from both players.
			foreach (ExternalLinkDef link in callTypeParams.ExternalLinkDefs.Where(l => l.Scope.Contains(ExternalLinkScope.Player)))
			{
				string[] links1 = player1.GetExternalIdsByIndex(link.Index);
				string[] links2 = player2.GetExternalIdsByIndex(link.Index);
				if (!ExternalIdsHelper.AreEqual(links1, links2))
				{
					// Each side's ids are joined with commas, e.g. "Ref: 12, 40 v 12".
					string fieldResult = link.Description + ": " + string.Join(", ", links1) + " v " + string.Join(", ", links2);
					if (returnAtFirstDifference)
					{
						return fieldResult;
					}
					sb.Append(separator).Append(fieldResult);
					separator = ", ";
				}
			}

			return sb.ToString();
		}
	}
}
