/*
 * Rewrites player, club and official references in tblTrx when one entity is merged into another.
 * Player updates can be limited to given matches, and clubs go through the generic column update.
 * Officials are updated match by match, only in matches whose official fields hold either id.
 */
using System;
using System.Collections.Generic;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
  {
  internal static class TrxMerge
    {
    public static void MergePlayers( DBDatabase db, int fromPlayerId, int toPlayerId, int[] matchIds )
      {
      var sql = db.CreateSqlBuilder();
      sql.Append( "UPDATE " ).AppendName( "tblTrx" ).Append( " SET" );
      sql.Append( ' ' ).AppendName( TrxFieldIndex.fldPlayer ).Append( '=' ).AppendValue( toPlayerId );
      sql.Append( " WHERE " ).AppendNameEqualsValue( TrxFieldIndex.fldPlayer, fromPlayerId );
      // The match filter applies only to a non-empty array whose first id is positive; null,
      // empty, or a first id of 0 or less updates the player across all matches.
      if ( matchIds != null && matchIds.Length != 0 && matchIds[0] > 0 )
        sql.Append( " AND " ).AppendNameIn( TrxFieldIndex.fldMatch, matchIds );
      db.Execute( sql.ToString() );
      }

    public static void MergeClubs( DBDatabase db, int fromId, int toId )
      {
      MergeUtilities.MergeNonKeyField( db, "tblTrx", TrxFieldIndex.fldClub.ToString(), fromId, toId );
      }

    public static void MergeOfficials( DBDatabase db, int fromOfficialId, int toOfficialId )
      {
      // Returns quietly when the table or its official column is absent.
      if ( !db.CheckTableExists( "tblTrx" ) )
        return;
      if ( !db.CheckFieldExists( "tblTrx", TrxFieldIndex.fldOfficial.ToString() ) )
        return;

      MatchFieldIndex[] urOfficialFieldIndexes = MatchMetadata.GetAllOfficialFieldIndexes();
      var matchFieldIndexes = new MatchFieldIndex[1 + urOfficialFieldIndexes.Length];
      matchFieldIndexes[0] = MatchFieldIndex.fldMatch;
      Array.Copy( urOfficialFieldIndexes, 0, matchFieldIndexes, 1, urOfficialFieldIndexes.Length );

      // Reads every match with just its id and official fields, with no WHERE clause and no row
      // limit.
      Match[] matches = MatchOrm.FindAll( db.Orm, matchFieldIndexes, null, null, -1 );
      var sql = db.CreateSqlBuilder();
      foreach ( Match match in matches )
        {
        bool useOfficial = false;
        // For example, officials {12, 30} with fromOfficialId 30 qualify, and the UPDATE below
        // moves that match's rows from official 30 to the target.
        foreach ( MatchFieldIndex matchFieldIndex in urOfficialFieldIndexes )
          {
          int officialId = match.RecordData.GetInt32( (int)matchFieldIndex );
          if ( officialId != fromOfficialId && officialId != toOfficialId )
            continue;
          useOfficial = true;
          break;
          }
        if ( !useOfficial )
          continue;
        sql.Length = 0;
        sql.Append( "UPDATE " ).AppendName( "tblTrx" ).Append( " SET" );
        sql.Append( ' ' ).AppendName( TrxFieldIndex.fldOfficial ).Append( '=' ).AppendValue( toOfficialId );
        sql.Append( " WHERE " ).AppendNameEqualsValue( TrxFieldIndex.fldMatch, match.MatchId );
        sql.Append( "   AND " ).AppendNameEqualsValue( TrxFieldIndex.fldOfficial, fromOfficialId );
        db.Execute( sql.ToString() );
        }
      }
    }
  }
