using System;
using System.Collections.Generic;
using System.Globalization;
using DalneTor.Core;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using DalneTorGameAnalysisMetadata = DalneTor.GameAnalysis.Metadata;

namespace FenlaNor.AMS.ReportEngine
{
    /// <summary>
    /// Resolver that uses a layout engine to process report breakdowns into result sets.
    /// </summary>
    public sealed partial class ReportResolver : IReportResolver
    {
        #region Internal Implementation

        /// <summary>
        /// Resolves a date-time field/expression: <c>{DATE('2015-06-02T14:51:00.000')}</c>
        /// </summary>
        /// <returns>The resolved date, or <c>null</c> if it does not start with <c>{</c>.</returns>
        private static DateTime? TryResolveFieldDate(IReportResolver reportResolver, string fieldDate, IExpressionFunctions externalFunctions)
        {
            // Anything that is not a brace-wrapped expression, including null and the empty
            // string, is treated as a literal and gives null rather than an error.
            if (string.IsNullOrEmpty(fieldDate) || fieldDate[0] != '{')
                // Not a date expression.
                return null;
            ReportDateStyle dateStyle;
            string dateArgument;
            object dateArgumentParameter;
            // An expression that does not parse also gives null, so the caller keeps showing the
            // original text.
            if (!ReportBreakdown.TryParseDateExpression(fieldDate, externalFunctions, out dateStyle, out dateArgument, out dateArgumentParameter))
                return null;
            DateTime? fieldDateResolved = null;
            switch (dateStyle)
            {
            case ReportDateStyle.DaysBeforeDateFrom:
            case ReportDateStyle.DaysBeforeDateTo:
            case ReportDateStyle.DaysBeforeDateNow:
            case ReportDateStyle.DaysBeforeRowBinding:
                // This is an unboxing cast, so the parsed parameter must be a boxed int for these
                // styles or it throws InvalidCastException.
                int addDays = (int)dateArgumentParameter;
                object addEventDenseDate;
                ReportBenchmarkInfo benchmarkInfo;
                // The argument is resolved as a value of its own. A date is produced only when
                // that value resolves to a DateTime; any other result type leaves the result null.
                if (reportResolver.ResolveValue(dateArgument, dateArgument, out addEventDenseDate, FP.UnknownId, out benchmarkInfo, ReportAggregateFunction.None_, 0) == ReportResolverValueType.DateTime)
                    fieldDateResolved = ((DateTime)addEventDenseDate).AddDays(addDays);
                break;
            default:
                return null;
            }
            return fieldDateResolved;
        }

        /// <summary>
        /// Formats a date/time, using millisecond precision only if the milliseconds are non-zero.
        /// </summary>
        /// <param name="originalFieldDate">The original fied date to use when there is no resolved value.</param>
        /// <param name="resolvedFieldDate">The resolved date, or <c>null</c> to use the original-field-date.</param>
        /// <returns>The formatted date.</returns>
        private static string FormatFieldDate(string originalFieldDate, DateTime? resolvedFieldDate)
        {
            if (resolvedFieldDate != null)
            {
                DateTime dateTime = resolvedFieldDate.Value;
                // The format drops the fraction when it is zero, so 14:51:00.000 prints as
                // "2015-06-02 14:51:00" and 14:51:00.250 prints as "2015-06-02 14:51:00.250". The
                // invariant culture keeps the separators the same on every machine.
                return dateTime.ToString((dateTime.Millisecond != 0) ? "yyyy-MM-dd HH:mm:ss.fff" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            return originalFieldDate;
        }

        /// <summary>
        /// Clones an array.
        /// </summary>
        /// <remarks>
        /// Not an expensive method, but needs to be to be as fast as possible.
        /// </remarks>
        /// <typeparam name="T">The type of array.</typeparam>
        /// <param name="value">An array whose items should be cloned, or <c>null</c>.</param>
        /// <returns>The clone of the input, or <c>null</c>.</returns>
        private static T[] CloneArray<T>(T[] value)
        {
            // A null array passes through as null, and an empty array gives a new empty array.
            if (value == null)
                return null;
            T[] result = new T[value.Length];
            // This is a shallow copy, so reference-type elements are shared with the source.
            Array.Copy(value, result, value.Length);
            return result;
        }

        /// <summary>
        /// Locates a report breakdown in a list by its type.
        /// </summary>
        /// <param name="breakdowns">The list of report breakdowns to search.</param>
        /// <param name="type">The report breakdown type to search for.</param>
        /// <returns>The found report breakdown, or <c>null</c>.</returns>
        private static ReportBreakdown FindBreakdownByType(ReportBreakdown[] breakdowns, ReportBreakdownType type)
        {
            // The first breakdown of the type wins. The array must be non-null, and none of its
            // elements may be null.
            for (int i = 0; i < breakdowns.Length; i++)
            {
                if (breakdowns[i].Type == type)
                    return breakdowns[i];
            }
            return null;
        }

        // This function doesn't know about the act of combining browse/adjs, those are resolved separately in result-set creation functions above.
        private static CoreRow[] BuildRows(EnvironmentNameTable environmentNameTable, StoreLevel storeLevel, ReportBreakdown[] breakdowns, CoreBreakdownParameters coreBreakdownParameters)
        {
            // First split the breakdowns out into several different arrays, or index tables, which contain important information
            // for each depth or nested level, such as RowCondition, GroupBy, LimitStyle, etc.
            ReportBreakdownType[] breakdownTypesArray = new ReportBreakdownType[breakdowns.Length]; // Used while splitting out breakdowns
            // These per-level tables are indexed by the compacted breakdownCount, not by the
            // position in breakdowns. Only breakdownTypesArray is shrunk below, and the others
            // keep the full length, with the unused tail left at defaults.
            bool[] breakdownGroupByArray = new bool[breakdowns.Length]; // Used only to store the information
            bool[] breakdownMustExistArray = new bool[breakdowns.Length]; // Set true for inner-joins and any top items, only applies when GroupBy is set
            ReportSortExpression[][] breakdownSortArray = new ReportSortExpression[breakdowns.Length][]; // Used only to store the information
            bool[] breakdownHasAggregatesArray = new bool[breakdowns.Length]; // Used only to store the information
            bool[] breakdownPageBreakArray = new bool[breakdowns.Length]; // Used only to store the information
            bool[] breakdownPageHeaderArray = new bool[breakdowns.Length]; // Used only to store the information
            bool[] breakdownPageFooterArray = new bool[breakdowns.Length]; // Used only to store the information
            ReportBreakdownConditionParsed[] breakdownRowConditionArray = new ReportBreakdownConditionParsed[breakdowns.Length]; // Used while gathering item IDs for a given breakdown, below
            ReportLimitStyle[] breakdownLimitStyleArray = new ReportLimitStyle[breakdowns.Length]; // Used only to store the information
            string[][] breakdownLimitFieldsToken0Array = new string[breakdowns.Length][]; // Used only to store the information
            string[][] breakdownLimitFieldsRemainderArray = new string[breakdowns.Length][]; // Used only to store the information
            int[] breakdownLimitMaxCountArray = new int[breakdowns.Length]; // Used only to store the information

            int breakdownCount = 0;
            // Joins are keyed by the integer values of the two breakdown types, so every type
            // value must be below 48. Joins are recorded for every breakdown, including the ones
            // skipped below.
            ReportBreakdownJoin[,] breakdownJoins = new ReportBreakdownJoin[48, 48];
            for (int breakdownIndex = 0; breakdownIndex < breakdowns.Length; breakdownIndex++)
            {
                ReportBreakdown breakdown = breakdowns[breakdownIndex];
                ReportBreakdownType breakdownType = breakdown.Type;
                // Only handle group-by=true or must-exist-for-parent=true unless it's the top level.
                if (breakdown.GroupBy || breakdown.MustExistForParent)
                {
                    breakdownGroupByArray[breakdownCount] = breakdown.GroupBy;
                    breakdownMustExistArray[breakdownCount] = breakdown.MustExistForParent;
                    breakdownTypesArray[breakdownCount] = breakdownType;
                    if (breakdown.SortExpressions != null && breakdown.SortExpressions.Length != 0)
                    {
                        breakdownSortArray[breakdownCount] = breakdown.SortExpressions;
                    }
                    breakdownHasAggregatesArray[breakdownCount] = (breakdown.AggregateFunction != ReportAggregateFunction.None_);
                    breakdownPageBreakArray[breakdownCount] = breakdown.PageBreakBefore;
                    breakdownPageHeaderArray[breakdownCount] = breakdown.HeaderRepeatEveryPage;
                    breakdownPageFooterArray[breakdownCount] = breakdown.FooterRepeatEveryPage;
                    breakdownRowConditionArray[breakdownCount] = ReportBreakdownConditionParsed.CreateFromCondition(breakdown.RowCondition, breakdown.RowConditionFormula, storeLevel.Environment.ExternalFunctions, environmentNameTable);
                    breakdownLimitStyleArray[breakdownCount] = breakdown.LimitStyle;
                    // A null entry in the limit-field tables means "no limit fields". Both
                    // per-distinct-value limit styles then skip limiting for that level.
                    if (breakdown.LimitFields == null || breakdown.LimitFields.Length == 0)
                    {
                        breakdownLimitFieldsToken0Array[breakdownCount] = null;
                        breakdownLimitFieldsRemainderArray[breakdownCount] = null;
                    }
                    else
                    {
                        breakdownLimitFieldsToken0Array[breakdownCount] = new string[breakdown.LimitFields.Length];
                        breakdownLimitFieldsRemainderArray[breakdownCount] = new string[breakdown.LimitFields.Length];
                        for (int i = 0; i < breakdown.LimitFields.Length; i++)
                            SplitField(breakdown.LimitFields[i].Field, null, out breakdownLimitFieldsToken0Array[breakdownCount][i], out breakdownLimitFieldsRemainderArray[breakdownCount][i]);
                    }
                    breakdownLimitMaxCountArray[breakdownCount] = breakdown.LimitMaxCount;
                    breakdownCount++;
                }
                ReportBreakdownJoin[] breakdownJoinsThisBreakdown = breakdown.Joins;
                if (breakdownJoinsThisBreakdown != null)
                {
                    for (int i = 0; i < breakdownJoinsThisBreakdown.Length; i++)
                    {
                        if (breakdownJoinsThisBreakdown[i] != null)
                            breakdownJoins[(int)breakdownType, (int)breakdownJoinsThisBreakdown[i].TargetType] = breakdownJoinsThisBreakdown[i];
                    }
                }
            }
            // Resize tables upon discovering how many breakdowns are going to be queried.
            Array.Resize(ref breakdownTypesArray, breakdownCount);

            // Create a store ID accessors for each breakdown.
            StoreLevelAccessor[] breakdownItemAccessors = new StoreLevelAccessor[breakdownCount];
            for (int i = 0; i < breakdownCount; i++)
                breakdownItemAccessors[i] = storeLevel.GetItemsByType(breakdownTypesArray[i], StoreLevelNameTableCacheMode.WithinItem);
            // Joins are prepared after the accessors exist, because each join is bound to the
            // accessors of both levels it connects.
            IBreakdownJoin[,] breakdownJoinsPerBreakdownPair = PrepareJoins(storeLevel, environmentNameTable, breakdownTypesArray, breakdownJoins, breakdownItemAccessors);

            // Prepare to loop through all the items.
            // This is safe to initialize to a smaller value than the final count, because it's resized as needed (just like a System.Collections.Generic.List).
            CoreRow[] coreRows = new CoreRow[16]; // Each row is a "view aggregated at the <row breakdown item only considering flat report breakdown items>".
            // The rows from breakdownIndexStart[i] up to coreRowIndex - 1 are the block that
            // belongs to the current item of level i. Collapsing a level rewinds coreRowIndex to
            // the start of that block.
            int coreRowIndex = 0; // The index of the next row (aka "rows added thus far").
            int[] breakdownIndexes = new int[breakdownCount]; // The current index for each breakdown.
            int[] breakdownIndexStart = new int[breakdownCount]; // The starting index into the row list for each breakdown.
            int[][] breakdownItems = new int[breakdownCount][]; // The item indexes for each breakdown.
            for (int i = 0; i < breakdownCount; i++)
                breakdownItems[i] = null; // Force to query items upon first pass.
            while (true) // Loop over rows.
            {
                // The infinite outer loop is due to how sorting and aggregation works.

                // The flat loop below fetches items.  We terminate the flat loop when we've added one row at a time.

                // The flat loop below fetches items, and when reaching the lowest item, combines/limits the report resolver items,
                // but not all of the breakdowns necessarily (those combine into one item, that's the purpose of the
                // loop below), but if any were completed, we terminate the outer loop so that it can report the rows in one we add them.

                // Do an N-way loop on each breakdown containing information for each depth, loop over it, and instantiate a core row subitem for each.
                int breakdownDepth; // Depth that we terminated the loop prematurely at, otherwise set to breakdownCount.
                // The flat loop here increments the item counter on the bottom-most item, and combines items per breakdown subitem for each depth.
                // Items are combined one breakdown subitem at a time, until not enough are received.  At this point the items are combined and
                // they are sorted.  The remaining output is limited as requested, but it's limited in one of two ways; the slow way is to
                // build a table of all values to look for matches that are already in a limited list; the fast way is to special-case it
                // for the case where the values appear one after another in the stream in the same order; as a result, in the fast way,
                // the sorting must result in that order.  Processing the breakdown causes these changes, effectively:
                //  - The rows collapse to fewer rows if there is only one instance per distinct value.
                //  - These rows are sorted based on their newly aggregated value.
                //  - The aggregates are combined for the one row at that level.
                //  - The next row after that is sorted in.
                //  - There can be a last combination to retain only a limited number of distinct values, which eliminates the next row after the last one that matches.
                int i;
                // This walks down from the outermost level. It stops at the first level whose item
                // list is empty or used up, and then only the levels from there outward are
                // finished.
                for (i = 0; i < breakdownCount; i++)
                {
                    if (breakdownItems[i] == null)
                    {
                        // Get the row items for this breakdown level.
                        breakdownItems[i] = GetBreakdownItems(i, breakdownIndexes, breakdownItems, breakdownJoinsPerBreakdownPair, breakdownItemAccessors, breakdownRowConditionArray[i]);
                        breakdownIndexes[i] = 0;
                        breakdownIndexStart[i] = coreRowIndex;
                    }
                    if (breakdownIndexes[i] >= breakdownItems[i].Length)
                        break; // Done, so request flush of the lowest item and overall flush to deliver row(s).
                }
                // Every level has a current item, so one leaf row is emitted. It holds the item
                // index of each level.
                if (i == breakdownCount)
                {
                    // Bottom is at any value you want it to be, and can be received multiple times, so we don't
                    // have to stop at the bottom in order to report a row.  This is only done on the very bottom.
                    // The reason we don't stop at the bottom is that the top may be effectively downselecting that
                    // bottom item by using LimitStyle(s), and so we're basically combining many items into one as a group.
                    CoreRow row = BuildOneRow(breakdownTypesArray, breakdownIndexes, breakdownItems, i);

                    // Determine if we need to create more space in the return result, and create it when needed.
                    if (coreRows.Length <= coreRowIndex)
                        Array.Resize(ref coreRows, 2 * coreRowIndex);

                    // Assign the next available row in the list to the row with information for this item.
                    coreRows[coreRowIndex] = row;
                    coreRowIndex++;
                    // Set bottom to last breakdown so that loop start below is correct.
                    i = breakdownCount - 1;
                }
                else
                {
                    // Receive a bottom-most item.
                }
                // This advances the innermost unfinished level. When a level runs out, its block
                // is finished and control moves one level outward, much like carrying a digit.
                while (i >= 0) // End delivered object, which terminates loop.
                {
                    ++breakdownIndexes[i];
                    // The last row produced so far for this level ends a page. The check for rows
                    // at or beyond the level's start keeps the flag off rows that belong to an
                    // earlier sibling.
                    if (breakdownPageBreakArray[i] && coreRowIndex > breakdownIndexStart[i])
                        coreRows[coreRowIndex - 1].Flags |= ReportResolverItemFlags.NewPageAfter; // Start a new page at this item in outer loop, below.
                    // More items remain at this level, so the outer loop descends again and leaves
                    // the block unfinished.
                    if (breakdownIndexes[i] < breakdownItems[i].Length)
                        break; // Out of top breakdown items first, time to request more from the flat loop.
                    int rowIndexLo = breakdownIndexStart[i];
                    int rowIndexHi = coreRowIndex - 1;
                    int rowsInBreakdown = rowIndexHi - rowIndexLo + 1;
                    // Sort.
                    if (rowsInBreakdown > 1 && breakdownSortArray[i] != null)
                    {
                        // Sort the rows with their aggregate values for the breakdown item level.
                        CoreBreakdownParameters coreBreakdownParametersNone = CoreBreakdownParameters.Empty;
                        SortRows(coreRows, rowIndexLo, rowIndexHi, breakdownSortArray[i], storeLevel, coreBreakdownParametersNone);
                    }
                    // Limit.
                    if (rowsInBreakdown > 0)
                    {
                        switch (breakdownLimitStyleArray[i])
                        {
                        case ReportLimitStyle.TopN:
                            {
                                // A negative max count means no limit. Zero keeps no rows, and the
                                // empty-level handling below then applies.
                                if (breakdownLimitMaxCountArray[i] >= 0)
                                {
                                    // For example, 10 rows with a maximum of 3 keep the rows from
                                    // rowIndexLo to rowIndexLo + 2. The rows past that point are
                                    // ignored, because coreRowIndex is rewound when the level is
                                    // collapsed.
                                    int rowsKept = Math.Min(rowsInBreakdown, breakdownLimitMaxCountArray[i]);
                                    rowIndexHi = rowIndexLo + rowsKept - 1;
                                    rowsInBreakdown = rowsKept;
                                }
                                break;
                            }
                        case ReportLimitStyle.TopNPerDistinctValue:
                            {
                                // This stops the row list short based on the count of distinct values encountered in order.  The
                                // caller can arrange to have the duplicated values sorted together to make this more effective.
                                if (breakdownLimitMaxCountArray[i] >= 0 && breakdownLimitFieldsToken0Array[i] != null)
                                {
                                    CoreBreakdownParameters coreBreakdownParametersNone = CoreBreakdownParameters.Empty;
                                    // The rows that remain are compacted or kept at the front of
                                    // the block, so only rowIndexHi has to move.
                                    int rowsKept = LimitRowsToAtMostNDistinctValues(coreRows, rowIndexLo, rowIndexHi,
                                        breakdownLimitFieldsToken0Array[i], breakdownLimitFieldsRemainderArray[i], breakdownLimitMaxCountArray[i],
                                        storeLevel, coreBreakdownParametersNone);
                                    rowIndexHi = rowIndexLo + rowsKept - 1;
                                    rowsInBreakdown = rowsKept;
                                }
                                break;
                            }
                        case ReportLimitStyle.TopNDistinct:
                            {
                                if (breakdownLimitMaxCountArray[i] >= 0 && breakdownLimitFieldsToken0Array[i] != null)
                                {
                                    CoreBreakdownParameters coreBreakdownParametersNone = CoreBreakdownParameters.Empty;
                                    int rowsKept = LimitRowsToAtMostNPerDistinctValue(coreRows, rowIndexLo, rowIndexHi,
                                        breakdownLimitFieldsToken0Array[i], breakdownLimitFieldsRemainderArray[i], breakdownLimitMaxCountArray[i],
                                        storeLevel, coreBreakdownParametersNone);
                                    rowIndexHi = rowIndexLo + rowsKept - 1;
                                    rowsInBreakdown = rowsKept;
                                }
                                break;
                            }
                        }
                    }
                    if (breakdownGroupByArray[i])
                    {
                        // At this point it's an aggregating breakdown, which means it's collapsing the rows down to one row with
                        // aggregate values in it.

                        // Fill in null rows (which still have one null item if there are any nested levels, so the function this calls still works).
                        if (breakdownMustExistArray[i] == false && rowsInBreakdown == 0)
                        {
                            CoreRow row = BuildOneRow(breakdownTypesArray, breakdownIndexes, breakdownItems, i);

                            // Determine if we need to create more space in the return result, and create it when needed.
                            if (coreRows.Length <= coreRowIndex)
                                Array.Resize(ref coreRows, 2 * coreRowIndex);

                            // Assign the next available row in the list to the row with information for this item.
                            coreRows[coreRowIndex] = row;
                            coreRowIndex++;

                            rowIndexHi++;
                            rowsInBreakdown++;
                        }
                        if (breakdownHasAggregatesArray[i])
                        {
                            // Combine (if needed).
                            if (rowsInBreakdown == 0)
                            {
                                CoreRow row = BuildOneRow(breakdownTypesArray, breakdownIndexes, breakdownItems, i);

                                // Determine if we need to create more space in the return result, and create it when needed.
                                if (coreRows.Length <= coreRowIndex)
                                    Array.Resize(ref coreRows, 2 * coreRowIndex);

                                // Assign the next available row in the list to the row with information for this item.
                                coreRows[coreRowIndex] = row;
                                coreRowIndex++;
                            }
                            CoreRowComponent aggregate = new CoreRowComponent();
                            // Index -1 distinguishes an aggregate from the null component that a
                            // non-grouping level writes.
                            aggregate.Index = -1; // Tag it as an "aggregate" as distinct from a null value.
                            aggregate.AggregateIndexes = new int[rowsInBreakdown];
                            // This collects this level's item index from every kept row, so the
                            // single surviving row refers to all of them.
                            for (int j = rowIndexLo; j <= rowIndexHi; j++)
                                aggregate.AggregateIndexes[j - rowIndexLo] = coreRows[j].GetComponentByType(breakdownTypesArray[i]).Index;
                            coreRows[rowIndexLo].SetComponentByType(breakdownTypesArray[i], aggregate);
                            // The block collapses to its first row, and every other row in the
                            // block becomes free space for the next sibling.
                            coreRowIndex = rowIndexLo + 1;
                        }
                    }
                    else
                    {
                        // Going to wipe this breakdown level by setting its value to null, and taking the first row from the subset (always exists in these cases).
                        // If for some reason we didn't build this from BuildBreakdownRows above we wouldn't call it if there were no rows at this level.
                        // Another reason is that the top-level breakdown could not have existing breakdowns limit it, such as a join against a parent item type,
                        // where the result is that we will show a breakdown item whose value is the empty string.
                        if (rowsInBreakdown > 0 || breakdownMustExistArray[i] == false)
                        {
                            CoreRowComponent nullValue = new CoreRowComponent(); // Has no value or index.
                            coreRows[rowIndexLo].SetComponentByType(breakdownTypesArray[i], nullValue);
                            coreRowIndex = rowIndexLo + 1;
                        }
                        else
                        {
                            coreRowIndex = rowIndexLo; // Drop those rows.
                        }
                    }

                    // Clearing the list forces a fresh query under the next item of the parent.
                    // This has to happen before --i moves outward.
                    breakdownItems[i] = null; // Need to query item list.
                    --i;
                } // Loop delivers object, this is loop-continue evaluation.
                // Building ends when the outermost level has been finished and cleared, or when
                // there are no levels. With no levels, the first pass emits a single empty row
                // before this test.
                if (breakdownItems.Length == 0 || breakdownItems[0] == null)
                    break;
            }
            // For convenience to callers, just resize the whole array down.
            // The only other option is a more complicated return object.
            // This also insures that a zero-length array is always returned as a zero-length array (even though it should already be that).
            Array.Resize(ref coreRows, coreRowIndex);

            return coreRows;
        }

        /// <summary>
        /// Only the first breakdownCount levels are filled in. This lets an empty optional level
        /// build a row from its outer items alone.
        /// </summary>
        private static CoreRow BuildOneRow(ReportBreakdownType[] breakdownTypes, int[] breakdownIndexes, int[][] breakdownItems, int breakdownCount)
        {
            // Instantiate as many pieces as there are depths in the complete combination of items that goes into this row.
            CoreRow row = new CoreRow();

            // Assign all of the breakdown items in this row to the different row components for their respective depth.
            for (int j = 0; j < breakdownCount; j++)
                row.GetComponentByType(breakdownTypes[j]).Index = breakdownItems[j][breakdownIndexes[j]];

            return row;
        }

        /// <summary>
        /// Sorts the given rows within the range supplied.
        /// </summary>
        /// <param name="coreRows">The rows to sort.</param>
        /// <param name="rowIndexLo">The lowest index to sort.</param>
        /// <param name="rowIndexHi">The highest index to sort.</param>
        /// <param name="expressions">The expressions to use to sort by.</param>
        /// <param name="storeLevel">The store level.</param>
        /// <param name="coreBreakdownParameters">The core breakdown parameters.</param>
        private static void SortRows(CoreRow[] coreRows, int rowIndexLo, int rowIndexHi, ReportSortExpression[] expressions, StoreLevel storeLevel, CoreBreakdownParameters coreBreakdownParameters)
        {
            // The sort keys are resolved once per row and cached, so the comparer never evaluates
            // expressions while the sort runs.
            int totalRows = rowIndexHi - rowIndexLo + 1;
            string[] limitFieldsToken0TableName = new string[expressions.Length];
            string[] limitFieldsRemainderPropertyName = new string[expressions.Length];
            for (int i = 0; i < expressions.Length; i++)
                SplitField(expressions[i].Expression, null, out limitFieldsToken0TableName[i], out limitFieldsRemainderPropertyName[i]);
            // Put an index on each object, and then use it to sort it afterwards.  This prevents identical objects
            // from being swapped when they otherwise compared identical in all fields used to sort.
            int[] indexes = new int[totalRows];
            // The rows are copied out first, because the write-back below overwrites the same
            // range it reads from.
            CoreRow[] sortedRows = new CoreRow[totalRows];
            // The sort values are stored for retrieval within the comparer call below.
            object[][] sortRowValues = new object[totalRows][];
            for (int i = 0; i < totalRows; i++)
            {
                CoreRow row = coreRows[rowIndexLo + i];
                object[] values = new object[expressions.Length];
                for (int j = 0; j < expressions.Length; j++)
                {
                    ReportBenchmarkInfo benchmarkInfo;
                    double? benchmarkValue;
                    Benchmark[] benchmarkSummary;
                    BenchmarkContext benchmarkContext;
                    ResolveValue_Row(limitFieldsToken0TableName[j],  limitFieldsRemainderPropertyName[j],  limitFieldsRemainderPropertyName[j], out values[j], out benchmarkInfo, out benchmarkValue, out benchmarkSummary, FP.UnknownId, storeLevel, row, coreBreakdownParameters, ReportAggregateFunction.None_, 0, out benchmarkContext);
                }
                indexes[i] = i;
                sortedRows[i] = row;
                sortRowValues[i] = values;
            }
            Array.Sort<int>(indexes,
                delegate(int index1, int index2)
                {
                    int result = 0;
                    for (int i = 0; i < expressions.Length; i++)
                    {
                        result = CompareRowValues(sortRowValues[index1][i], sortRowValues[index2][i]);
                        if (result != 0)
                        {
                            if (!expressions[i].Ascending)
                                result = -Math.Sign(result); // comparisons are coerced to -1/0/1, so inverting them is this.
                            break;
                        }
                    }
                    if (result == 0)
                        result = Comparer<int>.Default.Compare(index1, index2); // Last one is always ascending order.
                    return result;
                }
            );
            for (int i = 0; i < totalRows; i++)
                coreRows[rowIndexLo + i] = sortedRows[indexes[i]];
            // Note: The rows responsible for each value have been lost at this point; this is deliberate, because we're going to
            // overwrite the rowCount rows in this range in the calling code above.
        }

        /// <summary>
        /// Compares two row subcomponent values by their underlying type.
        /// </summary>
        /// <param name="value1">The value of the first.</param>
        /// <param name="value2">The value of the second.</param>
        /// <returns>The comparison value.</returns>
        public static int CompareRowValues(object value1, object value2)
        {
            if (value1 == value2)
                return 0;
            // Null sorts before any value.
            if (value1 == null)
                return -1;
            if (value2 == null)
                return 1;
            if (value1.GetType() == value2.GetType())
                return Comparer<object>.Default.Compare(value1, value2);
            // Values of different types compare as equal. This passes the decision to the next
            // sort key or, failing that, to the original position.
            return 0; // Not comparable.
        }

        /// <summary>
        /// Combines values together, in order.  Some combinations will discard extra values, for example if too many distinct values
        /// are found for a given property.
        /// </summary>
        /// <param name="coreRows">The rows.</param>
        /// <param name="rowIndexLo">The row index lo.</param>
        /// <param name="rowIndexHi">The row index hi.</param>
        /// <param name="limitFieldsToken0">The limit fields token0.</param>
        /// <param name="limitFieldsRemainder">The limit fields remainder.</param>
        /// <param name="limitMaxCount">If &gt;= 0, limits rows to N per distinct value.</param>
        /// <param name="storeLevel">The store level.</param>
        /// <param name="coreBreakdownParameters">The core breakdown parameters.</param>
        /// <returns>
        /// The number of rows in the list, including combining several together if they have the same value for the given fields.
        /// </returns>
        private static int LimitRowsToAtMostNPerDistinctValue(CoreRow[] coreRows, int rowIndexLo, int rowIndexHi, string[] limitFieldsToken0, string[] limitFieldsRemainder, int limitMaxCount, StoreLevel storeLevel, CoreBreakdownParameters coreBreakdownParameters)
        {
            // This function keeps a table of all values.
            // We must loop all rows regardless to do column aggregations.
            // Must honor "limit fields" to group by limit fields when evaluating duplicates here.  So the "limit fields" control the grouping.
            int afterRowIndex = 0;
            // The check for a repeated value is a linear scan over the distinct sets seen so far.
            // Its cost grows with the number of rows times the number of distinct values.
            int limitFieldsCount = limitFieldsToken0.Length;
            int rows = rowIndexHi - rowIndexLo + 1;
            // Each row can bring in at most one new distinct set, so sizing both tables by the row
            // count can never overflow them.
            object[][] limitFieldValueSets = new object[rows][];
            int[] limitFieldValueSetCounts = new int[rows];
            int limitFieldValueSetTotal = 0;
            for (int rowIndexStore = rowIndexLo; rowIndexStore <= rowIndexHi; rowIndexStore++)
            {
                // It's more efficient in this case to retrieve all of the values first before we try to skip duplicate rows.
                object[] limitFieldValueSet = new object[limitFieldsCount];
                for (int i = 0; i < limitFieldsCount; i++)
                {
                    ReportBenchmarkInfo benchmarkInfo;
                    double? benchmarkValue;
                    Benchmark[] benchmarkSummary;
                    BenchmarkContext benchmarkContext;
                    ResolveValue_Row(limitFieldsToken0[i], limitFieldsRemainder[i], limitFieldsRemainder[i], 
                        out limitFieldValueSet[i], out benchmarkInfo, out benchmarkValue, out benchmarkSummary,
                        FP.UnknownId, storeLevel, coreRows[rowIndexStore], coreBreakdownParameters,
                        ReportAggregateFunction.None_, 0, out benchmarkContext);
                }
                int limitFieldValueSetIndex;
                for (limitFieldValueSetIndex = 0; limitFieldValueSetIndex < limitFieldValueSetTotal; limitFieldValueSetIndex++)
                {
                    bool valueMatches = true;
                    for (int i = 0; i < limitFieldsCount; i++)
                    {
                        // Equality is object.Equals taken field by field, so two nulls match each
                        // other and boxed values compare by value.
                        if (!object.Equals(limitFieldValueSets[limitFieldValueSetIndex][i], limitFieldValueSet[i]))
                        {
                            valueMatches = false;
                            break;
                        }
                    }
                    if (valueMatches)
                        break;
                }
                if (limitFieldValueSetIndex < 0 || limitFieldValueSetIndex >= limitFieldValueSetTotal)
                {
                    // Note that if the totals are exceeded, then we will keep a list of duplicate rows that will make it
                    // all the convoluted way to combining it again one last time in the caller.
                    limitFieldValueSets[limitFieldValueSetTotal] = limitFieldValueSet;
                    limitFieldValueSetCounts[limitFieldValueSetTotal] = 0;
                    limitFieldValueSetIndex = limitFieldValueSetTotal;
                    limitFieldValueSetTotal++;
                }
                limitFieldValueSetCounts[limitFieldValueSetIndex]++;
                // For example, with a maximum of 2 and values A A A B, the rows kept are A A B and
                // the method returns 3. A maximum of 0 keeps nothing.
                if (limitFieldValueSetCounts[limitFieldValueSetIndex] > limitMaxCount)
                    continue; // Note that once we do that the value, we will keep the value in the list, but we will not keep the specified row being examined now, only those with the value before previously ensuring that we have the same number of rows for the value specified (although the first projects into a new value, the subsequent ones don't always)
                // Kept rows are compacted toward rowIndexLo in their original order. The write
                // position never passes the read position, so no unread row is overwritten.
                if ((rowIndexLo + afterRowIndex) != rowIndexStore)
                    coreRows[rowIndexLo + afterRowIndex] = coreRows[rowIndexStore];
                afterRowIndex++;
            }
            return afterRowIndex;
        }

        /// <summary>
        /// Combines values together, in order.  Some combinations will discard extra values, for example if too many distinct values
        /// are found for a given property.
        /// </summary>
        /// <param name="coreRows">The core rows.</param>
        /// <param name="rowIndexLo">The row index lo.</param>
        /// <param name="rowIndexHi">The row index hi.</param>
        /// <param name="limitFieldsToken0">The limit fields token0.</param>
        /// <param name="limitFieldsRemainder">The limit fields remainder.</param>
        /// <param name="limitMaxCount">If &gt;= 0, limits rows to N rows with the distinct values in order of such encountered.</param>
        /// <param name="storeLevel">The store level.</param>
        /// <param name="coreBreakdownParameters">The core breakdown parameters.</param>
        /// <returns>
        /// The number of rows in the list, including combining several together if they have the same value for the given fields.
        /// </returns>
        private static int LimitRowsToAtMostNDistinctValues(CoreRow[] coreRows, int rowIndexLo, int rowIndexHi, string[] limitFieldsToken0, string[] limitFieldsRemainder, int limitMaxCount, StoreLevel storeLevel, CoreBreakdownParameters coreBreakdownParameters)
        {
            // This function keeps a table of all values, until it hits enough values that's it's time to stop (that's before the aggregates that follow apply).
            // We must loop all rows regardless to do column aggregations.
            // Must honor "limit fields" to group by limit fields when evaluating duplicates here.  So the "limit fields" control the grouping.
            if (limitMaxCount <= 0)
                return 0;
            int afterRowIndex = 0;
            int limitFieldsCount = limitFieldsToken0.Length;
            int rows = rowIndexHi - rowIndexLo + 1;
            // The table never needs more entries than the number of allowed distinct values or the
            // number of rows, whichever is smaller.
            object[][] limitFieldValueSets = new object[Math.Min(limitMaxCount, rows)][];
            int limitFieldValueSetTotal = 0;
            for (int rowIndexStore = rowIndexLo; rowIndexStore <= rowIndexHi; rowIndexStore++)
            {
                // It's more efficient in this case to retrieve all of the values first before we try to skip duplicate rows.
                object[] limitFieldValueSet = new object[limitFieldsCount];
                for (int i = 0; i < limitFieldsCount; i++)
                {
                    ReportBenchmarkInfo benchmarkInfo;
                    double? benchmarkValue;
                    Benchmark[] benchmarkSummary;
                    BenchmarkContext benchmarkContext;
                    ResolveValue_Row(limitFieldsToken0[i], limitFieldsRemainder[i], limitFieldsRemainder[i],
                        out limitFieldValueSet[i], out benchmarkInfo, out benchmarkValue, out benchmarkSummary,
                        FP.UnknownId, storeLevel, coreRows[rowIndexStore], coreBreakdownParameters,
                        ReportAggregateFunction.None_, 0, out benchmarkContext);
                }
                int limitFieldValueSetIndex;
                for (limitFieldValueSetIndex = 0; limitFieldValueSetIndex < limitFieldValueSetTotal; limitFieldValueSetIndex++)
                {
                    bool valueMatches = true;
                    for (int i = 0; i < limitFieldsCount; i++)
                    {
                        if (!object.Equals(limitFieldValueSets[limitFieldValueSetIndex][i], limitFieldValueSet[i]))
                        {
                            valueMatches = false;
                            break;
                        }
                    }
                    if (valueMatches)
                        break;
                }
                if (limitFieldValueSetIndex < 0 || limitFieldValueSetIndex >= limitFieldValueSetTotal)
                {
                    if (limitFieldValueSetTotal >= limitMaxCount)
                        break;
                    limitFieldValueSets[limitFieldValueSetTotal] = limitFieldValueSet;
                    limitFieldValueSetIndex = limitFieldValueSetTotal;
                    limitFieldValueSetTotal++;
                }
                // Kept rows always form a prefix of the range, so nothing is moved. Only the count
                // is returned.
                afterRowIndex++;
            }
            return afterRowIndex;
        }
        
        /// <summary>
        /// Prepares a 2D array of joins for use between export breakdowns for different combinations of breakdown types.
        /// </summary>
        /// <param name="storeLevel">The store level.</param>
        /// <param name="environmentNameTable">The name table.</param>
        /// <param name="breakdownTypes">The breakdown types.</param>
        /// <param name="breakdownJoins">The breakdown joins.</param>
        /// <param name="breakdownItemAccessors">The breakdown item accessors.</param>
        /// <remarks>
        /// For each breakdown, a join is prepared to itself, and if one is missing, then it is prepared with a null join.
        /// For each breakdown, a join is prepared to each of its parent breakdown types, using a relational value that matches the target breakdown's type.
        /// </remarks>
        /// <returns>The joins.</returns>
        private static IBreakdownJoin[,] PrepareJoins(StoreLevel storeLevel, EnvironmentNameTable environmentNameTable, ReportBreakdownType[] breakdownTypes, ReportBreakdownJoin[,] breakdownJoins, StoreLevelAccessor[] breakdownItemAccessors)
        {
            // The result is indexed by level position, with the outer level first. Only entries
            // with the outer index below the inner index are ever filled. A pair with no valid
            // join, or a join marked null, stays null.
            IBreakdownJoin[,] resultJoins = new IBreakdownJoin[breakdownTypes.Length, breakdownTypes.Length];

            for (int thisBreakdownIndex = 0; thisBreakdownIndex < breakdownTypes.Length; thisBreakdownIndex++)
            {
                Layout[] layouts = null;
                LayoutField[] layoutFields = null;
                bool[] breakdownTypeHasLayout = new bool[thisBreakdownIndex + 1];
                // Array.IndexOf returns the first Layout level before this one, or -1 when there
                // is none. Flags are set only for the levels after it, and earlier levels keep
                // false.
                int layoutBreakdownLastLayoutIndex = Array.IndexOf(breakdownTypes, ReportBreakdownType.Layout, 0, thisBreakdownIndex);
                bool anyTypeHasLayout = false;
                for (int i = layoutBreakdownLastLayoutIndex + 1; i <= thisBreakdownIndex; i++)
                {
                    breakdownTypeHasLayout[i] = ReportBreakdown.GetBreakdownTypeHasParentLayout(breakdownTypes[i]);
                    anyTypeHasLayout |= breakdownTypeHasLayout[i];
                }

                if (anyTypeHasLayout)
                {
                    LayoutField[][] layoutArraysPerLayout;
                    // The layouts and fields are loaded afresh for each level that needs them.
                    storeLevel.GetAllLayoutsAndFieldsFromUnderlyingStore(out layouts, out layoutArraysPerLayout);
                    if (layouts.Length > 1)
                    {
                        // Reorder the layouts for this breakdown, though not those of the layout breakdown itself, to be encountered first,
                        // within this breakdown but any layout breakdown's children, such as those for a layout breakdown, additionally.
                        // This is needed so that the first value to be included in any join between layout breakdowns and another breakdown
                        // whose layout breakdown parent contains them, because otherwise when the layout breakdown goes to retrieve the
                        // next value, it starts with exported layouts and exported layout fields already loaded from the query above.
                        int layoutBreakdownItemCount = storeLevel.GetItemCountByType(ReportBreakdownType.Layout);
                        if (layoutBreakdownItemCount > 0)
                        {
                            HashSet<int> layoutBreakdownLayoutIds = new HashSet<int>();
                            for (int i = 0; i < layoutBreakdownItemCount; i++)
                                layoutBreakdownLayoutIds.Add(storeLevel.GetLayoutByIndex(i).LayoutId);
                            Layout[] reorderedLayouts = new Layout[layouts.Length];
                            LayoutField[][] reorderedLayoutArraysPerLayout = new LayoutField[layouts.Length][];
                            int reorderedLayoutsCount = 0;
                            // The first pass takes the layouts that are items of the Layout
                            // breakdown, and the second pass takes the rest. Relative order is
                            // kept within each group.
                            for (int containsLayoutBreakdownForLayoutId = 0; containsLayoutBreakdownForLayoutId < 2; containsLayoutBreakdownForLayoutId++)
                            {
                                for (int i = 0; i < layouts.Length; i++)
                                {
                                    if ((containsLayoutBreakdownForLayoutId == 0) == layoutBreakdownLayoutIds.Contains(layouts[i].LayoutId))
                                    {
                                        reorderedLayouts[reorderedLayoutsCount] = layouts[i];
                                        reorderedLayoutArraysPerLayout[reorderedLayoutsCount] = layoutArraysPerLayout[i];
                                        reorderedLayoutsCount++;
                                    }
                                }
                            }
                            layouts = reorderedLayouts;
                            layoutArraysPerLayout = reorderedLayoutArraysPerLayout;
                        }
                    }

                    List<LayoutField> allLayoutFields = new List<LayoutField>();
                    // Rarely accessed; don't need optimization.
                    foreach (LayoutField[] layoutFieldArray in layoutArraysPerLayout)
                        allLayoutFields.AddRange(layoutFieldArray);
                    // The fields are flattened in the same order as the reordered layouts.
                    layoutFields = allLayoutFields.ToArray();
                }

                for (int otherBreakdownIndex = 0; otherBreakdownIndex < thisBreakdownIndex; otherBreakdownIndex++)
                {
                    // The actual usage is resultJoins[depth here, depth after].
                    Layout[] joinLayouts = null;
                    LayoutField[] joinLayoutFields = null;
                    if (breakdownTypeHasLayout[otherBreakdownIndex] || breakdownTypeHasLayout[thisBreakdownIndex])
                    {
                        // Layout data is passed only when one side of the pair has a parent
                        // layout. Other factories receive null.
                        joinLayouts = layouts;
                        joinLayoutFields = layoutFields;
                    }
                    BreakdownJoinFactory breakdownJoinFactory = GetJoinFactory(breakdownTypes[otherBreakdownIndex], breakdownTypes[thisBreakdownIndex], joinLayouts, joinLayoutFields);
                    if (breakdownJoinFactory != BreakdownJoinFactoryNone.Instance)
                    {
                        // There is a valid join for these types; include it in the result, whether or not defined as a join at this level.
                        // We include in the defines regardless, because after this function returns we assume any join between these types is either
                        // already defined in the list of joins, or it will be one derived from a parent or child type.
                        ReportBreakdownJoin reportBreakdownJoin;
                        bool reportBreakdownJoinIsParentToThis;
                        // A join declared from the outer type to the inner type takes precedence
                        // over one declared the other way. The direction decides which condition
                        // fields are lookups and which are restrictions.
                        ReportBreakdownJoin reportBreakdownJoin1 = breakdownJoins[(int)breakdownTypes[otherBreakdownIndex], (int)breakdownTypes[thisBreakdownIndex]];
                        ReportBreakdownJoin reportBreakdownJoin2 = breakdownJoins[(int)breakdownTypes[thisBreakdownIndex], (int)breakdownTypes[otherBreakdownIndex]];
                        if (reportBreakdownJoin1 != null)
                        {
                            reportBreakdownJoin = reportBreakdownJoin1;
                            reportBreakdownJoinIsParentToThis = true;
                        }
                        else if (reportBreakdownJoin2 != null)
                        {
                            reportBreakdownJoin = reportBreakdownJoin2;
                            reportBreakdownJoinIsParentToThis = false;
                        }
                        else
                        {
                            // No declared join still produces a join whenever the factory supports
                            // the pair of types, using no condition and no dates.
                            reportBreakdownJoin = null;
                            reportBreakdownJoinIsParentToThis = false;
                        }

                        bool isNull;
                        ReportBreakdownJoinCondition reportBreakdownJoinCondition;
                        string strJoinDateFrom;
                        string strJoinDateTo;
                        string strJoinConditionExpression;
                        if (reportBreakdownJoin != null)
                        {
                            isNull = reportBreakdownJoin.IsNull;
                            if (isNull)
                            {
                                reportBreakdownJoinCondition = null;
                                strJoinDateFrom = null;
                                strJoinDateTo = null;
                                strJoinConditionExpression = null;
                            }
                            else
                            {
                                reportBreakdownJoinCondition = reportBreakdownJoin.Condition;
                                strJoinDateFrom = reportBreakdownJoin.DateFrom;
                                strJoinDateTo = reportBreakdownJoin.DateTo;
                                strJoinConditionExpression = reportBreakdownJoin.ConditionExpression;
                            }
                        }
                        else
                        {
                            isNull = false;
                            reportBreakdownJoinCondition = null;
                            strJoinDateFrom = null;
                            strJoinDateTo = null;
                            strJoinConditionExpression = null;
                        }
                        if (!isNull)
                        {
                            // Prepare the date from/to expressions now, because planning a breakdown join needs an instantiated formula
                            // that is specific to a certain date range, as well as this can't be evaluated before other items are evaluated
                            // (for example the next level is needed to evaluate some functions there).
                            DateTime? joinDateFrom = null;
                            DateTime? joinDateTo = null;
                            // Date bounds are resolved once here, when the join is prepared, and
                            // not per item.
                            if (!string.IsNullOrEmpty(strJoinDateFrom))
                                joinDateFrom = ResolveDateExpression(strJoinDateFrom, storeLevel.Environment.ExternalFunctions, environmentNameTable);
                            if (!string.IsNullOrEmpty(strJoinDateTo))
                                joinDateTo = ResolveDateExpression(strJoinDateTo, storeLevel.Environment.ExternalFunctions, environmentNameTable);

                            ReportBreakdownConditionParsed joinConditionExpression = null;
                            if (!string.IsNullOrEmpty(strJoinConditionExpression))
                                joinConditionExpression = ReportBreakdownConditionParsed.CreateFromCondition(null, strJoinConditionExpression, storeLevel.Environment.ExternalFunctions, environmentNameTable); // Not EPL.

                            resultJoins[otherBreakdownIndex, thisBreakdownIndex] = CreateJoin(breakdownJoinFactory, reportBreakdownJoinIsParentToThis, reportBreakdownJoinCondition, joinDateFrom, joinDateTo, joinConditionExpression, storeLevel, breakdownTypes[otherBreakdownIndex], breakdownTypes[thisBreakdownIndex], breakdownItemAccessors[otherBreakdownIndex], breakdownItemAccessors[thisBreakdownIndex]);
                        }
                    }
                }
            }
            return resultJoins;
        }

        /// <summary>
        /// Creates a join, recursing into the join condition struct to instantiate as join factory objects and then their joins.
        /// </summary>
        /// <param name="joinFactory">The join factory.</param>
        /// <param name="breakdownJoinIsParentToThis">if set to <c>true</c> [breakdown join is parent to this].</param>
        /// <param name="breakdownJoinCondition">The breakdown join condition.</param>
        /// <param name="joinDateFrom">The join date from.</param>
        /// <param name="joinDateTo">The join date to.</param>
        /// <param name="joinConditionExpression">The join condition expression.</param>
        /// <param name="storeLevel">The store level.</param>
        /// <param name="parentBreakdownType">Type of the parent breakdown.</param>
        /// <param name="thisBreakdownType">Type of the this breakdown.</param>
        /// <param name="parentBreakdownItemAccessor">The parent breakdown item accessor.</param>
        /// <param name="thisBreakdownItemAccessor">The this breakdown item accessor.</param>
        /// <returns>The join.</returns>
        private static IBreakdownJoin CreateJoin(BreakdownJoinFactory joinFactory, bool breakdownJoinIsParentToThis, ReportBreakdownJoinCondition breakdownJoinCondition, DateTime? joinDateFrom, DateTime? joinDateTo, ReportBreakdownConditionParsed joinConditionExpression, StoreLevel storeLevel, ReportBreakdownType parentBreakdownType, ReportBreakdownType thisBreakdownType, StoreLevelAccessor parentBreakdownItemAccessor, StoreLevelAccessor thisBreakdownItemAccessor)
        {
            if (breakdownJoinCondition != null)
            {
                ReportBreakdownConditionType conditionType = breakdownJoinCondition.Type;
                // A nested tree becomes a BreakdownJoinParent only when some child is itself an
                // And or Or group. A flat group goes to the field-list path below instead.
                if(conditionType == ReportBreakdownConditionType.And ||  conditionType == ReportBreakdownConditionType.Or)
                {
                    // Note: We don't enforce join type matching (BreakdownJoinType.Inner with And A and B, and BreakdownJoinType.Inner with Or A and B).
                    // That's plausible, but doesn't really apply per se, since implicit joins don't engage in that same formula of deciding based on
                    // the conditional type, but rather based on whether it is also a comparative join, etc., or it may be inferred.
                    bool hasChildJoin = false;
                    int count = breakdownJoinCondition.ChildConditions.Length;
                    for (int i = 0; i < count; i++)
                    {
                        ReportBreakdownJoinCondition childCondition = breakdownJoinCondition.ChildConditions[i];
                        if (childCondition != null)
                        {
                            ReportBreakdownConditionType childConditionType = childCondition.Type;
                            if (childConditionType == ReportBreakdownConditionType.And || childConditionType == ReportBreakdownConditionType.Or)
                                hasChildJoin = true;
                            if (hasChildJoin)
                                break;
                        }
                    }

                    if (hasChildJoin)
                    {
                        IBreakdownJoin[] joins = new IBreakdownJoin[count];
                        int joinsCount = 0;
                        for (int i = 0; i < count; i++)
                        {
                            ReportBreakdownJoinCondition childCondition = breakdownJoinCondition.ChildConditions[i];
                            if (childCondition != null)
                            {
                                joins[joinsCount] = CreateJoin(joinFactory, breakdownJoinIsParentToThis, childCondition, joinDateFrom, joinDateTo, joinConditionExpression, storeLevel, parentBreakdownType, thisBreakdownType, parentBreakdownItemAccessor, thisBreakdownItemAccessor);
                                joinsCount++;
                            }
                        }
                        // Null children are dropped, so the parent holds only the joins that were
                        // actually created.
                        Array.Resize(ref joins, joinsCount);

                        return  new BreakdownJoinParent(breakdownJoinCondition.Type == ReportBreakdownConditionType.Or, joins);
                    }
                }
            }

            string[] lookupFieldsFull = null;
            string[] restrictionFieldsFull = null;
            bool isCondition = false;
            if (breakdownJoinCondition != null)
            {
                ReportBreakdownConditionType conditionType;
                // The order of the out arguments is swapped when the join was declared from the
                // inner type. Lookups are always taken from the outer type and restrictions from
                // the inner type.
                if (breakdownJoinIsParentToThis)
                    ReportBreakdownJoinConditionHelper.GetFields(breakdownJoinCondition, out conditionType, out lookupFieldsFull, out restrictionFieldsFull);
                else
                    ReportBreakdownJoinConditionHelper.GetFields(breakdownJoinCondition, out conditionType, out restrictionFieldsFull, out lookupFieldsFull);
                // For a flat group, an Or at the top level is passed to the factory as
                // isCondition.
                isCondition = (conditionType == ReportBreakdownConditionType.Or);
            }

            // If fields are of the form <itemType>.<itemPropName>, remove the <itemType> prefix, as per the ReportBreakdownJoin XML spec.
            if (lookupFieldsFull != null)
            {
                // For example, a field written as "<item name of the outer type>.Id" becomes "Id".
                // A field without that exact prefix, compared ordinally, is left unchanged.
                string parentBreakdownTypePrefixName = _breakdownTypeItemNames[(int)parentBreakdownType] + '.';
                for (int i = 0; i < lookupFieldsFull.Length; i++)
                {
                    if (!string.IsNullOrEmpty(lookupFieldsFull[i]) && lookupFieldsFull[i].StartsWith(parentBreakdownTypePrefixName, StringComparison.Ordinal))
                        lookupFieldsFull[i] = lookupFieldsFull[i].Substring(parentBreakdownTypePrefixName.Length);
                }
            }
            if (restrictionFieldsFull != null)
            {
                string thisBreakdownTypePrefixName = _breakdownTypeItemNames[(int)thisBreakdownType] + '.';
                for (int i = 0; i < restrictionFieldsFull.Length; i++)
                {
                    if (!string.IsNullOrEmpty(restrictionFieldsFull[i]) && restrictionFieldsFull[i].StartsWith(thisBreakdownTypePrefixName, StringComparison.Ordinal))
                        restrictionFieldsFull[i] = restrictionFieldsFull[i].Substring(thisBreakdownTypePrefixName.Length);
                }
            }
            // The factory receives the field arrays after the prefixes are stripped. These arrays
            // may be the same instances that GetFields returned.
            return joinFactory.CreateJoin(storeLevel, parentBreakdownItemAccessor, thisBreakdownItemAccessor, parentBreakdownType, thisBreakdownType, isCondition, lookupFieldsFull, restrictionFieldsFull, joinDateFrom, joinDateTo, joinConditionExpression);
        }
        #endregion Internal Implementation
    }
}
