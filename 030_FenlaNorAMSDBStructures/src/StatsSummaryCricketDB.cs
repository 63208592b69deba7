using System.Collections.Generic;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace FenlaNor.AMS.DBStructures
{
   public static class StatsSummaryCricketDB
   {
      /// <summary>
      /// Each non-null list adds an AND clause. If all lists are null, the condition is empty and
      /// nothing is filtered. An empty list still adds its IN clause.
      /// </summary>
      public static string TacticalVideoCommon_GetSqlStatsSummaryCricket(IOrm ormGA,
         IList<int> matchIds,
         IList<int> teamIds,
         IList<int> playerIds,
         IList<StatsSummaryCricketType> summaryTypes)
      {
         SqlBuilder statsSummaryCricket = ormGA.CreateSqlBuilder();
         string separator = "";
         if (matchIds != null)
         {
            statsSummaryCricket.Append(separator).AppendNameIn(StatsSummaryCricketFieldIndex.MatchId,
               matchIds);
            separator = " AND ";
         }

         if (teamIds != null)
         {
            statsSummaryCricket.Append(separator).AppendNameIn(StatsSummaryCricketFieldIndex.TeamId, teamIds);
            separator = " AND ";
         }

         if (playerIds != null)
         {
            // A player matches as either striker or non-striker. The brackets keep the OR inside
            // the surrounding AND chain.
            statsSummaryCricket.Append(separator).Append('(').AppendNameIn(StatsSummaryCricketFieldIndex.StrikerId,
               playerIds).Append(" OR ").AppendNameIn(StatsSummaryCricketFieldIndex.NonStrikerId, playerIds).Append(')');
            separator = " AND ";
         }

         if (summaryTypes != null)
         {
            statsSummaryCricket.Append(separator).AppendNameIn(StatsSummaryCricketFieldIndex.SummaryType,
               summaryTypes);
            separator = " AND ";
         }

         return statsSummaryCricket.ToString();
      }
   }
}
