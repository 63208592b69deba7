/*
 * Finds a role's preference rows through the ORM by matching the role column to the given id. The
 * synchronous and asynchronous finders share one condition builder, so both select the same rows.
 */
using System.Threading.Tasks;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;


namespace FenlaNor.AMS.DBStructures
{
    public static class RolePreferenceDB
    {
       /// <summary>
       /// Passing null fields loads every column of the role's preferences.
       /// </summary>
       public static RolePreference[] FindAllByRoleId(IOrm orm, int roleId)
       {
          return RolePreferenceOrm.FindAll(orm, null, GetRolePreferenceSqlCondition(orm, roleId));
       }

       /// <summary>
       /// Builds a single equality clause on the role column. Both finders call it, so a change
       /// here affects both.
       /// </summary>
       private static string GetRolePreferenceSqlCondition(IOrm orm, int roleId)
       {
          SqlBuilder sqlBuilder = orm.CreateSqlBuilder();
          sqlBuilder.AppendNameEqualsValue(RolePreferenceFieldIndex.fldRole, roleId);
          return sqlBuilder.ToString();
       }

       public static async Task<RolePreference[]> FindAllByRoleIdAsync(IOrm orm, int roleId)
       {
          return await RolePreferenceOrm.FindAllAsync(orm, null, GetRolePreferenceSqlCondition(orm, roleId), null, -1);
       }
   }
}
