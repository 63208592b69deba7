/*
 * Reads programs and program authors through the ORM by building SQL WHERE fragments with the
 * SqlBuilder from the supplied IOrm. Each public lookup has a sync and an async twin that build
 * the same condition through a shared private helper and differ only in the ORM call they make. A
 * program search starts from a visibility group, either in the given regions or created by the
 * accessing user, and narrows it with optional AND filters. The author lookup turns program
 * creators in the user's accessible regions into a person query sorted by first and last name.
 */
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using DalneTor.Core;
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures
{
    public static class SCProgramDB
    {
        /// <summary>
        /// Returns programs visible to the accessor that match the optional filters. The condition
        /// comes from GetProgramsSqlCondition, so a filter change made there applies to both this
        /// method and GetPrograms.
        /// </summary>
        public static async Task<SCProgram[]> GetProgramsAsync(
                IOrm orm,
                ICollection<SCProgramFieldIndex> fieldIndexes,
                int accessorUserId,
                ICollection<int> regionIds,
                bool restrictToCloneable,
                int filterTypeId,
                int filterLevelId,
                string searchText,
                int createdBy,
                ICollection<int> restrictToProgramIds,
                ICollection<SCProgramFieldIndex> orderByFieldIndexes)
        {
            return await SCProgramOrm.FindAllAsync(
                    orm,
                    fieldIndexes,
                    GetProgramsSqlCondition(
                            orm,
                            accessorUserId,
                            regionIds,
                            restrictToCloneable,
                            filterTypeId,
                            filterLevelId,
                            searchText,
                            createdBy,
                            restrictToProgramIds
                    ),
                    orderByFieldIndexes
            , -1);
        }
        public static SCProgram[] GetPrograms(
                IOrm orm,
                ICollection<SCProgramFieldIndex> fieldIndexes,
                int accessorUserId,
                ICollection<int> regionIds,
                bool restrictToCloneable,
                int filterTypeId,
                int filterLevelId,
                string searchText,
                int createdBy,
                ICollection<int> restrictToProgramIds,
                ICollection<SCProgramFieldIndex> orderByFieldIndexes)
        {
            return SCProgramOrm.FindAll(
                    orm,
                    fieldIndexes,
                    GetProgramsSqlCondition(
                            orm,
                            accessorUserId,
                            regionIds,
                            restrictToCloneable,
                            filterTypeId,
                            filterLevelId,
                            searchText,
                            createdBy,
                            restrictToProgramIds
                    ),
                    orderByFieldIndexes
            , -1);
        }
        /// <summary>
        /// Each filter has its own skip value: false for restrictToCloneable, FP.UnknownId for type
        /// and level, null or empty for searchText, -1 for createdBy and null for
        /// restrictToProgramIds.
        /// </summary>
        private static string GetProgramsSqlCondition(
                IOrm orm,
                int accessorUserId,
                ICollection<int> regionIds,
                bool restrictToCloneable,
                int filterTypeId,
                int filterLevelId,
                string searchText,
                int createdBy,
                ICollection<int> restrictToProgramIds)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            // The parentheses keep the OR group together, so each later AND narrows both
            // alternatives. Without them, regions {1,2}, accessor 7 and type 3 would read region
            // IN (1,2) OR (creator = 7 AND type = 3), which lets every program in those regions
            // through whatever its type.
            sqlCondition.Append('(');
            sqlCondition.AppendNameIn(SCProgramFieldIndex.fldRegionId, regionIds);
            sqlCondition.Append(" OR ");
            sqlCondition.AppendNameEqualsValue(SCProgramFieldIndex.fldCreatedById, accessorUserId);
            sqlCondition.Append(')');
            if (restrictToCloneable)
            {
                sqlCondition.AppendAndNameEqualsValue(SCProgramFieldIndex.fldCloneable, true);
            }
            if (filterTypeId != FP.UnknownId)
            {
                sqlCondition.AppendAndNameEqualsValue(SCProgramFieldIndex.fldProgramType, filterTypeId);
            }
            if (filterLevelId != FP.UnknownId)
            {
                sqlCondition.AppendAndNameEqualsValue(SCProgramFieldIndex.fldLevelId, filterLevelId);
            }
            if (!string.IsNullOrEmpty(searchText))
            {
                // The text is wrapped in wildcards so it matches anywhere in the name: "abc" finds
                // every name containing abc.
                sqlCondition.AppendAndNameOpValue(SCProgramFieldIndex.fldName, " LIKE ", "%" + searchText + "%");
            }
            // This test is ANDed with the OR group, so both creator tests must hold. For example,
            // accessor 7 and createdBy 5 keep only programs by person 5 that lie in the given
            // regions, because the creator = 7 branch can no longer match.
            if (createdBy != -1)
            {
                sqlCondition.AppendAndNameEqualsValue(SCProgramFieldIndex.fldCreatedById, createdBy);
            }
            // A null list means no restriction. A non-null list is ANDed in as an IN clause on the
            // program key.
            if (restrictToProgramIds != null)
            {
                sqlCondition.AppendAndNameIn(SCProgramFieldIndex.fldProgramId, restrictToProgramIds);
            }

            return sqlCondition.ToString();
        }

        /// <summary>
        /// Looks up programs by key alone, with no visibility filter, and always orders them by
        /// name.
        /// </summary>
        public static SCProgram[] GetPrograms(IOrm orm, ICollection<SCProgramFieldIndex> fieldIndexes, ICollection<int> programIds)
        {
            return SCProgramOrm.FindAll(orm, fieldIndexes, GetProgramsSqlCondition(orm, programIds), new[] { SCProgramFieldIndex.fldName }, -1);
        }
        public static async Task<SCProgram[]> GetProgramsAsync(IOrm orm, ICollection<SCProgramFieldIndex> fieldIndexes, ICollection<int> programIds)
        {
            return await SCProgramOrm.FindAllAsync(orm, fieldIndexes, GetProgramsSqlCondition(orm, programIds), new[] { SCProgramFieldIndex.fldName }, -1);
        }
        /// <summary>
        /// Plain IN condition on the program key, shared by both by-ID overloads.
        /// </summary>
        private static string GetProgramsSqlCondition(IOrm orm, ICollection<int> programIds)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            sqlCondition.AppendNameIn(SCProgramFieldIndex.fldProgramId, programIds);
            return sqlCondition.ToString();
        }

        /// <summary>
        /// Get the list of authors who created the programs belonging to user's accesssible regions.
        /// The authors are returned as a list of persons
        /// </summary>
        /// <param name="orm"></param>
        /// <param name="userContextCurrentRegionId"></param>
        /// <returns></returns>
        public static Person[] GetAuthors(IOrm orm, int userContextCurrentRegionId)
        {
            // Results sort by first name, then by last name. The selected columns are the person
            // key and both name parts.
            PersonFieldIndex[] PIDs = { PersonFieldIndex.fldFirstName, PersonFieldIndex.fldLastName };
            PersonFieldIndex[] fieldIndexes = new PersonFieldIndex[] { PersonFieldIndex.fldPerson, PersonFieldIndex.fldFirstName, PersonFieldIndex.fldLastName };
            return PersonOrm.FindAll(orm, fieldIndexes, GetAuthorsSqlCondition(orm, userContextCurrentRegionId), PIDs);
        }
        public static async Task<Person[]> GetAuthorsAsync(IOrm orm, int userContextCurrentRegionId)
        {
            PersonFieldIndex[] PIDs = { PersonFieldIndex.fldFirstName, PersonFieldIndex.fldLastName };
            PersonFieldIndex[] fieldIndexes = new PersonFieldIndex[] { PersonFieldIndex.fldPerson, PersonFieldIndex.fldFirstName, PersonFieldIndex.fldLastName };
            return await PersonOrm.FindAllAsync(orm, fieldIndexes, GetAuthorsSqlCondition(orm, userContextCurrentRegionId), PIDs, -1);
        }
        /// <summary>
        /// Builds person key IN (SELECT creator FROM tblSCProgram WHERE region IN accessible
        /// regions). A person therefore appears once however many programs they created, and people
        /// with no programs in those regions are left out.
        /// </summary>
        private static string GetAuthorsSqlCondition(IOrm orm, int userContextCurrentRegionId)
        {
            // CODE SMELL: The only reason to get accessible region IDs here is to build the right authors list but this is not an atomic
            //             operation. Allowing this DB method to get data on the region of user is correct as long as it is used for building
            //             of a final composed UI data which can not be increasingly obtained through atomic DB methods.
            int[] AccesibleRegionIDs = RegionManager.GetCache(orm).AccessibleRegionIds(userContextCurrentRegionId, true, true);

            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            // The subquery is assembled by hand because the outer query targets persons while the
            // inner one reads program rows. The region list comes from the RegionManager cache for
            // the current region.
            sqlCondition.AppendName(PersonFieldIndex.fldPerson).Append(" IN ");
            sqlCondition.Append('(');
            sqlCondition.Append(" SELECT ").AppendName(SCProgramFieldIndex.fldCreatedById);
            sqlCondition.Append("   FROM ").AppendName("tblSCProgram");
            sqlCondition.Append("  WHERE ").AppendNameIn(SCProgramFieldIndex.fldRegionId, AccesibleRegionIDs);
            sqlCondition.Append(')');
            return sqlCondition.ToString();
        }
    }
}
