/*
 * Builds lists of store indexes for report breakdowns over the Store's cached days, weeks, years,
 * roles, role memberships and stored files. The FromExisting methods walk either every cached item
 * or a given index subset. They keep the items that pass an optional person-id restriction and an
 * optional condition, which is evaluated through a StoreLevelNameTable. The FromDataSource methods
 * first grow the shared arrays with items for the requested period, or with items returned by the
 * data source. An entry whose date, year or id is already cached is reused, and only then is the
 * condition applied. In these methods new items are only appended after the existing ones, so
 * indexes handed out earlier keep pointing at the same items.
 */
using DalneTor.Utilities;
using System;
using System.Collections.Generic;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using DalneTor.GameAnalysis.Metadata;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        private sealed partial class Store
        {
            /// <summary>
            /// Returns the indexes into _days that pass the optional condition, taken from
            /// restrictToDayIndexes or, when that is null, from every cached day in order. The
            /// result is never null: when nothing matches it is an empty array.
            /// </summary>
            public int[] LoadDaysFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToDayIndexes)
            {
                // The name table is created with a null subset, so its ItemIndex is set to a store
                // index into _days below, not to a position in some list.
                StoreLevelNameTable conditionNameTable = null;
                if (condition != null)
                {
                    conditionNameTable = StoreLevelNameTable.CreateForStore(
                        ReportBreakdownType.Day,
                        this,
                        null,
                        StoreLevelNameTableCacheMode.WithinItem);
                }

                // A null restriction means every cached day, with indexes 0 to _days.Length - 1;
                // an empty restriction array means no day is visited.
                int restrictToCount = (restrictToDayIndexes == null) ? _days.Length : restrictToDayIndexes.Length;
                int[] result = null;
                int resultCount = 0;

                for (int iRestrict = 0; iRestrict < restrictToCount; ++iRestrict)
                {
                    // With no restriction the loop counter is itself the day index; otherwise the
                    // restriction array supplies it, and its order and any repeats carry into the
                    // result.
                    int iDay = (restrictToDayIndexes == null) ? iRestrict : restrictToDayIndexes[iRestrict];
                    bool take = true;

                    if (take && condition != null)
                    {
                        conditionNameTable.ItemIndex = iDay;
                        if (!condition.IsMatch(conditionNameTable))
                            take = false;
                    }

                    if (take)
                    {
                        // Growth starts at min(16, restrictToCount) slots and doubles when full,
                        // with checked arithmetic so an overflow throws instead of wrapping. For
                        // 40 matches it goes 16, 32, 64, and the final resize trims it to 40.
                        if (result == null)
                            result = new int[Math.Min(16, restrictToCount)];
                        else if (result.Length <= resultCount)
                            Array.Resize(ref result, checked(2 * resultCount));

                        result[resultCount] = iDay;
                        ++resultCount;
                    }
                }

                // Array.Resize on a null array creates a new array of the given size, so when no
                // day matched, result becomes an empty array rather than null.
                Array.Resize(ref result, resultCount);

                return result;
            }

            /// <summary>
            /// Ensures that every calendar day from DateFrom to DateTo, both taken at midnight, has
            /// a record in _days, creating the missing ones. It returns their store indexes in date
            /// order, then filters them by the optional condition. The dataSource argument is not
            /// used in this method.
            /// </summary>
            public int[] LoadDaysFromDataSource(
                IReportResolverDataSource dataSource,
                ReportBreakdownConditionParsed condition,
                ReportEnvironment environment)
            {
                // Get the union of existing days and requested days
                DateTime dateFrom = environment.DateFrom.Date;
                int existingItemCount = _days.Length;
                // For example, a DateFrom and DateTo three days apart give requestedCount 4. If
                // DateTo is one day before DateFrom, it is 0 and the method returns an empty
                // array.
                int requestedCount = checked((int)(environment.DateTo.Date - dateFrom).TotalDays + 1 /* inclusive of both ends */);
                int[] expandedResult = new int[requestedCount]; // upper limit of possible expanded item count
                int expandedResultCount = 0;

                // requestedCount is used as an array length just above, so this check only decides
                // whether any day is added or looked up.
                if (requestedCount > 0)
                {
                    if (existingItemCount == 0)
                    {
                        // Add all items. No lookup needed.
                        _dayDateOffsetToIndex_LoadOnDemand = null;
                        // The whole array is replaced only when it was empty, so no earlier index
                        // can be invalidated. Item i is then dateFrom plus i days, and the lookup
                        // is cleared because it no longer matches.
                        _days = new RecordData[requestedCount];
                        for (int iDate = 0; iDate < requestedCount; ++iDate)
                        {
                            DateTime date = dateFrom.AddDays(iDate);
                            RecordData dbDate = new RecordData(_dayMetadata);
                            // Field 0 of a day record holds its date; LoadDayDateOffsetToIndex
                            // reads the same field to rebuild the lookup.
                            dbDate.SetDateTime(0, date);
                            _days[iDate] = dbDate;
                            expandedResult[expandedResultCount] = iDate;
                            ++expandedResultCount;
                        }
                    }
                    else
                    {
                        // Add non-existing items.
                        // The lookup is built on each call, because its keys are relative to this
                        // call's dateFrom.
                        _dayDateOffsetToIndex_LoadOnDemand = LoadDayDateOffsetToIndex(_days, dateFrom);
                        // The array is grown to the largest size this call could need (all
                        // requested days new) and trimmed to the real count after the loop.
                        Array.Resize(ref _days, checked(existingItemCount + requestedCount));

                        int iExpand = existingItemCount;
                        for (int iDate = 0; iDate < requestedCount; ++iDate)
                        {
                            DateTime date = dateFrom.AddDays(iDate);
                            int existingIndex;
                            // Keys are day offsets from dateFrom. With cached days D-1, D and D+1
                            // and a request for D to D+3, the lookup is {-1:0, 0:1, 1:2}. Offsets
                            // 0 and 1 reuse indexes 1 and 2, offsets 2 and 3 become new indexes 3
                            // and 4, and the result is [1, 2, 3, 4].
                            if (!_dayDateOffsetToIndex_LoadOnDemand.TryGetValue(iDate, out existingIndex))
                            {
                                RecordData dbDate = new RecordData(_dayMetadata);
                                dbDate.SetDateTime(0, date);
                                _days[iExpand] = dbDate;
                                existingIndex = iExpand;
                                ++iExpand;
                                // New days are registered in the lookup straight away, so it keeps
                                // matching _days for the rest of this call.
                                _dayDateOffsetToIndex_LoadOnDemand.Add(iDate, existingIndex);
                            }
                            expandedResult[expandedResultCount] = existingIndex;
                            ++expandedResultCount;
                        }
                        // iExpand is the count of existing plus newly created days, so this drops
                        // the unused tail left by the oversized resize.
                        Array.Resize(ref _days, iExpand);
                    }
                }

                int[] result;
                // Without a condition the array is returned as is. Every requested day adds
                // exactly one entry, so its length already equals expandedResultCount.
                if (condition == null)
                {
                    result = expandedResult;
                }
                else
                {
                    // Apply a filter on the expanded days.
                    Array.Resize(ref expandedResult, expandedResultCount); 
                    StoreLevelNameTable conditionNameTable = StoreLevelNameTable.CreateForStore(
                        ReportBreakdownType.Day,
                        this,
                        expandedResult,
                        StoreLevelNameTableCacheMode.WithinItem);
                    result = new int[expandedResultCount];
                    int resultCount = 0;
                    for (int iConditional = 0; iConditional < expandedResultCount; ++iConditional)
                    {
                        int iDay = expandedResult[iConditional];
                        // The name table was created over expandedResult, so ItemIndex is the
                        // position within that array, not the store index used by
                        // LoadDaysFromExisting. The store index is read separately into iDay.
                        conditionNameTable.ItemIndex = iConditional;
                        if (condition.IsMatch(conditionNameTable))
                        {
                            result[resultCount] = iDay;
                            ++resultCount;
                        }
                    }
                    // Trims the array, which was sized for the case where every day matches, down
                    // to the days that actually matched.
                    Array.Resize(ref result, resultCount);
                }
                return result;
            }

            /// <summary>
            /// Maps each week's offset in whole days from baseDate to its index in weeks. Offsets
            /// of weeks before baseDate are negative. Dictionary.Add throws if two weeks have the
            /// same offset.
            /// </summary>
            private static Dictionary<int, int> LoadWeekDateOffsetToIndex(RecordData[] weeks, DateTime baseDate)
            {
                var result = new Dictionary<int, int>(weeks.Length);
                for (int iWeek = 0; iWeek < weeks.Length; ++iWeek)
                {
                    // TimeSpan.Days is the whole-day part of the difference.
                    // LoadWeeksFromDataSource compares these keys with offsets it computes the
                    // same way from Monday week starts.
                    TimeSpan span = weeks[iWeek].GetDateTime(0) - baseDate;
                    result.Add(span.Days, iWeek);
                }
                return result;
            }

            /// <summary>
            /// Maps each day's offset in whole days from baseDate to its index in days. For
            /// example, a day two days before baseDate gets key -2. Two records with the same date
            /// make Dictionary.Add throw.
            /// </summary>
            private static Dictionary<int, int> LoadDayDateOffsetToIndex(RecordData[] days, DateTime baseDate)
            {
                var result = new Dictionary<int, int>(days.Length);
                for (int iDay = 0; iDay < days.Length; ++iDay)
                {
                    TimeSpan span = days[iDay].GetDateTime(0) - baseDate;
                    result.Add(span.Days, iDay);
                }
                return result;
            }

            /// <summary>
            /// Same selection as LoadDaysFromExisting, over _weeks: indexes come from the
            /// restriction, or from every cached week when it is null. They are kept when the
            /// optional condition matches, and an empty array is returned when none do.
            /// </summary>
            public int[] LoadWeeksFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToWeekIndexes)
            {
                StoreLevelNameTable conditionNameTable = null;
                if (condition != null)
                {
                    conditionNameTable = StoreLevelNameTable.CreateForStore(
                        ReportBreakdownType.Week,
                        this,
                        null,
                        StoreLevelNameTableCacheMode.WithinItem);
                }

                int restrictToCount = (restrictToWeekIndexes == null) ? _weeks.Length : restrictToWeekIndexes.Length;
                int[] result = null;
                int resultCount = 0;

                for (int iRestrict = 0; iRestrict < restrictToCount; ++iRestrict)
                {
                    // A null restriction visits weeks 0 to _weeks.Length - 1 in order; otherwise
                    // the given indexes are visited in their own order.
                    int iWeek = (restrictToWeekIndexes == null) ? iRestrict : restrictToWeekIndexes[iRestrict];
                    bool take = true;

                    if (take && condition != null)
                    {
                        conditionNameTable.ItemIndex = iWeek;
                        if (!condition.IsMatch(conditionNameTable))
                            take = false;
                    }

                    if (take)
                    {
                        if (result == null)
                            result = new int[Math.Min(16, restrictToCount)];
                        else if (result.Length <= resultCount)
                            Array.Resize(ref result, checked(2 * resultCount));

                        result[resultCount] = iWeek;
                        ++resultCount;
                    }
                }

                Array.Resize(ref result, resultCount);

                return result;
            }

            /// <summary>
            /// Returns the date of the first day of the week that contains dt.
            /// </summary>
            public static DateTime StartOfWeek(DateTime dt, DayOfWeek startOfWeek)
            {
                // DayOfWeek values run from Sunday = 0 to Saturday = 6. For a Monday start, a
                // Wednesday gives 3 - 1 = 2 (two days back), and a Sunday gives 0 - 1 = -1, which
                // becomes 6 (six days back to the previous Monday).
                int diff = (dt.DayOfWeek - startOfWeek);
                if (diff < 0)
                    diff = 7 + diff;
                // .Date drops the time of day, so any moment within the week maps to the same
                // midnight start date.
                return dt.AddDays(-1 * diff).Date;
            }

            public int[] LoadWeeksFromDataSource(
                IReportResolverDataSource dataSource,
                ReportBreakdownConditionParsed condition,
                ReportEnvironment environment)
            {
                // Get the union of existing weeks and requested weeks
                DateTime dateFrom = environment.DateFrom.Date;
                DateTime dateTo = environment.DateTo.Date;
                int existingItemCount = _weeks.Length;
                // The number of weeks from the week holding DateFrom to the week holding DateTo,
                // inclusive. For example, a Wednesday to the following Monday gives 7 / 7.0 = 1,
                // plus 1 gives 2 weeks.
                int requestedCount = checked((int)((StartOfWeek(dateTo, DayOfWeek.Monday) - StartOfWeek(dateFrom, DayOfWeek.Monday)).TotalDays / 7.0) + 1 /* inclusive of both ends */);
                // Because both ends are first moved to their Monday, the span divides evenly by 7
                // and the cast to int does not truncate a partial week.
                int[] expandedResult = new int[requestedCount]; // upper limit of possible expanded item count
                int expandedResultCount = 0;

                if (requestedCount > 0)
                {
                    if (existingItemCount == 0)
                    {
                        // Add all items. No lookup needed.
                        _weekDateOffsetToIndex_LoadOnDemand = null;
                        // Replacing the array is done only when it was empty. Entry i is then the
                        // Monday week i weeks after the week holding dateFrom, and the offset
                        // lookup is cleared.
                        _weeks = new RecordData[requestedCount];
                        for (int iDate = 0; iDate < requestedCount; ++iDate)
                        {
                            // Adding 7 * i days to dateFrom and then taking the week start always
                            // lands in the i-th following week, whatever weekday dateFrom falls
                            // on.
                            DateTime date = StartOfWeek(dateFrom.AddDays(7 * iDate), DayOfWeek.Monday);
                            RecordData dbDate = new RecordData(_weekMetadata);
                            dbDate.SetDateTime(0, date);
                            _weeks[iDate] = dbDate;
                            expandedResult[expandedResultCount] = iDate;
                            ++expandedResultCount;
                        }
                    }
                    else
                    {
                        // Add non-existing items.
                        // The lookup is built on each call, because its keys are relative to this
                        // call's dateFrom.
                        _weekDateOffsetToIndex_LoadOnDemand = LoadWeekDateOffsetToIndex(_weeks, dateFrom);
                        Array.Resize(ref _weeks, checked(existingItemCount + requestedCount));

                        int iExpand = existingItemCount;
                        for (int iDate = 0; iDate < requestedCount; ++iDate)
                        {
                            DateTime date = StartOfWeek(dateFrom.AddDays(7 * iDate), DayOfWeek.Monday);
                            // The week start can fall before dateFrom, giving a negative offset.
                            // With a Wednesday dateFrom, the first week's Monday is -2 and the
                            // next is 5. This matches the keys built by LoadWeekDateOffsetToIndex
                            // from the same dateFrom.
                            int dateOffset = (date - dateFrom).Days;
                            int existingIndex;
                            // A week already cached under the same Monday offset is reused. New
                            // weeks are added to the lookup straight away so it keeps matching
                            // _weeks for the rest of this call.
                            if (!_weekDateOffsetToIndex_LoadOnDemand.TryGetValue(dateOffset, out existingIndex))
                            {
                                RecordData dbDate = new RecordData(_weekMetadata);
                                dbDate.SetDateTime(0, date);
                                _weeks[iExpand] = dbDate;
                                existingIndex = iExpand;
                                ++iExpand;
                                _weekDateOffsetToIndex_LoadOnDemand.Add(dateOffset, existingIndex);
                            }
                            expandedResult[expandedResultCount] = existingIndex;
                            ++expandedResultCount;
                        }
                        // Trims _weeks from its largest possible size to existing plus newly
                        // created weeks.
                        Array.Resize(ref _weeks, iExpand);
                    }
                }

                int[] result;
                if (condition == null)
                {
                    result = expandedResult;
                }
                else
                {
                    // Apply a filter on the weeks.
                    Array.Resize(ref expandedResult, expandedResultCount);
                    StoreLevelNameTable conditionNameTable = StoreLevelNameTable.CreateForStore(
                        ReportBreakdownType.Week,
                        this,
                        expandedResult,
                        StoreLevelNameTableCacheMode.WithinItem);
                    result = new int[expandedResultCount];
                    int resultCount = 0;
                    for (int iConditional = 0; iConditional < expandedResultCount; ++iConditional)
                    {
                        int iWeek = expandedResult[iConditional];
                        // ItemIndex is a position within expandedResult, which was passed to the
                        // name table, while iWeek keeps the store index that goes into the result.
                        conditionNameTable.ItemIndex = iConditional;
                        if (condition.IsMatch(conditionNameTable))
                        {
                            result[resultCount] = iWeek;
                            ++resultCount;
                        }
                    }
                    Array.Resize(ref result, resultCount);
                }
                return result;
            }

            /// <summary>
            /// Same selection as LoadDaysFromExisting over _years. It returns the restricted or
            /// full index list, filtered by the optional condition, and is never null.
            /// </summary>
            public int[] LoadYearsFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToYearIndexes)
            {
                StoreLevelNameTable conditionNameTable = null;
                if (condition != null)
                {
                    conditionNameTable = StoreLevelNameTable.CreateForStore(
                        ReportBreakdownType.Year,
                        this,
                        null,
                        StoreLevelNameTableCacheMode.WithinItem);
                }

                int restrictToCount = (restrictToYearIndexes == null) ? _years.Length : restrictToYearIndexes.Length;
                int[] result = null;
                int resultCount = 0;

                for (int iRestrict = 0; iRestrict < restrictToCount; ++iRestrict)
                {
                    int iYear = (restrictToYearIndexes == null) ? iRestrict : restrictToYearIndexes[iRestrict];
                    bool take = true;

                    if (take && condition != null)
                    {
                        conditionNameTable.ItemIndex = iYear;
                        if (!condition.IsMatch(conditionNameTable))
                            take = false;
                    }

                    if (take)
                    {
                        if (result == null)
                            result = new int[Math.Min(16, restrictToCount)];
                        else if (result.Length <= resultCount)
                            Array.Resize(ref result, checked(2 * resultCount));

                        result[resultCount] = iYear;
                        ++resultCount;
                    }
                }

                Array.Resize(ref result, resultCount);

                return result;
            }

            /// <summary>
            /// Ensures that every calendar year from DateFrom.Year to DateTo.Year has a record in
            /// _years, each dated January 1, and returns their store indexes in year order,
            /// filtered by the optional condition. The dataSource argument is not used here.
            /// </summary>
            public int[] LoadYearsFromDataSource(
                IReportResolverDataSource dataSource,
                ReportBreakdownConditionParsed condition,
                ReportEnvironment environment)
            {
                // Get the union of existing years and requested years
                int dateFromYear = environment.DateFrom.Year;
                int dateToYear = environment.DateTo.Year;
                int existingItemCount = _years.Length;
                // Only the year parts are compared, so DateFrom in year Y and DateTo in year Y+2
                // give 3 whatever the months are.
                int requestedCount = checked(dateToYear - dateFromYear + 1 /* inclusive of both ends */);
                int[] expandedResult = new int[requestedCount]; // upper limit of possible expanded item count
                int expandedResultCount = 0;

                if (requestedCount > 0)
                {
                    if (existingItemCount == 0)
                    {
                        // Add all items. No lookup needed.
                        _yearToIndex_LoadOnDemand = null;
                        _years = new RecordData[requestedCount];
                        for (int iDate = 0; iDate < requestedCount; ++iDate)
                        {
                            // When _years was empty, entry i is January 1 of dateFromYear + i. The
                            // year lookup was cleared just above, so a later call rebuilds it from
                            // _years.
                            DateTime date = new DateTime(checked(dateFromYear + iDate), 1, 1);
                            RecordData dbDate = new RecordData(_yearMetadata);
                            dbDate.SetDateTime(0, date);
                            _years[iDate] = dbDate;
                            expandedResult[expandedResultCount] = iDate;
                            ++expandedResultCount;
                        }
                    }
                    else
                    {
                        // Add non-existing items.
                        if (_yearToIndex_LoadOnDemand == null)
                            _yearToIndex_LoadOnDemand = LoadYearToIndex(_years);
                        // Unlike the day and week lookups, the year lookup is keyed by calendar
                        // year rather than by an offset from this call's dates, so it is kept
                        // between calls and built only when it is null.
                        Array.Resize(ref _years, checked(existingItemCount + requestedCount));

                        int iExpand = existingItemCount;
                        for (int iDate = 0; iDate < requestedCount; ++iDate)
                        {
                            int dateYear = checked(dateFromYear + iDate);
                            DateTime date = new DateTime(dateYear, 1, 1);
                            int existingIndex;
                            // An already-cached year is reused by its index. A missing one is
                            // appended at iExpand and registered in the lookup, so the kept lookup
                            // goes on matching _years for later calls.
                            if (!_yearToIndex_LoadOnDemand.TryGetValue(dateYear, out existingIndex))
                            {
                                RecordData dbDate = new RecordData(_yearMetadata);
                                dbDate.SetDateTime(0, date);
                                _years[iExpand] = dbDate;
                                existingIndex = iExpand;
                                ++iExpand;
                                _yearToIndex_LoadOnDemand.Add(dateYear, existingIndex);
                            }
                            expandedResult[expandedResultCount] = existingIndex;
                            ++expandedResultCount;
                        }
                        Array.Resize(ref _years, iExpand);
                    }
                }

                int[] result;
                if (condition == null)
                {
                    result = expandedResult;
                }
                else
                {
                    // Apply a filter on the years.
                    Array.Resize(ref expandedResult, expandedResultCount); 
                    StoreLevelNameTable conditionNameTable = StoreLevelNameTable.CreateForStore(
                        ReportBreakdownType.Year,
                        this,
                        expandedResult,
                        StoreLevelNameTableCacheMode.WithinItem);
                    result = new int[expandedResultCount];
                    int resultCount = 0;
                    for (int iConditional = 0; iConditional < expandedResultCount; ++iConditional)
                    {
                        int iYear = expandedResult[iConditional];
                        // ItemIndex is the position within expandedResult, which the name table
                        // was built over; iYear is the store index that is returned.
                        conditionNameTable.ItemIndex = iConditional;
                        if (condition.IsMatch(conditionNameTable))
                        {
                            result[resultCount] = iYear;
                            ++resultCount;
                        }
                    }
                    Array.Resize(ref result, resultCount);
                }
                return result;
            }

            /// <summary>
            /// Maps each cached year's calendar year, read from field 0, to its index. Two records
            /// in the same year make Dictionary.Add throw.
            /// </summary>
            private static Dictionary<int, int> LoadYearToIndex(RecordData[] years)
            {
                var result = new Dictionary<int, int>(years.Length);
                for (int iYear = 0; iYear < years.Length; ++iYear)
                {
                    DateTime span = years[iYear].GetDateTime(0);
                    int year = span.Year;
                    result.Add(year, iYear);
                }
                return result;
            }

            /// <summary>
            /// Returns indexes into _roles restricted by restrictToRoleIndexes and by the
            /// condition. A condition that names role ids directly is turned into an index list
            /// instead of being matched item by item.
            /// </summary>
            public int[] LoadRolesFromExisting(ReportBreakdownConditionParsed condition, int[] restrictToRoleIndexes)
            {
                int[] filteredByConditionIdType = null;
                StoreLevelNameTable conditionNameTable = null;
                if (condition != null)
                {
                    // When the condition is a list of role ids, each known id is mapped to its
                    // index through _roleIdToIndex. Ids not cached are skipped, and repeated ids
                    // give repeated indexes.
                    if (condition.IdType == ReportBreakdownType.Role && condition.Ids.Length > 0)
                    {
                        filteredByConditionIdType = new int[condition.Ids.Length];
                        int filteredCount = 0;
                        foreach (int roleTypeId in condition.Ids)
                        {
                            // TryGetValue writes straight into the next free slot. On a miss the
                            // slot receives 0 but the count does not advance, so the slot is
                            // overwritten by the next hit or cut off by the resize below.
                            if (_roleIdToIndex.TryGetValue(roleTypeId, out filteredByConditionIdType[filteredCount]))
                                ++filteredCount;
                        }
                        // If none of the ids is cached, the id list is dropped and the condition
                        // falls back to normal matching through the name table.
                        if (filteredCount > 0)
                            Array.Resize(ref filteredByConditionIdType, filteredCount);
                        else
                            filteredByConditionIdType = null;
                    }
                    // The name table exists only when the condition was not resolved into an id
                    // list, so at most one of the two filters applies.
                    if (filteredByConditionIdType == null)
                    {
                        conditionNameTable = StoreLevelNameTable.CreateForStore(
                            ReportBreakdownType.Role,
                            this,
                            null,
                            StoreLevelNameTableCacheMode.WithinItem);
                    }
                }

                // The id-derived index list is merged here with the caller's restriction, and the
                // loop then walks the combined list, or every role when it is null.
                restrictToRoleIndexes = CombineIndexArrays(restrictToRoleIndexes, filteredByConditionIdType);

                int restrictToCount = (restrictToRoleIndexes == null) ? _roles.Length : restrictToRoleIndexes.Length;
                int[] result = null;
                int resultCount = 0;

                for (int iRestrict = 0; iRestrict < restrictToCount; ++iRestrict)
                {
                    int iRole = (restrictToRoleIndexes == null) ? iRestrict : restrictToRoleIndexes[iRestrict];
                    bool take = true;

                    // This tests the name table rather than the condition, so a condition already
                    // applied as an id list is not evaluated again per role.
                    if (take && conditionNameTable != null)
                    {
                        conditionNameTable.ItemIndex = iRole;
                        if (!condition.IsMatch(conditionNameTable))
                            take = false;
                    }

                    if (take)
                    {
                        if (result == null)
                            result = new int[Math.Min(16, restrictToCount)];
                        else if (result.Length <= resultCount)
                            Array.Resize(ref result, checked(2 * resultCount));

                        result[resultCount] = iRole;
                        ++resultCount;
                    }
                }

                Array.Resize(ref result, resultCount);

                return result;
            }

            /// <summary>
            /// Asks the data source for roles matching the condition and appends those whose RoleId
            /// is not yet cached. For each new role it loads memberships for the environment's
            /// period, then returns the store indexes of all returned roles in data-source order.
            /// The local condition filter runs only when the data source reports that role periods
            /// were not loaded.
            /// </summary>
            public int[] LoadRolesFromDataSource(
                IReportResolverDataSource dataSource,
                ReportBreakdownConditionParsed condition,
                ReportEnvironment environment,
                EnvironmentNameTable environmentNameTable)
            {
                int existingRolesCount = _roles.Length;

                bool conditionAppliedCorrectly;
                bool rolePeriodsLoaded;
                // rolePeriodsLoaded is read below to decide whether the condition still has to be
                // applied to the returned roles.
                FenlaNor.AMS.Metadata.Role[] fileFilteredRoles = dataSource.LoadRoles(
                    condition,
                    environmentNameTable,
                    out conditionAppliedCorrectly,
                    out rolePeriodsLoaded);
                int[] expandedRoleIndexes = new int[fileFilteredRoles.Length];
                int expandedCount = 0;

                if (fileFilteredRoles.Length > 0)
                {
                    Array.Resize(ref _roles, checked(existingRolesCount + fileFilteredRoles.Length));
                    int iExpand = existingRolesCount;
                    for (int iFileFilteredRole = 0; iFileFilteredRole < fileFilteredRoles.Length; ++iFileFilteredRole)
                    {
                        int roleId = fileFilteredRoles[iFileFilteredRole].RoleId;
                        int roleIndex;
                        // Roles are identified by RoleId; a role already cached keeps its index,
                        // and a new one is appended and registered in _roleIdToIndex so later
                        // lookups find it.
                        if (!_roleIdToIndex.TryGetValue(roleId, out roleIndex))
                        {
                            _roles[iExpand] = fileFilteredRoles[iFileFilteredRole];
                            roleIndex = iExpand;
                            ++iExpand;
                            _roleIdToIndex.Add(roleId, roleIndex); // update _roleIdToIndex
                        }
                        expandedRoleIndexes[expandedCount] = roleIndex;
                        ++expandedCount;
                    }
                    Array.Resize(ref _roles, iExpand);
                }
                int expandedRoleCount = _roles.Length;

                // Only roles appended by this call need members, and they occupy indexes
                // existingRolesCount onward. For example, 5 cached roles and 2 new ones give the
                // ids of indexes 5 and 6.
                if (expandedRoleCount > existingRolesCount)
                {
                    int[] roleIdsNotLoadedMembers = new int[checked(expandedRoleCount - existingRolesCount)];
                    for (int iRole = existingRolesCount; iRole < expandedRoleCount; ++iRole)
                        roleIdsNotLoadedMembers[iRole - existingRolesCount] = _roles[iRole].RoleId;

                    // Load the members of the newly added roles
                    ReportMembership[][] loadedRoleMembers = dataSource.LoadRoleMemberships(
                        roleIdsNotLoadedMembers,
                        environment.DateFrom,
                        environment.DateTo);

                    Array.Resize(ref RoleMembers, expandedRoleCount);
                    // The loaded membership arrays are copied in the same order as the role ids
                    // passed in, so RoleMembers[i] lines up with _roles[i] for the new roles.
                    Array.Copy(loadedRoleMembers, 0, RoleMembers, existingRolesCount, loadedRoleMembers.Length);
                }

                int[] result;
                // When the data source reports that role periods were loaded, the returned roles
                // are taken as already filtered and no local matching is done.
                if (condition == null || rolePeriodsLoaded)
                {
                    result = expandedRoleIndexes;
                }
                else
                {
                    // Apply a filter that prunes history entries and inactive Role entries based on dates.
                    Array.Resize(ref expandedRoleIndexes, expandedCount);
                    StoreLevelNameTable conditionNameTable = StoreLevelNameTable.CreateForStore(
                        ReportBreakdownType.Role,
                        this,
                        expandedRoleIndexes,
                        StoreLevelNameTableCacheMode.WithinItem);
                    result = new int[expandedCount];
                    int resultCount = 0;
                    for (int iConditional = 0; iConditional < expandedCount; ++iConditional)
                    {
                        int iRole = expandedRoleIndexes[iConditional];
                        // The name table was built over expandedRoleIndexes, so ItemIndex is the
                        // position within that list and iRole is the store index returned.
                        conditionNameTable.ItemIndex = iConditional;
                        if (condition.IsMatch(conditionNameTable))
                        {
                            result[resultCount] = iRole;
                            ++resultCount;
                        }
                    }
                    Array.Resize(ref result, resultCount);
                }

                return result;
            }

            /// <summary>
            /// Returns indexes into _roleMemberships restricted by restrictToRoleMembershipIndexes,
            /// by the persons given as store indexes, and by the optional condition.
            /// personFieldIndexes lists the record fields that can hold a person id.
            /// </summary>
            public int[] LoadRoleMembershipsFromExisting(
                int[] personFieldIndexes, 
                int[] restrictToPersonIndexes,
                ReportBreakdownConditionParsed condition,
                int[] restrictToRoleMembershipIndexes)
            {
                HashSet<int> restrictPersonIds = null;
                // The person filter is built only when persons are given and at least one person
                // field is listed; otherwise memberships are not filtered by person at all.
                if (restrictToPersonIndexes != null && personFieldIndexes != null && personFieldIndexes.Length > 0)
                {
                    // A negative field index means that field is not present in the membership
                    // records. In that case the person filter is skipped entirely rather than
                    // applied to the remaining fields.
                    bool allPoplated = true;
                    for (int i = 0; i < personFieldIndexes.Length; ++i)
                    {
                        if (personFieldIndexes[i] < 0) // personId is no included within membership data at all
                        {
                            allPoplated = false;
                            break;
                        }
                    }

                    if (allPoplated)
                    {
                        // Person store indexes are turned into person ids, because membership
                        // records hold ids. An empty restrictToPersonIndexes gives an empty set,
                        // so no membership passes.
                        restrictPersonIds = new HashSet<int>();
                        for (int i = 0; i < restrictToPersonIndexes.Length; ++i)
                            restrictPersonIds.Add(GetPersonByIndex(restrictToPersonIndexes[i]).PersonId);
                    }
                }

                StoreLevelNameTable conditionNameTable = null;
                if (condition != null)
                {
                    conditionNameTable = StoreLevelNameTable.CreateForStore(
                        ReportBreakdownType.RoleMembership,
                        this,
                        null,
                        StoreLevelNameTableCacheMode.WithinItem);
                }

                int restrictToCount = (restrictToRoleMembershipIndexes == null) ? _roleMemberships.Length : restrictToRoleMembershipIndexes.Length;
                int[] result = null;
                int resultCount = 0;

                for (int iRestrict = 0; iRestrict < restrictToCount; ++iRestrict)
                {
                    int iMembership = (restrictToRoleMembershipIndexes == null) ? iRestrict : restrictToRoleMembershipIndexes[iRestrict];

                    bool take = true;

                    if (take && restrictPersonIds != null)
                    {
                        RecordData membership = _roleMemberships[iMembership].RecordData;
                        take = false;
                        for (int iField = 0; iField < personFieldIndexes.Length; ++iField)
                        {
                            // A membership is kept when any one of the listed person fields holds
                            // one of the wanted ids.
                            if (restrictPersonIds.Contains(membership.GetInt32(personFieldIndexes[iField])))
                            {
                                take = true;
                                break;
                            }
                        }
                    }

                    // The condition is checked only for memberships that passed the person filter,
                    // with ItemIndex set to the store index since the name table has no subset.
                    if (take && conditionNameTable != null)
                    {
                        conditionNameTable.ItemIndex = iMembership;
                        if (!condition.IsMatch(conditionNameTable))
                            take = false;
                    }

                    if (take)
                    {
                        if (result == null)
                            result = new int[Math.Min(16, restrictToCount)];
                        else if (result.Length <= resultCount)
                            Array.Resize(ref result, checked(2 * resultCount));

                        result[resultCount] = iMembership;
                        ++resultCount;
                    }
                }

                Array.Resize(ref result, resultCount);

                return result;
            }

            /// <summary>
            /// Turns the wanted persons into ids and asks the data source for matching role
            /// members. Members whose RoleMembershipId is not yet cached are appended, and the
            /// store indexes of all returned members are returned in data-source order. Person
            /// filtering is left to the data source here, unlike LoadRoleMembershipsFromExisting.
            /// </summary>
            public int[] LoadRoleMembershipsFromDataSource(
                IReportResolverDataSource dataSource, 
                int[] personFieldIndexes, 
                int[] restrictToPersonIndexes,
                ReportBreakdownConditionParsed condition,
                EnvironmentNameTable environmentNameTable)
            {
                int[] personIdsToFilterInDataSource = null;
                // A null restriction leaves the id list null; each given person index is resolved
                // to its PersonId in the same order.
                if (restrictToPersonIndexes != null)
                {
                    personIdsToFilterInDataSource = new int[restrictToPersonIndexes.Length];
                    for (int i = 0; i < restrictToPersonIndexes.Length; ++i)
                        personIdsToFilterInDataSource[i] = GetPersonByIndex(restrictToPersonIndexes[i]).PersonId;
                }

                int existingMemberCount = _roleMemberships.Length;

                bool conditionAppliedCorrectly;
                bool rolePeriodsLoaded;
                RoleMember[] fileFilteredMembers = dataSource.LoadRoleMembers(
                    condition, environmentNameTable, personFieldIndexes, personIdsToFilterInDataSource, out conditionAppliedCorrectly, out rolePeriodsLoaded);
                int[] expandedMemberIndexes = new int[fileFilteredMembers.Length];
                int expandedCount = 0;

                if (fileFilteredMembers.Length > 0)
                {
                    Array.Resize(ref _roleMemberships, checked(existingMemberCount + fileFilteredMembers.Length));
                    int iExpand = existingMemberCount;
                    for (int iFileFilteredMember = 0; iFileFilteredMember < fileFilteredMembers.Length; ++iFileFilteredMember)
                    {
                        int membershipId = fileFilteredMembers[iFileFilteredMember].RoleMembershipId;
                        int membershipIndex;
                        // Memberships are matched by RoleMembershipId. A cached one keeps its
                        // index, and a new one is appended and added to _roleMembershipIdToIndex.
                        if (!_roleMembershipIdToIndex.TryGetValue(membershipId, out membershipIndex))
                        {
                            _roleMemberships[iExpand] = fileFilteredMembers[iFileFilteredMember];
                            membershipIndex = iExpand;
                            ++iExpand;
                            _roleMembershipIdToIndex.Add(membershipId, membershipIndex); // update _roleMembershipIdToIndex
                        }
                        expandedMemberIndexes[expandedCount] = membershipIndex;
                        ++expandedCount;
                    }
                    Array.Resize(ref _roleMemberships, iExpand);
                }

                int[] result;
                // Without a condition, or when the data source reports that role periods were
                // loaded, the returned members are used as is.
                if (condition == null || rolePeriodsLoaded)
                {
                    result = expandedMemberIndexes;
                }
                else
                {
                    // Apply a filter that prunes inactive Role entries based on the time period.
                    Array.Resize(ref expandedMemberIndexes, expandedCount);
                    StoreLevelNameTable conditionNameTable = StoreLevelNameTable.CreateForStore(
                        ReportBreakdownType.RoleMembership,
                        this,
                        expandedMemberIndexes,
                        StoreLevelNameTableCacheMode.WithinItem);
                    result = new int[expandedCount];
                    int resultCount = 0;
                    for (int iConditional = 0; iConditional < expandedCount; ++iConditional)
                    {
                        int iMember = expandedMemberIndexes[iConditional];
                        // ItemIndex is a position within expandedMemberIndexes, which the name
                        // table was built over, and iMember is the store index kept in the result.
                        conditionNameTable.ItemIndex = iConditional;
                        if (condition.IsMatch(conditionNameTable))
                        {
                            result[resultCount] = iMember;
                            ++resultCount;
                        }
                    }
                    Array.Resize(ref result, resultCount);
                }

                return result; 
            }

            /// <summary>
            /// Same selection as LoadRoleMembershipsFromExisting over _storedFiles: an optional
            /// index restriction, an optional person restriction through the listed person fields,
            /// then the optional condition. The result is never null.
            /// </summary>
            public int[] LoadStoredFilesFromExisting(
                int[] personFieldIndexes,
                int[] restrictToPersonIndexes,
                ReportBreakdownConditionParsed condition,
                int[] restrictToStoredFileIndexes)
            {
                HashSet<int> restrictPersonIds = null;
                // As with memberships, any negative entry in personFieldIndexes disables the
                // person filter rather than narrowing it to the other fields.
                if (restrictToPersonIndexes != null && personFieldIndexes != null && personFieldIndexes.Length > 0)
                {
                    bool allPoplated = true;
                    for (int i = 0; i < personFieldIndexes.Length; ++i)
                    {
                        if (personFieldIndexes[i] < 0) // personId is no included within stored file data at all
                        {
                            allPoplated = false;
                            break;
                        }
                    }

                    if (allPoplated)
                    {
                        restrictPersonIds = new HashSet<int>();
                        for (int i = 0; i < restrictToPersonIndexes.Length; ++i)
                            restrictPersonIds.Add(GetPersonByIndex(restrictToPersonIndexes[i]).PersonId);
                    }
                }

                StoreLevelNameTable conditionNameTable = null;
                if (condition != null)
                {
                    conditionNameTable = StoreLevelNameTable.CreateForStore(
                        ReportBreakdownType.StoredFile,
                        this,
                        null,
                        StoreLevelNameTableCacheMode.WithinItem);
                }

                int restrictToCount = (restrictToStoredFileIndexes == null) ? _storedFiles.Length : restrictToStoredFileIndexes.Length;
                int[] result = null;
                int resultCount = 0;

                for (int iRestrict = 0; iRestrict < restrictToCount; ++iRestrict)
                {
                    int iStoredFile = (restrictToStoredFileIndexes == null) ? iRestrict : restrictToStoredFileIndexes[iRestrict];

                    bool take = true;

                    // A stored file is kept when any listed person field of its record holds one
                    // of the wanted person ids.
                    if (take && restrictPersonIds != null)
                    {
                        RecordData membership = _storedFiles[iStoredFile].RecordData;
                        take = false;
                        for (int iField = 0; iField < personFieldIndexes.Length; ++iField)
                        {
                            if (restrictPersonIds.Contains(membership.GetInt32(personFieldIndexes[iField])))
                            {
                                take = true;
                                break;
                            }
                        }
                    }

                    // The condition is checked last, with ItemIndex set to the store index into
                    // _storedFiles.
                    if (take && conditionNameTable != null)
                    {
                        conditionNameTable.ItemIndex = iStoredFile;
                        if (!condition.IsMatch(conditionNameTable))
                            take = false;
                    }

                    if (take)
                    {
                        if (result == null)
                            result = new int[Math.Min(16, restrictToCount)];
                        else if (result.Length <= resultCount)
                            Array.Resize(ref result, checked(2 * resultCount));

                        result[resultCount] = iStoredFile;
                        ++resultCount;
                    }
                }

                // Trims the doubling buffer to the kept count. When nothing was kept, result is
                // still null here and Array.Resize turns it into an empty array.
                Array.Resize(ref result, resultCount);

                return result;
            }
        }
    }
}
