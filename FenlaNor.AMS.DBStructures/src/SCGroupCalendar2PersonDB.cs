/*
 * Loads group calendar rows for one person, optionally narrowed to rows that grant at least one of
 * the requested access kinds. Both entry points build the same condition and differ only in
 * whether the ORM call is awaited.
 */
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures
{
    public static class SCGroupCalendar2PersonDB
    {
        public static async Task<SCGroupCalendar2Person[]> FindAllByPersonIdAsync(IOrm orm, SCGroupCalendar2PersonFieldIndex[] fieldIndexes, int personId, bool viewAccess, bool editOwnAccess, bool editAllAccess)
        {
            return await SCGroupCalendar2PersonOrm.FindAllAsync(orm, fieldIndexes, FindAllByPersonIdSqlCondition(orm, personId, viewAccess, editOwnAccess, editAllAccess), null, -1);
        }

        public static SCGroupCalendar2Person[] FindAllByPersonId(IOrm orm, SCGroupCalendar2PersonFieldIndex[] fieldIndexes, int personId, bool viewAccess, bool editOwnAccess, bool editAllAccess)
        {
            return SCGroupCalendar2PersonOrm.FindAll(orm, fieldIndexes, FindAllByPersonIdSqlCondition(orm, personId, viewAccess, editOwnAccess, editAllAccess), null);
        }

        /// <summary>
        /// The person match always comes first. Access flags only add an AND group and never widen
        /// the result beyond that person's rows.
        /// </summary>
        private static string FindAllByPersonIdSqlCondition(IOrm orm, int personId, bool viewAccess, bool editOwnAccess, bool editAllAccess)
        {
            SqlBuilder builder = orm.CreateSqlBuilder();
            builder.AppendNameEqualsValue(SCGroupCalendar2PersonFieldIndex.fldPerson, personId);
            // If no access flag is set, the condition is the person match alone, so rows with any
            // permissions come back.
            if (viewAccess || editOwnAccess || editAllAccess)
            {
                // The first chosen flag opens the group with " AND (" and later ones join with "
                // OR ". For example, viewAccess and editAllAccess give "Person = 7 AND (CanViewAll
                // = true OR CanEditAll = true)".
                string ccmd = " AND (";
                if (viewAccess)
                {
                    builder.Append(ccmd).AppendNameEqualsValue(SCGroupCalendar2PersonFieldIndex.fldCanViewAll, true);
                    ccmd = " OR ";
                }
                if (editOwnAccess)
                {
                    builder.Append(ccmd).AppendNameEqualsValue(SCGroupCalendar2PersonFieldIndex.fldCanEditOwn, true);
                    ccmd = " OR ";
                }
                if (editAllAccess)
                {
                    builder.Append(ccmd).AppendNameEqualsValue(SCGroupCalendar2PersonFieldIndex.fldCanEditAll, true);
                    ccmd = " OR ";
                }
                // Closes the group opened by the first chosen flag. This line runs only when at
                // least one flag was true, so the parentheses stay balanced.
                builder.Append(')');
            }
            return builder.ToString();
        }
    }
}
