/*
 * Works out which items of one breakdown level remain under the current items of the levels before
 * it, and reports the field and capability details of a join between two breakdown types.
 * GetBreakdownItems moves the accessors of earlier joined levels to their current items, narrows
 * candidates by intersecting index sets the joins supply up front, then tests each candidate
 * against the row condition and the per-item joins. The accessors are shared state: their
 * ItemIndex is overwritten here and read back by the joins and the condition.
 */
using System;
using System.Collections.Generic;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        /// <summary>
        /// Returns the ascending item indexes for the level at breakdownIndex; breakdownIndexes
        /// holds each earlier level's position in breakdownItems, and allJoins[from, to] holds a
        /// join or null. An empty array comes back when the level has no items or nothing matches.
        /// </summary>
        private static int[] GetBreakdownItems(int breakdownIndex, int[] breakdownIndexes, int[][] breakdownItems, IBreakdownJoin[,] allJoins, StoreLevelAccessor[] breakdownItemAccessors, ReportBreakdownConditionParsed breakdownRowConditionParsed)
        {
            StoreLevelAccessor breakdownItemAccessor = breakdownItemAccessors[breakdownIndex];
            IBreakdownJoin[] joins = null;
            int joinCountTotal = 0;
            int[] levelItems = null;
            int breakdownItemMatchingCount = -1; // -1 means all
            if (breakdownItemAccessor.ItemCount > 0)
            {
                joins = new IBreakdownJoin[breakdownIndex];
                // Gather all the joins for the current breakbdown index
                for (int topIndex = 0; topIndex < breakdownIndex; topIndex++)
                {
                    IBreakdownJoin join = allJoins[topIndex, breakdownIndex];
                    if (join != null)
                    {
                        joins[joinCountTotal] = join;
                        StoreLevelAccessor breakdownItemAccessorFrom = breakdownItemAccessors[topIndex];
                        // The earlier level's accessor must sit on its current item before
                        // GetMatchingToItemIndexes or IsMatch runs, since the join reads the
                        // source side from it.
                        breakdownItemAccessorFrom.ItemIndex = breakdownItems[topIndex][breakdownIndexes[topIndex]];
                        joinCountTotal++;
                    }
                }
                int joinCountFiltered = 0;
                if (joinCountTotal > 0)
                {
                    ISet<int> matchingIndexesSet = null;
                    for (int joinIndex = 0; joinIndex < joinCountTotal; joinIndex++)
                    {
                        // A join that returns a set filters in bulk and is not kept; a null result
                        // means it can only be tested item by item, so it stays in joins.
                        ISet<int> itemMatchedIndexesJoin = joins[joinIndex].GetMatchingToItemIndexes();
                        if (itemMatchedIndexesJoin == null)
                        {
                            if (joinCountFiltered != joinIndex)
                            {
                                // shift the join to the array beginning to eliminate skipped joins
                                joins[joinCountFiltered] = joins[joinIndex];
                            }
                            joinCountFiltered++; // Means the breakdown should return all items without any filters (the join is not a filter)
                            continue;
                        }
                        if (matchingIndexesSet == null) // If it's the first found join in the list
                        {
                            matchingIndexesSet = itemMatchedIndexesJoin;
                        }
                        else
                        {
                            // For example, sets {0,1,3,4} and {1,3,5} leave {1,3}.
                            matchingIndexesSet.IntersectWith(itemMatchedIndexesJoin);
                        }
                        if (matchingIndexesSet.Count == 0)
                        {
                            // With an empty intersection no item can match, so the remaining joins
                            // are not consulted.
                            break;
                        }
                    }
                    if (matchingIndexesSet != null)
                    {
                        breakdownItemMatchingCount = matchingIndexesSet.Count;
                        levelItems = new int[breakdownItemMatchingCount];
                        if (breakdownItemMatchingCount > 0)
                        {
                            matchingIndexesSet.CopyTo(levelItems, 0);
                            Array.Sort(levelItems); // Sorting is necessary because HashSet.CopyTo() does not guarantee ordering
                        }
                    }
                    // After the resize only the per-item joins remain; the set joins have already
                    // shaped levelItems.
                    joinCountTotal = joinCountFiltered;
                    Array.Resize(ref joins, joinCountTotal);
                }
            }

            // -1 remains when no join supplied a set, so every index is a candidate: ItemCount 3
            // gives [0, 1, 2], and ItemCount 0 gives an empty array.
            if (breakdownItemMatchingCount == -1)
            {
                breakdownItemMatchingCount = breakdownItemAccessor.ItemCount;
                levelItems = new int[breakdownItemMatchingCount];
                for (int i = 0; i < breakdownItemMatchingCount; i++)
                {
                    levelItems[i] = i;
                }
            }
            else
            {
                breakdownItemMatchingCount = levelItems.Length;
            }

            // With no per-item join and no condition, the candidates are returned unchanged.
            if (breakdownItemMatchingCount > 0 && (joinCountTotal > 0 || breakdownRowConditionParsed != null))
            {
                int[] breakdownItems2 = new int[breakdownItemMatchingCount];
                int i2 = 0;
                for (int i = 0; i < breakdownItemMatchingCount; i++)
                {
                    int firstLevelItemIndex = levelItems[i];
                    // The condition reads this accessor's NameTable, and the joins compare against
                    // this item.
                    breakdownItemAccessor.ItemIndex = firstLevelItemIndex;
                    bool isMatched;
                    if (breakdownRowConditionParsed == null)
                    {
                        isMatched = true;
                    }
                    else
                    {
                        isMatched = breakdownRowConditionParsed.IsMatch(breakdownItemAccessor.NameTable);
                    }
                    if (isMatched)
                    {
                        // Filter all related level items by breaking at the first non-matching join
                        int joinIndex = 0;
                        for (; joinIndex < joinCountTotal; joinIndex++)
                        {
                            // IsMatch takes no arguments and relies on the ItemIndex values
                            // already set on both sides of the join.
                            if (!joins[joinIndex].IsMatch())
                            {
                                break;
                            }
                        }
                        isMatched = joinIndex == joinCountTotal;
                    }
                    if (isMatched)
                    {
                        breakdownItems2[i2] = firstLevelItemIndex;
                        ++i2;
                    }
                }
                // Trimming to the number kept leaves the survivors in ascending order.
                Array.Resize(ref breakdownItems2, i2);
                levelItems = breakdownItems2;
            }
            return levelItems;
        }

        /// <summary>
        /// Builds the join factory for the two breakdown types and copies out its bound fields on
        /// each side and whether the join supports a date range, a condition expression and null
        /// values.
        /// </summary>
        public static void GetJoinDetails(ReportBreakdownType breakdownTypeFrom, ReportBreakdownType breakdownTypeTo, Layout[] parentLayoutIdsAndNames, LayoutField[] parentLayoutFields, out ReportBindingItem[] fromFields, out ReportBindingItem[] toFields, out bool supportsDateFromTo, out bool supportsConditionExpression, out bool allowNull)
        {
            BreakdownJoinFactory dataSourceJoin = GetJoinFactory(breakdownTypeFrom, breakdownTypeTo, parentLayoutIdsAndNames, parentLayoutFields);
            fromFields = dataSourceJoin.FromFields;
            toFields = dataSourceJoin.ToFields;
            supportsDateFromTo = dataSourceJoin.SupportsDateFromTo;
            supportsConditionExpression = dataSourceJoin.SupportsConditionExpression;
            allowNull = dataSourceJoin.AllowNull;
        }
    }
}
