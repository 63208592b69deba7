/*
 * Builds a SQL WHERE fragment over the cricket stats summary table from up to four optional id
 * filters, joining each non-null one with AND. A null list drops its filter, so four nulls give an
 * empty string. The player filter matches a row whose id is in either the player column or the
 * partner column.
 */
using System.Collections.Generic;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace FenlaNor.AMS.DBStructures
{
   public static class StatsSummaryCricketDB
   {
      public static string TacticalVideoCommon_GetSqlStatsSummaryCricket(IOrm ormGA,
         IList<int> matchIds,
         IList<int> teamIds,
         IList<int> playerIds,
         IList<StatsSummaryCricketType> summaryTypes)
      {
         SqlBuilder statsSummaryCricket = ormGA.CreateSqlBuilder();
         // Stays empty until the first filter is written, so the fragment never starts with AND.
         string separator = "";
         if (matchIds != null)
         {
            statsSummaryCricket.Append(separator).AppendNameIn(StatsSummaryCricketFieldIndex.fldMatch,
               matchIds);
            separator = " AND ";
         }

         if (teamIds != null)
         {
            statsSummaryCricket.Append(separator).AppendNameIn(StatsSummaryCricketFieldIndex.fldClub, teamIds);
            separator = " AND ";
         }

         if (playerIds != null)
         {
            statsSummaryCricket.Append(separator).Append('(').AppendNameIn(StatsSummaryCricketFieldIndex.fldPlayer,
               playerIds).Append(" OR ").AppendNameIn(StatsSummaryCricketFieldIndex.fldPartner, playerIds).Append(')');
            separator = " AND ";
         }

         if (summaryTypes != null)
         {
            statsSummaryCricket.Append(separator).AppendNameIn(StatsSummaryCricketFieldIndex.fldType,
               summaryTypes);
            separator = " AND ";
         }

         return statsSummaryCricket.ToString();
      }
   }
}
