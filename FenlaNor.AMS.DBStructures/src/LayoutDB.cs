/*
 * Builds SQL WHERE conditions for layout records and, except for GetLayoutsSqlPredicate, runs them
 * through LayoutOrm to load Layout arrays. The public finders come in sync and async pairs: each
 * composes a condition string with a private builder, then hands it to FindMulti or
 * FindMultiAsync, which pass it on to LayoutOrm. The builders share one pattern, a separator
 * variable that starts empty and becomes " AND " once any clause has been written. The
 * assessment-wizard methods chain two queries, first collecting parent layout IDs and then loading
 * wizard layouts with those IDs. GetLayoutsSqlPredicate only returns the condition text, after
 * expanding a single region into its accessible region IDs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
    {
    /// <summary>
    /// Holds no fields, so every method depends only on its arguments and on what the builder,
    /// region cache and ORM return.
    /// </summary>
    public static class LayoutDB
    {
        /// <summary>
        /// A regionId of -1 means no region filter at all. Otherwise the accessible region IDs are
        /// expanded through regionCache.
        /// </summary>
        public static string GetLayoutsSqlPredicate(
            DBDatabase db, int regionId,
            bool includeAncestors,
            bool includeDescendants,
            ICollection<int> permittedLayoutIds,
            bool includeActiveOnly,
            bool isSetup,
            IList<LayoutType> layoutTypes,
            bool mustBeVisibleOnMedical,
            bool mustBeVisibleOnOppositionAnalysis,
            bool mustBeVisibleOnAssessmentsMenu,
            RegionCache regionCache)
        {
            // Stays null for the -1 case, which makes the second overload skip the fldRegion
            // clause entirely.
            ICollection<int> regionIds;
            if (regionId == -1)
                regionIds = null;
            else 
            {
                // Whether the expansion includes the region itself depends on RegionCache, as do
                // the ancestor and descendant flags.
                int[] accessibleRegionIds = regionCache.AccessibleRegionIds(regionId, includeAncestors, includeDescendants);

                // if not under setup, global scope items should also be returned
                if (!isSetup && Array.IndexOf(accessibleRegionIds, -1) < 0)
                {
                    // Array.Resize allocates a new, longer array and copies into it, so the array
                    // returned by regionCache is not altered by the append. For example, {5, 7}
                    // outside setup becomes {5, 7, -1}. The IndexOf check keeps -1 from being
                    // added twice.
                    Array.Resize(ref accessibleRegionIds, accessibleRegionIds.Length + 1);
                    accessibleRegionIds[accessibleRegionIds.Length -1] = -1;
                }
                // Under setup, or when -1 was already present, the accessible IDs are used as
                // returned.
                regionIds = accessibleRegionIds;
            }
            // The argument order differs from this overload's parameters: layoutTypes is passed
            // before permittedLayoutIds. An IList<LayoutType> is accepted where
            // ICollection<LayoutType> is expected.
            return GetLayoutsSqlPredicate(db, regionIds, includeActiveOnly, isSetup, layoutTypes, permittedLayoutIds, mustBeVisibleOnMedical, mustBeVisibleOnOppositionAnalysis, mustBeVisibleOnAssessmentsMenu);
    }

        /// <summary>
        /// Each supplied filter is joined with AND. A null collection skips its filter, while an
        /// empty collection is still passed to AppendNameIn. When no filter applies, the result is
        /// whatever the empty builder yields.
        /// </summary>
        public static string GetLayoutsSqlPredicate(
            DBDatabase db,
            ICollection<int> regionIds,
            bool includeActiveOnly,
            bool isSetup,
            ICollection<LayoutType> layoutTypes,
            ICollection<int> permittedLayoutIds,
            bool mustBeVisibleOnMedical,
            bool mustBeVisibleOnOppositionAnalysis,
            bool mustBeVisibleOnAssessmentsMenu)
            {
            // The builder comes from the database, so quoting and value formatting follow its SQL
            // dialect.
            var sql = db.CreateSqlBuilder();
            string op = "";

            // op starts empty so that the first clause that is added has no leading AND. Every
            // later clause is prefixed with " AND ".
            if (permittedLayoutIds != null)
                {
                // For example, permittedLayoutIds {3, 4} with includeActiveOnly gives an IN clause
                // on fldLayout, then " AND ", then an equality on fldIsActive. The exact text
                // depends on the builder.
                sql
                    .Append(op)
                    .AppendNameIn(LayoutFieldIndex.fldLayout, permittedLayoutIds);
                op = " AND ";
                }
            if (layoutTypes != null)
                {
                sql
                    .Append(op)
                    .AppendNameIn(LayoutFieldIndex.fldLayoutType, layoutTypes);
                op = " AND ";
                }
            if (includeActiveOnly)
                {
                sql
                    .Append(op)
                    .AppendNameEqualsValue(LayoutFieldIndex.fldIsActive, true);
                op = " AND ";
                }
            if (mustBeVisibleOnMedical)
                {
                sql
                        .Append(op)
                        .AppendNameEqualsValue(LayoutFieldIndex.fldIsVisibleOnMedical, true);
                op = " AND ";
                }
            if (mustBeVisibleOnOppositionAnalysis)
            {
                sql.Append(op)
                    .AppendNameEqualsValue(LayoutFieldIndex.fldIsVisibleInOppositionAnaylsis, true);
                op = " AND ";
            }
            if (mustBeVisibleOnAssessmentsMenu)
                {
                sql.Append(op)
                    .AppendNameEqualsValue(LayoutFieldIndex.fldIsVisibleOnAssessmentsMenu, true);
                op = " AND ";
                }
            // The region clause is written last. When the first overload appended -1, layouts
            // whose fldRegion is -1 match alongside the accessible regions.
            if (regionIds != null)
                {
                sql
                    .Append(op)
                    .AppendNameIn(LayoutFieldIndex.fldRegion, regionIds);
                op = " AND ";
                }
            // With no filters set, op is still empty and nothing has been appended, so the string
            // is whatever the builder produces on its own.
            return sql.ToString();
            }

        /// <summary>
        /// Runs two queries. The first gathers the distinct ParentLayoutIds of Assessment layouts,
        /// fetching only that column. The second loads the AssessmentWizard layouts carrying those IDs.
        /// </summary>
        public static Layout[] GetAssessmentLayoutsWithWizards(IOrm orm, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
            {
            // Only the Assessment type filter applies, since all three flags are false. Only
            // fldParentLayoutId is requested and no ordering is given, which keeps this lookup
            // query small.
            Layout[] assessmentLayouts = FindMulti(orm, new LayoutType[] { LayoutType.Assessment }, false, false, false, new LayoutFieldIndex[] { LayoutFieldIndex.fldParentLayoutId }, null);
            List<int> parentLayoutIds = new List<int>();
            foreach (Layout assessmentLayout in assessmentLayouts)
                {
                // The Contains check keeps each parent ID once, so the IN list of the second query
                // has no repeats. It scans the list for every layout.
                if (!parentLayoutIds.Contains(assessmentLayout.ParentLayoutId))
                    parentLayoutIds.Add(assessmentLayout.ParentLayoutId);
                }

            // When there are no assessment layouts, the ID list is empty and FindMultiByLayoutId
            // returns early without running a query.
            return FindMultiByLayoutId(orm,
                                            parentLayoutIds.ToArray(),
                                            new LayoutType[] { LayoutType.AssessmentWizard },
                                            false,
                                            fieldIndexes,
                                            orderByFieldIndexes);
            }

        public static async Task<Layout[]> GetAssessmentLayoutsWithWizardsAsync(IOrm orm, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
            {
            // Same two-step flow as GetAssessmentLayoutsWithWizards, awaiting each query in turn.
            Layout[] assessmentLayouts = await FindMultiAsync(orm, new LayoutType[] { LayoutType.Assessment }, false, false, false, new LayoutFieldIndex[] { LayoutFieldIndex.fldParentLayoutId }, null);
            List<int> parentLayoutIds = new List<int>();
            foreach (Layout assessmentLayout in assessmentLayouts)
                {
                if (!parentLayoutIds.Contains(assessmentLayout.ParentLayoutId))
                    parentLayoutIds.Add(assessmentLayout.ParentLayoutId);
                }

            // With no assessment layouts the array is empty, so FindMultiByLayoutIdAsync returns
            // an empty result without querying.
            return await FindMultiByLayoutIdAsync(orm,
                                            parentLayoutIds.ToArray(),
                                            new LayoutType[] { LayoutType.AssessmentWizard },
                                            false,
                                            fieldIndexes,
                                            orderByFieldIndexes);
            }

        /// <summary>
        /// Passes null layoutTypes, so no type clause is added and the only filters are the IDs and
        /// activeOnly.
        /// </summary>
        public static async Task<Layout[]> FindMultiByLayoutIdAsync(IOrm orm, ICollection<int> layoutIds, bool activeOnly, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
            {
            return await FindMultiByLayoutIdAsync(orm, layoutIds, null, activeOnly, fieldIndexes, orderByFieldIndexes);
            }

        /// <summary>
        /// Synchronous counterpart of the overload above, also passing null layoutTypes.
        /// </summary>
        public static Layout[] FindMultiByLayoutId(IOrm orm, ICollection<int> layoutIds, bool activeOnly, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
            {
            return FindMultiByLayoutId(orm, layoutIds, null, activeOnly, fieldIndexes, orderByFieldIndexes);
            }

        /// <summary>
        /// Without an activeOnly parameter, inactive layouts are included, because false is passed.
        /// </summary>
        public static Layout[] FindMultiByLayoutId(IOrm orm, ICollection<int> layoutIds, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
            {
            return FindMultiByLayoutId(orm, layoutIds, null, false, fieldIndexes, orderByFieldIndexes);
            }

        /// <summary>
        /// Async form of the previous overload: no type filter, and inactive layouts included.
        /// </summary>
        public static async Task<Layout[]> FindMultiByLayoutIdAsync(IOrm orm, ICollection<int> layoutIds, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
            {
            return await FindMultiByLayoutIdAsync(orm, layoutIds, null, false, fieldIndexes, orderByFieldIndexes);
            }

        /// <summary>
        /// layoutIds is only counted and enumerated here, so any ICollection&lt;int&gt; works,
        /// including an int[].
        /// </summary>
        public static Layout[] FindMultiByLayoutId(IOrm orm, ICollection<int> layoutIds, IList<LayoutType> layoutTypes, bool activeOnly, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
            {
            // An empty ID list returns no rows without querying, whereas null means no ID filter
            // at all. Keep these two cases distinct.
            if (layoutIds != null && layoutIds.Count == 0)
                return new Layout[] { };

            return FindMulti(orm, fieldIndexes,
                                    FindMultiByLayoutIdSqlCondition(orm, layoutIds, layoutTypes, activeOnly),
                                    orderByFieldIndexes);
            }

        public static async Task<Layout[]> FindMultiByLayoutIdAsync(IOrm orm, ICollection<int> layoutIds, IList<LayoutType> layoutTypes, bool activeOnly, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
            {
            // The same empty-versus-null rule as the synchronous version. An empty list returns a
            // completed empty array without calling the ORM.
            if (layoutIds != null && layoutIds.Count == 0)
                return new Layout[] { };

            // The condition is built synchronously before the ORM call is awaited.
            return await FindMultiAsync(orm, fieldIndexes,
                                    FindMultiByLayoutIdSqlCondition(orm, layoutIds, layoutTypes, activeOnly),
                                    orderByFieldIndexes);
            }

        /// <summary>
        /// Clauses are written in the order IDs, active flag, types, each joined with " AND ". If
        /// all filters are null or false, the condition is the builder's empty output, and the
        /// query then loads layouts unfiltered.
        /// </summary>
        private static string FindMultiByLayoutIdSqlCondition(IOrm orm, ICollection<int> layoutIds, IList<LayoutType> layoutTypes, bool activeOnly)
            {
            var sql = orm.CreateSqlBuilder();
            string op = "";
            if (layoutIds != null)
                {
                sql
                        .Append(op)
                        .AppendNameIn(LayoutFieldIndex.fldLayout, layoutIds);
                op = " AND ";
                }

            if (activeOnly)
                {
                sql
                    .Append(op)
                    .AppendNameEqualsValue(LayoutFieldIndex.fldIsActive, true);
                op = " AND ";   
                }

            if (layoutTypes != null)
                {
                sql
                    .Append(op)
                    .AppendNameIn(LayoutFieldIndex.fldLayoutType, layoutTypes);
                op = " AND ";
                }
            return sql.ToString();
            }

        /// <summary>
        /// Builds the condition from type and visibility flags, then delegates to the FindMulti
        /// that takes a raw condition string.
        /// </summary>
        public static Layout[] FindMulti(IOrm orm, ICollection<LayoutType> layoutTypes, bool mustBeActive, bool mustBeVisibleOnProfile, bool mustBeVisibleOnMedical, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
            {
            return FindMulti(orm,
                            fieldIndexes,
                            FindMultiSqlCondition(orm, layoutTypes, mustBeActive, mustBeVisibleOnProfile, mustBeVisibleOnMedical),
                            orderByFieldIndexes);
            }

        /// <summary>
        /// Async twin of the FindMulti above. The condition string is built before the first await.
        /// </summary>
        public static async Task<Layout[]> FindMultiAsync(IOrm orm, ICollection<LayoutType> layoutTypes, bool mustBeActive, bool mustBeVisibleOnProfile, bool mustBeVisibleOnMedical, LayoutFieldIndex[] fieldIndexes, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
            {
            return await FindMultiAsync(orm,
                            fieldIndexes,
                            FindMultiSqlCondition(orm, layoutTypes, mustBeActive, mustBeVisibleOnProfile, mustBeVisibleOnMedical),
                            orderByFieldIndexes);
            }

        /// <summary>
        /// Unlike the builders above, the LayoutType IN clause is always emitted first, so every
        /// later condition can use the And-prefixed appenders. How a null layoutTypes is handled
        /// depends on AppendNameIn.
        /// </summary>
        private static string FindMultiSqlCondition(IOrm orm, ICollection<LayoutType> layoutTypes, bool mustBeActive, bool mustBeVisibleOnProfile, bool mustBeVisibleOnMedical)
            {
            // Unlike GetLayoutsSqlPredicate, this builder comes from the ORM rather than from a
            // DBDatabase.
            var sql = orm.CreateSqlBuilder();
            sql.AppendNameIn(LayoutFieldIndex.fldLayoutType, layoutTypes); 
            // Each flag adds one equality on its own boolean column. For example, mustBeActive
            // with mustBeVisibleOnMedical yields the type clause AND fldIsActive AND
            // fldIsVisibleOnMedical.
            if (mustBeActive)
                sql.AppendAndNameEqualsValue(LayoutFieldIndex.fldIsActive, true);
            if (mustBeVisibleOnProfile)
                sql.AppendAndNameEqualsValue(LayoutFieldIndex.fldIsVisibleOnProfile, true);
            if (mustBeVisibleOnMedical)
                sql.AppendAndNameEqualsValue(LayoutFieldIndex.fldIsVisibleOnMedical, true);
            return sql.ToString();
            }

        /// <summary>
        /// Every async finder in this class ends here, so the fieldIndexes projection and the
        /// ordering reach the ORM unchanged.
        /// </summary>
        public static async Task<Layout[]> FindMultiAsync(IOrm orm, LayoutFieldIndex[] fieldIndexes, string sqlCondition, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
            {
            // -1 is passed through unchanged as the last argument to the ORM call.
            return await LayoutOrm.FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, -1);
            }

        /// <summary>
        /// Synchronous end point for the finders. It passes the same trailing -1 to
        /// LayoutOrm.FindAll as the async version.
        /// </summary>
        public static Layout[] FindMulti(IOrm orm, LayoutFieldIndex[] fieldIndexes, string sqlCondition, IEnumerable<LayoutFieldIndex> orderByFieldIndexes)
            {
            return LayoutOrm.FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, -1);
            }
        }
    }
