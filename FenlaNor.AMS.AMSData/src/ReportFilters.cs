/*
 * Turns a report's breakdown selections into pickable filters, and saves and restores the user's
 * picks as one text value. SerializeCustomSelection writes parallel key and id arrays as a string
 * such as "A=1,2|B=3", and DeserializeCustomSelection reads that string back into the same two
 * arrays. GetFilters takes those keys and ids, splits any " OR " key into separate keys, and calls
 * GetCustomFilters. For each kept selection, GetCustomFilters looks up its field among the values
 * built by LoadBreakdownSelectionValues, which relies on LoadReportLayoutSourceLayoutFields and
 * GetSourceLayoutFieldsByReportLayout_AllIfEmpty. That match gives the field an entity type and
 * ids, and GetCustomFilterItems then loads the values a user can pick. A selection field gets
 * items only when it equals, character for character, one of the value strings built while
 * loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text;

using DalneTor.Core;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Utilities;
using DalneTor.Video;
using FenlaNor;
using FenlaNor.AMS;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.AMSData
{
    public static partial class ReportFilters
    {
        #region Save + Load
        /// <summary>
        /// Writes each key with its ids as "key=id,id", joining groups with '|'. For keys {"A","B"}
        /// and ids {{1,2},{3}} the result is "A=1,2|B=3". The ids array may be longer than the keys
        /// array; entries past the last key are ignored. A null keys array gives an empty string.
        /// </summary>
        public static string SerializeCustomSelection(string[] selectionKeys, int[][] selectionItemIds)
        {
            var valueBuilder = new StringBuilder();
            var selectionSeparator = "";

            // With keys present, the ids array must be non-null and hold at least one entry per
            // key, or an exception is thrown before anything is written.
            if (selectionKeys != null)
            {
                if (selectionItemIds == null)
                {
                    throw new ArgumentNullException("selectionItemIds");
                }

                if (selectionItemIds.Length < selectionKeys.Length)
                {
                    throw new ArgumentException("Invalid selectionItemIds length = " + selectionItemIds.Length + " (less than selectionKeys length = " + selectionKeys.Length + ")");
                }

                // A key whose id array is null is left out completely, with no separator written
                // for it. A key with an empty id array is written as "A=", and
                // DeserializeCustomSelection later drops such a group, so empty selections do not
                // survive a round trip.
                for (int index1 = 0; index1 < selectionKeys.Length; index1++)
                {


                    // check ids
                    if (selectionItemIds[index1] != null)
                    {
                        // start group
                        valueBuilder.Append(selectionSeparator).Append(selectionKeys[index1]).Append('=');
                        // The '|' goes in front of every group except the first, so the string
                        // never starts or ends with a separator.
                        selectionSeparator = "|";

                        // The comma separator restarts for each group, so ids are joined only
                        // within their own key.
                        var rangeSeparator = "";
                        for (int index2 = 0; index2 < selectionItemIds[index1].Length; index2++)
                        {
                            // Invariant culture keeps the ids as plain digits with an optional
                            // leading minus sign. int.Parse in DeserializeCustomSelection reads
                            // them back the same way under any user culture.
                            valueBuilder.Append(rangeSeparator).Append(selectionItemIds[index1][index2].ToString(CultureInfo.InvariantCulture));
                            rangeSeparator = ",";
                        }
                    }
                }
            }

            return valueBuilder.ToString();
        }

        /// <summary>
        /// Builds the filters for saved picks. filterSelectionKeys and filterSelectionItemIds are
        /// parallel arrays, as returned by DeserializeCustomSelection, and every key needs a
        /// non-null id array at the same position. No keys gives an empty list and makes no data
        /// access calls.
        /// </summary>
        public static System.Collections.Generic.IList<ReportCustomFilter> GetFilters(IDataAccess dataAccess, IGADataAccess gaDataAccess, int reportLayoutId, ReportDefinition definition, UserContextRoleMember roleMember, string[] filterSelectionKeys, int[][] filterSelectionItemIds, ProductNumber productNumber, SiteParametersContext siteParameters, Sport sport, SiteParametersContext store)
        {
            System.Collections.Generic.IList<ReportCustomFilter> filters = new System.Collections.Generic.List<ReportCustomFilter>();
            if (filterSelectionKeys.Length > 0)
            {
                var keys = new List<string>();
                var itemIds = new List<List<int>>();
                for (int index = 0; index < filterSelectionKeys.Length; index++)
                {
                    var selectionKey = filterSelectionKeys[index];
                    var ids = filterSelectionItemIds[index];

                    // A key such as "A OR B" becomes two keys, "A" and "B", and each gets the same
                    // ids. Empty pieces around the separator are discarded.
                    if (selectionKey.Contains(" OR "))
                    {
                        foreach (var key in selectionKey.Split(new string[] { " OR " }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            keys.Add(key);
                            // Each key gets its own list built from the ids, so the split keys do
                            // not share one list.
                            itemIds.Add(ids.ToList());
                        }
                    }
                    else
                    {
                        keys.Add(selectionKey);
                        itemIds.Add(ids.ToList());
                    }
                }

                // Only selections named by these keys are kept (existingOnly), inactive
                // conversation layouts are hidden, and white lists are not applied. A key that
                // matches no breakdown selection produces no filter.
                filters = GetCustomFilters(dataAccess,
                    gaDataAccess,
                    roleMember,
                    store, productNumber,
                    siteParameters, sport, definition, reportLayoutId,
                    /* existingOnly: */ true, keys.ToArray(), itemIds.Select(x => x.ToArray()).ToArray(), /* onlyVisible: */ true,
                    /* applyWhiteList: */ false);
            }
            return filters;
        }

        /// <summary>
        /// Reverses SerializeCustomSelection. Both outputs always have the same length, and
        /// position i of one matches position i of the other. A null or empty string gives two
        /// empty arrays.
        /// </summary>
        public static void DeserializeCustomSelection(string value, out string[] selectionKeys, out int[][] selectionItemIds)
        {
            if (String.IsNullOrEmpty(value))
            {
                selectionKeys = new string[0];
                selectionItemIds = new int[0][];
                return;
            }

            // Empty pieces are removed, so "|A=1||" is read the same as "A=1".
            var itemStrings = value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (itemStrings.Length == 0)
            {
                selectionKeys = new string[0];
                selectionItemIds = new int[0][];
                return;
            }

            selectionKeys = new string[itemStrings.Length];
            selectionItemIds = new int[itemStrings.Length][];

            var index0 = 0;
            for (int index1 = 0; index1 < itemStrings.Length; index1++)
            {
                var itemString = itemStrings[index1];
                // note - LastIndexOf!! But these will not appear in key values!!
                var i = itemString.LastIndexOf('=');
                // A group is kept only if its '=' has at least one character before it (a
                // non-empty key) and at least one after it. So "A=" and "=5" are both dropped.
                // Because the last '=' is used, a key may contain '=' but an id may not.
                if (i > 0 && i < itemString.Length - 1)
                {
                    // parse
                    selectionKeys[index0] = itemString.Substring(0, i);
                    var itemIdParts = itemString.Substring(i + 1).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // A group whose id part is only commas, such as "A=,,", is dropped too. index0
                    // advances only for kept groups, so kept groups fill the arrays from the front
                    // with no gaps.
                    if (itemIdParts.Length > 0)
                    {
                        selectionItemIds[index0] = new int[itemIdParts.Length];
                        for (int index2 = 0; index2 < itemIdParts.Length; index2++)
                        {
                            // int.Parse throws on any id that is not a whole number or is outside
                            // the int range. One bad id fails the whole call; the group is not
                            // just skipped.
                            selectionItemIds[index0][index2] = int.Parse(itemIdParts[index2], CultureInfo.InvariantCulture);
                        }

                        index0++;
                    }
                }
            }

            // resize
            Array.Resize(ref selectionKeys, index0);
            // Trims both arrays to the number of kept groups, so dropped groups leave no null
            // slots at the end.
            Array.Resize(ref selectionItemIds, index0);
        }
        #endregion Save + Load

        #region Generate Filters

        #region Generate Toolbar Filter

        /// <summary>
        /// Year choices for a birth-year filter, newest first. They run from the current local year
        /// down to 1920, so the count is the current year minus 1919. Each item's text is the year
        /// in the UI culture and its value is the year number.
        /// </summary>
        private static IList<ReportCustomFilterItem> GetYearItems()
        {
            var items = new List<ReportCustomFilterItem>();
            var now = DateTime.Now;
            for (int year = now.Year; year >= 1920; year--)
            {
                items.Add(new ReportCustomFilterItem(year.ToString(CultureInfo.CurrentUICulture), year));
            }
            return items;
        }

        /// <summary>
        /// Month choices 1 to 12, with the number as both value and text. No month names are used.
        /// </summary>
        private static IList<ReportCustomFilterItem> GetMonthItems()
        {
            var items = new List<ReportCustomFilterItem>();

            for (int month = 1; month <= 12; month++)
            {
                items.Add(new ReportCustomFilterItem(month.ToString(CultureInfo.CurrentUICulture), month));
            }
            return items;
        }

        /// <summary>
        /// Two fixed choices for a check box field: True with value 1 and False with value 0.
        /// </summary>
        private static IList<ReportCustomFilterItem> GetBooleanItems()
        {
            return new List<ReportCustomFilterItem>
            {
                new ReportCustomFilterItem("True", 1),
                new ReportCustomFilterItem("False", 0)
            };
        }

        /// <summary>
        /// Day choices 1 to 31 for every month. The list does not depend on the month chosen.
        /// </summary>
        private static IList<ReportCustomFilterItem> GetDayItems()
        {
            var items = new List<ReportCustomFilterItem>();

            for (int day = 1; day <= 31; day++)
            {
                items.Add(new ReportCustomFilterItem(day.ToString(CultureInfo.CurrentUICulture), day));
            }
            return items;
        }

        #endregion Generate Toolbar Filter

        #region Generate Breakdowns Filter

        /// <summary>
        /// Club breakdown keys and their display texts, as parallel arrays matched by index. It
        /// gives the single pair ClubId / Club whatever the product.
        /// </summary>
        private static void GetClubBreakdownSelectionValues(ProductNumber productNumber, out string[] selectionRawKeyFields, out string[] selectionTexts)
        {
            var rawKeys = new List<string> { "ClubId" };
            var texts = new List<string> { "Club" };

            // prepare common api params
            selectionRawKeyFields = rawKeys.ToArray();
            selectionTexts = texts.ToArray();
        }

        /// <summary>
        /// Match breakdown keys and their display texts, as parallel arrays matched by index. There
        /// are 13 pairs, and Cricket appends MatchLengthId and BallTypeId to give 15. Callers rely
        /// on the first key being "Match".
        /// </summary>
        private static void GetMatchBreakdownSelectionValues(ProductNumber productNumber, out string[] selectionRawKeyFields, out string[] selectionTexts)
        {
            var rawKeys = new List<string> { "Match", "RoundId", "SeriesId", "SeasonId", "VenueId", "Official1Id", "Official2Id", "Official3Id", "Official4Id", "Official5Id", "Official6Id", "VideoOfficial1Id", "VideoOfficial2Id" };
            var texts = new List<string> { "Match", "Round", "Series", "Season", "Venue", "Official 1", "Official 2", "Official 3", "Official 4", "Official 5", "Official 6", "Video Official 1", "Video Official 2" };

            // The extra cricket keys go at the end, so the positions of the shared keys are the
            // same for every product.
            if (productNumber == ProductNumber.Cricket)
            {
                rawKeys.Add("MatchLengthId");
                texts.Add("Match Length");

                rawKeys.Add("BallTypeId");
                texts.Add("Ball Type");
            }

            // prepare common api params
            selectionRawKeyFields = rawKeys.ToArray();
            selectionTexts = texts.ToArray();
        }
        #endregion Generate Breakdowns Filter

        #region Load Data

        /// <summary>
        /// Return LayoutFields in order of lookup table
        /// </summary>
        public static LayoutField[] GetSourceLayoutFieldsByReportLayout_AllIfEmpty(IDataAccess db, int reportLayoutId, int[] sourceLayoutIds, LayoutFieldFieldIndex[] fieldIndexes)
        {
            if (fieldIndexes != null)
            {
                var fields = new List<LayoutFieldFieldIndex>(fieldIndexes);
                foreach (var fi1 in new LayoutFieldFieldIndex[] { LayoutFieldFieldIndex.fldLayoutId, LayoutFieldFieldIndex.fldId })
                {
                    if (!fields.Contains(fi1))
                    {
                        fields.Add(fi1);
                    }
                }
                fieldIndexes = fields.ToArray();
            }

            // Loads the fields of the given source layouts whose control types are in
            // LayoutField.GetDataFieldControlTypes, in the order the query returns them.
            var result = db.GetLayoutFieldsByLayoutIdsControlTypes(sourceLayoutIds, LayoutField.GetDataFieldControlTypes());

            // Reads the report layout's field list for sources of type Layout, and keeps only each
            // entry's source layout id and field id.
            var reportSourceFields = db.FindAllByReportLayout(new ReportLayoutFieldFieldIndex[] { ReportLayoutFieldFieldIndex.fldSource, ReportLayoutFieldFieldIndex.fldField }, reportLayoutId, ReportLayoutFieldSourceType.Layout);
            // Groups the report's chosen field ids by source layout id. A layout with no entry
            // here has no field restriction.
            var reportSourceFieldDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.HashSet<int>>();
            foreach (var reportSourceLayoutField in reportSourceFields)
            {
                System.Collections.Generic.HashSet<int> set;
                if (!reportSourceFieldDic.TryGetValue(reportSourceLayoutField.SourceId, out set))
                {
                    set = new System.Collections.Generic.HashSet<int>();
                    reportSourceFieldDic.Add(reportSourceLayoutField.SourceId, set);
                }
                set.Add(reportSourceLayoutField.FieldId);
            }

            var fieldsResult = new System.Collections.Generic.List<LayoutField>(result.Length);
            foreach (var field in result)
            {
                var use = true;
                System.Collections.Generic.HashSet<int> fieldSet;
                // The filter works per layout. For example, if the report lists fields {3,4} of
                // layout 7 and nothing for layout 9, layout 7 keeps only fields 3 and 4, and
                // layout 9 keeps all of its fields.
                if (reportSourceFieldDic.TryGetValue(field.LayoutId, out fieldSet))
                {
                    use = fieldSet.Contains(field.FieldId);
                }
                else
                {
                    use = true;
                }
                if (use)
                {
                    fieldsResult.Add(field);
                }
            }

            // The kept fields stay in the query's order; no sorting is done here.
            return fieldsResult.ToArray();
        }

        /// <summary>
        /// Load data used for source layout fields selection
        /// </summary>
        public static void LoadReportLayoutSourceLayoutFields(IDataAccess db, SiteParametersContext siteParams, int reportLayoutId, int[] rawSourceLayoutIds, out int[] sourceLayoutIds, out string[] sourceLayoutTexts, out LayoutType[] sourceLayoutTypes, out int[][] sourceLayoutFieldIds, out string[][] sourceLayoutFieldTexts,
            out FPValueType[][] sourceLayoutFieldTypes, out EntityType[][] sourceLayoutFieldEntityTypes, out int[][] sourceLayoutFieldEntityIds, out string[][] sourceLayoutFieldSuffixes, out FPControlType[][] sourceLayoutFieldControlTypes)
        {
            // Takes the first sport row, which the match, club, person, group and medical event
            // binding lookups below need. At least one sport row must exist, or indexing [0]
            // throws.
            var sportRow = SportOrm.FindAll(db.Orm, null, null, null, -1)[0];

            var typeFieldIndex = new LayoutFieldFieldIndex[] {
                LayoutFieldFieldIndex.fldLayoutId,
                LayoutFieldFieldIndex.fldId,
                LayoutFieldFieldIndex.fldEntityType,
                LayoutFieldFieldIndex.fldName,
                LayoutFieldFieldIndex.fldNiceName,
                LayoutFieldFieldIndex.fldTabOrder,
                LayoutFieldFieldIndex.fldValueType };
            // note - this now restricts to typeFieldIndex output columns - so use simplified LayoutField object
            var fields = GetSourceLayoutFieldsByReportLayout_AllIfEmpty(db, reportLayoutId, rawSourceLayoutIds, typeFieldIndex);
            // The field list can repeat a layout id once for each of its fields. Each distinct id
            // is copied to the front of this array the first time it is seen.
            sourceLayoutIds = new int[fields.Length];
            // because of cross-join, there may be duplicate layout ids
            var matchCount = 0;
            for (int fieldIndex = 0; fieldIndex < fields.Length; fieldIndex++)
            {
                // The search covers only the filled part [0, matchCount), so the zeros that fill
                // the rest of the array are never taken as an existing id.
                if (Array.IndexOf<int>(sourceLayoutIds, fields[fieldIndex].LayoutId, 0, matchCount) < 0)
                {
                    sourceLayoutIds[matchCount] = fields[fieldIndex].LayoutId;
                    matchCount++;
                }
            }
            Array.Resize(ref sourceLayoutIds, matchCount);

            sourceLayoutTexts = new string[matchCount];
            var sourceLayouts = new Layout[matchCount];
            var textOrderIndexes = new int[matchCount];

            // Fetches the layout id, type and name for every distinct source layout in one call.
            var layouts = db.FindMultiByLayoutId(sourceLayoutIds, false, new LayoutFieldIndex[] {
                LayoutFieldIndex.fldLayout,
                LayoutFieldIndex.fldLayoutType,
                LayoutFieldIndex.fldName },
                null);

            // Matches each distinct id to its fetched layout by a linear scan, and stores the
            // layout and its name at the same position.
            for (int layoutIndex = 0; layoutIndex < matchCount; layoutIndex++)
            {
                sourceLayouts[layoutIndex] = new Layout();
                for (int layoutIndex2 = 0; layoutIndex2 < layouts.Length; layoutIndex2++)
                {
                    if (sourceLayoutIds[layoutIndex] == layouts[layoutIndex2].LayoutId)
                    {
                        sourceLayouts[layoutIndex] = layouts[layoutIndex2];
                        sourceLayoutTexts[layoutIndex] = sourceLayouts[layoutIndex].Name;
                        textOrderIndexes[layoutIndex] = layoutIndex;
                        break;
                    }
                }
            }

            // tempLayoutTexts is the same array as sourceLayoutTexts, not a copy. It is captured
            // so the comparison delegate can read the names while positions, not names, are being
            // sorted.
            var tempLayoutTexts = sourceLayoutTexts;
            // Sorts positions by layout name, ignoring case and using ordinal comparison. For
            // example, names {"b","A"} at positions {0,1} give the order {1,0}.
            Array.Sort(textOrderIndexes,
                delegate(int index1, int index2)
                {
                    var c = StringComparer.OrdinalIgnoreCase.Compare(tempLayoutTexts[index1], tempLayoutTexts[index2]);
                    return c;
                });
            sourceLayoutTypes = new LayoutType[matchCount];
            // Rewrites the id, name and type arrays in name order. From here on, position i in
            // sourceLayoutIds, sourceLayoutTexts and sourceLayoutTypes refers to the same layout.
            for (int layoutIndex = 0; layoutIndex < matchCount; layoutIndex++)
            {
                sourceLayoutIds[layoutIndex] = sourceLayouts[textOrderIndexes[layoutIndex]].LayoutId;
                sourceLayoutTexts[layoutIndex] = sourceLayouts[textOrderIndexes[layoutIndex]].Name;
                sourceLayoutTypes[layoutIndex] = (LayoutType)sourceLayouts[textOrderIndexes[layoutIndex]].LayoutType;
            }

            var sortedFields = new LayoutField[matchCount][];
            // Groups the fields by layout id, keeping the order of the field list inside each
            // group.
            var sortedFieldsByLayoutId = new Dictionary<int, System.Collections.Generic.List<LayoutField>>();
            foreach (var field in fields)
            {
                System.Collections.Generic.List<LayoutField> list;
                if (!sortedFieldsByLayoutId.TryGetValue(field.LayoutId, out list))
                {
                    list = new System.Collections.Generic.List<LayoutField>();
                    sortedFieldsByLayoutId.Add(field.LayoutId, list);
                }
                list.Add(field);
            }
            // Stores each layout's field group at that layout's new sorted position. A layout with
            // no fields gets an empty array, so later lookups never see null.
            for (int layoutIndex = 0; layoutIndex < matchCount; layoutIndex++)
            {
                System.Collections.Generic.List<LayoutField> list;
                if (sortedFieldsByLayoutId.TryGetValue(sourceLayoutIds[layoutIndex], out list))
                {
                    sortedFields[layoutIndex] = list.ToArray();
                }
                else
                {
                    sortedFields[layoutIndex] = new LayoutField[0];
                }
            }

            // The seven output arrays are parallel per layout. Each entry is one choice for that
            // layout, and entries at the same position describe the same choice.
            sourceLayoutFieldIds = new int[matchCount][];
            sourceLayoutFieldTexts = new string[matchCount][];
            sourceLayoutFieldTypes = new FPValueType[matchCount][];
            sourceLayoutFieldEntityTypes = new EntityType[matchCount][];
            sourceLayoutFieldEntityIds = new int[matchCount][];
            sourceLayoutFieldSuffixes = new string[matchCount][];
            sourceLayoutFieldControlTypes = new FPControlType[matchCount][];
            for (int layoutIndex = 0; layoutIndex < matchCount; layoutIndex++)
            {
                // Starting every layout with empty arrays lets Array.Resize grow them one entry,
                // or one block of entries, at a time below.
                sourceLayoutFieldIds[layoutIndex] = new int[0];
                sourceLayoutFieldTexts[layoutIndex] = new string[0];
                sourceLayoutFieldTypes[layoutIndex] = new FPValueType[0];
                sourceLayoutFieldEntityTypes[layoutIndex] = new EntityType[0];
                sourceLayoutFieldEntityIds[layoutIndex] = new int[0];
                sourceLayoutFieldSuffixes[layoutIndex] = new string[0];
                sourceLayoutFieldControlTypes[layoutIndex] = new FPControlType[0];
            }

            // Walks the fields in query order. For each field it appends one base entry with an
            // empty suffix, then one entry per binding item, if the field's control type and
            // entity type have any.
            for (int layoutFieldIndex = 0; layoutFieldIndex < fields.Length; layoutFieldIndex++)
            {
                // Looks up the layout's position after the name sort, not its position in the
                // original field list.
                var layoutIndex = Array.IndexOf(sourceLayoutIds, fields[layoutFieldIndex].LayoutId);
                if (layoutIndex >= 0)
                {
                    var fieldIndex = 0;
                    // Finds the field in its layout's group by field id, taking the first match.
                    for (; fieldIndex < sortedFields[layoutIndex].Length; fieldIndex++)
                    {
                        if (sortedFields[layoutIndex][fieldIndex].FieldId == fields[layoutFieldIndex].FieldId)
                        {
                            break;
                        }
                    }

                    if (fieldIndex < sortedFields[layoutIndex].Length)
                    {
                        var et = sortedFields[layoutIndex][fieldIndex].EntityType;
                        // A MatchPicker field is always treated as a Match entity,
                        // whatever entity type it was stored with.
                        if (sortedFields[layoutIndex][fieldIndex].ControlType == FPControlType.MatchPicker)
                        {
                            et = EntityType.GameAnalysisMatch;
                        }

                        var scratch = sortedFields[layoutIndex][fieldIndex];
                        // index is the current entry count, so the new base entry goes at the end
                        // of this layout's arrays.
                        var index = sourceLayoutFieldIds[layoutIndex].Length;
                        Array.Resize<int>(ref sourceLayoutFieldIds[layoutIndex], index + 1);
                        Array.Resize(ref sourceLayoutFieldTexts[layoutIndex], index + 1);
                        Array.Resize(ref sourceLayoutFieldTypes[layoutIndex], index + 1);
                        Array.Resize(ref sourceLayoutFieldEntityTypes[layoutIndex], index + 1);
                        Array.Resize(ref sourceLayoutFieldEntityIds[layoutIndex], index + 1);
                        Array.Resize(ref sourceLayoutFieldSuffixes[layoutIndex], index + 1);
                        Array.Resize(ref sourceLayoutFieldControlTypes[layoutIndex], index + 1);
                        sourceLayoutFieldIds[layoutIndex][index] = fields[layoutFieldIndex].FieldId;
                        // The display text is the field's NiceName, or its Name when NiceName is
                        // empty.
                        sourceLayoutFieldTexts[layoutIndex][index] = String.IsNullOrEmpty(scratch.NiceName) ? scratch.Name : scratch.NiceName;
                        sourceLayoutFieldTypes[layoutIndex][index] = sortedFields[layoutIndex][fieldIndex].ValueType;
                        sourceLayoutFieldEntityTypes[layoutIndex][index] = et;
                        sourceLayoutFieldEntityIds[layoutIndex][index] = sortedFields[layoutIndex][fieldIndex].EntityId;
                        sourceLayoutFieldControlTypes[layoutIndex][index] = sortedFields[layoutIndex][fieldIndex].ControlType;
                        // An empty suffix marks the base entry for the field itself.
                        // LoadBreakdownSelectionValues expands only entries with an empty suffix.
                        sourceLayoutFieldSuffixes[layoutIndex][index] = "";

                        ReportBindingItem[] bindingItems;
                        // Chooses sub-values by control type. Pickers and lists go on to choose by
                        // entity type. Any other control type adds no extra entries.
                        switch (sortedFields[layoutIndex][fieldIndex].ControlType)
                        {
                            case FPControlType.MatchPicker:
                                bindingItems = ReportResolver.GetDataBindingItems_Match(siteParams, sportRow);
                                break;
                            case FPControlType.InjuryCodePicker:
                                // Injury code bindings are copied with "InjuryCode." added to the
                                // front of each key and "Injury code " added to the front of each
                                // text. One extra slot is left at the end for Laterality.
                                var bindingItems1 = ReportResolver.GetDataBindingItems_InjuryCode(siteParams);
                                bindingItems = new ReportBindingItem[bindingItems1.Length + 1];
                                for (int eventItemIndex = 0; eventItemIndex < bindingItems1.Length; eventItemIndex++)
                                {
                                    bindingItems[eventItemIndex] = new ReportBindingItem("InjuryCode." + bindingItems1[eventItemIndex].Key, "Injury code " + bindingItems1[eventItemIndex].Text, bindingItems1[eventItemIndex].FieldType, bindingItems1[eventItemIndex].ParentLayoutId, bindingItems1[eventItemIndex].CodeTypeId, bindingItems1[eventItemIndex].References);
                                }
                                // Laterality is always the last injury entry. It is an integer
                                // field bound to the injury laterality code type and has no
                                // references.
                                bindingItems[bindingItems.Length - 1] = new ReportBindingItem("Laterality", "Laterality", FPValueType.Integer, 0, (int)FenlaNor.AMS.Core.FPCodeTypeId.InjuryLaterality, new ReportBindingReference[0]);
                                break;
                            case FPControlType.DropDownList:
                            case FPControlType.RadioButtonList:
                            case FPControlType.RemoteLookupControl:
                            case FPControlType.PersonPicker:
                                // et already holds GameAnalysisMatch for a MatchPicker, but that
                                // case is handled by the outer switch before this point.
                                switch (et)
                                {
                                    case EntityType.CodeType:
                                        bindingItems = ReportResolver.GetDataBindingItems_CodeType();
                                        break;
                                    case EntityType.Tournament:
                                        bindingItems = ReportResolver.GetDataBindingItems_Tournament();
                                        break;
                                    case EntityType.TournamentType:
                                        bindingItems = ReportResolver.GetDataBindingItems_TournamentType();
                                        break;
                                    case EntityType.Region:
                                        bindingItems = ReportResolver.GetDataBindingItems_Region();
                                        break;
                                    case EntityType.SCType:
                                        bindingItems = ReportResolver.GetDataBindingItems_SCType();
                                        break;
                                    case EntityType.GameAnalysisMatch:
                                        bindingItems = ReportResolver.GetDataBindingItems_Match(siteParams, sportRow);
                                        break;
                                    case EntityType.GameAnalysisClub:
                                        bindingItems = ReportResolver.GetDataBindingItems_Club(siteParams, sportRow);
                                        break;
                                    case EntityType.GameAnalysisSeason:
                                        bindingItems = ReportResolver.GetDataBindingItems_Season();
                                        break;
                                    case EntityType.GameAnalysisSeries:
                                        bindingItems = ReportResolver.GetDataBindingItems_Series();
                                        break;
                                    case EntityType.Person:
                                        bindingItems = ReportResolver.GetDataBindingItems_Person(siteParams, sportRow);
                                        break;
                                    case EntityType.Camp:
                                    case EntityType.ConsultationGroup:
                                        bindingItems = ReportResolver.GetDataBindingItems_GroupEntity();
                                        break;
                                    case EntityType.Group:
                                        bindingItems = ReportResolver.GetDataBindingItems_Group(siteParams, sportRow);
                                        break;
                                    case EntityType.MedicalEvent:
                                        bindingItems = ReportResolver.GetDataBindingItems_MedicalEvent(siteParams, sportRow, false);
                                        break;
                                    default:
                                        bindingItems = null;
                                        break;
                                }
                                break;
                            default:
                                bindingItems = null;
                                break;
                        }

                        // Each binding item adds an entry that shares the field's id and text.
                        // Entries differ by suffix "." + key, so a field with two bindings yields
                        // suffixes "", ".K1" and ".K2".
                        if (bindingItems != null)
                        {
                            index = sourceLayoutFieldIds[layoutIndex].Length;
                            Array.Resize<int>(ref sourceLayoutFieldIds[layoutIndex], index + bindingItems.Length);
                            Array.Resize(ref sourceLayoutFieldTexts[layoutIndex], index + bindingItems.Length);
                            Array.Resize(ref sourceLayoutFieldTypes[layoutIndex], index + bindingItems.Length);
                            Array.Resize(ref sourceLayoutFieldEntityTypes[layoutIndex], index + bindingItems.Length);
                            Array.Resize(ref sourceLayoutFieldEntityIds[layoutIndex], index + bindingItems.Length);
                            Array.Resize(ref sourceLayoutFieldSuffixes[layoutIndex], index + bindingItems.Length);
                            Array.Resize(ref sourceLayoutFieldControlTypes[layoutIndex], index + bindingItems.Length);
                            for (int bindingIndex = 0; bindingIndex < bindingItems.Length; bindingIndex++)
                            {
                                sourceLayoutFieldIds[layoutIndex][index + bindingIndex] = fields[layoutFieldIndex].FieldId;
                                sourceLayoutFieldTexts[layoutIndex][index + bindingIndex] = String.IsNullOrEmpty(scratch.NiceName) ? scratch.Name : scratch.NiceName;
                                
                                sourceLayoutFieldTypes[layoutIndex][index + bindingIndex] = bindingItems[bindingIndex].FieldType;
                                // A binding with a code type id counts as a CodeType choice, and
                                // that id becomes its entity id. One whose code type id equals the
                                // integer value of EntityType.Unknown stays Unknown.
                                sourceLayoutFieldEntityTypes[layoutIndex][index + bindingIndex] = bindingItems[bindingIndex].CodeTypeId == (int)EntityType.Unknown ? EntityType.Unknown : EntityType.CodeType;
                                sourceLayoutFieldEntityIds[layoutIndex][index + bindingIndex] = bindingItems[bindingIndex].CodeTypeId;

                                sourceLayoutFieldSuffixes[layoutIndex][index + bindingIndex] = "." + bindingItems[bindingIndex].Key;
                                // Binding entries take the control type of the field they came
                                // from, not a control type of their own.
                                sourceLayoutFieldControlTypes[layoutIndex][index + bindingIndex] = fields[layoutFieldIndex].ControlType;
                            }
                        }
                    }
                }
            }

            // Sorts each layout's entries by text, then by position. All entries of one field
            // share one text, so the base entry stays before its binding entries, and the bindings
            // keep their order.
            for (int layoutIndex = 0; layoutIndex < matchCount; layoutIndex++)
            {
                var fieldTextOrderIndexes = new int[sourceLayoutFieldTexts[layoutIndex].Length];
                for (int fieldIndex = 0; fieldIndex < fieldTextOrderIndexes.Length; fieldIndex++)
                {
                    fieldTextOrderIndexes[fieldIndex] = fieldIndex;
                }

                var tempFieldTexts = sourceLayoutFieldTexts[layoutIndex];
                // Positions are sorted, and then all seven arrays are rebuilt from them, so the
                // parallel arrays stay aligned.
                Array.Sort(fieldTextOrderIndexes,
                    delegate(int index1, int index2)
                    {
                        return SortByTextThenIndex(tempFieldTexts[index1], tempFieldTexts[index2], index1, index2);
                    });

                var sourceLayoutFieldIds2 = new int[fieldTextOrderIndexes.Length];
                var sourceLayoutFieldTypes2 = new FPValueType[fieldTextOrderIndexes.Length];
                var sourceLayoutFieldEntityTypes2 = new EntityType[fieldTextOrderIndexes.Length];
                var sourceLayoutFieldEntityIds2 = new int[fieldTextOrderIndexes.Length];
                var sourceLayoutFieldSuffixes2 = new string[fieldTextOrderIndexes.Length];
                var sourceLayoutFieldTexts2 = new string[fieldTextOrderIndexes.Length];
                var sourceLayoutFieldControlTypes2 = new FPControlType[fieldTextOrderIndexes.Length];
                for (int fieldIndex = 0; fieldIndex < fieldTextOrderIndexes.Length; fieldIndex++)
                {
                    sourceLayoutFieldIds2[fieldIndex] = sourceLayoutFieldIds[layoutIndex][fieldTextOrderIndexes[fieldIndex]];
                    sourceLayoutFieldTypes2[fieldIndex] = sourceLayoutFieldTypes[layoutIndex][fieldTextOrderIndexes[fieldIndex]];
                    sourceLayoutFieldEntityTypes2[fieldIndex] = sourceLayoutFieldEntityTypes[layoutIndex][fieldTextOrderIndexes[fieldIndex]];
                    sourceLayoutFieldEntityIds2[fieldIndex] = sourceLayoutFieldEntityIds[layoutIndex][fieldTextOrderIndexes[fieldIndex]];
                    sourceLayoutFieldSuffixes2[fieldIndex] = sourceLayoutFieldSuffixes[layoutIndex][fieldTextOrderIndexes[fieldIndex]];
                    sourceLayoutFieldTexts2[fieldIndex] = sourceLayoutFieldTexts[layoutIndex][fieldTextOrderIndexes[fieldIndex]];
                    sourceLayoutFieldControlTypes2[fieldIndex] = sourceLayoutFieldControlTypes[layoutIndex][fieldTextOrderIndexes[fieldIndex]];
                }
                // The rebuilt arrays replace the old ones for this layout only, and the other
                // layouts are untouched.
                sourceLayoutFieldIds[layoutIndex] = sourceLayoutFieldIds2;
                sourceLayoutFieldTypes[layoutIndex] = sourceLayoutFieldTypes2;
                sourceLayoutFieldEntityTypes[layoutIndex] = sourceLayoutFieldEntityTypes2;
                sourceLayoutFieldEntityIds[layoutIndex] = sourceLayoutFieldEntityIds2;
                sourceLayoutFieldSuffixes[layoutIndex] = sourceLayoutFieldSuffixes2;
                sourceLayoutFieldTexts[layoutIndex] = sourceLayoutFieldTexts2;
                sourceLayoutFieldControlTypes[layoutIndex] = sourceLayoutFieldControlTypes2;
            }
        }

        /// <summary>
        /// Compares by text, ignoring case, and breaks ties by position, so two entries compare as
        /// equal only with themselves. The positions are non-negative array indexes, so their
        /// difference cannot overflow. For example, ("Age", "age", 2, 5) returns -3.
        /// </summary>
        private static int SortByTextThenIndex(string text1, string text2, int index1, int index2)
        {
            var cmp = StringComparer.OrdinalIgnoreCase.Compare(text1, text2);
            if (cmp == 0)
            {
                // to ensure a match with assumed EventSQLSelect ordering!!
                cmp = index1 - index2;
            }
            return cmp;
        }

        /// <summary>
        /// Lists every value a selection of this breakdown type can be bound to, each with an
        /// entity type and ids. The list holds fixed values for the type first, then values from
        /// source layout fields, then values from binding items. GetCustomFilters takes the first
        /// value whose Value equals a selection's field, so earlier entries win when two values
        /// repeat.
        /// </summary>
        public static List<ReportFilterSelectionValue> LoadBreakdownSelectionValues(IDataAccess db, SiteParametersContext siteParams, Sport sport, ProductNumber productNumber, int reportLayoutId, int[] rawSourceLayoutIds, ReportBreakdownType breakdownType, ReportDefinition definition)
        {
            // get priority bindings
            var selectionSuffix = ReportBreakdown.GetItemNameFromBreakdownType(breakdownType);
            // selectionSuffix is the breakdown's item name. It is put in front of every generated
            // value as "<item>." so the values match the selection fields stored on the report.
            var bindingItems = ReportResolver.GetDataBindingItems(siteParams, sport, selectionSuffix, definition);

            var values = new List<ReportFilterSelectionValue>();
            var count = 0;

            switch (breakdownType)
            {
                case ReportBreakdownType.Layout:
                    // The Layout value is added only when the report has source layouts. Its key
                    // is the breakdown type's first key field.
                    if (rawSourceLayoutIds != null && rawSourceLayoutIds.Length > 0)
                    {
                        var selectionValue = ReportBreakdown.GetKeyFieldsFromBreakdownType(breakdownType)[0];
                        var selectionText = "Layout";
                        var selectionEntityType = EntityType.Unknown;
                        
                        values.Add(GetValue(selectionValue, selectionText, selectionEntityType, new int[0]));
                    }
                    break;
                case ReportBreakdownType.Consultation:
                    {
                        var selectionValue = "Consultation.MedicalType";
                        var selectionText = "Medical Type";
                        var selectionEntityType = EntityType.Unknown;

                        values.Add(GetValue(selectionValue, selectionText, selectionEntityType, new int[0]));
                    }
                    break;
                case ReportBreakdownType.SCType:
                    {
                        var selectionValue = "SCType.SCType";
                        var selectionText = "SC Type";
                        var selectionEntityType = EntityType.SCType;

                        values.Add(GetValue(selectionValue, selectionText, selectionEntityType, new int[0]));
                    }
                    break;
                case ReportBreakdownType.Match:
                    {
                        string[] selectionKeys;
                        string[] selectionTexts;
                        // Each match key becomes "Match.<key>" with a Match entity type, for
                        // example "Match.RoundId" with the text "Round".
                        GetMatchBreakdownSelectionValues(productNumber, out selectionKeys, out selectionTexts);
                        count = selectionKeys.Length;
                        for (var index = 0; index < selectionKeys.Length; index++)
                        {
                            values.Add(GetValue("Match." + selectionKeys[index], selectionTexts[index], EntityType.GameAnalysisMatch, new int[0]));
                        }
                    }
                    break;
            }

            int[] sourceLayoutIds;
            string[] sourceLayoutTexts;
            LayoutType[] sourceLayoutTypes;
            int[][] sourceLayoutFieldIds;
            string[][] sourceLayoutFieldTexts;
            FPValueType[][] sourceLayoutFieldTypes;
            EntityType[][] sourceLayoutFieldEntityTypes;
            int[][] sourceLayoutFieldEntityIds;
            string[][] sourceLayoutFieldSuffixes;
            FPControlType[][] sourceLayoutFieldControlTypes;

            // Only breakdown types with a parent layout get values built from layout fields.
            if (ReportBreakdown.GetBreakdownTypeHasParentLayout(breakdownType))
            {
                LoadReportLayoutSourceLayoutFields(db, siteParams, reportLayoutId, rawSourceLayoutIds, out sourceLayoutIds, out sourceLayoutTexts, out sourceLayoutTypes, out sourceLayoutFieldIds, out sourceLayoutFieldTexts, out sourceLayoutFieldTypes, out sourceLayoutFieldEntityTypes, out sourceLayoutFieldEntityIds, out sourceLayoutFieldSuffixes, out sourceLayoutFieldControlTypes);
                for (int index1 = 0; index1 < sourceLayoutIds.Length; index1++)
                {
                    for (int index2 = 0; index2 < sourceLayoutFieldIds[index1].Length; index2++)
                    {
                        // if event sub-type field, need to merge with consultation key first
                        if (sourceLayoutFieldControlTypes[index1][index2] == FPControlType.MedicalEvent)
                        {
                            // A medical event field gets one extra value of the form
                            // "<item>.<layoutId>~<fieldId>^<n>", where n is the integer value of
                            // EntityType.Unknown. The value has no entity type.
                            var selectionValue = selectionSuffix + "." + sourceLayoutIds[index1].ToString(CultureInfo.InvariantCulture) + "~" + sourceLayoutFieldIds[index1][index2].ToString(CultureInfo.InvariantCulture) + "^" + ((int)EntityType.Unknown).ToString(CultureInfo.InvariantCulture);
                            var selectionText = sourceLayoutTexts[index1] + " - " + sourceLayoutFieldTexts[index1][index2];
                            var selectionEntityType = EntityType.Unknown;

                            values.Add(GetValue(selectionValue, selectionText, selectionEntityType, new int[0]));
                        }

                        // Only base entries (empty suffix) are expanded here. The entries built
                        // from binding items are not added to this list.
                        if (String.IsNullOrEmpty(sourceLayoutFieldSuffixes[index1][index2]))
                        {
                            string[] suffixes, texts;

                            // Each entity type gives one or more suffixes with matching texts. For
                            // example, a code type field in layout 12, field 5 gives
                            // "<item>.12~5.Code", with the text "<layout> - <field>".
                            switch (sourceLayoutFieldEntityTypes[index1][index2])
                            {
                                case EntityType.CodeType:
                                    suffixes = new string[] { ".Code" };
                                    texts = new string[] { "" };
                                    break;
                                case EntityType.Person:
                                    suffixes = new string[] { ".Person" };
                                    texts = new string[] { "" };
                                    break;
                                case EntityType.Tournament:
                                    suffixes = new string[] { ".TournamentTypeId" };
                                    texts = new string[] { " Tournament Type" };
                                    break;
                                case EntityType.SCType:
                                    suffixes = new string[] { ".ProgramType" };
                                    texts = new string[] { " Type" };
                                    break;
                                // Club fields use the club keys, such as ".ClubId". The first text
                                // is blanked, so the first choice reads as just "<layout> -
                                // <field>".
                                case EntityType.GameAnalysisClub:
                                    var ss1 = new string[0];
                                    var sss1 = new string[0];

                                    GetClubBreakdownSelectionValues(productNumber, out ss1, out sss1);

                                    suffixes = new string[ss1.Length];
                                    for (int bindingIndex2 = 0; bindingIndex2 < ss1.Length; bindingIndex2++)
                                    {
                                        suffixes[bindingIndex2] = "." + ss1[bindingIndex2];
                                        // A space is added in front of each key text so it reads
                                        // as a separate word after the field name.
                                        sss1[bindingIndex2] = " " + sss1[bindingIndex2];
                                    }
                                    sss1[0] = "";
                                    texts = sss1;
                                    break;
                                // Match fields get one value per match key. The first key,
                                // "Match", has a blank text, and later keys read like "<layout> -
                                // <field> Round".
                                case EntityType.GameAnalysisMatch:
                                    var ss2 = new string[0];
                                    var sss2 = new string[0];

                                    GetMatchBreakdownSelectionValues(productNumber, out ss2, out sss2);

                                    suffixes = new string[ss2.Length];
                                    for (int bindingIndex2 = 0; bindingIndex2 < ss2.Length; bindingIndex2++)
                                    {
                                        suffixes[bindingIndex2] = "." + ss2[bindingIndex2];
                                        sss2[bindingIndex2] = " " + sss2[bindingIndex2];
                                    }
                                    sss2[0] = "";
                                    texts = sss2;
                                    break;
                                default:
                                    suffixes = null;
                                    texts = null;
                                    break;
                            }
                            if (suffixes != null)
                            {
                                for (int index3 = 0; index3 < suffixes.Length; index3++)
                                {
                                    // Builds the value as "<item>.<layoutId>~<fieldId><suffix>".
                                    // GetCustomFilterItems reads the layout id and field id back
                                    // from the same '.' and '~' positions.
                                    var selectionValue = selectionSuffix + "." + sourceLayoutIds[index1].ToString(CultureInfo.InvariantCulture) + "~" + sourceLayoutFieldIds[index1][index2].ToString(CultureInfo.InvariantCulture) + suffixes[index3];
                                    var selectionText = sourceLayoutTexts[index1] + " - " + sourceLayoutFieldTexts[index1][index2] + texts[index3];

                                    var selectionEntityType = sourceLayoutFieldEntityTypes[index1][index2];
                                    var selectionEntityId = sourceLayoutFieldEntityIds[index1][index2];
                                    // The field's entity id becomes the value's only id, unless it
                                    // equals the integer value of EntityType.Unknown; then the id
                                    // list is empty.
                                    values.Add(GetValue(selectionValue, selectionText, selectionEntityType, selectionEntityId == (int)EntityType.Unknown ? new int[0] : new int[] { selectionEntityId }));
                                }
                            }
                        }
                    }
                }
            }


            var itemTypes = new ConversationLayout[0];
            // Conversation layouts are loaded only when some binding item is a trigger area or
            // rating item, because only those branches read them. Otherwise itemTypes stays empty.
            if (bindingItems.Any(x => IsTriggerAreaBindingItem(x) || IsTriggerArea2BindingItem(x) || IsRatingBindingItem(x) || IsRating2BindingItem(x)))
            {
                itemTypes = db.GetConversationLayouts(siteParams);
            }
            // Birth date parts are recognised by a key ending with one of these names, ignoring
            // case, such as "PersonDOBYear".
            var dateParts = new string[] { "DOBYear", "DOBMonth", "DOBDay" };
            foreach (var bindingItem in bindingItems)
            {
                // Binding items with no code type are added only when they match one of the
                // branches below. Any other item is skipped.
                if (bindingItem.CodeTypeId == (int)EntityType.Unknown)
                {
                    // A date part gives a value with no entity type. GetCustomFilterItems later
                    // fills it with year, month or day choices.
                    if (dateParts.Any(x => bindingItem.Key.EndsWith(x, StringComparison.OrdinalIgnoreCase)))
                    {
                        var selectionValue       = selectionSuffix + "." + bindingItem.Key; 
                        var selectionText        = bindingItem.Text;
                        var selectionEntityType  = EntityType.Unknown; 
                       
                        values.Add(GetValue(selectionValue, selectionText, selectionEntityType, new int[0]));
                    }
                    else if (bindingItem.Key == "SubEntity" && bindingItem.References.Any(x => x.BreakdownType == ReportBreakdownType.Conversation && x.MetadataFieldIndexes.FirstOrDefault() == (int)ConversationBreakdownType.SubEntity))
                    {
                        // A SubEntity item that points to the conversation breakdown's SubEntity
                        // field becomes a Conversation value. Its items are then the conversation
                        // layouts.
                        var selectionValue = selectionSuffix + "." + bindingItem.Key;
                        var selectionText = bindingItem.Text;
                        var selectionEntityType = EntityType.Conversation;

                        values.Add(GetValue(selectionValue, selectionText, selectionEntityType, new int[0]));
                        continue;
                    }
                    
                    // Keys that are "Person" or end in "Person" become a Person value, but only
                    // when one of their references is the Person breakdown's Id field.
                    if (bindingItem.Key == "Person" || bindingItem.Key.EndsWith("Person"))
                    {
                        // weird this is not covered by the .Code branch below...
                        // has field prefix, to avoid conflict with event node
                        if (bindingItem.References.Any(x => x.BreakdownType == ReportBreakdownType.Person && x.MetadataFieldIndexes.FirstOrDefault() == (int)PersonBreakdownType.Id))
                        {
                            var selectionValue = selectionSuffix + "." + bindingItem.Key;
                            var selectionText = bindingItem.Text;
                            var selectionEntityType = EntityType.Person;

                            values.Add(GetValue(selectionValue, selectionText, selectionEntityType, new int[0]));
                            continue;
                        }
                    }

                    // Trigger area and rating items become CodeType values. Their ids are the
                    // distinct code type ids found on all conversation layouts, leaving out the
                    // integer value of EntityType.Unknown.
                    if (IsTriggerAreaBindingItem(bindingItem))
                    {
                        var selectionValue = selectionSuffix + "." + bindingItem.Key;
                        var selectionText = bindingItem.Text;

                        // For example, layouts with trigger code types {4,4,0,7}, where Unknown is
                        // 0, give ids {4,7}.
                        values.Add(GetValue(selectionValue, selectionText, EntityType.CodeType, itemTypes.Select(x => x.TriggerCodeTypeId).Distinct().Where(x => x != (int)EntityType.Unknown).ToList()));
                    }
                    else if (IsTriggerArea2BindingItem(bindingItem))
                    {
                        var selectionValue = selectionSuffix + "." + bindingItem.Key;
                        var selectionText = bindingItem.Text;

                        values.Add(GetValue(selectionValue, selectionText, EntityType.CodeType, itemTypes.Select(x => x.TriggerCodeTypeId2).Distinct().Where(x => x != (int)EntityType.Unknown).ToList()));
                    }
                    else if (IsRatingBindingItem(bindingItem))
                    {
                        var selectionValue = selectionSuffix + "." + bindingItem.Key;
                        var selectionText = bindingItem.Text;

                        values.Add(GetValue(selectionValue, selectionText, EntityType.CodeType, itemTypes.Select(x => x.RatingCodeTypeId).Distinct().Where(x => x != (int)EntityType.Unknown).ToList()));
                    }
                    else if (IsRating2BindingItem(bindingItem))
                    {
                        var selectionValue = selectionSuffix + "." + bindingItem.Key;
                        var selectionText = bindingItem.Text;

                        values.Add(GetValue(selectionValue, selectionText, EntityType.CodeType, itemTypes.Select(x => x.RatingCodeTypeId2).Distinct().Where(x => x != (int)EntityType.Unknown).ToList()));
                    }
                    else if (bindingItem.Key == "ProgramType")
                    {
                        // weird this is not covered by the .Code branch below...
                        // has field prefix, to avoid conflict with event node
                        if (bindingItem.References.Any(x => x.BreakdownType == ReportBreakdownType.SCProgram && x.MetadataFieldIndexes.FirstOrDefault() == (int)SCProgramBreakdownType.TypeId))
                        {
                            // A ProgramType item becomes an SCType value, but only when one of its
                            // references is the SC program breakdown's TypeId field.
                            var selectionValue = selectionSuffix + "." + bindingItem.Key;
                            var selectionText = bindingItem.Text;
                            var selectionEntityType = EntityType.SCType;

                            values.Add(GetValue(selectionValue, selectionText, selectionEntityType, new int[0]));
                        }
                    }
                }
                else
                {
                    // An item with a code type always becomes a CodeType value ending in ".Code".
                    // For example, key "Status" gives "<item>.Status.Code", while "Status.Code" is
                    // left as it is.
                    var selectionValue = selectionSuffix + "." + bindingItem.Key;
                    if (!selectionValue.EndsWith(".Code", StringComparison.OrdinalIgnoreCase))
                    {
                        selectionValue += ".Code";
                    }
                    var selectionText = bindingItem.Text;
                    var selectionEntityType = EntityType.CodeType;
                    // may have additional entityIds - unknown just now!!! But once report is showing use actual results to filter by metadata.codesinuse
                    var ci = bindingItem.CodeTypeId;
                    int[] cii;
                    if (ci == (int)EntityType.Unknown)
                    {
                        cii = new int[0];
                    }
                    else
                    {
                        cii = new int[] { ci };
                    }
                    values.Add(GetValue(selectionValue, selectionText, selectionEntityType, cii));
                }
            }
            // Values may repeat a Value string. Callers that search this list take the first
            // match.
            return values;
        }

        /// <summary>
        /// True only for the RatingId2 key, and only when some reference points at the conversation
        /// thread breakdown's RatingId2 field as its first metadata field index. The three helpers
        /// below follow the same rule for their own keys.
        /// </summary>
        private static bool IsRating2BindingItem(ReportBindingItem bindingItem)
        {
            if (bindingItem.Key == ReportFilterStrings.RatingId2)
            {
                return bindingItem.References.Any(x => x.BreakdownType == ReportBreakdownType.ConversationThread && x.MetadataFieldIndexes.FirstOrDefault() == (int)ConversationThreadBreakdownType.RatingId2);
            }
            return false;
        }

        private static bool IsRatingBindingItem(ReportBindingItem bindingItem)
        {
            if (bindingItem.Key == ReportFilterStrings.RatingId)
            {
                return bindingItem.References.Any(x => x.BreakdownType == ReportBreakdownType.ConversationThread && x.MetadataFieldIndexes.FirstOrDefault() == (int)ConversationThreadBreakdownType.RatingId);
            }
            return false;
        }

        private static bool IsTriggerAreaBindingItem(ReportBindingItem bindingItem)
        {
            if (bindingItem.Key == ReportFilterStrings.TriggerAreaId)
            {
                return bindingItem.References.Any(x => x.BreakdownType == ReportBreakdownType.ConversationThread && x.MetadataFieldIndexes.FirstOrDefault() == (int)ConversationThreadBreakdownType.TriggerAreaId);
            }
            return false;
        }

        private static bool IsTriggerArea2BindingItem(ReportBindingItem bindingItem)
        {
            if (bindingItem.Key == ReportFilterStrings.TriggerAreaId2)
            {
                return bindingItem.References.Any(x => x.BreakdownType == ReportBreakdownType.ConversationThread && x.MetadataFieldIndexes.FirstOrDefault() == (int)ConversationThreadBreakdownType.TriggerAreaId2);
            }
            return false;
        }

        /// <summary>
        /// Wraps one choice. The id list is stored as given, not copied.
        /// </summary>
        private static ReportFilterSelectionValue GetValue(string selectionValue, string selectionText, EntityType selectionEntityType, IList<int> selectionEntityIds)
        {
            return new ReportFilterSelectionValue()
            {
                Value = selectionValue,
                Text = selectionText,
                EntityIds = selectionEntityIds,
                EntityType = selectionEntityType
            };
        }

        /// <summary>
        /// One bindable value: the selection field string it matches, its display text, and the
        /// entity type and ids used to load the values a user can pick.
        /// </summary>
        public class ReportFilterSelectionValue
        {
            /// <summary>
            /// The defaults give an empty value with no entity type and no ids, so an object
            /// created without setting these properties never holds nulls.
            /// </summary>
            public string Value { get; set; } = string.Empty;
            public string Text { get; set; } = string.Empty;
            public EntityType EntityType { get; set; } = EntityType.Unknown;
            public IList<int> EntityIds { get; set; } = new List<int>();
        }

        /// <summary>
        /// Binding item keys that are compared exactly and case-sensitively with ==.
        /// </summary>
        private static class ReportFilterStrings
        {
            public const string ProgramType = "ProgramType";
            public const string SCType = "SCType";
            public const string TriggerAreaId = "TriggerAreaId";
            public const string TriggerAreaId2 = "TriggerAreaId2";
            public const string RatingId = "RatingId";
            public const string RatingId2 = "RatingId2";
        }

        /// <summary>
        /// Describes a match using the names of its two teams. A team id missing from
        /// clubNameDictionary is added to it with the name "Unknown", so the caller's dictionary
        /// grows, and later lookups for that id find "Unknown".
        /// </summary>
        public static string GetDescription(Match match, System.Collections.Generic.Dictionary<int, string> clubNameDictionary, bool isCricket)
        {
            var texts = new string[2];
            for (int index = 0; index < 2; index++)
            {
                var teamId = match.GetTeamId(index);
                if (!clubNameDictionary.TryGetValue(teamId, out texts[index]))
                {
                    texts[index] = "Unknown";
                    clubNameDictionary.Add(teamId, texts[index]);
                }
            }
            // The two team names are passed in team order, index 0 then index 1.
            return CommonAMSData.FormatMatchDescriptionAMS(match, texts[0], texts[1], isCricket);
        }

        /// <summary>
        /// Note - dynamic search aginst MetadataRef metadata only, not specifically products etc?
        /// Only switches based on "hasLayout" and entityId (codeTypeId)
        /// </summary>
        public static IList<ReportCustomFilter> GetCustomFilters(IDataAccess dataAccess, IGADataAccess gaDataAccess,
            UserContextRoleMember roleMember, SiteParametersContext store, ProductNumber productNumber, SiteParametersContext siteParams, Sport sport,
            ReportDefinition definition, int reportLayoutId,
            bool existingOnly,
            string[] existingKeys, int[][] existingItemIds,
            bool onlyVisibleConversations, bool applyWhiteList)
        {
            // Uses the definition's data source breakdowns, and passes the definition on so the
            // binding lookups in LoadBreakdownSelectionValues can use it.
            return GetCustomFilters(dataAccess, gaDataAccess, roleMember, store, productNumber, siteParams,
                sport, definition.DataSource.Breakdowns,
                reportLayoutId,
                existingOnly, existingKeys, existingItemIds,
                onlyVisibleConversations, definition, applyWhiteList);
        }

        /// <summary>
        /// One filter per breakdown selection, in breakdown order. With existingOnly, a selection is
        /// kept only when its field is one of existingKeys. Its items are the values of the entity
        /// type that LoadBreakdownSelectionValues gives the field (restricted to the selection's
        /// white list when applyWhiteList is set and the list is not empty); its selected values are
        /// the ids saved for its key, else the selection's default selection.
        /// </summary>
        public static IList<ReportCustomFilter> GetCustomFilters(IDataAccess dataAccess, IGADataAccess gaDataAccess,
            UserContextRoleMember roleMember, SiteParametersContext store, ProductNumber productNumber, SiteParametersContext siteParams, Sport sport,
            ReportBreakdown[] breakdowns, int reportLayoutId,
            bool existingOnly,
            string[] existingKeys, int[][] existingItemIds,
            bool onlyVisibleConversations, ReportDefinition definition, bool applyWhiteList)
        {
            // The first pass pairs each kept selection with its entity type and ids. The second
            // pass turns each pair into a filter, keeping the breakdown and selection order.
            var details = new List<BreakdownSelectionDetails>();
            // Source layout ids are loaded at most once per call, and only when the first
            // selection is kept. Every detail is therefore created after this array has been
            // fetched.
            int[] sourceLayoutIds = null;
            foreach (var breakdown in breakdowns)
            {
                // The selection values of a breakdown are loaded once, and only when one of its
                // selections is kept.
                List<ReportFilterSelectionValue> values = null;
                foreach (var selection in breakdown.Selections)
                {
                    // With existingOnly and no keys, every selection is skipped and the result is
                    // empty.
                    if (existingOnly && (existingKeys == null || Array.IndexOf(existingKeys, selection.Field) < 0))
                    {
                        continue;
                    }
                    if (values == null)
                    {
                        if (sourceLayoutIds == null)
                        {
                            sourceLayoutIds = dataAccess.FindSourceLayoutIdsByReportLayout(reportLayoutId);
                        }
                        // The values are built once per breakdown and then shared by all of that
                        // breakdown's kept selections.
                        values = LoadBreakdownSelectionValues(dataAccess, siteParams, sport, productNumber, reportLayoutId, sourceLayoutIds, breakdown.Type, definition);
                    }
                    // The field must equal a value exactly, including case. The first match wins.
                    var value = values.FirstOrDefault(x => x.Value == selection.Field);
                    // A field with no matching value becomes Unknown with no ids. It can still get
                    // layout, date or True/False items in GetCustomFilterItems.
                    details.Add(value == null
                        ? new BreakdownSelectionDetails(breakdown, selection, EntityType.Unknown, new int[0])
                        : new BreakdownSelectionDetails(breakdown, selection, value.EntityType, value.EntityIds));
                }
            }

            var filters = new List<ReportCustomFilter>(details.Count);
            foreach (var detail in details)
            {
                // Only a Cricket product number changes how match descriptions are formatted.
                var items = GetCustomFilterItems(dataAccess, gaDataAccess, roleMember, store, productNumber == ProductNumber.Cricket, sourceLayoutIds, onlyVisibleConversations, detail);
                var whiteList = detail.Selection.WhiteList;
                // When the white list is applied and is not empty, only items whose value appears
                // in it are kept. An empty white list keeps every item.
                if (applyWhiteList && whiteList.Length > 0)
                {
                    items = items.Where(x => whiteList.Contains(x.Value)).ToList();
                }
                // When a key appears more than once, the first match is used. Its ids come from
                // the array at the same position.
                var keyIndex = existingKeys == null ? -1 : Array.IndexOf(existingKeys, detail.Selection.Field);
                // Saved ids win over the selection's default selection. Both are copied into a new
                // list.
                IList<int> selectedValues = keyIndex >= 0 ? existingItemIds[keyIndex].ToList() : detail.Selection.DefaultSelection.ToList();
                filters.Add(new ReportCustomFilter(detail.Selection, items, selectedValues));
            }
            return filters;
        }

        /// <summary>
        /// The pickable values of one selection, by its entity type. A selection with no entity type
        /// offers layouts (Layout breakdown), birth date parts (DOBYear/DOBMonth/DOBDay keys) or
        /// True/False (a check box layout field); any other gets no items.
        /// </summary>
        private static IList<ReportCustomFilterItem> GetCustomFilterItems(IDataAccess dataAccess, IGADataAccess gaDataAccess, UserContextRoleMember roleMember, SiteParametersContext store, bool isCricket, int[] sourceLayoutIds, bool onlyVisibleConversations, BreakdownSelectionDetails detail)
        {
            // A new dictionary is built for each call, so loaded values are not shared between
            // filters.
            var entityDictionary = new EntityDictionary();
            switch (detail.EntityType)
            {
                case EntityType.CodeType:
                    // The items are the codes of every code type that AddValuesFromCodeTypes loads
                    // for the detail's ids. Each item uses the code's text and code id.
                    EntityDictionaryDataAccess.AddValuesFromCodeTypes(entityDictionary.CodeTypeDictionary, dataAccess, detail.EntityIds, store);
                    return entityDictionary.CodeTypeDictionary.Values.SelectMany(x => x.Codes).Select(x => new ReportCustomFilterItem(x.Text, x.CodeId)).ToList();
                case EntityType.Person:
                    // Persons are requested with no regions, gender -1 and an empty search text,
                    // sorted by last name and then first name. Their text reads "Last, First".
                    var persons = dataAccess.GetCommonPersons(roleMember, store,
                        new GetCommonPersonsParams() { RegionIds = new HashSet<int>(), Genders = new int[] { -1 }, SearchText = string.Empty },
                        new PersonFieldIndex[] { PersonFieldIndex.fldPerson, PersonFieldIndex.fldLastName, PersonFieldIndex.fldFirstName },
                        new PersonFieldIndex[] { PersonFieldIndex.fldLastName, PersonFieldIndex.fldFirstName });
                    return persons.Select(x => new ReportCustomFilterItem(x.LastName + ", " + x.FirstName, x.PersonId)).ToList();
                case EntityType.Group:
                case EntityType.Camp:
                    // Group and Camp share this path, and only the group type differs. The items
                    // are sorted by name.
                    var groupType = detail.EntityType == EntityType.Camp ? FenlaNor.AMS.Core.CodeId_GroupType.Camp : FenlaNor.AMS.Core.CodeId_GroupType.Standard;
                    EntityDictionaryDataAccess.AddValuesForGroups(roleMember, entityDictionary.GroupDictionary, dataAccess, store, new FenlaNor.AMS.Core.CodeId_GroupType[] { groupType }, null);
                    return entityDictionary.GroupDictionary.Values.OrderBy(x => x.Name).Select(x => new ReportCustomFilterItem(x.Name, x.GroupId)).ToList();
                case EntityType.ConsultationGroup:
                    // Consultation groups are loaded with the AllCombined group type.
                    EntityDictionaryDataAccess.AddValuesForConsultationGroups(roleMember, entityDictionary.ConsultationGroupDictionary, dataAccess, store, new FenlaNor.AMS.Core.CodeId_GroupType[] { FenlaNor.AMS.Core.CodeId_GroupType.AllCombined }, null);
                    return GetCustomFilterItems(entityDictionary.ConsultationGroupDictionary);
                case EntityType.SCType:
                    EntityDictionaryDataAccess.AddValuesForSCTypes(entityDictionary, dataAccess, null);
                    // Strength and conditioning types are listed in their sort order, not by name.
                    return entityDictionary.SCTypeDictionary.Values.OrderBy(x => x.SortOrder).Select(x => new ReportCustomFilterItem(x.Name, x.TypeId)).ToList();
                case EntityType.Region:
                    // Regions are loaded from the role member's region id.
                    EntityDictionaryDataAccess.AddValuesForRegion(entityDictionary, dataAccess.Orm, roleMember.RegionId);
                    return GetCustomFilterItems(entityDictionary.RegionDictionary);
                case EntityType.Tournament:
                    return dataAccess.GetTournamentsByTournamentIds(new TournamentFieldIndex[] { TournamentFieldIndex.fldTournament, TournamentFieldIndex.fldName }, null)
                        .Select(x => new ReportCustomFilterItem(x.Name, x.TournamentId)).ToList();
                case EntityType.TournamentType:
                    EntityDictionaryDataAccess.AddValuesForTournamentType(entityDictionary, dataAccess.Orm);
                    return GetCustomFilterItems(entityDictionary.TournamentTypeDictionary);
                case EntityType.GameAnalysisSeason:
                    EntityDictionaryDataAccess.AddValuesForSeasons(entityDictionary, gaDataAccess, null);
                    return GetCustomFilterItems(entityDictionary.SeasonDictionary);
                case EntityType.GameAnalysisSeries:
                    EntityDictionaryDataAccess.AddValuesForSeries(entityDictionary, gaDataAccess, null);
                    return GetCustomFilterItems(entityDictionary.SeriesDictionary);
                case EntityType.GameAnalysisClub:
                    return gaDataAccess.GetClubsByClubIds(new ClubFieldIndex[] { ClubFieldIndex.fldClub, ClubFieldIndex.fldName }, null)
                        .Select(x => new ReportCustomFilterItem(x.Name, x.ClubId)).ToList();
                case EntityType.GameAnalysisMatch:
                    // Matches are loaded with their team and date fields so GetDescription can
                    // name both clubs.
                    var matches = gaDataAccess.GetMatchesByMatchIds(new MatchFieldIndex[] { MatchFieldIndex.fldMatch, MatchFieldIndex.fldTeamA, MatchFieldIndex.fldTeamB, MatchFieldIndex.fldMatchDate, MatchFieldIndex.fldDateStart, MatchFieldIndex.fldDateEnd }, null);
                    var clubNames = CommonAMSData.LoadClubIdToName(gaDataAccess, matches);
                    // Club names are loaded once for all matches. GetDescription adds "Unknown"
                    // for any team it cannot find.
                    return matches.Select(x => new ReportCustomFilterItem(GetDescription(x, clubNames, isCricket), x.MatchId)).ToList();
                case EntityType.Conversation:
                    // Inactive conversation layouts are left out when only visible ones are asked for.
                    return dataAccess.GetConversationLayouts(store).Where(x => !onlyVisibleConversations || x.IsActive)
                        .Select(x => new ReportCustomFilterItem(x.Title, x.Id)).ToList();
                case EntityType.Unknown:
                    var field = detail.Selection.Field;
                    // In a Layout breakdown the items are the source layouts themselves. This test
                    // runs before the date checks, so a date field in a Layout breakdown also gets
                    // layouts.
                    if (detail.Breakdown.Type == ReportBreakdownType.Layout)
                    {
                        return dataAccess.FindMultiByLayoutId(sourceLayoutIds, false, new LayoutFieldIndex[] { LayoutFieldIndex.fldLayout, LayoutFieldIndex.fldName }, null)
                            .Select(x => new ReportCustomFilterItem(x.Name, x.LayoutId)).ToList();
                    }
                    // Date parts are matched by the field's ending, ignoring case, just as
                    // LoadBreakdownSelectionValues matches them.
                    if (field.EndsWith("DOBYear", StringComparison.OrdinalIgnoreCase))
                    {
                        return GetYearItems();
                    }
                    if (field.EndsWith("DOBMonth", StringComparison.OrdinalIgnoreCase))
                    {
                        return GetMonthItems();
                    }
                    if (field.EndsWith("DOBDay", StringComparison.OrdinalIgnoreCase))
                    {
                        return GetDayItems();
                    }
                    // "Item.layout~field" names a layout field itself.
                    int layoutId, fieldId;
                    // The dot is the first '.' and the tilde is the first '~', and the layout id
                    // must lie between them.
                    var tilde = field.IndexOf('~');
                    var dot = field.IndexOf('.');
                    // For "<item>.12~5", layout 12 and field 5 are parsed and the field must be a
                    // check box. "<item>.12~5.Code" fails, because "5.Code" is not a number.
                    if (dot > 0 && tilde > dot
                        && int.TryParse(field.Substring(dot + 1, tilde - dot - 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out layoutId)
                        && int.TryParse(field.Substring(tilde + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out fieldId)
                        && dataAccess.GetLayoutFieldsByLayoutId(layoutId).Any(x => x.FieldId == fieldId && x.ControlType == FPControlType.CheckBox))
                    {
                        return GetBooleanItems();
                    }
                    // Any other field with no entity type gets an empty list rather than null.
                    return new List<ReportCustomFilterItem>();
                default:
                    return new List<ReportCustomFilterItem>();
            }
        }

        /// <summary>
        /// Builds items from a description-and-id dictionary, with the description as text and the
        /// id as value, in the dictionary's enumeration order.
        /// </summary>
        private static IList<ReportCustomFilterItem> GetCustomFilterItems(Dictionary<int, DescriptionIdDictionaryItem> dictionary)
        {
            return dictionary.Values.Select(x => new ReportCustomFilterItem(x.Description, x.Id)).ToList();
        }

        /// <summary>
        /// One kept breakdown selection, with the entity type and ids found for its field by
        /// LoadBreakdownSelectionValues. It carries these from the first pass of GetCustomFilters
        /// to GetCustomFilterItems.
        /// </summary>
        private sealed class BreakdownSelectionDetails
        {
            public readonly ReportBreakdown Breakdown;
            public readonly ReportBreakdownSelection Selection;
            public readonly EntityType EntityType;
            public readonly IList<int> EntityIds;
            public BreakdownSelectionDetails(ReportBreakdown breakdown, ReportBreakdownSelection selection, EntityType entityType, IList<int> entityId)
            {
                this.Breakdown = breakdown;
                this.Selection = selection;
                this.EntityType = entityType;
                this.EntityIds = entityId;
            }
        }
        #endregion Load Data

        #endregion Generate Filters
    }
}
