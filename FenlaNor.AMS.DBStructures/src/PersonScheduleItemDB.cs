/*
 * Finds a person's schedule items for one tournament. The sync and async entry points share one
 * condition builder and differ only in which PersonScheduleItemOrm call runs, both sorted by
 * fldDateStart.
 */
using System;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    public static class PersonScheduleItemDB
    {
        public static PersonScheduleItem[] FindMultiByPersonTournament(IOrm orm, PersonScheduleItemFieldIndex[] fieldIndexes, int personId, int tournamentId)
        {
            string sql = GetFindMultiByPersonTournamentSqlCondition(orm, personId, tournamentId);
            // Results are ordered by StartTime.
            return PersonScheduleItemOrm.FindAll(orm, fieldIndexes, sql, new[] { PersonScheduleItemFieldIndex.fldDateStart }, -1);
        }
        
        public static async Task<PersonScheduleItem[]> FindMultiByPersonTournamentAsync(IOrm orm, PersonScheduleItemFieldIndex[] fieldIndexes, int personId, int tournamentId)
        {
            string sql = GetFindMultiByPersonTournamentSqlCondition(orm, personId, tournamentId);
            // This uses the same condition and fldDateStart ordering as the synchronous version,
            // so both return items in the same order.
            return await PersonScheduleItemOrm.FindAllAsync(orm, fieldIndexes, sql, new[] { PersonScheduleItemFieldIndex.fldDateStart }, -1);
        }

        static string GetFindMultiByPersonTournamentSqlCondition(IOrm orm, int personId, int tournamentId)
        {
            // Schedule items are matched by person, tournament and a fixed schedule type code of
            // 2. All three conditions must hold.
            SqlBuilder sql = orm.CreateSqlBuilder();
            sql.AppendNameEqualsValue(PersonScheduleItemFieldIndex.fldPerson, personId);
            // The AND separators are written by hand between conditions, so any new condition
            // needs its own separator.
            sql.Append(" AND ");
            sql.AppendNameEqualsValue(PersonScheduleItemFieldIndex.fldType, 2);
            sql.Append(" AND ");
            // The tournament id is matched against the generic fldValue1 column, not a dedicated
            // tournament field.
            sql.AppendNameEqualsValue(PersonScheduleItemFieldIndex.fldValue1, tournamentId);
            
            return sql.ToString();
        }
    }
}
