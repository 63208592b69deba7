/*
 * Fetches report layouts whose key is in a given ID set, in sync and async forms that share one
 * condition builder. Each public method returns an empty array for an empty ID set without
 * touching the database. Otherwise it builds an IN condition and passes it, with the requested
 * columns and ordering, to ReportLayoutOrm.
 */
using FenlaNor.AMS.Metadata;
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures
{
    public static class ReportLayoutDB
    {
        public static async Task<ReportLayout[]> FindMultiByReportLayoutIdAsync(
                IOrm orm,
                ReportLayoutFieldIndex[] fieldIndexes,
                ICollection<int> reportLayoutIds,
                IEnumerable<ReportLayoutFieldIndex> orderByFieldIndexes)
        {
            // The ID collection must not be null, because Count is read directly. An empty set
            // skips the query altogether.
            if (reportLayoutIds.Count == 0)
            {
                return new ReportLayout[] { };
            }
            string sqlCondition = GetReportLayoutSqlCondition(orm, reportLayoutIds);
            return await ReportLayoutOrm.FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, -1);
        }
        /// <summary>
        /// Builds a single IN clause on the layout key. For example, IDs {4, 9} give a condition
        /// matching just those two rows.
        /// </summary>
        private static string GetReportLayoutSqlCondition(IOrm orm, ICollection<int> reportLayoutIds)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            sqlCondition.AppendNameIn(ReportLayoutFieldIndex.fldReportLayout, reportLayoutIds);
            return sqlCondition.ToString();
        }
        public static ReportLayout[] FindMultiByReportLayoutId(
                IOrm orm,
                ReportLayoutFieldIndex[] fieldIndexes,
                ICollection<int> reportLayoutIds,
                IEnumerable<ReportLayoutFieldIndex> orderByFieldIndexes)
        {
            if (reportLayoutIds.Count == 0)
            {
                return new ReportLayout[] { };
            }
            string sqlCondition = GetReportLayoutSqlCondition(orm, reportLayoutIds);
            return ReportLayoutOrm.FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes);
        }
    }
}
