/*
 * Compares two country records on code, description and default flag. EntitiesAgree stops at the
 * first difference and treats empty text as agreement. GetCompareText collects every difference
 * into one comma-separated string.
 */
using DalneTor.GameAnalysis.Metadata;
using System;
using System.Text;

namespace DalneTor.GameAnalysis.DataHelper
{
  public static class CountryHelper
  {
    public static bool EntitiesAgree(Country country1, Country country2)
    {
      return string.IsNullOrEmpty(GetCompareTextInternal(country1, country2, true));
    }

    public static string GetCompareText(Country country1, Country country2)
    {
      return GetCompareTextInternal(country1, country2, false);
    }

    private static string GetCompareTextInternal(Country country1, Country country2, bool returnAtFirstDifference)
    {
      // A null on either side gives empty text, so EntitiesAgree reports agreement instead of
      // throwing.
      if (country1 == null || country2 == null)
      {
        return ""; // Playing safe
      }

      StringBuilder sb = new StringBuilder();
      string delimiter = "";

      // The invariant-culture comparison is case-sensitive, so "gb" and "GB" count as different.
      if (!String.Equals(country1.Code, country2.Code, StringComparison.InvariantCulture))
      {
        string diff = $"Code: '{ country1.Code }' v '{ country2.Code }'";
        if (returnAtFirstDifference) { return diff; }

        // The delimiter is empty before the first difference and ", " after it. For example, a
        // differing code and default give: Code: 'A' v 'B', Default: 'True' v 'False'.
        sb.Append(delimiter).Append(diff);
        delimiter = ", ";
      }

      if (!String.Equals(country1.Description, country2.Description, StringComparison.InvariantCulture))
      {
        string diff = $"Description: '{ country1.Description }' v '{ country2.Description }'";
        if (returnAtFirstDifference) { return diff; }

        sb.Append(delimiter).Append(diff);
        delimiter = ", ";
      }

      if (country1.Default != country2.Default)
      {
        string diff = $"Default: '{ country1.Default }' v '{ country2.Default }'";
        if (returnAtFirstDifference) { return diff; }

        sb.Append(delimiter).Append(diff);
        delimiter = ", ";
      }

      return sb.ToString();
    }
  }
}
