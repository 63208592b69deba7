/*
 * Loads the item index lists for individual breakdown slots, prunes them by joins, and builds
 * per-row child resolvers for nested data sources. Each loader reads one slot of the breakdown
 * array and writes the matching slot of the shared itemTypeIndexes array, so later loaders can
 * read lists written by earlier ones. Series read slot 0 and matches read slot 23, so the order is
 * groups, then series, then matches. ApplyJoins then trims those same arrays in place.
 * PopulateChildDataSources loads one store level per distinct child data source and creates a
 * child resolver for each core row, reusing or copying results where a child does not depend on
 * the row.
 */
namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        /// <summary>
        /// Fills itemTypeIndexes[0] from breakdown slot 0 and returns the date range that applies
        /// to that breakdown.
        /// </summary>
        private static void LoadGroups(IReportResolverDataSource dataSource, ReportResolver.Store store, ReportResolver.EnvironmentNameTable environmentNameTable, bool isChildDataSource, ReportResolver.StoreLevel parentStoreLevel, bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadGroupImages, bool loadInjuryStatusDataByGroup, FenlaNor.AMS.Reporting.ReportBreakdown[] itemTypeBreakdown, int[][] itemTypeIndexes, out System.DateTime groupDateFrom, out System.DateTime groupDateTo, bool loadPersonProfileData)
        {
            // The environment range is the default; it is left unchanged when slot 0 is empty or
            // when a breakdown date field gives no value.
            groupDateFrom = store.Environment.DateFrom;
            groupDateTo = store.Environment.DateTo;
            FenlaNor.AMS.Reporting.ReportBreakdown reportBreakdown = itemTypeBreakdown[0];
            // An empty slot clears the index list so later loaders see null for it.
            if (reportBreakdown == null)
            {
                itemTypeIndexes[0] = null;
                return;
            }
            // Parses the breakdown's structured condition and formula together, with the
            // environment's external functions and name table, so it can be applied as a single
            // condition.
            ReportBreakdownConditionParsed condition = ParseBreakdownCondition(reportBreakdown.Condition, reportBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
            // A subset breakdown in a child data source filters items that are already in the
            // store instead of querying the data source again.
            if (isChildDataSource && reportBreakdown.IsSubset)
            {
                int[] subsetItemIndexes = null;
                if (parentStoreLevel != null)
                {
                    // Without a parent level the subset list stays null, and
                    // LoadGroupsFromExisting receives null for it.
                    subsetItemIndexes = parentStoreLevel.GetItemIndexesRaw(FenlaNor.AMS.Reporting.ReportBreakdownType.Person);
                }
                itemTypeIndexes[0] = store.LoadGroupsFromExisting(condition, subsetItemIndexes);
            }
            else
            {
                // The injury summary flag is passed on only when it is set and the breakdown is a
                // subset; otherwise false is sent.
                itemTypeIndexes[0] = store.LoadGroupsFromDataSource(dataSource, condition, store.Environment, environmentNameTable, loadGroupImages, loadInjuryStatusDataByGroup, loadPersonPortraits, loadInjurySummaryDataByPerson && reportBreakdown.IsSubset, loadPersonProfileData);
            }
            // Each bound is replaced separately, so a breakdown can override only the start date
            // or only the end date.
            groupDateFrom = ResolveDateExpression(reportBreakdown.FieldDateFrom, store.Environment.ExternalFunctions, environmentNameTable) ?? groupDateFrom;
            groupDateTo = ResolveDateExpression(reportBreakdown.FieldDateTo, store.Environment.ExternalFunctions, environmentNameTable) ?? groupDateTo;
        }
        /// <summary>
        /// Fills itemTypeIndexes[23], restricting items through any join between breakdown slot 23
        /// and slot 0 and using the slot 0 list that LoadGroups has already written.
        /// </summary>
        private static void LoadSeriess(IReportResolverDataSource dataSource, ReportResolver.Store store, ReportResolver.EnvironmentNameTable environmentNameTable, bool isChildDataSource, ReportResolver.StoreLevel parentStoreLevel, bool loadSeriesImages, FenlaNor.AMS.Reporting.ReportBreakdown[] itemTypeBreakdown, int[][] itemTypeIndexes, ReportDefinition definition)
        {
            // An empty slot stores null and skips all join work.
            FenlaNor.AMS.Reporting.ReportBreakdown reportBreakdown = itemTypeBreakdown[23];
            if (reportBreakdown == null)
            {
                itemTypeIndexes[23] = null;
                return;
            }
            // May be null; GetJoinFields then reports no join and no fields.
            FenlaNor.AMS.Reporting.ReportBreakdown reportBreakdown2 = itemTypeBreakdown[0];
            FenlaNor.AMS.Reporting.ReportBreakdownConditionType joinConditionType;
            string[] joinFields;
            // Finds the join in either direction between the two breakdowns and splits out its
            // field names and the condition type used to combine them.
            ReportResolver.GetJoinFields(reportBreakdown, reportBreakdown2, out bool joinIsNull, out joinConditionType, out joinFields);
            // When the join is marked null, no slot 0 list is passed on, so the load is not
            // limited by those items.
            int[] personIndexes = joinIsNull ? null : itemTypeIndexes[0];
            // Maps the join field names to metadata field indexes; when there are no fields this
            // gives the one-element array {0}.
            int[] personJoinFieldIds = ReportResolver.GetJoinFieldIds(store.Environment, reportBreakdown, joinFields, false, 0, definition);
            // The join condition is combined with the breakdown's own condition before parsing, so
            // both are applied in the same load.
            ReportBreakdownConditionParsed condition = ParseBreakdownCondition(FenlaNor.AMS.Reporting.ReportBreakdownCondition.CombineConditions(
                reportBreakdown.Condition,
                ReportResolver.GetJoinCondition(joinConditionType, joinFields, personJoinFieldIds, store, null)), reportBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
            // Only a subset breakdown inside a child data source loads from items already in the
            // store; every other case queries the data source with the same arguments.
            if (isChildDataSource)
            {
                if (reportBreakdown.IsSubset)
                {
                    int[] subsetItemIndexes = null;
                    if (parentStoreLevel != null)
                    {
                        subsetItemIndexes = parentStoreLevel.GetItemIndexesRaw(FenlaNor.AMS.Reporting.ReportBreakdownType.Series);
                    }
                    // The slot 0 list goes with the parent's subset list, so the existing items
                    // are filtered both by the join and by the parent.
                    itemTypeIndexes[23] = store.LoadSeriesFromExisting(condition, subsetItemIndexes, personIndexes);
                    return;
                }
                // A non-subset breakdown in a child data source goes to the data source the same
                // way a top-level breakdown does.
                itemTypeIndexes[23] = store.LoadSeriesFromDataSource(dataSource, condition, environmentNameTable, loadSeriesImages, personIndexes);
                return;
            }
            else
            {
                itemTypeIndexes[23] = store.LoadSeriesFromDataSource(dataSource, condition, environmentNameTable, loadSeriesImages, personIndexes);
            }
        }
        /// <summary>
        /// Fills itemTypeIndexes[16] in the same way LoadSeriess does, here joining breakdown slot
        /// 16 to slot 23 and using the list that LoadSeriess wrote.
        /// </summary>
        private static void LoadMatches(IReportResolverDataSource dataSource, ReportResolver.Store store, ReportResolver.EnvironmentNameTable environmentNameTable, bool isChildDataSource, ReportResolver.StoreLevel parentStoreLevel, bool loadClubImages, bool loadSeriesImages, bool loadMatchStatsSummaryCricket, bool loadMatchSummarySecs, FenlaNor.AMS.Reporting.ReportBreakdown[] itemTypeBreakdown, int[][] itemTypeIndexes, ReportDefinition definition, bool loadPersonProfileData)
        {
            FenlaNor.AMS.Reporting.ReportBreakdown reportBreakdown = itemTypeBreakdown[16];
            if (reportBreakdown == null)
            {
                itemTypeIndexes[16] = null;
                return;
            }
            // Passed as null to GetJoinCondition and to both load calls below.
            int[] areaIndexes = null;
            FenlaNor.AMS.Reporting.ReportBreakdown tablet = itemTypeBreakdown[23];
            FenlaNor.AMS.Reporting.ReportBreakdownConditionType joinConditionType;
            string[] joinFields;
            ReportResolver.GetJoinFields(reportBreakdown, tablet, out bool joinIsNull, out joinConditionType, out joinFields);
            // As with series, a join marked null means the slot 23 list is not passed on.
            int[] seriesIndexes = joinIsNull ? null : itemTypeIndexes[23];
            // The default field id here is 2, so a join without fields gives {2}.
            int[] joinFieldIds = GetJoinFieldIds(store.Environment, reportBreakdown, joinFields, false, 2, definition);
            ReportBreakdownConditionParsed condition = ParseBreakdownCondition(FenlaNor.AMS.Reporting.ReportBreakdownCondition.CombineConditions(
                reportBreakdown.Condition,
                ReportResolver.GetJoinCondition(joinConditionType, joinFields, joinFieldIds, store, areaIndexes)), reportBreakdown.ConditionFormula, store.Environment.ExternalFunctions, environmentNameTable);
            if (isChildDataSource)
            {
                if (reportBreakdown.IsSubset)
                {
                    int[] subsetItemIndexes = null;
                    if (parentStoreLevel != null)
                    {
                        subsetItemIndexes = parentStoreLevel.GetItemIndexesRaw(FenlaNor.AMS.Reporting.ReportBreakdownType.Match);
                    }
                    // The existing-item load takes the same index lists and parsed condition as
                    // the data source load, plus the parent's subset list.
                    itemTypeIndexes[16] = store.LoadMatchesFromExisting(areaIndexes, seriesIndexes, condition, subsetItemIndexes);
                    return;
                }
                // The data source load receives null for its second argument and true for its
                // seventh; the remaining flags control which extra match data is loaded.
                itemTypeIndexes[16] = store.LoadMatchesFromDataSource(dataSource, null, areaIndexes, seriesIndexes, condition, environmentNameTable, true, loadClubImages, loadSeriesImages, loadMatchStatsSummaryCricket, loadMatchSummarySecs, loadPersonProfileData);
                return;
            }
            else
            {
                itemTypeIndexes[16] = store.LoadMatchesFromDataSource(dataSource, null, areaIndexes, seriesIndexes, condition, environmentNameTable, true, loadClubImages, loadSeriesImages, loadMatchStatsSummaryCricket, loadMatchSummarySecs, loadPersonProfileData);
            }
        }
        /// <summary>
        /// Removes items that cannot take part in at least one full combination of items across the
        /// required breakdown types, where each pair of types is linked by its declared join. The
        /// itemTypeIndexes arrays are compacted and shortened in place.
        /// </summary>
        private static void ApplyJoins(FenlaNor.AMS.Reporting.ReportBreakdown[] breakdowns, ReportResolver.Store store, int[][] itemTypeIndexes, ReportResolver.EnvironmentNameTable environmentNameTable)
        {
            // A type is required only when it must exist for its parent and has no aggregate
            // function; only these take part in the search.
            FenlaNor.AMS.Reporting.ReportBreakdownType[] requiredTypes = new FenlaNor.AMS.Reporting.ReportBreakdownType[breakdowns.Length];
            int requiredCount = 0;
            // The table is indexed by source type and target type as integers. If two joins share
            // a source and target, the later one overwrites the earlier.
            FenlaNor.AMS.Reporting.ReportBreakdownJoin[,] joinTable = new FenlaNor.AMS.Reporting.ReportBreakdownJoin[48, 48];
            int breakdownIndex = 0;
            while (breakdownIndex < breakdowns.Length)
            {
                // Sized to the breakdown count first and trimmed to the number found after the
                // loop.
                if (breakdowns[breakdownIndex].MustExistForParent && breakdowns[breakdownIndex].AggregateFunction == FenlaNor.AMS.Reporting.ReportAggregateFunction.None_)
                {
                    requiredTypes[requiredCount++] = breakdowns[breakdownIndex].Type;
                }
                FenlaNor.AMS.Reporting.ReportBreakdownJoin[] joins = breakdowns[breakdownIndex].Joins;
                if (joins != null)
                {
                    for (int i = 0; i < joins.Length; i++)
                    {
                        if (joins[i] != null)
                        {
                            int sourceType = (int)breakdowns[breakdownIndex].Type;
                            int targetType = (int)joins[i].TargetType;
                            // Joins are recorded for every breakdown, not only required ones;
                            // PrepareJoins receives the full table together with the required
                            // types.
                            joinTable[sourceType, targetType] = joins[i];
                        }
                    }
                }
                breakdownIndex++;
            }
            // Trimming leaves requiredTypes with exactly requiredCount entries, so it lines up
            // with the accessors and the prepared join matrix.
            System.Array.Resize<FenlaNor.AMS.Reporting.ReportBreakdownType>(ref requiredTypes, requiredCount);
            // A temporary store level over the current index arrays, with unknown dates, gives the
            // accessors a view of the items loaded so far.
            ReportResolver.StoreLevel storeLevel = new ReportResolver.StoreLevel(store, itemTypeIndexes, DalneTor.Core.FP.UnknownDate, DalneTor.Core.FP.UnknownDate, DalneTor.Core.FP.UnknownDate, DalneTor.Core.FP.UnknownDate);
            ReportResolver.StoreLevelAccessor[] accessors = new ReportResolver.StoreLevelAccessor[requiredCount];
            for (int j = 0; j < requiredCount; j++)
            {
                // One accessor per required type, in the same order as requiredTypes, so level k
                // of the search uses accessors[k].
                accessors[j] = storeLevel.GetItemsByType(requiredTypes[j], ReportResolver.StoreLevelNameTableCacheMode.WithinItem);
            }
            // The prepared joins are indexed by position in requiredTypes, not by breakdown type.
            ReportResolver.IBreakdownJoin[,] preparedJoins = ReportResolver.PrepareJoins(storeLevel, environmentNameTable, requiredTypes, joinTable, accessors);
            bool hasJoins = false;
            // Only pairs with k < l are checked. If no required pair is joined, no combination can
            // fail, so nothing is pruned and the method returns before the search.
            for (int k = 0; k < requiredCount; k++)
            {
                for (int l = k + 1; l < requiredCount; l++)
                {
                    if (preparedJoins[k, l] != null)
                    {
                        hasJoins = true;
                        break;
                    }
                }
            }
            if (!hasJoins)
            {
                return;
            }
            // indexes[k] is the current position in itemLists[k]. A null itemLists[k] means that
            // level has not been built for the current choices at the levels above.
            int[] indexes = new int[requiredCount];
            int[][] itemLists = new int[requiredCount][];
            bool[][] keepItems = new bool[requiredCount][];
            for (int m = 0; m < requiredCount; m++)
            {
                itemLists[m] = null;
                // keepItems is sized to the type's full index array, because item list values are
                // used as positions in that array.
                keepItems[m] = new bool[itemTypeIndexes[(int)requiredTypes[m]].Length];
            }
            // Depth-first search: step down the levels while each one has a current item, record a
            // full combination, then advance the deepest level and back up out of any level that
            // is exhausted.
            do
            {
                int level;
                for (level = 0; level < requiredCount; level++)
                {
                    // The list for a level is built from the current positions and lists of the
                    // levels above it, and is rebuilt each time a level above moves.
                    if (itemLists[level] == null)
                    {
                        itemLists[level] = ReportResolver.GetBreakdownItems(level, indexes, itemLists, preparedJoins, accessors, null);
                        indexes[level] = 0;
                    }
                    // An empty or exhausted list stops the descent early, so the partial
                    // combination above it is not recorded.
                    if (indexes[level] >= itemLists[level].Length)
                    {
                        break;
                    }
                }
                // Reaching level == requiredCount means every level has a current item, so this is
                // one complete joined combination.
                if (level == requiredCount)
                {
                    for (int keptLevel = 0; keptLevel < level; keptLevel++)
                    {
                        // Every item in the combination is marked. An item is kept if it appears
                        // in at least one complete combination.
                        keepItems[keptLevel][itemLists[keptLevel][indexes[keptLevel]]] = true;
                    }
                    // Moves back to the last level so the loop below advances it to the next
                    // candidate.
                    level--;
                }
                // Advances the current level; if it runs past the end, its list is discarded and
                // the level above is advanced instead, like carrying in an odometer.
                while (level >= 0)
                {
                    indexes[level]++;
                    if (indexes[level] >= itemLists[level].Length)
                    {
                        // Discarding the list makes the descent rebuild it for the new choice
                        // above.
                        itemLists[level] = null;
                        level--;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            while (itemLists.Length != 0 && itemLists[0] != null);
            // Stable in-place compaction: with indexes [5,8,9] and keep flags [true,false,true],
            // the array becomes [5,9,…], and the resize cuts it to length 2.
            for (int n = 0; n < requiredCount; n++)
            {
                int[] typeIndexes = itemTypeIndexes[(int)requiredTypes[n]];
                int keptCount = 0;
                for (int itemIndex = 0; itemIndex < typeIndexes.Length; itemIndex++)
                {
                    if (keepItems[n][itemIndex])
                    {
                        // The copy is skipped while nothing has been dropped yet, because source
                        // and destination are the same element.
                        if (keptCount != itemIndex)
                        {
                            typeIndexes[keptCount] = typeIndexes[itemIndex];
                        }
                        keptCount++;
                    }
                }
                // Resizing through the array slot replaces the stored reference, so callers
                // reading itemTypeIndexes see the shortened list.
                System.Array.Resize<int>(ref itemTypeIndexes[(int)requiredTypes[n]], keptCount);
            }
        }
        /// <summary>
        /// Thin wrapper so all loaders parse conditions and formulas in the same way.
        /// </summary>
        private static ReportBreakdownConditionParsed ParseBreakdownCondition(FenlaNor.AMS.Reporting.ReportBreakdownCondition condition, string conditionFormula, FenlaNor.AMS.Expressions.IExpressionFunctions externalFunctions, ReportResolver.EnvironmentNameTable environmentNameTable)
        {
            return ReportBreakdownConditionParsed.CreateFromCondition(condition, conditionFormula, externalFunctions, environmentNameTable);
        }
        /// <summary>
        /// Returns a date from text that is either an expression or a literal date, or null when
        /// the text is empty or gives no date. The literal date is tried only if the text does not
        /// parse as an expression.
        /// </summary>
        private static System.DateTime? ResolveDateExpression(string dateText, FenlaNor.AMS.Expressions.IExpressionFunctions externalFunctions, ReportResolver.EnvironmentNameTable environmentNameTable)
        {
            if (!string.IsNullOrEmpty(dateText))
            {
                System.DateTime parsedDate;
                // If the text parses as an expression but evaluates to no date, the result is
                // null; the literal parse is not tried.
                if (FenlaNor.AMS.Expressions.Expression.TryParse(dateText, externalFunctions, out FenlaNor.AMS.Expressions.Expression expression, out string error))
                {
                    // Evaluated against the environment name table, so the expression can refer to
                    // environment names.
                    System.DateTime? dateTime = expression.Evaluate(environmentNameTable).AsNullableDate();
                    if (dateTime != null)
                    {
                        return new System.DateTime?(dateTime.Value);
                    }
                }
                else if (System.DateTime.TryParse(dateText, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out parsedDate))
                {
                    return new System.DateTime?(parsedDate);
                }
            }
            // Null lets callers keep their default with ??, as LoadGroups does.
            return null;
        }
        /// <summary>
        /// Finds the join between two breakdowns, first on this breakdown toward the other's type,
        /// then on the other toward this type. It reports whether that join is marked null and
        /// which fields and condition type it uses.
        /// </summary>
        private static void GetJoinFields(FenlaNor.AMS.Reporting.ReportBreakdown breakdown, FenlaNor.AMS.Reporting.ReportBreakdown otherBreakdown, out bool joinIsNull, out FenlaNor.AMS.Reporting.ReportBreakdownConditionType conditionType, out string[] fields)
        {
            // No other breakdown, like no join at all, is reported as a join that is not null,
            // with no fields. Callers then pass the other list through and use the default field
            // id.
            if (otherBreakdown == null)
            {
                joinIsNull = false;
                conditionType = FenlaNor.AMS.Reporting.ReportBreakdownConditionType.None_;
                fields = null;
                return;
            }
            FenlaNor.AMS.Reporting.ReportBreakdownJoin join;
            bool currentTypeIsRight;
            // A join declared on this breakdown puts the current type on the right side when its
            // fields are read.
            if (breakdown.FindJoinByType(otherBreakdown.Type) is FenlaNor.AMS.Reporting.ReportBreakdownJoin directJoin)
            {
                join = directJoin;
                currentTypeIsRight = true;
            }
            else
            {
                // A reverse join, declared on the other breakdown, is read with the current type
                // on the left.
                if (!(otherBreakdown.FindJoinByType(breakdown.Type) is FenlaNor.AMS.Reporting.ReportBreakdownJoin reverseJoin))
                {
                    joinIsNull = false;
                    conditionType = FenlaNor.AMS.Reporting.ReportBreakdownConditionType.None_;
                    fields = null;
                    return;
                }
                join = reverseJoin;
                currentTypeIsRight = false;
            }
            // A null join gives no fields; callers use this to drop the other list entirely.
            joinIsNull = join.IsNull;
            if (joinIsNull)
            {
                conditionType = FenlaNor.AMS.Reporting.ReportBreakdownConditionType.None_;
                fields = null;
                return;
            }
            // The side flag decides which side of the join condition gives the field names for
            // this breakdown.
            ReportBreakdownJoinConditionHelper.GetFields(join.Condition, currentTypeIsRight, out conditionType, out fields);
        }
        /// <summary>
        /// Converts join field names into field ids for the breakdown's item type. A field is -1
        /// when no data binding matches it, and a single default id is returned when there are no
        /// fields.
        /// </summary>
        private static int[] GetJoinFieldIds(ReportEnvironment environment, FenlaNor.AMS.Reporting.ReportBreakdown breakdown, string[] fields, bool useJoinId, int defaultFieldId, ReportDefinition definition)
        {
            // Even with no fields, a one-element array is returned, so callers always receive an
            // array.
            if (fields == null || fields.Length == 0)
            {
                return new int[]
                {
                    defaultFieldId
                };
            }
            // The breakdown type is used as an index into the item name table.
            string itemName = ReportResolver._breakdownTypeItemNames[(int)breakdown.Type];
            ReportBindingItem[] dataBindingItems = ReportResolver.GetDataBindingItems(environment.SiteParameters, environment.Sport, itemName, definition);
            int[] fieldIds = new int[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                string field = fields[i];
                // A prefix of the item name and a dot is removed, so for item name "X", "X.Id" is
                // looked up as "Id"; names without the prefix are looked up unchanged.
                if (field.StartsWith(itemName + ".", System.StringComparison.Ordinal))
                {
                    field = field.Substring(itemName.Length + 1);
                }
                int bindingIndex = ReportResolver.FindDataBindingItemByKey(dataBindingItems, field);
                // useJoinId selects the binding's join field id instead of its metadata field
                // index; both are read with false.
                fieldIds[i] = ((bindingIndex >= 0) ? (useJoinId ? dataBindingItems[bindingIndex].GetSingleJoinFieldId(false) : dataBindingItems[bindingIndex].GetSingleMetadataFieldIndex(false)) : -1);
            }
            return fieldIds;
        }
        /// <summary>
        /// Builds an explicit condition on the given items' person ids, used only when a join field
        /// cannot be mapped to a field id. Otherwise it returns null and the join is left to the
        /// index list.
        /// </summary>
        private static FenlaNor.AMS.Reporting.ReportBreakdownCondition GetJoinCondition(FenlaNor.AMS.Reporting.ReportBreakdownConditionType personJoinType, string[] personJoinFields, int[] personJoinFieldIds, ReportResolver.Store store, int[] personIndexes)
        {
            // Returns null when there are no join fields or no items to match.
            if (personJoinFields != null && personJoinFields.Length != 0 && personIndexes != null && personIndexes.Length != 0)
            {
                bool hasUnmappedField = false;
                // A single unmapped field (id below zero) is enough to fall back to the
                // value-based condition.
                foreach (int value in personJoinFieldIds)
                {
                    if (value < 0)
                    {
                        hasUnmappedField = true;
                        break;
                    }
                }
                if (hasUnmappedField)
                {
                    // The ids are formatted with the invariant culture, so the values do not
                    // depend on the current locale.
                    string[] values = new string[personIndexes.Length];
                    for (int j = 0; j < personIndexes.Length; j++)
                    {
                        values[j] = store.GetPersonByIndex(personIndexes[j]).PersonId.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    FenlaNor.AMS.Reporting.ReportBreakdownCondition[] conditions = new FenlaNor.AMS.Reporting.ReportBreakdownCondition[personJoinFields.Length];
                    for (int k = 0; k < personJoinFields.Length; k++)
                    {
                        // Each join field gets an Equals condition over the full id list, so for
                        // each field, any of the items matches.
                        conditions[k] = FenlaNor.AMS.Reporting.ReportBreakdownCondition.CreateFromValues(FenlaNor.AMS.Reporting.ReportBreakdownConditionType.Equals, personJoinFields[k], values);
                    }
                    // One field needs no wrapper; with several, the conditions are combined using
                    // the join's own condition type.
                    if (personJoinFields.Length == 1)
                    {
                        return conditions[0];
                    }
                    return FenlaNor.AMS.Reporting.ReportBreakdownCondition.CreateFromChildConditions(personJoinType, conditions);
                }
            }
            return null;
        }
        /// <summary>
        /// Collects the layout ids a condition limits a field to. Null means no limit was found,
        /// and an empty array means the limits leave no ids.
        /// </summary>
        private static int[] GetLayoutIdsFromBreakdownCondition(FenlaNor.AMS.Reporting.ReportBreakdownCondition condition, string layoutFieldName)
        {
            if (condition == null)
            {
                return null;
            }
            // Only Equals and And are handled; any other condition type, such as a disjunction,
            // returns null and so does not limit layouts.
            switch (condition.Type)
            {
                case FenlaNor.AMS.Reporting.ReportBreakdownConditionType.Equals:
                    // An Equals on a different field does not limit layouts.
                    if (!string.Equals(condition.Field, layoutFieldName, System.StringComparison.Ordinal))
                    {
                        return null;
                    }
                    {
                        int valueCount = condition.Values.Length;
                        int[] layoutIds = new int[valueCount];
                        for (int i = 0; i < valueCount; i++)
                        {
                            // Values are parsed as invariant-culture integers; a value that is not
                            // an integer makes int.Parse throw.
                            layoutIds[i] = int.Parse(condition.Values[i], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        return layoutIds;
                    }
                case FenlaNor.AMS.Reporting.ReportBreakdownConditionType.And:
                    {
                        // Child limits are intersected: {1,2,3} and {2,3,4} give {2,3}. Children
                        // that return null are skipped.
                        int[] result = null;
                        FenlaNor.AMS.Reporting.ReportBreakdownCondition[] childConditions = condition.ChildConditions;
                        for (int j = 0; j < childConditions.Length; j++)
                        {
                            int[] childLayoutIds = ReportResolver.GetLayoutIdsFromBreakdownCondition(childConditions[j], layoutFieldName);
                            if (childLayoutIds != null)
                            {
                                // The first limit found is taken as it is and later limits are
                                // intersected into it.
                                if (result == null)
                                {
                                    result = childLayoutIds;
                                }
                                else
                                {
                                    // A hash set keeps each membership check constant time while
                                    // result is compacted in place in its current order.
                                    System.Collections.Generic.HashSet<int> childIdSet = new System.Collections.Generic.HashSet<int>(childLayoutIds);
                                    int keptCount = 0;
                                    for (int k = 0; k < result.Length; k++)
                                    {
                                        if (childIdSet.Contains(result[k]))
                                        {
                                            if (keptCount != k)
                                            {
                                                result[keptCount] = result[k];
                                            }
                                            keptCount++;
                                        }
                                    }
                                    // An empty intersection stays an empty array rather than null,
                                    // so it still limits layouts to none.
                                    System.Array.Resize<int>(ref result, keptCount);
                                }
                            }
                        }
                        return result;
                    }
            }
            // Reached for condition types other than Equals and And.
            return null;
        }
        /// <summary>
        /// Unions the layout ids found for each breakdown type into one key condition on the Layout
        /// type, or returns null when no type gave any ids.
        /// </summary>
        private static FenlaNor.AMS.Reporting.ReportBreakdownCondition DeriveLayoutBreakdownCondition(int[][] layoutIdsByBreakdownType)
        {
            System.Collections.Generic.ISet<int> layoutIds = new System.Collections.Generic.HashSet<int>();
            foreach (int[] ids in layoutIdsByBreakdownType)
            {
                if (ids != null)
                {
                    layoutIds.UnionWith(ids);
                }
            }
            // With no ids in any entry, no layout condition is produced; an empty union is not
            // turned into a condition.
            if (layoutIds.Count > 0)
            {
                int[] idArray = new int[layoutIds.Count];
                layoutIds.CopyTo(idArray, 0);
                // The id order follows the hash set's enumeration order, not the input order.
                return FenlaNor.AMS.Reporting.ReportBreakdown.CreateKeyCondition(FenlaNor.AMS.Reporting.ReportBreakdownType.Layout, idArray);
            }
            return null;
        }
        /// <summary>
        /// Returns the layout indexes a breakdown should use: this level's layouts when the
        /// breakdown depends on layout, otherwise all store layouts, in both cases filtered by
        /// layoutIds when given.
        /// </summary>
        private static int[] GetLayoutIndexes(ReportResolver.Store store, int[] thisLevelLayoutIndexes, bool breakdownDependsOnLayout, int[] layoutIds)
        {
            int[] sourceIndexes;
            // A breakdown that does not depend on layout and has no id limit returns null.
            if (breakdownDependsOnLayout)
            {
                sourceIndexes = thisLevelLayoutIndexes;
            }
            else
            {
                // Null, not an empty array, when no limit applies.
                if (layoutIds == null)
                {
                    return null;
                }
                sourceIndexes = null;
            }
            int sourceCount;
            // A null source means every layout in the store, indexed 0 to LayoutCount - 1.
            if (sourceIndexes == null)
            {
                sourceCount = store.LayoutCount;
            }
            else
            {
                sourceCount = sourceIndexes.Length;
            }
            int capacity = sourceCount;
            System.Collections.Generic.HashSet<int> layoutIdSet = null;
            // The result can hold no more entries than there are ids, so its capacity is capped at
            // the id count.
            if (layoutIds != null)
            {
                layoutIdSet = new System.Collections.Generic.HashSet<int>(layoutIds);
                // For example, with 4 layouts and ids {7}, the result holds one slot, and if
                // layout index 2 has id 7 the result is [2].
                if (capacity > layoutIds.Length)
                {
                    capacity = layoutIds.Length;
                }
            }
            int[] result = new int[capacity];
            int count = 0;
            for (int i = 0; i < sourceCount; i++)
            {
                int layoutIndex;
                if (sourceIndexes == null)
                {
                    layoutIndex = i;
                }
                else
                {
                    layoutIndex = sourceIndexes[i];
                }
                bool include;
                // Without ids every source index is kept in order.
                if (layoutIdSet == null)
                {
                    include = true;
                }
                else
                {
                    int layoutId = store.GetLayoutByIndex(layoutIndex).LayoutId;
                    include = layoutIdSet.Contains(layoutId);
                }
                if (include)
                {
                    result[count] = layoutIndex;
                    count++;
                }
            }
            // Shrinks the array to the number actually matched.
            System.Array.Resize<int>(ref result, count);
            return result;
        }
        /// <summary>
        /// Builds, for every core row of this resolver, a child resolver for each child data
        /// source. A pre-pass loads shared store levels from the row-independent part of each
        /// distinct child's conditions, then each row resolves the row-dependent rest and narrows
        /// its data from those levels.
        /// </summary>
        private void PopulateChildDataSources(IReportResolverDataSource resolverDataSource, FenlaNor.AMS.Reporting.ReportDataSource dataSource, FenlaNor.AMS.Reporting.ReportBreakdown[] breakdowns, ReportResolver.Store store, ReportResolver.EnvironmentNameTable environmentNameTable, ReportResolver.StoreLevel storeLevel, bool loadPersonPortraits, bool loadInjurySummaryDataByPerson, bool loadInjuryStatusDataByPerson, bool loadInjuryStatusDataByMedicalEvent, bool loadGroupImages, bool loadInjuryStatusDataByGroup, bool loadClubImages, bool loadSeriesImages, bool loadMatchStatsSummaryCricket, bool loadMatchSummarySecs, bool loadSCTypeImages, bool loadStoredFileParentFolders, bool loadStatTypes, bool loadQualifierValues, bool loadPersonProfileData, bool loadThumbnailImages, ReportDefinition definition)
        {
            FenlaNor.AMS.Reporting.ReportDataSource[] children = dataSource.Children;
            if (children != null && children.Length != 0)
            {
                // duplicateOf[i] is the first earlier child that is not itself a duplicate and
                // that compares equal for the resolver, or -1. Duplicates always point to a lower
                // index.
                int[] duplicateOf = new int[children.Length];
                for (int i = 0; i < children.Length; i++)
                {
                    duplicateOf[i] = -1;
                    for (int j = 0; j < i; j++)
                    {
                        if (duplicateOf[j] < 0 && ReportDataSourceHelper.EqualsForResolver(children[i], children[j], true, true, true, true, true))
                        {
                            duplicateOf[i] = j;
                            break;
                        }
                    }
                }
                // Without core rows no child data is built, and the row index is still reset to 0
                // below.
                if (_coreRows.Length != 0)
                {
                    ReportResolver.StoreLevel[] childStoreLevels = new ReportResolver.StoreLevel[children.Length];
                    FenlaNor.AMS.Reporting.ReportBreakdownCondition[][] rowConditionsByChild = new FenlaNor.AMS.Reporting.ReportBreakdownCondition[children.Length][];
                    bool[] dependsOnRow = new bool[children.Length];
                    // Every child starts out as dependent on the row; duplicates take the flag of
                    // their original, and others are recomputed from their conditions.
                    for (int k = 0; k < children.Length; k++)
                    {
                        dependsOnRow[k] = true;
                    }
                    // The row index is -1 during the pre-pass. This resolver is passed to
                    // TryResolve, Resolve and TryResolveFieldDate, so the value is visible to them
                    // while the pre-pass and each row run.
                    _coreRowIndex = -1;
                    for (int l = 0; l < children.Length; l++)
                    {
                        rowConditionsByChild[l] = null;
                        childStoreLevels[l] = null;
                        // The original has a lower index and was handled earlier in this loop, so
                        // its flag is already final.
                        if (duplicateOf[l] >= 0)
                        {
                            dependsOnRow[l] = dependsOnRow[duplicateOf[l]];
                        }
                        else
                        {
                            FenlaNor.AMS.Reporting.ReportBreakdown[] childBreakdowns = children[l].Breakdowns;
                            int breakdownCount = childBreakdowns.Length;
                            FenlaNor.AMS.Reporting.ReportBreakdown[] resolvedBreakdowns = new FenlaNor.AMS.Reporting.ReportBreakdown[breakdownCount];
                            FenlaNor.AMS.Reporting.ReportBreakdownCondition[] rowConditions = new FenlaNor.AMS.Reporting.ReportBreakdownCondition[breakdownCount];
                            // Set true below as soon as any breakdown's condition leaves a part
                            // that needs the row.
                            dependsOnRow[l] = false;
                            for (int m = 0; m < breakdownCount; m++)
                            {
                                FenlaNor.AMS.Reporting.ReportBreakdown reportBreakdown = childBreakdowns[m];
                                FenlaNor.AMS.Reporting.ReportBreakdownCondition condition = reportBreakdown.Condition;
                                FenlaNor.AMS.Reporting.ReportBreakdownCondition rowCondition = condition;
                                FenlaNor.AMS.Reporting.ReportBreakdownCondition resolvedCondition;
                                if (condition == null)
                                {
                                    rowCondition = null;
                                    resolvedCondition = null;
                                }
                                else
                                {
                                    // Splits the condition into a part that can be resolved now
                                    // and a part that still depends on the row.
                                    ReportBreakdownConditionHelper.TryResolve(condition, this, out resolvedCondition, out rowCondition);
                                    dependsOnRow[l] = (dependsOnRow[l] || rowCondition != null);
                                }
                                string originalFormula = reportBreakdown.ConditionFormula;
                                string formula = originalFormula;
                                bool isSubset = reportBreakdown.IsSubset;
                                // A subset breakdown also takes the condition and formula of the
                                // parent breakdown of the same type, so the preloaded level covers
                                // the parent's filter too.
                                if (isSubset)
                                {
                                    FenlaNor.AMS.Reporting.ReportBreakdown parentBreakdown = ReportResolver.FindBreakdownByType(breakdowns, reportBreakdown.Type);
                                    if (parentBreakdown != null && (parentBreakdown.Condition != null || !string.IsNullOrEmpty(parentBreakdown.ConditionFormula)))
                                    {
                                        if (parentBreakdown.Condition != null)
                                        {
                                            resolvedCondition = FenlaNor.AMS.Reporting.ReportBreakdownCondition.CombineConditions(
                                                resolvedCondition,
                                                parentBreakdown.Condition);
                                        }
                                        // Formulas are joined with AND, and the child formula is
                                        // used alone when the parent has none.
                                        if (!string.IsNullOrEmpty(parentBreakdown.ConditionFormula))
                                        {
                                            if (string.IsNullOrEmpty(formula))
                                            {
                                                formula = parentBreakdown.ConditionFormula;
                                            }
                                            else
                                            {
                                                // For example, child "A" and parent "B" give "(A)
                                                // AND (B)".
                                                formula = "(" + formula + ") AND (" + parentBreakdown.ConditionFormula + ")";
                                            }
                                        }
                                    }
                                }
                                // The original breakdown is reused only when the condition object
                                // is the same, no row part is left, and the formula is unchanged
                                // ignoring case.
                                if (resolvedCondition == condition && rowCondition == null && string.Equals(formula, originalFormula, System.StringComparison.OrdinalIgnoreCase))
                                {
                                    resolvedBreakdowns[m] = reportBreakdown;
                                }
                                else
                                {
                                    // The original breakdown is copied before any change, so the
                                    // child definition itself is not modified.
                                    resolvedBreakdowns[m] = FenlaNor.AMS.Reporting.ReportBreakdown.CreateCopy(reportBreakdown);
                                    resolvedBreakdowns[m].Condition = resolvedCondition;
                                    resolvedBreakdowns[m].ConditionFormula = formula;
                                    // Subset copies lose their row conditions and sort expressions
                                    // for the shared load.
                                    if (isSubset)
                                    {
                                        resolvedBreakdowns[m].RowCondition = null;
                                        resolvedBreakdowns[m].RowConditionFormula = null;
                                        resolvedBreakdowns[m].SortExpressions = new FenlaNor.AMS.Reporting.ReportSortExpression[0];
                                    }
                                }
                                rowConditions[m] = rowCondition;
                            }
                            rowConditionsByChild[l] = rowConditions;
                            // Loaded as a child level under this resolver's store level, one per
                            // distinct child and shared by all rows.
                            childStoreLevels[l] = LoadStoreLevel(resolverDataSource, resolvedBreakdowns, store, environmentNameTable, true, storeLevel, loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, loadInjuryStatusDataByMedicalEvent, loadGroupImages, loadInjuryStatusDataByGroup, loadClubImages, loadSeriesImages, loadMatchStatsSummaryCricket, loadMatchSummarySecs, loadSCTypeImages, loadStoredFileParentFolders, loadStatTypes, loadQualifierValues, loadPersonProfileData, loadThumbnailImages, definition);
                        }
                    }
                    // Two bits of the site's engine flags change the per-row behaviour; each
                    // behaviour is on while its bit is clear.
                    int reportEngineFlags = store.Environment.SiteParameters.ReportEngineFlags;
                    // With bit 2 clear, conditions and formulas that the preloaded level already
                    // covers are removed from subset breakdowns for each row.
                    bool clearSubsetConditions = (reportEngineFlags & 2) == 0;
                    // With bit 4 clear, rows after the first copy the first row's data for
                    // children that do not depend on the row.
                    bool reuseFirstRowData = (reportEngineFlags & 4) == 0;
                    ReportResolver.CoreBreakdownParameters[] coreParameters = new ReportResolver.CoreBreakdownParameters[children.Length];
                    for (int n = 0; n < children.Length; n++)
                    {
                        // A duplicate shares its original's core parameters only if those
                        // parameters still match its own breakdowns; otherwise new ones are
                        // created.
                        if (duplicateOf[n] >= 0 && coreParameters[duplicateOf[n]].IsMatchForBreakdowns(children[n].Breakdowns))
                        {
                            coreParameters[n] = coreParameters[duplicateOf[n]];
                        }
                        else
                        {
                            coreParameters[n] = ReportResolver.CoreBreakdownParameters.CreateForBreakdowns(children[n].Breakdowns);
                        }
                    }
                    // The loop runs on the field, so conditions resolved through this resolver see
                    // the current row.
                    for (_coreRowIndex = 0; _coreRowIndex < _coreRows.Length; _coreRowIndex++)
                    {
                        _coreRows[_coreRowIndex].ChildData = new ReportResolver[children.Length];
                        for (int childIndex = 0; childIndex < children.Length; childIndex++)
                        {
                            // This relies on row 0 being built first; later rows copy its child
                            // data, with this child's core parameters, instead of loading again.
                            if (_coreRowIndex > 0 && !dependsOnRow[childIndex] && reuseFirstRowData)
                            {
                                _coreRows[_coreRowIndex].ChildData[childIndex] = CreateForChildDataSourceCopy(_coreRows[0].ChildData[childIndex], coreParameters[childIndex]);
                            }
                            else if (duplicateOf[childIndex] >= 0)
                            {
                                // A duplicate copies the data its original produced for the same
                                // row, which was built earlier in this inner loop.
                                _coreRows[_coreRowIndex].ChildData[childIndex] = CreateForChildDataSourceCopy(_coreRows[_coreRowIndex].ChildData[duplicateOf[childIndex]], coreParameters[childIndex]);
                            }
                            else
                            {
                                FenlaNor.AMS.Reporting.ReportDataSource child = children[childIndex];
                                FenlaNor.AMS.Reporting.ReportBreakdown[] childBreakdowns = child.Breakdowns;
                                FenlaNor.AMS.Reporting.ReportBreakdown[] rowBreakdowns = new FenlaNor.AMS.Reporting.ReportBreakdown[childBreakdowns.Length];
                                for (int b = 0; b < childBreakdowns.Length; b++)
                                {
                                    FenlaNor.AMS.Reporting.ReportBreakdown reportBreakdown = childBreakdowns[b];
                                    FenlaNor.AMS.Reporting.ReportBreakdownCondition originalCondition = reportBreakdown.Condition;
                                    bool wasSubset = reportBreakdown.IsSubset;
                                    FenlaNor.AMS.Reporting.ReportBreakdownCondition condition;
                                    // With a preloaded level, only the row-dependent part from the
                                    // pre-pass is still to be applied; otherwise the original
                                    // condition is used.
                                    if (childStoreLevels[childIndex] == null)
                                    {
                                        condition = originalCondition;
                                    }
                                    else
                                    {
                                        condition = rowConditionsByChild[childIndex][b];
                                    }
                                    // Resolved against this resolver for the current row index.
                                    if (condition != null)
                                    {
                                        condition = ReportBreakdownConditionHelper.Resolve(condition, this);
                                    }
                                    // Without a preloaded level, a subset breakdown still has to
                                    // apply the parent's condition itself.
                                    if (childStoreLevels[childIndex] == null && reportBreakdown.IsSubset)
                                    {
                                        FenlaNor.AMS.Reporting.ReportBreakdown parentBreakdown = ReportResolver.FindBreakdownByType(breakdowns, reportBreakdown.Type);
                                        if (parentBreakdown != null && parentBreakdown.Condition != null)
                                        {
                                            condition = FenlaNor.AMS.Reporting.ReportBreakdownCondition.CombineConditions(
                                                condition,
                                                parentBreakdown.Condition);
                                        }
                                    }
                                    bool isSubset = wasSubset;
                                    // A preloaded level makes every breakdown a subset, so it
                                    // filters the level's items instead of querying the data
                                    // source.
                                    if (childStoreLevels[childIndex] != null)
                                    {
                                        isSubset = true;
                                    }
                                    string formula = reportBreakdown.ConditionFormula;
                                    // The condition is dropped only when it is still the original
                                    // object; a row-specific condition is kept. The formula is
                                    // always dropped.
                                    if (clearSubsetConditions && isSubset)
                                    {
                                        if (condition == originalCondition)
                                        {
                                            condition = null;
                                        }
                                        formula = null;
                                    }
                                    // Field dates are resolved for the current row; any resolved
                                    // date forces a copy below.
                                    System.DateTime? dateFrom = TryResolveFieldDate(this, reportBreakdown.FieldDateFrom, store.Environment.ExternalFunctions);
                                    System.DateTime? dateTo = TryResolveFieldDate(this, reportBreakdown.FieldDateTo, store.Environment.ExternalFunctions);
                                    // The original breakdown is reused only when nothing changed
                                    // for this row.
                                    if (isSubset == wasSubset && condition == originalCondition && string.Equals(formula, reportBreakdown.ConditionFormula) && !dateFrom.HasValue && !dateTo.HasValue)
                                    {
                                        rowBreakdowns[b] = reportBreakdown;
                                    }
                                    else
                                    {
                                        // Row-specific copies keep the original definition
                                        // unchanged across rows.
                                        rowBreakdowns[b] = FenlaNor.AMS.Reporting.ReportBreakdown.CreateCopy(reportBreakdown);
                                        rowBreakdowns[b].IsSubset = isSubset;
                                        rowBreakdowns[b].Condition = condition;
                                        rowBreakdowns[b].ConditionFormula = formula;
                                        if (isSubset)
                                        {
                                            rowBreakdowns[b].RowCondition = null;
                                            rowBreakdowns[b].RowConditionFormula = null;
                                        }
                                        rowBreakdowns[b].FieldDateFrom = FormatFieldDate(reportBreakdown.FieldDateFrom, dateFrom);
                                        rowBreakdowns[b].FieldDateTo = FormatFieldDate(reportBreakdown.FieldDateTo, dateTo);
                                    }
                                }
                                // A fresh data source carries the child's identity and nested
                                // children with this row's breakdowns.
                                FenlaNor.AMS.Reporting.ReportDataSource rowDataSource = FenlaNor.AMS.Reporting.ReportDataSource.CreateDefault();
                                rowDataSource.DisplayName = child.DisplayName;
                                rowDataSource.IndexInParent = child.IndexInParent;
                                rowDataSource.Children = child.Children;
                                rowDataSource.Breakdowns = rowBreakdowns;
                                rowDataSource.Id = child.Id;
                                // The child resolver receives the preloaded level as its parent
                                // level, which may be null.
                                _coreRows[_coreRowIndex].ChildData[childIndex] = CreateForChildDataSource(resolverDataSource, rowDataSource, coreParameters[childIndex], store, environmentNameTable, childStoreLevels[childIndex], loadPersonPortraits, loadInjurySummaryDataByPerson, loadInjuryStatusDataByPerson, loadInjuryStatusDataByMedicalEvent, loadGroupImages, loadInjuryStatusDataByGroup, loadClubImages, loadSeriesImages, loadMatchStatsSummaryCricket, loadMatchSummarySecs, loadSCTypeImages, loadStoredFileParentFolders, loadStatTypes, loadQualifierValues, loadPersonProfileData, loadThumbnailImages, definition);
                            }
                        }
                    }
                }
                // Left at the first row after all rows are built, and also when there are no core
                // rows.
                _coreRowIndex = 0;
            }
        }
    }
}
