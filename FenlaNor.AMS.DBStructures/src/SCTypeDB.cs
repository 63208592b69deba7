/*
 * Loads programme types for a set of regions. The blocking and async forms share one condition
 * builder, so both apply the same region IN filter and both pass -1 to the ORM.
 */
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures
{
    public static class SCTypeDB
    {
        /// <summary>
        /// Programme types limited to the given regions. Types outside every listed region are
        /// never returned.
        /// </summary>
        public static SCType[] FindAll(IOrm orm, SCTypeFieldIndex[] fieldIndexes, ICollection<int> regionIds, IEnumerable<SCTypeFieldIndex> orderByFieldIndexes)
        {
            return SCTypeOrm.FindAll(orm, fieldIndexes, FindAllSqlCondition(orm, regionIds), orderByFieldIndexes, -1);
        }
        public static async Task<SCType[]> FindAllAsync(IOrm orm, SCTypeFieldIndex[] fieldIndexes, ICollection<int> regionIds, IEnumerable<SCTypeFieldIndex> orderByFieldIndexes)
        {
            return await SCTypeOrm.FindAllAsync(orm, fieldIndexes, FindAllSqlCondition(orm, regionIds), orderByFieldIndexes, -1);
        }
        /// <summary>
        /// The region list goes straight to AppendNameIn with no empty or null check here, unlike
        /// ReportLayoutDB, which returns early on an empty list.
        /// </summary>
        private static string FindAllSqlCondition(IOrm orm, ICollection<int> regionIds)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            sqlCondition.AppendNameIn(SCTypeFieldIndex.fldRegion, regionIds);
            return sqlCondition.ToString();
        }
    }
}
