/*
 * Turns a jagged array of match rows, each holding a match id followed by optional call numbers,
 * into a SQL condition text for export, using a builder from CreateDefaultSqlBuilder.
 * ExportContext_Match only carries that same array.
 */
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using System.Collections.Generic;
using System.Linq;

namespace DalneTor.GameAnalysis.Metadata
{

  public sealed class ExportContext_Match
  {
    readonly int[][] _matchCalls;

    public ExportContext_Match(int[][] matchCalls)
    {
      this._matchCalls = matchCalls;
    }

    public int[][] MatchCalls
    {
      get { return _matchCalls; }
    }
  }

  public static class ExtractGameAnalysis
  {
    internal static SqlBuilder CreateDefaultSqlBuilder()
    {
      return new SqlBuilder('\'', "", "0x", "", "0x", false);
    }

    /// <summary>
    /// With no call-number field, only the first element of each row is used and the result is one
    /// IN list. Otherwise match ids are grouped per call number. For example, {{5,0,2},{7,2}} gives
    /// 0→{5} and 2→{5,7}. That produces an IN over 5, then OR, then a parenthesised
    /// call-number-equals-2 AND an IN over 5,7.
    /// </summary>
    public static string BuildMatchExportSqlCondition(int[][] matchCalls, System.Enum matchFieldName, System.Enum callNumberFieldNameOrNull = null)
    {
      var sb = CreateDefaultSqlBuilder();
      // An empty array yields 1=1, which matches every row.
      if (matchCalls.Length == 0)
        sb.Append("1=1");
      else if (callNumberFieldNameOrNull == null)
      {
        var matchIds = new int[matchCalls.Length];
        for (var i = 0; i < matchCalls.Length; i++)
          matchIds[i] = matchCalls[i][0];
        sb.AppendNameIn(matchFieldName, matchIds);
      }
      else // build Match calls dictionary by CallNumber
      {
        var callIdsByCallNumber =
          new SortedDictionary<int, SortedSet<int>>();
        for (var i = 0; i < matchCalls.Length; i++)
        {
          var matchId = matchCalls[i][0];
          for (var k = 1; k < matchCalls[i].Length; k++)
          {
            var callNumber = matchCalls[i][k];
            if (!callIdsByCallNumber.TryGetValue(callNumber, out var callIds))
            {
              callIds = new SortedSet<int>();
              callIdsByCallNumber.Add(callNumber, callIds);
            }
            callIds.Add(matchId);
          }
        }
        var orOp = "";
        foreach (var pairCallIds in callIdsByCallNumber)
        {
          var callNumber = pairCallIds.Key;
          var callIds = pairCallIds.Value;
          sb.Append(orOp);
          // A call number of 0 or below adds no call-number test, only the bare IN list.
          if (callNumber > 0)
            sb.Append('(')
              .AppendNameEqualsValue(callNumberFieldNameOrNull, callNumber)
              .AppendAnd();
          sb.AppendNameIn(matchFieldName, callIds);
          if (callNumber > 0)
            sb.Append(')');
          orOp = " OR ";
        }
      }
      return sb.ToString();
    }
  }
}
