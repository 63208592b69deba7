/*
 * Supports deleting and comparing codes of a known code type, such as injury grades and player
 * conditions, which matches store in pairs of columns. GetMatchFieldIndexesByCodeType maps a code
 * type to the match columns that hold it. ValidDelete uses those columns to look for a referencing
 * match. The compare methods report a differing description and default, either the first
 * difference only or all of them.
 */
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using System;
using System.Text;

namespace DalneTor.GameAnalysis.DataHelper
{
  public static class GACodeHelper
  {
    public static bool ValidDelete(DBDatabase db, GACodeTypeKnownId codeTypeId, int codeId, string matchLiteralUL, string codeLiteralUL, out string message)
    {
      bool inUse = false;
      MatchFieldIndex[] matchFieldIndexes = GetMatchFieldIndexesByCodeType(codeTypeId);
      if (matchFieldIndexes.Length != 0)
      {
        SqlBuilder sb = db.CreateSqlBuilder();
        {
          string delimiter = string.Empty;
          foreach (MatchFieldIndex matchFieldIndex in matchFieldIndexes)
          {
            // This builds a condition that matches the code id in either column of the pair,
            // joined with OR.
            sb.Append(delimiter).AppendNameEqualsValue(matchFieldIndex, codeId);
            delimiter = " OR ";
          }
        }
        // The final argument is 1 here where other lookups pass -1, because one referencing match
        // is enough to block the delete.
        inUse = MatchOrm.FindAll(db.Orm, new MatchFieldIndex[] { MatchFieldIndex.fldMatch }, sb.ToString(), null, 1).Length != 0;
      }
      if (inUse)
      {
        message = $"{ codeLiteralUL } { codeId } is used by least one { matchLiteralUL.ToLower() }, so cannot be deleted";
        return false;
      }
      message = string.Empty;
      return true;
    }

    /// <summary>
    /// Each known type maps to a Black/White pair of match columns. Any other type throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    internal static MatchFieldIndex[] GetMatchFieldIndexesByCodeType(GACodeTypeKnownId codeTypeId)
    {
      switch (codeTypeId)
      {
        case GACodeTypeKnownId.InjuryGrade:
          return new MatchFieldIndex[] { MatchFieldIndex.fldInjuryIdBlack, MatchFieldIndex.fldInjuryIdWhite };
        case GACodeTypeKnownId.PlayerCondition:
          return new MatchFieldIndex[] { MatchFieldIndex.fldPlayerConditionIdBlack, MatchFieldIndex.fldPlayerConditionIdWhite };
        default:
          throw new ArgumentOutOfRangeException(nameof(codeTypeId), $"Unexpected match field code type = { codeTypeId }");
      }
    }

    public static bool EntitiesAgree(GACode gaCode1, GACode gaCode2)
    {
      return string.IsNullOrEmpty(GetCompareTextInternal(gaCode1, gaCode2, true));
    }

    public static string GetCompareText(GACode gaCode1, GACode gaCode2)
    {
      return GetCompareTextInternal(gaCode1, gaCode2, false);
    }

    /// <summary>
    /// A null on either side gives empty text, which EntitiesAgree reads as agreement. The string
    /// != operator compares ordinally, so case differences count.
    /// </summary>
    private static string GetCompareTextInternal(GACode gaCode1, GACode gaCode2, bool returnAtFirstDifference)
    {
      if (gaCode1 == null || gaCode2 == null)
      {
        return ""; // Playing safe
      }

      StringBuilder sb = new StringBuilder();
      string delimiter = "";

      if (gaCode1.Description != gaCode2.Description)
      {
        // Unlike CountryHelper, values are not quoted here, for example "Description: Minor v
        // Mild".
        string diff = $"Description: { gaCode1.Description } v { gaCode2.Description }";
        if (returnAtFirstDifference) { return diff; }

        sb.Append(delimiter).Append(diff);
        delimiter = ", ";
      }

      if (gaCode1.Default != gaCode2.Default)
      {
        string diff = $"Default: { gaCode1.Default } v { gaCode2.Default }";
        if (returnAtFirstDifference) { return diff; }

        sb.Append(delimiter).Append(diff);
        delimiter = ", ";
      }

      return sb.ToString();
    }
  }
}
