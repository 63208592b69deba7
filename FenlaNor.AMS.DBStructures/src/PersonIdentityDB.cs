/*
 * Finds the person identities the current role member may see, optionally filtered by identity ids
 * and person ids. Both entry points load the role, asset-access and region caches from the ORM and
 * pass them to GetPersonIdentitiesCondition, which builds the predicate. Visibility reuses
 * PersonDB's common person predicate over the roles this user can set up, with an extra exclusion
 * on add pages.
 */
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.Metadata;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.DBStructures
{
    public static class PersonIdentityDB
    {
        public static PersonIdentity[] GetVisiblePersonIdentities(DBDatabase db,
            UserContextRoleMember userContext,
            IList<int> personIdentityIds,
            SiteParametersContext store,
            IList<int> personIds,
            PageAction pageAction,
            bool restrictByRoleCanLogon)
        {
            var roleCache = RoleManager.GetCache(db.Orm);
            var assetAccessCache = AssetAccessManager.GetCache(db.Orm);
            var regionCache = RegionManager.GetCache(db.Orm);

            string condition = GetPersonIdentitiesCondition(db, userContext, personIdentityIds, store, personIds, roleCache, regionCache, assetAccessCache, pageAction, restrictByRoleCanLogon);
            return PersonIdentityOrm.FindAll(db.Orm, null, condition, null);
        }

        public static async Task<PersonIdentity[]> GetVisiblePersonIdentitiesAsync(DBDatabase db,
            UserContextRoleMember userContext,
            IList<int> personIdentityIds,
            SiteParametersContext store,
            IList<int> personIds,
            PageAction pageAction,
            bool restrictByRoleCanLogon)
        {
            var roleCache = await RoleManager.GetCacheAsync(db.Orm);
            var assetAccessCache = await AssetAccessManager.GetCacheAsync(db.Orm);
            var regionCache = await RegionManager.GetCacheAsync(db.Orm);

            string condition = GetPersonIdentitiesCondition(db, userContext, personIdentityIds, store, personIds, roleCache, regionCache, assetAccessCache, pageAction, restrictByRoleCanLogon);
            return await PersonIdentityOrm.FindAllAsync(db.Orm, null, condition, null, -1);
        }

        public static string GetPersonIdentitiesCondition(DBDatabase db,
            UserContextRoleMember userContext,
            IList<int> personIdentityIds,
            SiteParametersContext store,
            IList<int> personIds,
            RoleCache roleCache,
            RegionCache regionCache,
            AssetAccessCache assetAccessCache,
            PageAction pageAction,
            bool restrictByRoleCanLogon)
        {
            // An empty region list, not null, is passed on so that no region filter applies.
            var regionIds = new int[0];

            Role[] myAccessibleRoles = roleCache.AllAccessibleRolesSetup(assetAccessCache, userContext.RoleId, true);
            List<int> roleIdsICanSetup = myAccessibleRoles.Select(x => x.RoleId).ToList();

            // With restrictByRoleCanLogon off, this becomes the same list object as
            // roleIdsICanSetup.
            List<int> roleIdsICanSetupWhoCanLogOn = new List<int>();
            if (restrictByRoleCanLogon)
            {
                foreach (var role in myAccessibleRoles)
                {
                    if (role.CanLogOn)
                        roleIdsICanSetupWhoCanLogOn.Add(role.RoleId);
                }
            }
            else
            {
                roleIdsICanSetupWhoCanLogOn = roleIdsICanSetup;
            }

            // Roles outside the set-up list. They are used only by the add-page exclusion below.
            List<int> roleIdsICantSetup = roleCache.AllRoles(false).Where(x => !roleIdsICanSetup.Contains(x.RoleId)).Select(x => x.RoleId).ToList();

            var sqlBuilder = db.CreateSqlBuilder();

            var personIdentitiesCondition = string.Empty;
            if(personIdentityIds != null)
            {
                sqlBuilder.Append(personIdentitiesCondition);
                sqlBuilder.AppendNameIn(PersonIdentityFieldIndex.fldPersonIdentityId, personIdentityIds);
                personIdentitiesCondition = " AND ";
            }

            if(personIds != null)
            {
                sqlBuilder.Append(personIdentitiesCondition);
                sqlBuilder.AppendNameIn(PersonIdentityFieldIndex.fldPersonId, personIds);
                personIdentitiesCondition = " AND ";
            }

            // Make sure that the user can see who is claming this identity.
            sqlBuilder.Append(personIdentitiesCondition);
            // The outer parenthesis keeps the later OR on FP.UnknownId inside the visibility part.
            // That way the id filters written before it still apply to those rows.
            sqlBuilder.Append("   ( ");
            sqlBuilder.AppendName(PersonIdentityFieldIndex.fldPersonId).Append(" IN ");
            sqlBuilder.Append("(");
            sqlBuilder.Append(" SELECT ").AppendName(PersonFieldIndex.fldPerson);
            sqlBuilder.Append("   FROM ").AppendName("tblPerson");
            // Every filter except roles is switched off: no person ids, ALL letters, empty search,
            // genders {-1}, no SoundEx, includeSelf true and no groups. The role list is the
            // set-up roles, limited to those that can log on when asked. The result is the
            // visibility subquery alone, or empty when the unrestricted shortcut applies.
            var personCondition = PersonDB.GetCommonPersonsSqlPredicate(db, userContext, store, null, fpAlphabet.ALL, fpAlphabet.ALL, roleIdsICanSetupWhoCanLogOn, regionIds, string.Empty, new int[] { -1 }, false, false, false, false, true, null, roleCache, regionCache, assetAccessCache);

            // orClause starts as WHERE so that the add-page exclusion still gets a valid WHERE
            // when the person predicate is empty.
            var orClause = " WHERE ";
            if (!string.IsNullOrEmpty(personCondition))
            {
                sqlBuilder.Append(orClause).Append(personCondition);
                orClause = " AND ";
            }

            // Avoid conflicting with an existing Role.
            // Also don't conflict with an existing Person's name.
            if(pageAction == PageAction.Add)
            {
                // Leaves out persons who hold a role this user cannot set up. The user's own
                // role-member rows never exclude the user.
                sqlBuilder.Append(orClause).AppendName(PersonFieldIndex.fldPerson).Append(" NOT IN (");
                sqlBuilder.Append(" SELECT ").AppendName(RoleMemberFieldIndex.fldPerson);
                sqlBuilder.Append("   FROM ").Append("tblRoleMember");
                sqlBuilder.Append("  WHERE ").AppendNameIn(RoleMemberFieldIndex.fldRole, roleIdsICantSetup);
                sqlBuilder.Append("    AND ").AppendNameNotEqualsValue(RoleMemberFieldIndex.fldPerson, userContext.PersonId);
                sqlBuilder.Append(")");
            }
            sqlBuilder.Append(")");

            // Identities whose person id is FP.UnknownId pass visibility no matter which persons
            // the user may see.
            sqlBuilder.Append(" OR ").AppendNameEqualsValue(PersonIdentityFieldIndex.fldPersonId, FP.UnknownId);

            sqlBuilder.Append(")");
            return sqlBuilder.ToString();
        }
    }
}
