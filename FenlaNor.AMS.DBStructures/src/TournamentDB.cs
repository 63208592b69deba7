/*
 * Searches tournaments by optional name text, date window and type, and fetches tournaments by
 * key, with sync and async variants sharing each condition builder. The search builds its WHERE
 * fragment clause by clause, joins only the filters actually supplied, and orders by start date.
 * The key lookup avoids a list query for zero IDs or one ID, and uses the ORM's Find with that ID
 * when there is exactly one.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures
{
    public static class TournamentDB
    {
        public static Tournament[] GetTournamentList(IOrm orm, string matchString, int tournamentTypeId, DateTime startDate, DateTime endDate)
        {
            return TournamentOrm.FindAll(
                    orm,
                    null,
                    GetTournamentListSqlCondition(orm, matchString, tournamentTypeId, startDate, endDate),
                    new[] { TournamentFieldIndex.fldDateStart }
            );
        }
        public static async Task<Tournament[]> GetTournamentListAsync(IOrm orm, string matchString, int tournamentTypeId, DateTime startDate, DateTime endDate)
        {
            return await TournamentOrm.FindAllAsync(
                    orm,
                    null,
                    GetTournamentListSqlCondition(orm, matchString, tournamentTypeId, startDate, endDate),
                    new[] { TournamentFieldIndex.fldDateStart }
            , -1);
        }
        /// <summary>
        /// combinator starts empty and becomes " AND " after the first clause is written, so no
        /// fragment begins with a dangling AND. With no filters at all, the result is an empty
        /// condition.
        /// </summary>
        private static string GetTournamentListSqlCondition(IOrm orm, string matchString, int tournamentTypeId, DateTime startDate, DateTime endDate)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            string combinator = string.Empty;
            if (!string.IsNullOrEmpty(matchString))
            {
                //name LIKE '%xxx%'
                sqlCondition.AppendName(TournamentFieldIndex.fldName).Append(" LIKE ").AppendValue("%" + matchString + "%");
                combinator = " AND ";
            }
            // The start and end bounds test different columns. A window therefore keeps only
            // tournaments that begin on or after startDate and also finish on or before endDate; a
            // tournament that runs past endDate is excluded. FP.UnknownDate disables either bound.
            if (startDate != FP.UnknownDate)
            {
                // startDate >= '2011-11-22 12:11:00.000'
                sqlCondition.Append(combinator).AppendName(TournamentFieldIndex.fldDateStart).Append(">=").AppendValue(startDate);
                combinator = " AND ";
            }
            if (endDate != FP.UnknownDate)
            {
                // endDate <= '2011-11-22 12:11:00.000'
                sqlCondition.Append(combinator).AppendName(TournamentFieldIndex.fldDateEnd).Append("<=").AppendValue(endDate);
                combinator = " AND ";
            }
            // A value of -1 disables the type filter. For example, text "cup" and type 2 yield
            // name LIKE '%cup%' AND type = 2.
            if (tournamentTypeId != -1)
            {
                sqlCondition.Append(combinator).AppendNameEqualsValue(TournamentFieldIndex.fldTournamentType, tournamentTypeId);
                combinator = " AND ";
            }


            return sqlCondition.ToString();
        }
        public static async Task<Tournament[]> FindMultiByTournamentIdsAsync(
                IOrm orm,
                TournamentFieldIndex[] fieldIndexes,
                ICollection<int> tournamentIds,
                IEnumerable<TournamentFieldIndex> orderByFieldIndexes)
        {
            // A null ID collection skips both shortcuts and reaches FindAll with an empty
            // condition, so no key filter is applied.
            if (tournamentIds != null)
            {
                if (tournamentIds.Count == 0)
                {
                    return new Tournament[] { };
                }
                else if (tournamentIds.Count == 1)
                {
                    // With exactly one ID, Find fills a fresh Tournament and reports whether the
                    // row was found. Ordering doesn't matter for a single row, and a miss returns
                    // an empty array.
                    Tournament sqlTournament = new Tournament();
                    if (await TournamentOrm.FindAsync(sqlTournament, orm, tournamentIds.First(), false, fieldIndexes))
                    {
                        return new Tournament[] { sqlTournament };
                    }
                    else
                    {
                        return new Tournament[] { };
                    }
                }
            }

            return await TournamentOrm.FindAllAsync(orm, fieldIndexes, FindMultiByTournamentIdsSqlCondition(orm, tournamentIds), orderByFieldIndexes, -1);
        }

        public static Tournament[] FindMultiByTournamentIds(
                IOrm orm,
                TournamentFieldIndex[] fieldIndexes,
                ICollection<int> tournamentIds,
                IEnumerable<TournamentFieldIndex> orderByFieldIndexes)
        {
            if (tournamentIds != null)
            {
                if (tournamentIds.Count == 0)
                {
                    return new Tournament[] { };
                }
                else if (tournamentIds.Count == 1)
                {
                    Tournament sqlTournament = new Tournament();
                    if (TournamentOrm.Find(sqlTournament, orm, tournamentIds.First(), false, fieldIndexes))
                    {
                        return new Tournament[] { sqlTournament };
                    }
                    else
                    {
                        return new Tournament[] { };
                    }
                }
            }

            return TournamentOrm.FindAll(orm, fieldIndexes, FindMultiByTournamentIdsSqlCondition(orm, tournamentIds), orderByFieldIndexes);
        }

        /// <summary>
        /// Adds the key IN clause only for a non-null collection. Both callers have already
        /// returned for empty or single-ID sets, so any list that reaches here holds at least two
        /// IDs.
        /// </summary>
        private static string FindMultiByTournamentIdsSqlCondition(IOrm orm, ICollection<int> tournamentIds)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            if (tournamentIds != null)
            {
                sqlCondition.AppendNameIn(TournamentFieldIndex.fldTournament, tournamentIds);
            }

            return sqlCondition.ToString();

        }
    }
}
