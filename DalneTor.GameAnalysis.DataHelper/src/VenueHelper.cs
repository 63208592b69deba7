/*
 * Supports venue maintenance by checking whether a venue may be deleted and by comparing two
 * venues. ValidDelete refuses the unknown-id venue and any venue a match uses, and explains why
 * through an out message. EntitiesAgree and GetCompareText share one comparison routine: the first
 * stops at the first difference and needs only a yes or no, while the second describes every
 * difference in a comma-separated list with country and curator names looked up. The comparison
 * order is fixed, so the first difference reported is always the earliest field in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
  {
  public static class VenueHelper
    {
    public static bool ValidDelete( DBDatabase db, int venueId, string matchLiteralUL, out string message )
      {
      // check the venue isn't a special venue, or venue used by a match
      if ( venueId == FP.UnknownId )
        {
        message = "Venue " + venueId + " is required by the system, so cannot be deleted";
        return false;
        }

      SqlBuilder sql = db.CreateSqlBuilder();
      sql.AppendNameEqualsValue( MatchFieldIndex.fldVenue, venueId );
      // Fetches at most one match id, since a single reference is enough to refuse the delete.
      Match[] matches = MatchOrm.FindAll( db.Orm, new MatchFieldIndex[] { MatchFieldIndex.fldMatch }, sql.ToString(), null, 1 );
      if ( matches.Length != 0 )
        {
        // matchLiteralUL is lower-cased, so "Match" gives "At least one match uses venue 42, so it
        // cannot be deleted".
        message = "At least one " + matchLiteralUL.ToLower() + " uses venue " + venueId + ", so it cannot be deleted";
        return false;
        }

      message = "";
      return true;
      }

    public static bool EntitiesAgree( ProductParams productParams, CallTypeParams callTypeParams, Venue venue1, Venue venue2 )
      {
      // Null dictionaries work here because in stop-at-first mode each country or curator
      // difference returns before either dictionary is read.
      string message = GetCompareTextInternal( productParams, callTypeParams, null, null, venue1, venue2, true );
      // A null venue also yields an empty string, so it counts as agreeing.
      return string.IsNullOrEmpty( message );
      }

    public static string GetCompareText(
      ProductParams productParams,
      CallTypeParams callTypeParams,
      Dictionary<int, string> countryId2Description,
      Dictionary<int, string> curatorId2Name,
      Venue venue1,
      Venue venue2
      )
      {
      // Full mode reads both dictionaries whenever countries or curators differ, so callers must
      // pass non-null ones in that case.
      string compareText = GetCompareTextInternal( productParams, callTypeParams, countryId2Description, curatorId2Name, venue1, venue2, false );
      return compareText;
      }

    private static string GetCompareTextInternal(
      ProductParams productParams,
      CallTypeParams callTypeParams,
      Dictionary<int, string> countryId2Description,
      Dictionary<int, string> curatorId2Name,
      Venue venue1,
      Venue venue2,
      bool returnAtFirstDifference
      )
      {
      // With either venue null there is nothing to compare, and the result is the same as for
      // identical venues.
      if ( venue1 == null || venue2 == null )
        return "";

      StringBuilder sb = new StringBuilder();
      // sep is empty before the first difference and ", " afterwards, so two differences read
      // "Name: 'A' v 'B', City: 'X' v 'Y'".
      string sep = "";

      // String fields use culture-aware comparison under the invariant culture, not ordinal
      // comparison.
      if ( !string.Equals( venue1.Name, venue2.Name, StringComparison.InvariantCulture ) )
        {
        string text = "Name: '" + venue1.Name + "' v '" + venue2.Name + "'";
        if ( returnAtFirstDifference )
          return text;
        sb.Append( sep ).Append( text );
        sep = ", ";
        }

      if ( !string.Equals( venue1.Code, venue2.Code, StringComparison.InvariantCulture ) )
        {
        string text = "Abbreviation: '" + venue1.Code + "' v '" + venue2.Code + "'";
        if ( returnAtFirstDifference )
          return text;
        sb.Append( sep ).Append( text );
        sep = ", ";
        }

      if ( venue1.IanaTimeZoneName != venue2.IanaTimeZoneName )
        {
        string text = "Time Zone: '" + venue1.IanaTimeZoneName + "' v '" + venue2.IanaTimeZoneName + "'";
        if ( returnAtFirstDifference )
          return text;
        sb.Append( sep ).Append( text );
        sep = ", ";
        }

      if ( !string.Equals( venue1.City, venue2.City, StringComparison.InvariantCulture ) )
        {
        string text = "City: '" + venue1.City + "' v '" + venue2.City + "'";
        if ( returnAtFirstDifference )
          return text;
        sb.Append( sep ).Append( text );
        sep = ", ";
        }

      if ( !string.Equals( venue1.Province, venue2.Province, StringComparison.InvariantCulture ) )
        {
        string text = "Province: '" + venue1.Province + "' v '" + venue2.Province + "'";
        if ( returnAtFirstDifference )
          return text;
        sb.Append( sep ).Append( text );
        sep = ", ";
        }

      if ( venue1.CountryId != venue2.CountryId )
        {
        // This id-only text is what stop-at-first mode returns; full mode replaces it with ids
        // plus descriptions and uses "Unknown" for ids missing from the dictionary.
        string text = string.Format( "Country: {0} v {1}", venue1.CountryId, venue2.CountryId );
        if ( returnAtFirstDifference )
          return text;
        string descriptionOfCountry1;
        if ( !countryId2Description.TryGetValue( venue1.CountryId, out descriptionOfCountry1 ) )
          descriptionOfCountry1 = "Unknown";
        string descriptionOfCountry2;
        if ( !countryId2Description.TryGetValue( venue2.CountryId, out descriptionOfCountry2 ) )
          descriptionOfCountry2 = "Unknown";
        text = string.Format( "Country: '[{0}] {1}' v '[{2}] {3}'", venue1.CountryId, descriptionOfCountry1, venue2.CountryId, descriptionOfCountry2 );
        sb.Append( sep ).Append( text );
        sep = ", ";
        }

      if ( venue1.CuratorId != venue2.CuratorId )
        {
        string text = string.Format( "Curator: {0} v {1}", venue1.CuratorId, venue2.CuratorId );
        if ( returnAtFirstDifference )
          return text;
        string curatorName1;
        if ( !curatorId2Name.TryGetValue( venue1.CuratorId, out curatorName1 ) )
          curatorName1 = "Unknown";
        string curatorName2;
        if ( !curatorId2Name.TryGetValue( venue2.CuratorId, out curatorName2 ) )
          curatorName2 = "Unknown";
        text = string.Format( "Curator: '[{0}] {1}' v '[{2}] {3}'", venue1.CuratorId, curatorName1, venue2.CuratorId, curatorName2 );
        sb.Append( sep ).Append( text );
        sep = ", ";
        }

      // NEND
      if ( !string.Equals( venue1.NEndName, venue2.NEndName, StringComparison.InvariantCulture ) )
        {
        string text = "Nth End: '" + venue1.NEndName + "' v '" + venue2.NEndName + "'";
        if ( returnAtFirstDifference )
          return text;
        sb.Append( sep ).Append( text );
        sep = ", ";
        }

      if ( productParams.ProductNumber == ProductNumber.PB )
        {
        // GetAllNEndExternalIds returns one id array per known index. Only the first id in the
        // KnownExternalIdIndex_STD UUID slot is compared, and an empty array counts as an empty
        // string.
        string[] externalIds1 = venue1.GetAllNEndExternalIds()[(int)KnownExternalIdIndex_STD.SportradarUuid];
        string value1 = externalIds1.Length == 0 ? string.Empty : externalIds1[0];
        string[] externalIds2 = venue2.GetAllNEndExternalIds()[(int)KnownExternalIdIndex_STD.SportradarUuid];
        string value2 = externalIds2.Length == 0 ? string.Empty : externalIds2[0];
        if ( !string.Equals( value1, value2, StringComparison.InvariantCulture ) )
          {
          string text = "Nth End Sportradar Uuid: '" + value1 + "' v '" + value2 + "'";
          if ( returnAtFirstDifference )
            return text;
          sb.Append( sep ).Append( text );
          sep = ", ";
          }
        }

      // SEND
      if ( !string.Equals( venue1.SEndName, venue2.SEndName, StringComparison.InvariantCulture ) )
        {
        string text = "Sth End: '" + venue1.SEndName + "' v '" + venue2.SEndName + "'";
        if ( returnAtFirstDifference )
          return text;
        sb.Append( sep ).Append( text );
        sep = ", ";
        }

      if ( !string.Equals( venue1.IanaTimeZoneName, venue2.IanaTimeZoneName, StringComparison.InvariantCulture ) )
        {
        string text = "IANA Time Zone: '" + venue1.IanaTimeZoneName + "' v '" + venue2.IanaTimeZoneName + "'";
        if ( returnAtFirstDifference )
          return text;
        sb.Append( sep ).Append( text );
        sep = ", ";
        }

      // The same first-id check for the Sth End, again only for the PB product.
      if ( productParams.ProductNumber == ProductNumber.PB )
        {
        string[] externalIds1 = venue1.GetAllSEndExternalIds()[(int)KnownExternalIdIndex_STD.SportradarUuid];
        string value1 = externalIds1.Length == 0 ? string.Empty : externalIds1[0];
        string[] externalIds2 = venue2.GetAllSEndExternalIds()[(int)KnownExternalIdIndex_STD.SportradarUuid];
        string value2 = externalIds2.Length == 0 ? string.Empty : externalIds2[0];
        if ( !string.Equals( value1, value2, StringComparison.InvariantCulture ) )
          {
          string text = "Sth End Sportradar Uuid: '" + value1 + "' v '" + value2 + "'";
          if ( returnAtFirstDifference )
            return text;
          sb.Append( sep ).Append( text );
          sep = ", ";
          }
        }

      // other
      if ( venue1.Hemisphere != venue2.Hemisphere )
        {
        // Hemisphere 1 prints as N, FP.UnknownId as ?, and any other value as S, so 1 against 2
        // prints "Hemisphere: 'N' v 'S'".
        string text = "Hemisphere: '" + ( venue1.Hemisphere == 1 ? "N" : venue1.Hemisphere == FP.UnknownId ? "?" : "S" ) + "' v '" + ( venue2.Hemisphere == 1 ? "N" : venue2.Hemisphere == FP.UnknownId ? "?" : "S" ) + "'";
        if ( returnAtFirstDifference )
          return text;
        sb.Append( sep ).Append( text );
        sep = ", ";
        }

      // Only link definitions whose scope includes venues are checked, in the order the call type
      // parameters list them.
      IEnumerable<ExternalLinkDef> externalLinkDefs = callTypeParams.ExternalLinkDefs.Where( l => l.Scope.Contains( ExternalLinkScope.Venue ) );
      foreach ( ExternalLinkDef externalLinkDef in externalLinkDefs )
        {
        string[] externalIds1 = venue1.GetExternalIdsByIndex( externalLinkDef.Index );
        string[] externalIds2 = venue2.GetExternalIdsByIndex( externalLinkDef.Index );
        // Whole id lists are compared, and differing lists are shown comma-joined, as in
        // "<description>: a1, a2 v a1".
        if ( !ExternalIdsHelper.AreEqual( externalIds1, externalIds2 ) )
          {
          string text = externalLinkDef.Description + ": " + string.Join( ", ", externalIds1 ) + " v " + string.Join( ", ", externalIds2 );
          if ( returnAtFirstDifference )
            return text;
          sb.Append( sep ).Append( text );
          sep = ", ";
          }
        }

      // Empty when no field differs.
      return sb.ToString();
      }
    }
  }
