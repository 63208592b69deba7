/*
 * Builds the WHERE condition for exercise searches and runs it through the exercise ORM, with
 * blocking and awaitable variants sharing GetExercisesSql. Each optional filter is appended only
 * when its argument is set, joined by AND through a separator that starts empty. The last filter
 * restricts results to exercises the current role member created or that are linked to persons
 * they can see. It pulls access, role and region caches from the ORM and uses the common person
 * predicate plus a security join to scope those persons.
 */
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures
{
    public static class SCExerciseDB
    {
        /// <summary>
        /// Builds the full condition with GetExercisesSql and hands it, with the selected columns
        /// and ordering, to the ORM's find call.
        /// </summary>
        public static SCExercise[] GetExercises(DBDatabase db, SCExerciseFieldIndex[] fieldIndexes, UserContextRoleMember roleMember, SiteParametersContext store,
                                                                 string searchText, int createdBy, VideoType videoType, IList<int> personIds, IEnumerable<SCExerciseFieldIndex> orderByFieldIndexes, bool onlyMeCreatorOrMyPersons, bool includeItemsForCreatorsICanSee, IList<int> regionIds)
        {
            return SCExerciseOrm.FindAll(db.Orm, fieldIndexes, GetExercisesSql(db, roleMember, store, searchText, createdBy, videoType, personIds, onlyMeCreatorOrMyPersons, includeItemsForCreatorsICanSee, regionIds), orderByFieldIndexes);
        }

        public static async Task<SCExercise[]> GetExercisesAsync(DBDatabase db, SCExerciseFieldIndex[] fieldIndexes, UserContextRoleMember roleMember, SiteParametersContext store,
                                                                 string searchText, int createdBy, VideoType videoType, IList<int> personIds, IEnumerable<SCExerciseFieldIndex> orderByFieldIndexes, bool onlyMeCreatorOrMyPersons, bool includeItemsForCreatorsICanSee, IList<int> regionIds)
        {
            return await SCExerciseOrm.FindAllAsync(db.Orm, fieldIndexes, GetExercisesSql(db, roleMember, store, searchText, createdBy, videoType, personIds, onlyMeCreatorOrMyPersons, includeItemsForCreatorsICanSee, regionIds), orderByFieldIndexes, -1);
        }

        /// <summary>
        /// Returns only the condition text, with no WHERE keyword, so callers can run it or combine
        /// it. When no filter applies the result is an empty string.
        /// </summary>
        public static string GetExercisesSql(DBDatabase db, UserContextRoleMember roleMember, SiteParametersContext store,
                                                                 string searchText, int createdBy, VideoType videoType, IList<int> personIds, bool onlyMeCreatorOrMyPersons, bool includeItemsForCreatorsICanSee, IList<int> regionIds)
        {
            SqlBuilder sb = db.CreateSqlBuilder();

            // The separator is empty before the first appended condition and " AND " after it, so
            // the first filter gets no leading AND.
            string ccmd = "";
            // A null region list skips the filter; an empty, non-null list writes 1=2 (AppendNameIn)
            // and so matches no exercise.
            if (regionIds != null)
            {
                sb.Append(ccmd).AppendNameIn(SCExerciseFieldIndex.fldRegionId, regionIds);
                ccmd = " AND ";
            }

            // A createdBy of -1 means "any creator" and adds no condition.
            if (createdBy != -1)
            {
                sb.Append(ccmd).AppendNameEqualsValue(SCExerciseFieldIndex.fldCreator, createdBy);
                ccmd = " AND ";
            }
            // The search text is wrapped in % on both sides, so "run" matches any title containing
            // "run", not only titles that start with it.
            if (!string.IsNullOrEmpty(searchText))
            {
                sb.Append(ccmd).AppendName(SCExerciseFieldIndex.fldTitle).Append(" LIKE ").AppendValue("%" + searchText + "%");
                ccmd = " AND ";
            }
            // A video type whose integer value is -1 leaves video type unfiltered.
            if ((int)videoType != -1)
            {
                sb.Append(ccmd).AppendNameEqualsValue(SCExerciseFieldIndex.fldVideoType, videoType);
                ccmd = " AND ";
            }
            // personIds must not be null. The filter is skipped when the list is empty or when its
            // first id is -1.
            if (personIds.Count > 0 && personIds[0] != -1)
            {
                // Keeps exercises that have at least one link row in tblSCExerciseToPerson for any
                // of the given persons.
                sb.Append(ccmd).AppendName(SCExerciseFieldIndex.fldExerciseId).Append(" IN ");
                sb.Append("("); //  a
                sb.Append(" SELECT ").AppendName(SCExerciseToPersonFieldIndex.fldExerciseId);
                sb.Append("   FROM ").AppendName("tblSCExerciseToPerson");
                sb.Append("  WHERE ").AppendNameIn(SCExerciseToPersonFieldIndex.fldPersonId, personIds);
                sb.Append(")"); //  /a
                ccmd = " AND ";
            }
            // The block is skipped when roleMember is null, even if the flag is set. It opens a
            // parenthesis so the OR branches below stay grouped and do not mix with the earlier
            // AND filters.
            if (onlyMeCreatorOrMyPersons && roleMember != null)
            {
                sb.Append(ccmd).Append(" (").AppendNameEqualsValue(SCExerciseFieldIndex.fldCreator, roleMember.PersonId);

                // The three caches are fetched once and reused by the role lookup, the person
                // predicate and both security joins below.
                var aSetCache = AssetAccessManager.GetCache(db.Orm);
                var uscRoleCache = RoleManager.GetCache(db.Orm);
                var rCache = RegionManager.GetCache(db.Orm);
                int[] roleIds = uscRoleCache.AllAccessibleRoleIdsSelect(aSetCache, roleMember.RoleId, true);

                string commonCondition = PersonDB.GetCommonPersonsSqlPredicate(db, roleMember, store,
                                                                               null,
                                                                               (fpAlphabet)(-1), (fpAlphabet)(-1), roleIds, new int[0], string.Empty, new int[] { -1 }, false, false, false, false, false, null,
                                                                               uscRoleCache, rCache, aSetCache);
                // An empty person predicate is replaced with an always-true condition, so the
                // subqueries below never end in a bare WHERE.
                if (string.IsNullOrEmpty(commonCondition))
                {
                    commonCondition = "1=1";
                }
                // Adds a branch for exercises whose creator is a person passing the common
                // predicate, with the security join appended inside the same subquery.
                if (includeItemsForCreatorsICanSee)
                {
                    sb.Append(" OR ").AppendName(SCExerciseFieldIndex.fldCreator).Append(" IN ");
                    sb.Append("("); //  a
                    sb.Append(" SELECT ").AppendName(PersonFieldIndex.fldPerson);
                    sb.Append("   FROM ").AppendName("tblPerson");
                    sb.Append("  WHERE ").Append(commonCondition);
                    CommonSqlDB.AppendSecurityJoin(db, sb, roleMember, store, SCExerciseFieldIndex.fldCreator.ToString(), SCExerciseFieldIndex.fldRegionId.ToString(), "tblSCExercise", "tblSCExercise", " AND ");
                    sb.Append(")"); //  /a
                }
                // Adds a branch for exercises linked through tblSCExerciseToPerson to persons that
                // pass the common predicate, with the security join scoping the link rows.
                sb.Append(" OR ").AppendName(SCExerciseToPersonFieldIndex.fldExerciseId).Append(" IN ");
                sb.Append("("); //  a
                sb.Append(" SELECT ").AppendName(SCExerciseToPersonFieldIndex.fldExerciseId);
                sb.Append("   FROM ").AppendName("tblSCExerciseToPerson");
                sb.Append("  WHERE ").AppendName(SCExerciseToPersonFieldIndex.fldPersonId).Append(" IN ");
                sb.Append(" ("); // b
                sb.Append("  SELECT ").AppendName(PersonFieldIndex.fldPerson);
                sb.Append("    FROM ").AppendName("tblPerson");
                sb.Append("   WHERE ").Append(commonCondition);
                sb.Append(" )"); // /b
                CommonSqlDB.AppendSecurityJoin(db, sb, roleMember, store, SCExerciseToPersonFieldIndex.fldPersonId.ToString(), SCExerciseFieldIndex.fldRegionId.ToString(), "tblSCExerciseToPerson", "tblSCExercise", " AND ");
                sb.Append(")"); //  /a
                // Closes the parenthesis opened with the creator check. With both flags set the
                // result reads roughly "... AND (Creator = 5 OR Creator IN (...) OR ExerciseId IN
                // (...))".
                sb.Append(")");
                ccmd = " AND ";
            }

            return sb.ToString();
        }
    }
}
