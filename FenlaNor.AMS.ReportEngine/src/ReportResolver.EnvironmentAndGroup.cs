/*
 * Builds the lists of bindable field keys that report data sources expose, and turns those dotted
 * keys back into values when a report runs. GetDataBindingItems picks a per-type builder from the
 * breakdown type. The environment builders nest prefixed key sets ("Reporter.", "Parameters.",
 * "FilterN.", "ItemN.") through AppendChildDataBindingItems. At resolve time,
 * ResolveValue_Environment and ResolveValue_Group split a key with SplitField and answer flat keys
 * directly. They hand prefixed keys down to ResolveValue_Person, ResolveValue_Code,
 * ResolveValue_EnvironmentFilter and ResolveValue_EnvironmentFilterItem, turning 1-based slot
 * numbers into 0-based indexes on the way. Every resolver returns a ReportResolverValueType tag
 * next to an object value, and None, paired with a null value, means the key could not be
 * resolved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DalneTor.Core;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    public sealed partial class ReportResolver : IReportResolver
    {
        #region Reporting data binding metadata

        /// <summary>
        /// Maps each breakdown type to exactly one builder. A type with no case here throws
        /// ArgumentOutOfRangeException, so a new ReportBreakdownType member needs its own case. The
        /// MedicalEvent and StoredFile builders take an extra true argument, and several builders
        /// take no site parameters or sport at all.
        /// </summary>
        private static ReportBindingItem[] GetDataBindingItems(SiteParametersContext siteParams, Sport sport, ReportBreakdownType breakdownType)
        {
            switch (breakdownType)
            {
                case ReportBreakdownType.Group: return GetDataBindingItems_Group(siteParams, sport);
                case ReportBreakdownType.Person: return GetDataBindingItems_Person(siteParams, sport);
                case ReportBreakdownType.Layout: return GetDataBindingItems_Layout();
                case ReportBreakdownType.Assessment: return GetDataBindingItems_Assessment(siteParams, sport);
                case ReportBreakdownType.MedicalEventCategory1: return GetDataBindingItems_MedicalEventCategory1();
                case ReportBreakdownType.MedicalEventCategory2: return GetDataBindingItems_MedicalEventCategory2();
                case ReportBreakdownType.MedicalEventCategory3: return GetDataBindingItems_MedicalEventCategory3();
                case ReportBreakdownType.MedicalEvent: return GetDataBindingItems_MedicalEvent(siteParams, sport, true);
                case ReportBreakdownType.Consultation: return GetDataBindingItems_Consultation(siteParams, sport);
                case ReportBreakdownType.Audit: return GetDataBindingItems_Audit(siteParams, sport);
                case ReportBreakdownType.ScheduleItem: return GetDataBindingItems_ScheduleItem(siteParams, sport);
                case ReportBreakdownType.SCPersonSession: return GetDataBindingItems_SCPersonSession(siteParams, sport);
                case ReportBreakdownType.SCEntitySessionExercise: return GetDataBindingItems_SCEntitySessionExercise(siteParams, sport);
                case ReportBreakdownType.SCExercise: return GetDataBindingItems_SCExercise();
                case ReportBreakdownType.SCSession: return GetDataBindingItems_SCSession(siteParams, sport);
                case ReportBreakdownType.SCSessionElement: return GetDataBindingItems_SCSessionElement(siteParams, sport);
                case ReportBreakdownType.Day: return GetDataBindingItems_Day();
                case ReportBreakdownType.Role: return GetDataBindingItems_Role();
                case ReportBreakdownType.RoleMembership: return GetDataBindingItems_RoleMembership(siteParams, sport);
                case ReportBreakdownType.StoredFile: return GetDataBindingItems_StoredFile(siteParams, sport, true);
                case ReportBreakdownType.Match: return GetDataBindingItems_Match(siteParams, sport);
                case ReportBreakdownType.Region: return GetDataBindingItems_Region();
                case ReportBreakdownType.AppActivity: return GetDataBindingItems_AppActivity();
                case ReportBreakdownType.Season: return GetDataBindingItems_Season();
                case ReportBreakdownType.Series: return GetDataBindingItems_Series();
                case ReportBreakdownType.Venue: return GetDataBindingItems_Venue();
                case ReportBreakdownType.Club: return GetDataBindingItems_Club(siteParams, sport);
                case ReportBreakdownType.Trx: return GetDataBindingItems_Trx(siteParams, sport);
                case ReportBreakdownType.TrxCricket: return GetDataBindingItems_TrxCricket(siteParams, sport);
				case ReportBreakdownType.TournamentType: return GetDataBindingItems_TournamentType();
                case ReportBreakdownType.Tournament: return GetDataBindingItems_Tournament();
                case ReportBreakdownType.Conversation: return GetDataBindingItems_Conversation(siteParams, sport);
                case ReportBreakdownType.ConversationThread: return GetDataBindingItems_ConversationThread(siteParams, sport);
                case ReportBreakdownType.ConversationThreadRole: return GetDataBindingItems_ConversationThreadRole(siteParams, sport);
                case ReportBreakdownType.ConversationThreadComment: return GetDataBindingItems_ConversationThreadComment(siteParams, sport);
                case ReportBreakdownType.ConversationLayout: return GetDataBindingItems_ConversationLayout();
                case ReportBreakdownType.SCProgram: return GetDataBindingItems_SCProgram(siteParams, sport);
                case ReportBreakdownType.SCWeek: return GetDataBindingItems_SCWeek(siteParams, sport);
                case ReportBreakdownType.SCPersonProgram: return GetDataBindingItems_SCPersonProgram(siteParams, sport);
                case ReportBreakdownType.SCPersonWeek: return GetDataBindingItems_SCPersonWeek(siteParams, sport);
                case ReportBreakdownType.SCType: return GetDataBindingItems_SCType();
                case ReportBreakdownType.Player: return GetDataBindingItems_Player(siteParams, sport);
                case ReportBreakdownType.CodeType: return GetDataBindingItems_CodeType();
                case ReportBreakdownType.Code: return GetDataBindingItems_Code();
                case ReportBreakdownType.Year: return GetDataBindingItems_Year();
                case ReportBreakdownType.Week: return GetDataBindingItems_Week();
                case ReportBreakdownType.StatType: return GetDataBindingItems_StatType(siteParams, sport);
                case ReportBreakdownType.QualifierValue: return GetDataBindingItems_QualifierValue(siteParams, sport);
                default: throw new ArgumentOutOfRangeException("breakdownType", "Unexpected breakdown type = " + breakdownType);
            }
        }
        /// <summary>
        /// ToArray hands each caller a new array, so adding to or removing from the result does not
        /// change the static _dataBindingItems_EnvironmentFilterItem list. The ReportBindingItem
        /// objects themselves are the same instances held in that static list.
        /// </summary>
        private static ReportBindingItem[] GetDataBindingItems_EnvironmentFilterItem()
        {
            List<ReportBindingItem> bindingItems = new List<ReportBindingItem>(_dataBindingItems_EnvironmentFilterItem);
            return bindingItems.ToArray();
        }
        /// <summary>
        /// itemIndex is a 0-based position in the filter's SelectedValues, not a value. For
        /// example, with SelectedValues [7, 3] and itemIndex 1, the selected value is 3. "Text"
        /// then returns the Text of the first Items entry whose Value is 3, and "Value" returns 3
        /// as Int32.
        /// </summary>
        private static ReportResolverValueType ResolveValue_EnvironmentFilterItem(string keyField, out Object value, ReportEnvironment environment, int filterIndex, int itemIndex)
        {
            switch (keyField)
            { 
                case "Text":
                    // Neither index is checked here. ResolveValue_EnvironmentFilter only calls
                    // this after checking itemIndex against SelectedValues.Count, and
                    // ResolveValue_Environment checks filterIndex against Filters.Length before
                    // that.
                    int temp = environment.Filters[filterIndex].SelectedValues[itemIndex];
                    ReportCustomFilterItem filterItem = environment.Filters[filterIndex].Items.FirstOrDefault(x => x.Value == temp);
                    // A selected value that matches no item gives an empty string rather than
                    // null, so a text output for that item stays blank.
                    value = filterItem?.Text ?? string.Empty;
                    return ReportResolverValueType.String;

                case "Value":
                    value = environment.Filters[filterIndex].SelectedValues[itemIndex];
                    return ReportResolverValueType.Int32;
            }
            // Any other item field name yields None with a null value.
            value = null;
            return ReportResolverValueType.None;
        }
        private static ReportBindingItem[] GetDataBindingItems_EnvironmentFilter() // [e.g. List] "Filter.Item1.Value", "Filter.Item1.Text", ... [Not Nested, part of Environment model class] X:source Y:destination
        {
            List<ReportBindingItem> bindingItems = new List<ReportBindingItem>(_dataBindingItems_EnvironmentFilter);
            // Advertises ten item slots, giving keys like "Item3.Text". Resolution accepts any
            // positive slot up to SelectedValues.Count, so with twelve selected values
            // "Item12.Value" still resolves even though it is not listed.
            for (int iItem = 1; iItem <= 10; iItem++)
            {
                // The key prefix is built with invariant culture, for example "Item3.", and the
                // display label is built as "Item 3 ".
                AppendChildDataBindingItems(bindingItems, GetDataBindingItems_EnvironmentFilterItem(), "Item" + iItem.ToString(CultureInfo.InvariantCulture) + ".", "Item " + iItem.ToString() + " ", null);
            }
            return bindingItems.ToArray();
        }
        /// <summary>
        /// The "Environment" items: the report-wide values, the reporter's person fields under
        /// "Reporter.", the definition's parameters under "Parameters." and the filter slots
        /// "Filter1." to "Filter10." (1-based, as ResolveValue_Environment parses them).
        /// </summary>
        public static ReportBindingItem[] GetDataBindingItems_Environment(SiteParametersContext siteParams, Sport sport, ReportDefinition definition)
        {
            List<ReportBindingItem> bindingItems = new List<ReportBindingItem>(_dataBindingItems_Environment);
            // The whole person item list is nested under "Reporter.", so each person key such as a
            // name field also appears as "Reporter.<key>". At resolve time these keys go to
            // ResolveValue_Person for the environment's current person.
            AppendChildDataBindingItems(bindingItems, GetDataBindingItems_Person(siteParams, sport), "Reporter.", "Reporter ", null);
            // With no definition, the parameter items are simply not listed.
            // ResolveValue_Environment still resolves a "Parameters.X" key from EnvironmentData if
            // X is present there.
            if (definition != null)
            {
                AppendChildDataBindingItems(bindingItems, GetDataBindingItems_EnvironmentParameters(definition), "Parameters.", "Parameter ", null);
            }
            // Each of the ten filter slots nests the filter items, which in turn nest ten item
            // slots. The list therefore grows by ten times (filter fields plus ten times the item
            // fields).
            for (int iFilter = 1; iFilter <= 10; iFilter++)
            {
                AppendChildDataBindingItems(bindingItems, GetDataBindingItems_EnvironmentFilter(), "Filter" + iFilter.ToString(CultureInfo.InvariantCulture) + ".", "Filter " + iFilter.ToString() + " ", null);
            }
            return bindingItems.ToArray();
        }
        /// <summary>
        /// One item per definition parameter, with the parameter name used as both key and label.
        /// The value type and code type are left unknown here. The type that is returned is chosen
        /// at resolve time from the stored ReportExpression type.
        /// </summary>
        private static ReportBindingItem[] GetDataBindingItems_EnvironmentParameters(ReportDefinition definition)
        {
            List<ReportBindingItem> bindingItems = new List<ReportBindingItem>();
            foreach (ReportParameter parameter in definition.Parameters.Parameters)
            {
                bindingItems.Add(new ReportBindingItem(parameter.Name, parameter.Name, FPValueType.Unknown, FP.UnknownId, (int)FPCodeTypeId.Unknown, ReportBindingReference.None));
            }
            return bindingItems.ToArray();
        }
        /// <summary>
        /// filterIndex is 0-based, and keyField is what remains after the "FilterN." prefix. A flat
        /// key such as "Text" reads filter-level data. A dotted key must start with "ItemN" to
        /// reach one selected item.
        /// </summary>
        private static ReportResolverValueType ResolveValue_EnvironmentFilter(string keyField, out Object value, ReportEnvironment environment, int filterIndex)
        {
            string keyField0;
            string keyFieldRemainder;
            SplitField(keyField, null, out keyField0, out keyFieldRemainder);
            // An empty remainder means the key had no further dot part, so only the filter-level
            // names below apply.
            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyField0)
                {
                    case "Text":
                        value = environment.Filters[filterIndex].Selection.Text;
                        return ReportResolverValueType.String;

                    case "Field":
                        value = environment.Filters[filterIndex].Selection.Field;
                        return ReportResolverValueType.String;

                    case "SelectedItemsCount":
                        // Counts the selected values, not the available Items.
                        value = environment.Filters[filterIndex].SelectedValues.Count;
                        return ReportResolverValueType.Int32;

                    case "SelectedItemsDescription":
                        // Summary form: one selection gives its text, two or more give "N
                        // selected", and none gives "0 selected".
                        value = GetSelectedFilterItemsDescription(environment, filterIndex, false);
                        return ReportResolverValueType.String;
                }
                value = null;
                return ReportResolverValueType.None;
            }
            // selected items
            int indexItem = 0;
            // TryParse leaves indexItem at 0 when the suffix is not a number, for example "ItemX".
            // "Item0" also yields 0, and the range check below rejects both.
            if (keyField0.StartsWith("Item", StringComparison.Ordinal))
                int.TryParse(keyField0.Substring("Item".Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out indexItem);
            if (indexItem > 0 && indexItem <= environment.Filters[filterIndex].SelectedValues.Count)
            {
                // Converts the 1-based slot to a 0-based index. For example, "Item2.Text" with
                // three selected values resolves "Text" at index 1.
                return ResolveValue_EnvironmentFilterItem(keyFieldRemainder, out value, environment, filterIndex, indexItem - 1);
            }
            value = null;
            return ReportResolverValueType.None;
        }
        /// <summary>
        /// filterItemTexts holds the selected integer values, not texts. Exactly one selection
        /// returns the matching item's text whatever isFull is. Otherwise isFull picks a
        /// comma-joined list of texts or a count summary. Example: values [4, 9] with items 4 "A"
        /// and 9 "B" give "A, B" when full and "2 selected" otherwise.
        /// </summary>
        private static string GetSelectedFilterItemsDescription(ReportEnvironment environment, int filterIndex, bool isFull)
        {
            IList<int> filterItemTexts = environment.Filters[filterIndex].SelectedValues;
            // single selection value
            if (filterItemTexts.Count == 1)
            {
                return environment.Filters[filterIndex].Items.FirstOrDefault(x => x.Value == filterItemTexts[0])?.Text ?? string.Empty;
            }
            // full list joined
            else if (isFull)
            {
                string result = "";
                string delim = "";
                // With zero selections the full form returns an empty string, because this loop
                // does not run.
                for (int iList = 0; iList < filterItemTexts.Count; iList++)
                {
                    // Each selected value takes a linear scan of Items, and the first match wins.
                    // The output follows the order of SelectedValues, not the order of Items. A
                    // value with no matching item adds nothing and no delimiter.
                    for (int iItem = 0; iItem < environment.Filters[filterIndex].Items.Count; iItem++)
                    {
                        if (environment.Filters[filterIndex].Items[iItem].Value == filterItemTexts[iList])
                        {
                            result = result + delim + environment.Filters[filterIndex].Items[iItem].Text;
                            delim = ", ";
                            break;
                        }
                    }
                }
                return result;
            }
            // simple summary
            else
            {
                // Reached for zero or two or more selections when isFull is false.
                return filterItemTexts.Count.ToString() + " selected";
            }
        }
        /// <summary>
        /// coreRowIndex and coreRowCount come from the caller and are echoed as CurrentRowIndex and
        /// RowCount. benchmarkInfo is null on every path except the Reporter person path, where
        /// ResolveValue_Person supplies it.
        /// </summary>
        private static ReportResolverValueType ResolveValue_Environment(string keyField, out Object value, out ReportBenchmarkInfo benchmarkInfo, StoreLevel storeLevel, int coreRowIndex, int coreRowCount)
        {
            string keyField0;
            string keyFieldRemainder;
            SplitField(keyField, null, out keyField0, out keyFieldRemainder);
            // CORE row details
            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                benchmarkInfo = null;
                // Flat keys are matched on the full keyField. The default branch parses keyField0
                // instead.
                switch (keyField)
                {
                    case "CurrentRowIndex":
                        value = coreRowIndex;
                        return ReportResolverValueType.Int32;

                    case "RowCount":
                        value = coreRowCount;
                        return ReportResolverValueType.Int32;

                    case "GroupIds":
                        // Ids are joined with a bare comma. For example, group ids 12 and 40 give
                        // "12,40", and an empty collection gives "".
                        value = string.Join(",", storeLevel.Environment.GroupIds);
                        return ReportResolverValueType.String;

                    case "PersonIds":
                        value = string.Join(",", storeLevel.Environment.PersonIds);
                        return ReportResolverValueType.String;

                    case "IsExporting":
                        // Boolean flags are returned as Int32 1 or 0 rather than as a boolean
                        // type. The same applies to the other flags in this switch.
                        value = (storeLevel.Environment.IsExporting ? 1 : 0);
                        return ReportResolverValueType.Int32;

                    case "ShowMode":
                        value = storeLevel.Environment.ShowMode;
                        return ReportResolverValueType.Int32;

                    case "ShowModeText":
                        value = AssessmentDefaultShowModeHelper.GetPluralText(storeLevel.Environment.SiteParameters, storeLevel.Environment.ShowMode);
                        return ReportResolverValueType.String;

                    case "OfflineApplicationType":
                        value = (int)storeLevel.Environment.OfflineApplicationType;
                        return ReportResolverValueType.Int32;

                    case "CurrentGroupMembersOnly":
                        value = (storeLevel.Environment.CurrentGroupMembersOnly ? 1 : 0);
                        return ReportResolverValueType.Int32;

                    case "IncludeSubGroupMembers":
                        value = (storeLevel.Environment.IncludeSubGroupMembers ? 1 : 0);
                        return ReportResolverValueType.Int32;

                    case "IncludeSubGroups":
                        value = (storeLevel.Environment.IncludeSubGroups ? 1 : 0);
                        return ReportResolverValueType.Int32;

                    case "SelectedFiltersCount":
                        // Counts the filters in the environment, whether or not any values are
                        // selected in them.
                        value = storeLevel.Environment.Filters.Length;
                        return ReportResolverValueType.Int32;

                    case "SelectedFiltersDescription":
                        value = GetSelectedFiltersDescription(storeLevel.Environment, false);
                        return ReportResolverValueType.String;

                    case "SelectedFiltersDescriptionFull":
                        value = GetSelectedFiltersDescription(storeLevel.Environment, true);
                        return ReportResolverValueType.String;

                    case "GroupSelectionTextUnexpanded":
                        value = storeLevel.Environment.GroupSelectionTextUnexpanded;
                        return ReportResolverValueType.String;

                    default:
                        // "ReporterBooleanPreferenceN" uses N as a dictionary key, not as a list
                        // position. For example, "ReporterBooleanPreference3" looks up key 3 and
                        // returns 1 or 0. A missing dictionary, a missing key, or an N that is not
                        // positive falls through to None.
                        int reporterBooleanPreferenceIndex = 0;
                        if (keyField0.StartsWith("ReporterBooleanPreference", StringComparison.Ordinal))
                            int.TryParse(keyField0.Substring("ReporterBooleanPreference".Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out reporterBooleanPreferenceIndex);

                        if (reporterBooleanPreferenceIndex > 0)
                        {
                            Dictionary<int, bool> reporterBooleanPreferenceValues = storeLevel.Environment.CurrentPersonBooleanPreferenceValues;
                            if (reporterBooleanPreferenceValues != null && reporterBooleanPreferenceValues.TryGetValue(reporterBooleanPreferenceIndex, out bool reporterBooleanPreferenceValue))
                            {
                                benchmarkInfo = null;
                                value = (reporterBooleanPreferenceValue ? 1 : 0);
                                return ReportResolverValueType.Int32;
                            }
                        }

                        value = null;
                        return ReportResolverValueType.None;
                }
            }
            // parameters detail
            bool isReporter = false;
            Person reporterPerson = null;

            int indexFilter = 0;
            switch (keyField0)
            {
                // Only Now, ReportFrom and ReportTo are known under "Date". Any other remainder
                // breaks out and ends in None, because isReporter stays false and indexFilter
                // stays 0.
                case "Date":
                    switch (keyFieldRemainder)
                    {
                        case "Now":
                            benchmarkInfo = null;
                            value = storeLevel.Environment.DateNow;
                            return ReportResolverValueType.DateTime;

                        case "ReportFrom":
                            benchmarkInfo = null;
                            value = storeLevel.Environment.DateFrom;
                            return ReportResolverValueType.DateTime;

                        case "ReportTo":
                            benchmarkInfo = null;
                            value = storeLevel.Environment.DateTo;
                            return ReportResolverValueType.DateTime;
                    }
                    break;

                case "Reporter":
                    isReporter = true;
                    reporterPerson = storeLevel.Environment.CurrentPerson;
                    break;

                case "Parameters":
                    ReportExpression paramsValue;
                    // The remainder, for example "Season" in "Parameters.Season", is looked up in
                    // EnvironmentData. The stored expression type decides both the value and the
                    // returned type tag. Other expression types, or a missing name, fall through
                    // to None.
                    if (storeLevel.Environment != null && storeLevel.Environment.EnvironmentData.TryGetValue(keyFieldRemainder, out paramsValue))
                    {
                        switch (paramsValue.Type)
                        {
                            case ReportExpressionType.LiteralDateTime:
                                benchmarkInfo = null;
                                value = paramsValue.LiteralDateTimeValue;
                                return ReportResolverValueType.DateTime;

                            case ReportExpressionType.LiteralDouble:
                                benchmarkInfo = null;
                                value = paramsValue.LiteralDoubleValue;
                                return ReportResolverValueType.Double;

                            case ReportExpressionType.LiteralInt32:
                                benchmarkInfo = null;
                                value = paramsValue.LiteralInt32Value;
                                return ReportResolverValueType.Int32;

                            case ReportExpressionType.LiteralString:
                                benchmarkInfo = null;
                                value = paramsValue.LiteralStringValue;
                                return ReportResolverValueType.String;
                        }
                    }
                    break;

                default:
                    // "FilterN" is parsed as a 1-based slot. "Filter" alone or a non-numeric
                    // suffix leaves indexFilter at 0, which resolves to None.
                    if (keyField0.StartsWith("Filter", StringComparison.Ordinal))
                        int.TryParse(keyField0.Substring("Filter".Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out indexFilter);
                    break;
            }
            // parameters - reporter

            if (isReporter)
            {
                // Without a current person, no reporter field can be resolved, including
                // CurrentRegion and CurrentRole.
                if (reporterPerson == null)
                {
                    value = null;
                    benchmarkInfo = null;
                    return ReportResolverValueType.None;
                }
                // Unlike ResolveValue_Group's store lookup, the summary passed on is null and the
                // injury status is a new InjuryStatusData built from the reporter's person id.
                InjurySummaryData reporterSummary = null;
                InjuryStatusData reporterInjuryStatus = new InjuryStatusData(reporterPerson.PersonId);

                switch (keyFieldRemainder)
                {
                    // CurrentRegion, CurrentRole and CurrentRoleType read the environment's
                    // current region and role, not fields of the person. When the region or role
                    // is absent they return None.
                    case "CurrentRegion":
                        benchmarkInfo = null;
                        if (storeLevel.Environment.CurrentPersonRegion == null)
                        {
                            value = null;
                            return ReportResolverValueType.None;
                        }
                        value = storeLevel.Environment.CurrentPersonRegion.RegionId;
                        return ReportResolverValueType.Int32;

                    case "CurrentRole":
                        benchmarkInfo = null;
                        if (storeLevel.Environment.CurrentPersonRole == null)
                        {
                            value = null;
                            return ReportResolverValueType.None;
                        }
                        value = storeLevel.Environment.CurrentPersonRole.RoleId;
                        return ReportResolverValueType.Int32;

                    case "CurrentRoleType":
                        benchmarkInfo = null;
                        if (storeLevel.Environment.CurrentPersonRole == null)
                        {
                            value = null;
                            return ReportResolverValueType.None;
                        }
                        value = storeLevel.Environment.CurrentPersonRole.RoleType;
                        return ReportResolverValueType.Int32;

                    default:
                        // The text after "Reporter." is split again into a leading token and a
                        // remainder and resolved as a person field over the environment's DateFrom
                        // to DateTo range. The trailing nulls fill the remaining inputs of
                        // ResolveValue_Person.
                        SplitField(keyFieldRemainder, null, out keyField0, out keyFieldRemainder);
                        return ResolveValue_Person(keyField0, keyFieldRemainder, out value, out benchmarkInfo, storeLevel, reporterPerson, reporterSummary, reporterInjuryStatus, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, null, null, null, null, null, null, null, null, null);
                }
            }
            // parameters - filters
            if (indexFilter > 0 && indexFilter <= storeLevel.Environment.Filters.Length)
            {
                benchmarkInfo = null;
                // Converts the 1-based slot to a 0-based index. For example, "Filter2.Item1.Text"
                // resolves "Item1.Text" against filter index 1. Slots above Filters.Length give
                // None, even though ten slots are always listed.
                return ResolveValue_EnvironmentFilter(keyFieldRemainder, out value, storeLevel.Environment, indexFilter - 1);
            }
            benchmarkInfo = null;
            value = null;
            return ReportResolverValueType.None; 
        }
        /// <summary>
        /// Writes "&lt;filter text&gt;: &lt;selection description&gt;" for each filter in order.
        /// Filters are separated by "; " in full mode, because full descriptions already use ", "
        /// between item texts, and by ", " in summary mode. Example: filter "Team" with one
        /// selection "A" and filter "Pos" with two selections give "Team: A, Pos: 2 selected" in
        /// summary mode.
        /// </summary>
        private static string GetSelectedFiltersDescription(ReportEnvironment environment, bool isFull)
        {
            StringBuilder builder = new StringBuilder();
            string delim = "";
            for (int iFilter = 0; iFilter < environment.Filters.Length; iFilter++)
            {
                builder.Append(delim).Append(environment.Filters[iFilter].Selection.Text).Append(": ").Append(GetSelectedFilterItemsDescription(environment, iFilter, isFull));
                if (isFull)
                    delim = "; ";
                else
                    delim = ", ";
            }
            return builder.ToString();
        }
		
        public static ReportBindingItem[] GetDataBindingItems_Group(SiteParametersContext siteParams, Sport sport) // [e.g. List] "Creator", "DateCreated", ... [Group Nested Person Model] X:source Y:destination
        {
            var bindingItems = new List<ReportBindingItem>(_dataBindingItems_Group);
            // GroupType, Location, Level and DateCutOff are listed only when the site supports
            // camps. ResolveValue_Group still resolves those keys on other sites if they are asked
            // for.
            if (siteParams.SiteSupportsCamps)
            {
                bindingItems.Add(new ReportBindingItem("GroupType",           "Group Type",         FPValueType.String,  0, (int)FPCodeTypeId.Unknown, new ReportBindingReference(ReportBreakdownType.Group, 3)));
                bindingItems.Add(new ReportBindingItem("Location",            "Location",           FPValueType.String,  0, (int)FPCodeTypeId.Unknown, new ReportBindingReference(ReportBreakdownType.Group, 8)));
                // Level carries the GroupLevel code type, which matches the "Level" shortcut in
                // ResolveValue_Group that resolves through ResolveValue_Code.
                bindingItems.Add(new ReportBindingItem("Level",               "Level",              FPValueType.Integer,   0, (int)FPCodeTypeId.GroupLevel,   new ReportBindingReference(ReportBreakdownType.Group, 7)));
                bindingItems.Add(new ReportBindingItem("DateCutOff",          "Cut Off Date",       FPValueType.Date,0, (int)FPCodeTypeId.Unknown, new ReportBindingReference(ReportBreakdownType.Group, 6)));
            }
            bindingItems.Add(new ReportBindingItem("ForegroundColor",     "Fore color",         FPValueType.Integer,   0, (int)FPCodeTypeId.Unknown, new ReportBindingReference(ReportBreakdownType.Group, 24)));
            bindingItems.Add(new ReportBindingItem("BackgroundColor",     "Back color",         FPValueType.Integer,   0, (int)FPCodeTypeId.Unknown, new ReportBindingReference(ReportBreakdownType.Group, 23)));
            // The person item array is fetched once and nested under both the "Creator." and
            // "ModifiedBy." prefixes.
            ReportBindingItem[] childBindingItems = GetDataBindingItems_Person(siteParams, sport);
            AppendChildDataBindingItems(bindingItems, childBindingItems, "Creator.", "Creator ", new ReportBindingReference(ReportBreakdownType.Group, 13));
            AppendChildDataBindingItems(bindingItems, childBindingItems, "ModifiedBy.", "Modified By ", new ReportBindingReference(ReportBreakdownType.Group, 14));
            return bindingItems.ToArray();
        }
        /// <summary>
        /// Works in three phases: flat group fields, then person shortcuts through Creator and
        /// ModifiedBy, then code and series shortcuts. benchmarkInfo is set to null up front, and
        /// only the ResolveValue_Person and ResolveValue_Code paths replace it.
        /// </summary>
        private static ReportResolverValueType ResolveValue_Group(string keyFieldToken0, string keyFieldRemainder, out Object value, out ReportBenchmarkInfo benchmarkInfo, Group group, ReportMembership[] groupMembers, DateTime dateFrom, DateTime dateTo, StoreLevel storeLevel)
        {
            benchmarkInfo = null;
            // First, values that don't need a separate SQL query
            if (string.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    // "Group" and "GroupId" are aliases, and both return the group's id.
                    case "Group":
                    case "GroupId":
                        value = group.GroupId;
                        return ReportResolverValueType.Int32;

                    case "Name":
                        value = group.Name;
                        return ReportResolverValueType.String;

                    case "Description":
                        value = group.Description;
                        return ReportResolverValueType.String;

                    case "RegionId":
                        value = group.RegionId;
                        return ReportResolverValueType.Int32;

                    case "Location":
                        value = group.Location;
                        return ReportResolverValueType.String;

                    case "DateCreated":
                        value = group.DateCreatedUTC;
                        return ReportResolverValueType.DateTime;

                    case "DateModified":
                        value = group.DateModifiedUTC;
                        return ReportResolverValueType.DateTime;

                    // A flat "Creator" or "ModifiedBy" returns only the person id. "Creator.X"
                    // skips this switch because its remainder is not empty, and it takes the
                    // person lookup below.
                    case "Creator":
                        value = group.CreatorId;
                        return ReportResolverValueType.Int32;

                    case "ModifiedBy":
                        value = group.ModifiedById;
                        return ReportResolverValueType.Int32;

                    case "DateStart":
                        value = group.DateStartCentral;
                        return ReportResolverValueType.DateTime;

                    case "DateEnd":
                        value = group.DateEndCentral;
                        return ReportResolverValueType.DateTime;

                    case "DateCutOff":
                        value = group.DateCutOffCentral;
                        return ReportResolverValueType.DateTime;

                    case "BackgroundColor":
                        value = group.BackgroundColor;
                        return ReportResolverValueType.Int32;

                    case "ForegroundColor":
                        value = group.ForegroundColor;
                        return ReportResolverValueType.Int32;

                    case "Image":
                        value = group.Image;
                        return ReportResolverValueType.Int32;

                    case "GroupType":
                        value = group.GroupType;
                        return ReportResolverValueType.Int32;

                    case "ExternalId1":
                        value = group.ExternalId1;
                        return ReportResolverValueType.String;

                    case "ExternalId2":
                        value = group.ExternalId2;
                        return ReportResolverValueType.String;

                    // These five keys count days in one injury status across groupMembers over
                    // dateFrom to dateTo. Available maps to Good, Unavailable to Injured and
                    // NotKnown to NotSet.
                    case "InjuryDaysAvailable":
                        return ResolveValue_InjuryStatus_DaysInZone_Group(out value, groupMembers, storeLevel, InjuryStatus.Good, dateFrom, dateTo);

                    case "InjuryDaysModified":
                        return ResolveValue_InjuryStatus_DaysInZone_Group(out value, groupMembers, storeLevel, InjuryStatus.Modified, dateFrom, dateTo);

                    case "InjuryDaysModifiedMinor":
                        return ResolveValue_InjuryStatus_DaysInZone_Group(out value, groupMembers, storeLevel, InjuryStatus.ModifiedMinor, dateFrom, dateTo);

                    case "InjuryDaysUnavailable":
                        return ResolveValue_InjuryStatus_DaysInZone_Group(out value, groupMembers, storeLevel, InjuryStatus.Injured, dateFrom, dateTo);

                    case "InjuryDaysNotKnown":
                        return ResolveValue_InjuryStatus_DaysInZone_Group(out value, groupMembers, storeLevel, InjuryStatus.NotSet, dateFrom, dateTo);
                }
            }
            // Extract detail from the field we were given, in case it includes a shortcut
            int indexExternalId2 = 0;
            bool isPerson = false;
            int personId = -1;
            // This switch also runs for flat keys that the first switch did not match. For
            // example, a flat "Level" reaches the code shortcut below.
            switch (keyFieldToken0)
            {
                case "Creator":
                    isPerson = true;
                    personId = group.CreatorId;
                    break;

                case "ModifiedBy":
                    isPerson = true;
                    personId = group.ModifiedById;
                    break;

                default:
                    // "ExternalId2sN" chooses the Nth series id, counting from 1, parsed from
                    // ExternalId2. A non-numeric suffix leaves the index at 0, and that branch is
                    // skipped.
                    if (keyFieldToken0.StartsWith("ExternalId2s", StringComparison.Ordinal))
                        int.TryParse(keyFieldToken0.Substring("ExternalId2s".Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out indexExternalId2);
                    break;
            }
            // Now, calls into another object
            if (isPerson)
            {
                // The person is looked up in the underlying store by id. If no person is found,
                // the key resolves to None.
                if (!storeLevel.Person_FindInUnderlyingStore(personId, out Person person, out InjurySummaryData summary, out InjuryStatusData injuryStatus))
                {
                    value = null;
                    return ReportResolverValueType.None;
                }
                SplitField(keyFieldRemainder, null, out string keyFieldRemainderToken0, out string keyFieldRemainderResultRemainder);
                // The person field is resolved over the environment's DateFrom and DateTo, not
                // over the dateFrom and dateTo passed to this method.
                return ResolveValue_Person(keyFieldRemainderToken0, keyFieldRemainderResultRemainder, out value, out benchmarkInfo, storeLevel, person, summary, injuryStatus, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, null, null, null, null, null, null, null, null, null);
            }
            // Finially, we handle all other cases with a shortcut field
            FPCodeTypeId serieCodeType = FPCodeTypeId.Unknown;
            int serieId = FP.UnknownId;
            // Level is the only token mapped to a code type. Every other token keeps Unknown and
            // skips the code branch.
            if (keyFieldToken0 == "Level")
            {
                serieCodeType = FPCodeTypeId.GroupLevel;
                serieId = group.LevelId;
            }
            if (serieCodeType != FPCodeTypeId.Unknown)
            {
                string keyFieldToken1;
                string keyFieldResultRemainder;
                SplitField(keyFieldRemainder, "Value", out keyFieldToken1, out keyFieldResultRemainder);
                // The code type is passed as an int together with the group's LevelId. "Value" is
                // given to SplitField as its second argument for the remainder after "Level".
                return ResolveValue_Code((int)serieCodeType, serieId, keyFieldToken1, keyFieldResultRemainder, out value, out benchmarkInfo, storeLevel, false);
            }
            // Series
            if (indexExternalId2 > 0)
            {
                // Example: if ExternalId2 yields series ids [5, 8], "ExternalId2s2" returns 8 and
                // "ExternalId2s3" returns None.
                IList<int> sIds = ReportControl_Shared.GetSeriesIds(group.ExternalId2);
                if (indexExternalId2 <= sIds.Count)
                {
                    benchmarkInfo = null;
                    value = sIds[indexExternalId2 - 1];
                    return ReportResolverValueType.Int32;
                }
                benchmarkInfo = null;
                value = null;
                return ReportResolverValueType.None;
            }
            // Fail Out
            value = null;
            return ReportResolverValueType.None;
        } 
        /// <summary>
        /// Shorthand that calls the three-argument overload with true.
        /// </summary>
        public static ReportBindingItem[] GetDataBindingItems_Person(SiteParametersContext siteParams, Sport sport) // [e.g. List] "Person.InjuryStatus", "InjuryStatus", ... [Group/Environment Nested Person Model] X:source Y:destination
        {
            return GetDataBindingItems_Person(siteParams, sport, true);
        } 
        #endregion
    }
}
