/*
 * Builds SQL text that limits person queries to what the current role member may see and to the
 * user's filters, and loads persons by id. GetCommonPersonsSqlPredicate assembles a WHERE body
 * from optional id, initial-letter, free-text and gender filters. It takes its visibility part
 * from GetCommonPersonsPersonIdSubquery, which wraps a RoleMemberDB predicate in a SELECT of
 * person ids, or returns an empty string when every unrestricted-access check passes. The
 * FindMultiByPersonId overloads, sync and async, skip the database for an empty list, use one
 * keyed lookup for a single id, and otherwise issue one IN query.
 */
using DalneTor.Core;
using DalneTor.Data;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.AMSData;
using DalneTor.Metadata;
using DalneTor.Utilities;
using System;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.DBStructures
{
    public static class PersonDB
    {
        /// <summary>
        /// Returns a predicate without a leading WHERE, or an empty string when no filter applies.
        /// Filters are joined through andClause, which stays empty until the first filter is
        /// written and then becomes AND, so the text never starts with a bare AND. A null list
        /// means no filter, as does a list holding only -1 (for genders, also only FP.UnknownId).
        /// </summary>
        public static string GetCommonPersonsSqlPredicate(DBDatabase db,
            UserContextRoleMember roleMember,
            SiteParametersContext store,
            IList<int> personIds,
            fpAlphabet alphabetLastNameSelected,
            fpAlphabet alphabetFirstNameSelected,
            ICollection<int> roleIds,
            ICollection<int> regionIds,
            string searchText,
            IList<int> genders,
            bool currentRoleRequired,
            bool currentGroupRequired,
            bool hideAthletesInNoGroups,
            bool includeSoundEx,
            bool includeSelf,
            ICollection<int> groupIds,
            RoleCache roleCache,
            RegionCache regionCache,
            AssetAccessCache assetAccessCache)
        {
			var builder = db.CreateSqlBuilder();
            var andClause = "";

            if(personIds != null)
            {
                // A single -1 stands for any person, so no IN clause is written for it. A list
                // that holds -1 among other ids is applied as given.
                if(!(personIds.Count == 1 && personIds[0] == -1))
                {
                    builder.Append(andClause);
                    builder.AppendNameIn(PersonFieldIndex.fldPerson, personIds);
                    andClause = " AND ";
                }
            }

            // The visibility subquery is built from the same inputs. An empty result adds no
            // visibility restriction at all.
            var personIdSubqueryString = GetCommonPersonsPersonIdSubquery(db, roleMember, store, personIds, roleIds, regionIds, currentRoleRequired, currentGroupRequired, hideAthletesInNoGroups, includeSelf, groupIds, roleCache, regionCache, assetAccessCache);

            if (!String.IsNullOrEmpty(personIdSubqueryString))
            {
                builder.Append(andClause);
                builder.AppendName(PersonFieldIndex.fldPerson).Append(" IN (").Append(personIdSubqueryString).Append(')');
                andClause = " AND ";
            }

			// The selected member's name followed by % gives a prefix match on the first name.
			// fpAlphabet.ALL adds nothing.
			if (alphabetFirstNameSelected != fpAlphabet.ALL)
			{
                string firstNameMatch = alphabetFirstNameSelected.ToString() + "%";
                builder.Append(andClause).AppendName(PersonFieldIndex.fldFirstName).Append(" LIKE ").AppendValue(firstNameMatch);
                andClause = " AND ";
            }

            if (alphabetLastNameSelected != fpAlphabet.ALL)
            {
                string lastNameMatch = alphabetLastNameSelected.ToString() + "%";
                builder.Append(andClause).AppendName(PersonFieldIndex.fldLastName).Append(" LIKE ").AppendValue(lastNameMatch);
                andClause = " AND ";
            }

            if (!String.IsNullOrEmpty(searchText))
            {
                // Each text field is matched with a contains pattern. The whole group of ORs sits
                // inside one pair of parentheses, so the surrounding AND terms still apply to all
                // of it.
                string searchExactMatch = string.Format("%{0}%", searchText);
                builder.Append(andClause);
                builder.Append("(");
                // With SoundEx on, the sound code of the entire search text is compared for
                // equality with the stored last-name and first-name SoundEx columns. These come as
                // extra alternatives ahead of the LIKE terms.
                if (includeSoundEx)
                {
                    string searchSoundExExactMatch = AlvoTix.SoundEx(searchText);
                    builder.AppendNameEqualsValue(PersonFieldIndex.fldSoundExLastName, searchSoundExExactMatch);
                    builder.Append(" OR ");
                    builder.AppendNameEqualsValue(PersonFieldIndex.fldSoundExFirstName, searchSoundExExactMatch);
                    builder.Append(" OR ");
                }
                builder.AppendName(PersonFieldIndex.fldFirstName).Append(" LIKE ").AppendValue(searchExactMatch);
                builder.Append(" OR ").AppendName(PersonFieldIndex.fldLastName).Append(" LIKE ").AppendValue(searchExactMatch);
                builder.Append(" OR ").AppendName(PersonFieldIndex.fldPerson).Append(" LIKE ").AppendValue(searchExactMatch);
                builder.Append(" OR ").AppendName(PersonFieldIndex.fldOtherNames).Append(" LIKE ").AppendValue(searchExactMatch);
                builder.Append(" OR ").AppendName(PersonFieldIndex.fldResidentialLine1).Append(" LIKE ").AppendValue(searchExactMatch);
                builder.Append(" OR ").AppendName(PersonFieldIndex.fldResidentialLine2).Append(" LIKE ").AppendValue(searchExactMatch);
                builder.Append(" OR ").AppendName(PersonFieldIndex.fldResidentialSuburb).Append(" LIKE ").AppendValue(searchExactMatch);
                builder.Append(" OR ").AppendName(PersonFieldIndex.fldResidentialState).Append(" LIKE ").AppendValue(searchExactMatch);
                builder.Append(" OR ").AppendName(PersonFieldIndex.fldResidentialPostcode).Append(" LIKE ").AppendValue(searchExactMatch);
                builder.Append(" OR ").AppendName(PersonFieldIndex.fldResidentialCountry).Append(" LIKE ").AppendValue(searchExactMatch);
                builder.Append(" OR ").AppendName(PersonFieldIndex.fldEthnicOrigin).Append(" LIKE ").AppendValue(searchExactMatch);

                // Text is split on single spaces only, so a one-word search yields one element and
                // skips the per-word terms. For "Ann Lee", each field is matched against %Ann
                // Lee%, then against %Ann% and %Lee%. A person matching any one word is therefore
                // included.
                String[] searchWords = searchText.Split(' ');
                if (searchWords.Length > 1)
                {
                    foreach (string word in searchWords)
                    {
                        // Consecutive spaces produce empty words. Skipping them avoids adding a %%
                        // pattern, which would match any non-null value.
                        if (word.Length > 0)
                        {
                            string searchWordMatch = string.Format("%{0}%", word);
                            if (includeSoundEx)
                            {
                                string soundExMatch = AlvoTix.SoundEx(word);
                                builder.Append(" OR ").AppendName(PersonFieldIndex.fldSoundExLastName).Append('=').AppendValue(soundExMatch);
                                builder.Append(" OR ").AppendName(PersonFieldIndex.fldSoundExFirstName).Append('=').AppendValue(soundExMatch);
                            }
                            builder.Append(" OR ").AppendName(PersonFieldIndex.fldFirstName).Append(" LIKE ").AppendValue(searchWordMatch);
                            builder.Append(" OR ").AppendName(PersonFieldIndex.fldLastName).Append(" LIKE ").AppendValue(searchWordMatch);
                            builder.Append(" OR ").AppendName(PersonFieldIndex.fldPerson).Append(" LIKE ").AppendValue(searchWordMatch);
                            builder.Append(" OR ").AppendName(PersonFieldIndex.fldOtherNames).Append(" LIKE ").AppendValue(searchWordMatch);
                            builder.Append(" OR ").AppendName(PersonFieldIndex.fldResidentialLine1).Append(" LIKE ").AppendValue(searchWordMatch);
                            builder.Append(" OR ").AppendName(PersonFieldIndex.fldResidentialLine2).Append(" LIKE ").AppendValue(searchWordMatch);
                            builder.Append(" OR ").AppendName(PersonFieldIndex.fldResidentialSuburb).Append(" LIKE ").AppendValue(searchWordMatch);
                            builder.Append(" OR ").AppendName(PersonFieldIndex.fldResidentialState).Append(" LIKE ").AppendValue(searchWordMatch);
                            builder.Append(" OR ").AppendName(PersonFieldIndex.fldResidentialPostcode).Append(" LIKE ").AppendValue(searchWordMatch);
                            builder.Append(" OR ").AppendName(PersonFieldIndex.fldResidentialCountry).Append(" LIKE ").AppendValue(searchWordMatch);
                            builder.Append(" OR ").AppendName(PersonFieldIndex.fldEthnicOrigin).Append(" LIKE ").AppendValue(searchWordMatch);
                        }
                    }
                }
                builder.Append(")");
                andClause = " AND ";
            }

            // A single FP.UnknownId or -1 means all genders and writes no clause. Any other list,
            // including one with several entries, is applied as an IN filter.
            if (genders != null)
            {
                if(!(genders.Count == 1 && (genders[0] == FP.UnknownId || genders[0] == -1)))
                {
                    builder.Append(andClause);
                    builder.AppendNameIn(PersonFieldIndex.fldGender, genders);
                    andClause = " AND ";
                }
            }
            
            return builder.ToString();
        }

        /// <summary>
        /// Returns either an empty string or a complete SELECT of person ids from tblRoleMember,
        /// for use inside IN (...). The store's five capability flags are read once. They feed the
        /// unrestricted check and are also passed on to RoleMemberDB, so both see the same values.
        /// </summary>
        public static string GetCommonPersonsPersonIdSubquery(DBDatabase db,
            UserContextRoleMember roleMember,
            SiteParametersContext store,
            ICollection<int> personIds,
            ICollection<int> roleIds,
            ICollection<int> regionIds,
            bool currentRoleRequired,
            bool currentGroupRequired,
            bool hideAthletesInNoGroups,
            bool includeSelf,
            ICollection<int> groupIds,
            RoleCache roleCache,
            RegionCache regionCache,
            AssetAccessCache assetAccessCache)
        {
            bool seeUnassignedPersons = store.AssetId_SelectPerson_SeeUnassignedPersons;
            bool canSeeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership;
            bool selectGroupsAllowSensitive = store.AssetId_Item_Group_SelectGroupsAllowSensitive;
            bool selectGroupsAllowSensitiveIfGroupMember = store.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember;
            bool canCreateVisibleOnlyToMembers = store.AssetId_CanCreateVisibleOnlyToMembers;

            // Unrestricted access if dealing with Super Administrator, don't ever need a group restriction
            var builder = db.CreateSqlBuilder();
            // The shortcut can only start for role id 9 with region -1. Every later term must also
            // hold, so any active filter or missing capability falls back to the role-member
            // subquery.
            var restrictedAccess = (roleMember.RoleId == 9 && roleMember.RegionId == -1);
            // A role filter counts as absent when it is null or has as many entries as the roles
            // this role may see; only the counts are compared. With five accessible roles, a
            // five-entry list keeps the shortcut and a four-entry list ends it.
            restrictedAccess = restrictedAccess
                && (
                    // if role cannot see any roles. Ex. admin can't see super admins
                    roleIds == null
                    || roleIds.Count == roleCache.AllAccessibleRoleIdsSelect(assetAccessCache, roleMember.RoleId, false).Length
                )
                && (
                    // if role is not filtering by regions, ex. region admins filtering by their region.
                    regionIds == null
                    || regionIds.Count == 0
                )
                && !currentRoleRequired
                && !currentGroupRequired
                && !hideAthletesInNoGroups
                && (
                    // if role is not filtering by their own groups, ex. group admins filtering by group
                    groupIds == null
                    || groupIds.Count == 0
                )
                // Checks for role and region capabilities with the expectation that the role has
                // permission to use grid selections to view users in all regions.
                && seeUnassignedPersons
                && canSeeAllWithinRegionWithoutMembership
                && selectGroupsAllowSensitive
                && selectGroupsAllowSensitiveIfGroupMember
                && canCreateVisibleOnlyToMembers;

            // restrictedAccess being true is the unrestricted case and leaves builder empty. False
            // builds the SELECT that the caller wraps in IN (...).
            if(!restrictedAccess)
            {
                builder.Append("SELECT ").AppendName(RoleMemberFieldIndex.fldPerson);
                builder.Append("  FROM ").AppendName("tblRoleMember");

                var roleMemberCondition = RoleMemberDB.GetCommonRoleMemberSqlPredicate(db, roleMember, store, personIds, null, roleIds, regionIds, currentRoleRequired, currentGroupRequired, hideAthletesInNoGroups, includeSelf, groupIds, seeUnassignedPersons, canSeeAllWithinRegionWithoutMembership, selectGroupsAllowSensitive, selectGroupsAllowSensitiveIfGroupMember, canCreateVisibleOnlyToMembers, regionCache, roleCache, assetAccessCache);
                // With an empty role-member predicate, the SELECT has no WHERE and returns the
                // person of every role-member row.
                if (!String.IsNullOrEmpty(roleMemberCondition))
                {
                    builder.Append("  WHERE ").Append(roleMemberCondition);
                }
            }

            return builder.ToString();
        }

        public static Person[] FindMultiByPersonId(IOrm orm, ICollection<int> personIds, PersonFieldIndex[] selectFieldIndexes)
        {
            return FindMultiByPersonId(orm, personIds, selectFieldIndexes, null);
        }

        /// <summary>
        /// An empty list returns at once without a query. A null list skips both shortcuts and
        /// reaches FindAll with a condition that holds no IN clause.
        /// </summary>
        public static Person[] FindMultiByPersonId(IOrm orm, ICollection<int> personIds, PersonFieldIndex[] selectFieldIndexes, IEnumerable<PersonFieldIndex> orderByFieldIndexes)
        {
            if (personIds != null && personIds.Count == 0)
            {
                return new Person[0];
            }

            // One id uses the keyed PersonOrm.Find instead of an IN query, and a miss gives an
            // empty array rather than null. orderByFieldIndexes is not used on this path, since at
            // most one row comes back.
            if (personIds != null && personIds.Count == 1)
            {
                var person = new Person();
                if (PersonOrm.Find(person, orm, personIds.First(), false, selectFieldIndexes))
                {
                    return new Person[] { person };
                }
                return new Person[0];
            }

            return PersonOrm.FindAll(orm, selectFieldIndexes, FindMultiByPersonIdSqlCondition(orm, personIds), orderByFieldIndexes, -1);
        }

        public static async Task<Person[]> FindMultiByPersonIdAsync(IOrm orm, ICollection<int> personIds, PersonFieldIndex[] selectFieldIndexes)
        {
            return await FindMultiByPersonIdAsync(orm, personIds, selectFieldIndexes, null);
        }

        /// <summary>
        /// Async twin of the overload above, with the same empty, single-id and multi-id branches.
        /// </summary>
        public static async Task<Person[]> FindMultiByPersonIdAsync(IOrm orm, ICollection<int> personIds, PersonFieldIndex[] selectFieldIndexes, IEnumerable<PersonFieldIndex> orderByFieldIndexes)
        {
            if (personIds != null && personIds.Count == 0)
            {
                return new Person[0];
            }

            if (personIds != null && personIds.Count == 1)
            {
                var person = new Person();
                if (await PersonOrm.FindAsync(person, orm, personIds.First(), false, selectFieldIndexes))
                {
                    return new Person[] { person };
                }
                return new Person[0];
            }

            return await PersonOrm.FindAllAsync(orm, selectFieldIndexes, FindMultiByPersonIdSqlCondition(orm, personIds), orderByFieldIndexes, -1);
        }

        /// <summary>
        /// The IN clause is written only for a non-null list, so a null list yields an empty
        /// condition string.
        /// </summary>
        private static string FindMultiByPersonIdSqlCondition(IOrm orm, ICollection<int> personIds)
        {
            var condition = orm.CreateSqlBuilder();
            if (personIds != null)
            {
                condition.AppendNameIn(PersonFieldIndex.fldPerson, personIds);
            }
            return condition.ToString();
        }
    }
}
