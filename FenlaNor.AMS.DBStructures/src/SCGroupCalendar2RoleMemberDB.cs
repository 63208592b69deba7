/*
 * Loads group calendar rows for one role membership, optionally narrowed to rows that grant at
 * least one requested access kind. The awaitable and blocking entry points share one condition
 * builder, which always matches the membership id and may add an OR group of access flags.
 */
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures
{
    public static class SCGroupCalendar2RoleMemberDB
    {
        public static async Task<SCGroupCalendar2RoleMember[]> FindAllByRoleMembershipIdAsync(IOrm orm, SCGroupCalendar2RoleMemberFieldIndex[] fieldIndexes, int roleMemberId, bool viewAccess, bool editOwnAccess, bool editAllAccess)
        {
            return await SCGroupCalendar2RoleMemberOrm.FindAllAsync(orm, fieldIndexes, FindAllByRoleMembershipIdSqlCondition(orm, roleMemberId, viewAccess, editOwnAccess, editAllAccess), null, -1);
        }

        public static SCGroupCalendar2RoleMember[] FindAllByRoleMembershipId(IOrm orm, SCGroupCalendar2RoleMemberFieldIndex[] fieldIndexes, int roleMemberId, bool viewAccess, bool editOwnAccess, bool editAllAccess)
        {
            return SCGroupCalendar2RoleMemberOrm.FindAll(orm, fieldIndexes, FindAllByRoleMembershipIdSqlCondition(orm, roleMemberId, viewAccess, editOwnAccess, editAllAccess), null, -1);
        }

        /// <summary>
        /// The role membership match is always present. Access flags can only narrow the rows
        /// further, never add rows for other memberships.
        /// </summary>
        private static string FindAllByRoleMembershipIdSqlCondition(IOrm orm, int roleMemberId, bool viewAccess, bool editOwnAccess, bool editAllAccess)
        {
            SqlBuilder builder = orm.CreateSqlBuilder();
            builder.AppendNameEqualsValue(SCGroupCalendar2RoleMemberFieldIndex.fldRoleMembership, roleMemberId);
            // With all three flags false, the condition is the membership match alone and rows are
            // returned whatever their permissions.
            if (viewAccess || editOwnAccess || editAllAccess)
            {
                // The first true flag writes " AND (" before its check and later flags use " OR ".
                // For example, editOwnAccess alone gives "RoleMembership = 3 AND (CanEditOwn =
                // true)".
                string ccmd = " AND (";
                if (viewAccess)
                {
                    builder.Append(ccmd).AppendNameEqualsValue(SCGroupCalendar2RoleMemberFieldIndex.fldCanViewAll, true);
                    ccmd = " OR ";
                }
                if (editOwnAccess)
                {
                    builder.Append(ccmd).AppendNameEqualsValue(SCGroupCalendar2RoleMemberFieldIndex.fldCanEditOwn, true);
                    ccmd = " OR ";
                }
                if (editAllAccess)
                {
                    builder.Append(ccmd).AppendNameEqualsValue(SCGroupCalendar2RoleMemberFieldIndex.fldCanEditAll, true);
                    ccmd = " OR ";
                }
                // The closing parenthesis is reached only inside the flag branch, matching the one
                // opened by the first true flag.
                builder.Append(')');
            }
            return builder.ToString();
        }
    }
}
