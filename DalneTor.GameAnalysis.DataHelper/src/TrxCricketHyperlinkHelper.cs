/*
 * Encodes delivery transactions as compact link text and decodes such text back into a SQL filter.
 * Each transaction becomes its match, batting team, innings and Id joined by tildes, and the
 * entries are joined by pipes. Decoding groups adjacent entries that share match, team and
 * innings. It then emits one bracketed condition per group, joined with OR.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	public sealed class TrxCricketHyperlinkHelper
	{
		public static string GenerateHyperlink(TrxCricket trx)
		{
			StringBuilder builder = new StringBuilder();
			AppendToHyperlink(builder, trx);
			return builder.ToString();
		}

		public static string GenerateHyperlink(IEnumerable<TrxCricket> trxs)
		{
			StringBuilder builder = new StringBuilder();
			foreach (TrxCricket trx in trxs)
			{
				AppendToHyperlink(builder, trx);
			}
			return builder.ToString();
		}

		public static string GenerateHyperlink(int matchId, int teamBattingId, IEnumerable<Tuple<int, int>> inningTrxIds)
		{
			StringBuilder hyperlink = new StringBuilder();
			foreach (var item in inningTrxIds)
			{
				AppendToHyperlink(hyperlink, matchId, teamBattingId, item.Item1, item.Item2);
			}
			return hyperlink.ToString();
		}

		public static void AppendToHyperlink(StringBuilder hyperlink, TrxCricket trx)
		{
			AppendToHyperlink(hyperlink, trx.MatchId, trx.TeamBattingId, trx.InningId, trx.Id);
		}

		public static void AppendToHyperlink(StringBuilder hyperlink, int matchId, int teamBattingId, int inningId, IEnumerable<int> ids)
		{
			foreach (int id in ids)
			{
				AppendToHyperlink(hyperlink, matchId, teamBattingId, inningId, id);
			}
		}

		/// <summary>
		/// A separator is added only when the builder already holds text, so appending into a
		/// non-empty builder extends the list. For example, match 12, team 3, innings 1 and Id 40
		/// gives 12~3~1~40.
		/// </summary>
		public static void AppendToHyperlink(StringBuilder hyperlink, int matchId, int teamBattingId, int inningId, int id)
		{
			if (hyperlink.Length > 0)
			{
				hyperlink.Append(_externalDelimiter);
			}
			hyperlink.Append(matchId.ToString(_formatProvider));
			hyperlink.Append(_internalDelimiter);
			hyperlink.Append(teamBattingId.ToString(_formatProvider));
			hyperlink.Append(_internalDelimiter);
			hyperlink.Append(inningId.ToString(_formatProvider));
			hyperlink.Append(_internalDelimiter);
			hyperlink.Append(id.ToString(_formatProvider));
		}

		/// <summary>
		/// A null link appends nothing; otherwise the whole filter is wrapped in parentheses. Any
		/// entry without exactly four parts, or with a part that is not an integer, throws.
		/// </summary>
		public static void InterpretHyperlink(string hyperlink, DalneTor.Metadata.SqlBuilder sql)
		{
			if (hyperlink == null)
			{
				return;
			}
			string[] hyperlinks = hyperlink.Split(_externalDelimiter);
			if (hyperlinks.Length == 0)
			{
				return;
			}
			sql.Append('(');
			string or = string.Empty;
			int matchId = 0;
			int teamBattingId = 0;
			int inningId = 0;
			var trxIds = new List<int>();
			foreach (string link in hyperlinks)
			{
				string[] parts = link.Split(_internalDelimiter);
				if (parts.Length != 4)
				{
					throw new InvalidOperationException("Invalid hyperlink " + hyperlink);
				}
				int matchId2 = int.Parse(parts[0], _formatProvider);
				int teamBattingId2 = int.Parse(parts[1], _formatProvider);
				int inningId2 = int.Parse(parts[2], _formatProvider);
				int trxId = int.Parse(parts[3], _formatProvider);
				// The pending group is flushed when match, team or innings changes; the first
				// flush has an empty list and writes nothing. Only adjacent entries merge, so
				// 5~1~1~7|5~1~1~8|5~2~1~9 gives two groups.
				if (matchId != matchId2 || teamBattingId != teamBattingId2 || inningId != inningId2)
				{
					BreakOnMatchTeamInnings(sql, ref or, matchId, teamBattingId, inningId, trxIds);
					matchId = matchId2;
					teamBattingId = teamBattingId2;
					inningId = inningId2;
					trxIds.Clear();
				}
				trxIds.Add(trxId);
			}
			BreakOnMatchTeamInnings(sql, ref or, matchId, teamBattingId, inningId, trxIds);
			sql.Append(')');
		}

		/// <summary>
		/// Writes one bracketed condition for a group after the current separator, then sets the
		/// separator to OR for later groups. An empty group writes nothing and leaves the separator
		/// unchanged.
		/// </summary>
		private static void BreakOnMatchTeamInnings(DalneTor.Metadata.SqlBuilder sql, ref string or, int matchId, int teamBattingId, int inningId, IReadOnlyList<int> trxIds)
		{
			if (trxIds.Count > 0)
			{
				sql.Append(or).Append('(');
				sql.AppendNameEqualsValue(TrxCricketFieldIndex.fldMatch, matchId);
				// A team or innings of -1 drops that column from the condition, so any value
				// matches.
				if (teamBattingId != -1)
				{
					sql.AppendAndNameEqualsValue(TrxCricketFieldIndex.fldTeamBatting, teamBattingId);
				}
				if (inningId != -1)
				{
					sql.AppendAndNameEqualsValue(TrxCricketFieldIndex.fldInning, inningId);
				}
				if (trxIds.Count == 1)
				{
					sql.AppendAndNameEqualsValue(TrxCricketFieldIndex.fldId, trxIds[0]);
				}
				else
				{
					sql.AppendAndNameIn(TrxCricketFieldIndex.fldId, trxIds);
				}
				sql.Append(')');
				or = " OR ";
			}
		}

		private static readonly IFormatProvider _formatProvider = CultureInfo.InvariantCulture;
		private const char _internalDelimiter = '~';
		private const char _externalDelimiter = '|';
	}
}
