/*
 * Turns a report control's link settings, together with values resolved for the current row, into
 * a ReportLinkParams that describes where a click should lead. It also provides small helpers for
 * benchmark colouring and value resolution. The main GetResolvedItemLinkParams overload switches
 * on the link mode and asks ReportUtilsDB.ResolveValue for named keys such as "Person.Person" or
 * "Environment.Date.ReportFrom". It builds params only when the keys that mode needs come back
 * with the expected type, and a null return means no link. Shared helpers derive dates from date
 * styles and offsets, and gather id lists from aggregated breakdowns by walking NthFromStart
 * items. Other helpers parse comma-separated id strings, evaluate formulas for filters,
 * environment data and breakdown conditions, and read group-membership flags from the environment.
 * The static methods keep no state between calls, so their order does not matter.
 */
using DalneTor;
using DalneTor.Core;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
    /// <summary>
    /// Groups static helpers and two nested types that report controls use to resolve values and
    /// build link parameters. No static fields are declared, so every result depends only on the
    /// arguments and on what the resolver returns for each key.
    /// </summary>
    public static class ReportControl_Shared
    {
        /// <summary>
        /// Defaults describe "no layout": FP.UnknownId layout, constant date style, zero offset, and
        /// empty keys meaning fall back to the built-in person key.
        /// </summary>
        public class ReportLinkContext
        {
            /// <summary>
            /// Target layout for new-record links.
            /// GetResolvedItemLinkParamsNewAssessmentOrMedicalGeneric builds nothing while this
            /// equals FP.UnknownId, whatever else resolves.
            /// </summary>
            public int AssessmentLayoutLinkId { get; set; }
            /// <summary>
            /// Chooses, through GetBaseDateKey, which resolver key supplies the base date before
            /// the end offset is added. DaysBeforeDateTo, DaysBeforeDateFrom and
            /// DaysBeforeRowBinding name a key; every other style keeps the caller's base date.
            /// </summary>
            public ReportDateStyle AssessmentLayoutLinkDateStyle { get; set; }
            /// <summary>
            /// Whole days added to the resolved base date to form TestDate. A negative value moves
            /// the date earlier and zero keeps it unchanged.
            /// </summary>
            public int ReportLayoutLinkDateEndOffset { get; set; }
            /// <summary>
            /// Resolver key used as the base date only when the style is DaysBeforeRowBinding;
            /// every other style ignores it.
            /// </summary>
            public string AssessmentLayoutLinkDateKey { get; set; }
            /// <summary>
            /// Resolver key for the person id. When non-empty, it replaces the key that the link
            /// mode would otherwise pick, including the reporter key used by the reporter modes.
            /// </summary>
            public string LinkPerson { get; set; }

            public ReportLinkContext()
            {
                LinkPerson = string.Empty;
                AssessmentLayoutLinkId = FP.UnknownId;
                AssessmentLayoutLinkDateStyle = ReportDateStyle.None;
                ReportLayoutLinkDateEndOffset = 0;
                AssessmentLayoutLinkDateKey = string.Empty;
            }
        }

        /// <summary>
        /// Lets formula evaluation look up names through the same resolver and data source that the
        /// link code uses, so a formula can refer to row or environment values. GetDate,
        /// ResolveEnvironmentData, GetFilters and GetFormulaConditionByBreakdownType each build a
        /// fresh one per call.
        /// </summary>
        public class ReportBreakdownNameTable : IExpressionNameTable
        {
            /// <summary>
            /// Both fields are kept exactly as passed to the constructor and handed unchanged to
            /// every ReportUtilsDB.ResolveValue call, including a null data source.
            /// </summary>
            private IReportResolver _resolver;
            private ReportDataSource _dataSource;

            public ReportBreakdownNameTable(IReportResolver resolver, ReportDataSource dataSource)
            {
                _resolver = resolver;
                _dataSource = dataSource;
            }

            /// <summary>
            /// Int32 values are widened to double, since expressions hold numbers only as double.
            /// Unknown types give Null.
            /// </summary>
            public ExpressionValue GetValue(string name)
            {
                // Required only as an out target for the resolver call; its value is not read
                // here.
                ReportBenchmarkInfo benchmarkInfo;
                object value = null;
                // Resolves with no data field and FP.UnknownId as the benchmark set. The returned
                // type tag then picks which cast is applied to the boxed value.
                switch (ReportUtilsDB.ResolveValue(name, null, _resolver, _dataSource, out value, FP.UnknownId, out benchmarkInfo))
                {
                    case ReportResolverValueType.None:
                        return ExpressionValue.Null;
                    case ReportResolverValueType.String:
                        return ExpressionValue.Create((string)value);
                    case ReportResolverValueType.Double:
                        return ExpressionValue.Create((double)value);
                    case ReportResolverValueType.Int32:
                        return ExpressionValue.Create((int)value);
                    case ReportResolverValueType.DateTime:
                        return ExpressionValue.Create((DateTime)value);
                }
                // Reached for any type tag not listed above, so unrecognised kinds of value
                // evaluate as Null rather than failing.
                return ExpressionValue.Null;
            }
        }

        /// <summary>
        /// Control-level check with no per-value info. For example, a Raw set with code colours off
        /// gives false, while any set other than Raw gives true whatever the flag.
        /// </summary>
        public static bool ShouldApplyBenchmarkInfoColors(ReportControl reportControl)
        {
            // Colors apply unless raw benchmarks are used, or whenever code colors are on.
            return reportControl.BenchmarkSetId != FP.BenchmarkSet.Raw || reportControl.UseCodeColors;
        }

        /// <summary>
        /// Code-color info follows only the UseCodeColors flag; other info follows the benchmark
        /// set.
        /// </summary>
        public static bool ShouldApplyBenchmarkInfoColors(ReportControl reportControl, ReportBenchmarkInfo benchmarkInfo)
        {
            // Per-value check: info that came from code colours ignores the benchmark set
            // entirely. For example, a Raw set with UseCodeColors on still colours code-colour
            // values but not benchmark values.
            if (benchmarkInfo.LoadedFromCodeColors)
            {
                return reportControl.UseCodeColors;
            }
            return reportControl.BenchmarkSetId != FP.BenchmarkSet.Raw;
        }

        /// <summary>
        /// Extension wrapper that passes the control's own expression, name, name table mode and
        /// benchmark set to ReportExpressionDB.ResolveValue, so callers supply only the resolver,
        /// external functions and name table. The returned type tag tells which cast fits value.
        /// </summary>
        public static ReportResolverValueType ResolveValue(this ReportControl control, IReportResolver resolver, IExpressionFunctions externalFunctions, ReportExpressionNameTable nameTable, out object value, out ReportBenchmarkInfo benchmarkInfo)
        {
            return ReportExpressionDB.ResolveValue(control.Expression, resolver, externalFunctions, nameTable, control.Name, control.NameTableMode, out value, control.BenchmarkSetId, out benchmarkInfo);
        }

        /// <summary>
        /// Visible always views and WindowOpener always creates. New creates only when the row has
        /// no assessment id; otherwise it views the existing one. Other modes return null.
        /// </summary>
        public static ReportLinkParams GetResolvedItemEditModeLinkParams(ReportItemEditMode editMode, ReportLinkContext context, IReportResolver resolver, ReportDataSource dataSource, ReportExpression expression, DateTime baseDate)
        {
            ReportLinkParams linkParams;
            // EditAssessmentSetValue always takes the view path and NewAssessmentSetValue always
            // the new-record path. NewEditAssessmentSetValue chooses between them by whether
            // Assessment.Assessment resolves to an Int32 id. Any other edit mode gives null.
            switch (editMode)
            {
                case ReportItemEditMode.EditAssessmentSetValue:
                    // The link mode passed in is fixed to ViewAssessment or NewAssessment rather
                    // than taken from the control, so the edit mode alone decides which builder
                    // runs.
                    linkParams = GetResolvedItemLinkParamsViewAssessment(ReportItemLinkMode.ViewAssessment, resolver, dataSource, expression);
                    break;
                case ReportItemEditMode.NewAssessmentSetValue:
                    linkParams = GetResolvedItemLinkParamsNewAssessmentOrMedicalGeneric(ReportItemLinkMode.NewAssessment, context, resolver, dataSource, baseDate, expression);
                    break;
                case ReportItemEditMode.NewEditAssessmentSetValue:
                    // GetAssessmentId returns FP.UnknownId both when the key fails to resolve and
                    // when it resolves to another type, so either case routes to creating a new
                    // assessment.
                    if (GetAssessmentId(resolver, dataSource) == FP.UnknownId)
                    {
                        linkParams = GetResolvedItemLinkParamsNewAssessmentOrMedicalGeneric(ReportItemLinkMode.NewAssessment, context, resolver, dataSource, baseDate, expression);
                    }
                    else
                    {
                        linkParams = GetResolvedItemLinkParamsViewAssessment(ReportItemLinkMode.ViewAssessment, resolver, dataSource, expression);
                    }
                    break;
                default:
                    linkParams = null;
                    break;
            }
            // Either builder may return null, for example when the context has no layout or the
            // assessment id does not resolve. Then neither EditMode nor FieldId is set, and null
            // is returned.
            if (linkParams != null)
            {
                // Neither builder assigns EditMode, so this is the only place it is set for
                // edit-mode links.
                linkParams.EditMode = editMode;
                // This relies on expression being non-null even though the view path accepts null.
                linkParams.FieldId = GetFieldId(expression, linkParams.LayoutId);
            }
            return linkParams;
        }

        /// <summary>
        /// Returns false when the first breakdown of this type uses one of the listed aggregates,
        /// so the caller builds no view link. No breakdown, or other aggregate functions, returns
        /// true.
        /// </summary>
        private static bool CanEvaluatePrimaryKeyValueFromBreakdowns(ReportDataSource dataSource, ReportBreakdownType breakdownType)
        {
            // When using an aggregate function such as Difference or DistinctCount on the 
            // source report breakdown table we can no longer use primary key values;
            // we have to rely on the current data source's resolved primary key values

            if (dataSource != null && dataSource.Breakdowns != null)
            {
                // Only the first breakdown of the requested type is checked; later breakdowns of
                // the same type are ignored even if they aggregate.
                ReportBreakdown breakdown = dataSource.Breakdowns
                    .Where(x => x.Type == breakdownType)
                    .FirstOrDefault();
                if (breakdown != null)
                {
                    switch (breakdown.AggregateFunction)
                    {
                        case ReportAggregateFunction.Count:
                        case ReportAggregateFunction.Sum:
                        case ReportAggregateFunction.Mean:
                        case ReportAggregateFunction.Median:
                        case ReportAggregateFunction.StDev:
                        case ReportAggregateFunction.Difference:
                        case ReportAggregateFunction.CountDistinct:
                            return false;
                    }
                }
            }
            // Also reached when the data source or its breakdown list is null, so a missing data
            // source does not on its own block the view link.
            return true;
        }

        /// <summary>
        /// Builds a view link for one assessment. The five assessment link modes map to the
        /// Assessment breakdown, whose single key must resolve to an Int32 assessment id; layout,
        /// date and person are then read under the same item name. Any other link mode gives null.
        /// A binding expression can narrow which data field every lookup uses.
        /// </summary>
        public static ReportLinkParams GetResolvedItemLinkParamsViewAssessment(ReportItemLinkMode linkMode, IReportResolver resolver, ReportDataSource dataSource, ReportExpression expression)
        {
            ReportBreakdownType breakType = ReportBreakdownType.None_;
            switch (linkMode)
            {
                case ReportItemLinkMode.ViewAssessment:
                case ReportItemLinkMode.CurrentAssessment:
                case ReportItemLinkMode.ViewOnlyAssessment:
                case ReportItemLinkMode.ViewAndEditAssessment:
                case ReportItemLinkMode.AssessmentChart:
                    breakType = ReportBreakdownType.Assessment;
                    break;
                default:
                    breakType = ReportBreakdownType.None_;
                    break;
            }

            ReportLinkParams linkParams = null;
            if (breakType != ReportBreakdownType.None_)
            {
                // The key field list decides both which key carries the id and whether linking is
                // allowed at all; a breakdown type with several keys never links here.
                string[] keyFields = ReportBreakdown.GetKeyFieldsFromBreakdownType(breakType);
                // Only single-key breakdowns are linked; composite keys cannot be carried as one
                // assessment id.
                if (keyFields.Length == 1 && CanEvaluatePrimaryKeyValueFromBreakdowns(dataSource, breakType))
                {
                    string itemName = ReportBreakdown.GetItemNameFromBreakdownType(breakType);
                    // Companion keys share the item name; for example, an item name X gives
                    // X.Layout, X.Person and X.Date, all resolved with the same binding data
                    // field.
                    string strLayoutResolverName = itemName + ".Layout";
                    string strPeopleResolverName = itemName + ".Person";
                    string strDateResolverName = itemName + ".Date";
                    // Stays null unless the expression is a binding. In that case the value below
                    // is passed as the data field to every lookup in this method, but not to the
                    // match and club lookups.
                    string bindingDataFieldName = null;
                    if (expression != null && expression.Type == ReportExpressionType.Binding)
                    {
                        // Binding data field name
                        bindingDataFieldName = expression.BindingDataField;
                        if (string.IsNullOrEmpty(bindingDataFieldName))
                        {
                            // Support old data
                            bindingDataFieldName = expression.BindingDisplayField;
                        }
                        // This wasn't set before - even though a parent function may ensure you can't get here
                        // with literals, there's still no mechanism to ensure this resolves to anything valid.
                        // If it doesn't start with prefix, don't use it.
                        if (bindingDataFieldName != null && !bindingDataFieldName.StartsWith(itemName + ".", StringComparison.Ordinal))
                        {
                            bindingDataFieldName = null;
                        }
                    }

                    // Data source id
                    object dsValue;
                    ReportBenchmarkInfo benchmarkInfo;
                    // The assessment id must be Int32 or no link is made. Layout, date and person
                    // fall back to the unknown value and do not block the link.
                    if (ReportUtilsDB.ResolveValue(keyFields[0], bindingDataFieldName, resolver, dataSource, out dsValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                    {
                        // The unboxing cast runs only after the Int32 tag check, as with each
                        // value resolved below, so a value of another type never reaches a cast.
                        int assessmentId = (int)dsValue;

                        // Assessment layout
                        object layoutValue;
                        // The out benchmarkInfo is overwritten by each call in this method and is
                        // not read afterwards.
                        ReportResolverValueType layoutValueType = ReportUtilsDB.ResolveValue(strLayoutResolverName, bindingDataFieldName, resolver, dataSource, out layoutValue, FP.UnknownId, out benchmarkInfo);
                        int layoutId = FP.UnknownId;
                        if (layoutValueType == ReportResolverValueType.Int32)
                        {
                            layoutId = (int)layoutValue;
                        }

                        // Date
                        object dateValue;
                        ReportResolverValueType dateValueType = ReportUtilsDB.ResolveValue(strDateResolverName, bindingDataFieldName, resolver, dataSource, out dateValue, FP.UnknownId, out benchmarkInfo);
                        // TestDate keeps FP.UnknownDate when the date key does not resolve to a
                        // DateTime; the link is still built.
                        DateTime testDate = FP.UnknownDate;
                        if (dateValueType == ReportResolverValueType.DateTime)
                        {
                            testDate = (DateTime)dateValue;
                        }

                        // Person
                        object personValue;
                        ReportResolverValueType personValueType = ReportUtilsDB.ResolveValue(strPeopleResolverName, bindingDataFieldName, resolver, dataSource, out personValue, FP.UnknownId, out benchmarkInfo);
                        int personId = FP.UnknownId;
                        if (personValueType == ReportResolverValueType.Int32)
                        {
                            personId = (int)personValue;
                        }

                        linkParams = new ReportLinkParams();
                        // Only AssessmentChart carries match and club. A club that does not
                        // resolve is sent as 0, not FP.UnknownId.
                        if (linkMode == ReportItemLinkMode.AssessmentChart)
                        {
                            // Match
                            object matchValue;
                            // Match and club are read without the binding field, from the row's
                            // general Match.Match and Club.Club keys.
                            ReportResolverValueType matchValueType = ReportUtilsDB.ResolveValue("Match.Match", null, resolver, dataSource, out matchValue, FP.UnknownId, out benchmarkInfo);
                            int matchId = FP.UnknownId;
                            if (matchValueType == ReportResolverValueType.Int32)
                            {
                                matchId = (int)matchValue;
                            }
                            // A match that does not resolve still gives a one-element array
                            // holding FP.UnknownId, not an empty array.
                            linkParams.MatchIds = new int[] { matchId };

                            // Club
                            object clubValue;
                            ReportResolverValueType clubValueType = ReportUtilsDB.ResolveValue("Club.Club", null, resolver, dataSource, out clubValue, FP.UnknownId, out benchmarkInfo);
                            int clubId = 0;
                            if (clubValueType == ReportResolverValueType.Int32)
                            {
                                clubId = (int)clubValue;
                            }
                            linkParams.ClubId = clubId;
                        }

                        linkParams.LinkMode = linkMode;
                        // AssessmentIds is always a one-element array here; aggregated breakdowns
                        // that hold several ids per row were rejected earlier by
                        // CanEvaluatePrimaryKeyValueFromBreakdowns.
                        linkParams.AssessmentIds = new int[] { assessmentId };
                        linkParams.LayoutId = layoutId;
                        linkParams.PersonId = personId;
                        linkParams.TestDate = testDate;
                        // This is the only place params are created in this method, so every other
                        // exit returns null rather than params with HasLink false.
                        linkParams.HasLink = true;
                    }
                }
            }
            return linkParams;
        }

        /// <summary>
        /// Reads the field id from a display field of the form
        /// "Assessment.&lt;layout&gt;~&lt;field&gt;.&lt;rest&gt;". For example layout 12 with
        /// "Assessment.12~345.Value" gives 345. Any other shape gives FP.UnknownId.
        /// </summary>
        private static int GetFieldId(ReportExpression expression, int layoutId)
        {
            int fieldId = FP.UnknownId;
            // The layout id is printed with the invariant culture, so layout 12 always appears as
            // "12" in the prefix, whatever the current culture.
            string itemAssessmentLayoutDone = "Assessment." + layoutId.ToString(CultureInfo.InvariantCulture) + "~";
            if (expression.BindingDisplayField != null && expression.BindingDisplayField.StartsWith(itemAssessmentLayoutDone))
            {
                int field;
                // Removing the prefix from "Assessment.12~345.Value" leaves "345.Value". The first
                // dot then cuts it to "345".
                string strField = expression.BindingDisplayField.Remove(0, itemAssessmentLayoutDone.Length);
                int newFieldId = strField.IndexOf(".");
                // With no dot the whole remainder is parsed, so "Assessment.12~345" also gives
                // 345.
                if (newFieldId >= 0)
                {
                    strField = strField.Substring(0, newFieldId);
                }
                // A remainder that is not a whole number, such as "abc" or an empty string, fails
                // TryParse and leaves FP.UnknownId.
                if (int.TryParse(strField, out field))
                {
                    fieldId = field;
                }
            }
            return fieldId;
        }

        /// <summary>
        /// Builds a new-record link from the control's link properties. The person comes from
        /// Assessment.Person and a single group from Group.Group, and the test date comes from the
        /// configured date style plus the end offset. Unlike the context-based builder, it resolves
        /// no match, club, file or medical event, but it still requires a known target layout.
        /// </summary>
        public static ReportLinkParams GetResolvedItemLinkParamsNewAssessmentOrMedicalGenericByAssessmentPerson(ReportLinkProperties linkProperties, IReportResolver resolver, ReportDataSource dataSource, DateTime baseDate)
        {
            ReportLinkParams linkParams = null;
            int assessmentLayoutId = linkProperties.AssessmentLayoutLinkId;

            if (assessmentLayoutId != FP.UnknownId)
            {
                ReportBenchmarkInfo benchmarkInfo;

                object personValue;
                // The person is read from the assessment row rather than Person.Person. An
                // unresolved person still produces a link carrying FP.UnknownId.
                ReportResolverValueType personValueType = ReportUtilsDB.ResolveValue("Assessment.Person", null, resolver, dataSource, out personValue, FP.UnknownId, out benchmarkInfo);
                int personId = FP.UnknownId;
                if (personValueType == ReportResolverValueType.Int32)
                {
                    personId = (int)personValue;
                }

                object groupValue;
                ReportResolverValueType groupValueType = ReportUtilsDB.ResolveValue( "Group.Group", null, resolver, dataSource, out groupValue, FP.UnknownId, out benchmarkInfo);
                // GroupIds stays null, not an empty array, when Group.Group does not resolve to
                // Int32.
                int[] groupIds = null;
                if (groupValueType == ReportResolverValueType.Int32)
                {
                    groupIds = new int[] { (int)groupValue };
                }

                // A style with no key, such as DaysBeforeDateNow, gives null, and ResolveDate then
                // returns baseDate unchanged.
                string baseDateKey = GetBaseDateKey(linkProperties.AssessmentLayoutLinkDateStyle, linkProperties.AssessmentLayoutLinkDateKey);
                DateTime testDate = ResolveDate(resolver, dataSource, baseDate, FP.UnknownId, ref benchmarkInfo, baseDateKey);

                linkParams = new ReportLinkParams();

                // LinkMode is copied from the properties, so ReportNewAssessment and
                // ReportNewMedical reach the params unchanged.
                linkParams.LinkMode = linkProperties.LinkMode;
                linkParams.LayoutId = assessmentLayoutId;
                linkParams.PersonId = personId;
                linkParams.GroupIds = groupIds;
                // The offset is added after resolving, so a ReportTo of 10 March with offset 2
                // gives 12 March.
                linkParams.TestDate = testDate.AddDays(linkProperties.ReportLayoutLinkDateEndOffset);
                linkParams.HasLink = true;
            }

            return linkParams;
        }

        /// <summary>
        /// Returns the DateTime stored under baseDateKey. It returns the incoming baseDate when the
        /// key is null or empty, or when the key resolves to any other type. The benchmark-info
        /// argument is only passed on to the resolver's out parameter.
        /// </summary>
        private static DateTime ResolveDate(IReportResolver resolver, ReportDataSource dataSource, DateTime baseDate, int benchmarkSetId, ref ReportBenchmarkInfo benchmarkInfoUnused, string baseDateKey)
        {
            object dateValue;
            // The emptiness check short-circuits, so no resolver call is made at all for styles
            // that have no key.
            if (!string.IsNullOrEmpty(baseDateKey) && ReportUtilsDB.ResolveValue(baseDateKey, null, resolver, dataSource, out dateValue, benchmarkSetId, out benchmarkInfoUnused) == ReportResolverValueType.DateTime)
            {
                baseDate = (DateTime)dateValue;
            }
            return baseDate;
        }

        /// <summary>
        /// Only ReportTo, ReportFrom and LastResource name a key to resolve. Assessment and other
        /// styles return null, which keeps the incoming base date.
        /// </summary>
        private static string GetBaseDateKey(ReportDateStyle style, string key)
        {
            string baseDateKey;
            // DaysBeforeDateTo and DaysBeforeDateFrom map to fixed environment keys, and
            // DaysBeforeRowBinding returns the caller's key as given. DaysBeforeDateNow and every
            // other style return null, so the incoming base date is kept.
            switch (style)
            {
                case ReportDateStyle.DaysBeforeDateTo:
                    baseDateKey = "Environment.Date.ReportTo";
                    break;
                case ReportDateStyle.DaysBeforeDateFrom:
                    baseDateKey = "Environment.Date.ReportFrom";
                    break;
                case ReportDateStyle.DaysBeforeDateNow:
                    baseDateKey = null;
                    break;
                case ReportDateStyle.DaysBeforeRowBinding:
                    // The caller's key may itself be null or empty; both callers treat that the
                    // same as no key.
                    baseDateKey = key;
                    break;
                default:
                    baseDateKey = null;
                    break;
            }
            return baseDateKey;
        }

        /// <summary>
        /// Builds links that create a new record against a target layout. Match, stored file, club,
        /// medical event, person and group are each resolved independently, and a missing one never
        /// stops the link. The test date is the base date chosen by the context's style, shifted by
        /// the end offset.
        /// </summary>
        public static ReportLinkParams GetResolvedItemLinkParamsNewAssessmentOrMedicalGeneric(ReportItemLinkMode linkMode, ReportLinkContext context, IReportResolver resolver, ReportDataSource dataSource, DateTime baseDate, ReportExpression expression)
        {
            ReportLinkParams linkParams = null;
            // No link is made without a target layout. All other ids are optional and fall back to
            // FP.UnknownId, or 0 for club.
            if (context.AssessmentLayoutLinkId != FP.UnknownId)
            {
                ReportBenchmarkInfo benchmarkInfo;

                int matchId = FP.UnknownId;
                object matchValue;
                if (ReportUtilsDB.ResolveValue("Match.Match", null, resolver, dataSource, out matchValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                {
                    matchId = (int)matchValue;
                }

                int fileId = FP.UnknownId;
                object fileValue;
                // Without an expression there is no file to resolve, and the file id stays unknown.
                if (expression != null && ReportUtilsDB.ResolveValue(expression.BindingDisplayField, null, resolver, dataSource, out fileValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                {
                    // The bound display field's own value, when it is an Int32, becomes the stored
                    // file id; no data field is passed for this lookup.
                    fileId = (int)fileValue;
                }

                int clubId = 0;
                object clubValue;
                if (ReportUtilsDB.ResolveValue("Club.Club", null, resolver, dataSource, out clubValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                {
                    clubId = (int)clubValue;
                }

                int medicalEventId = FP.UnknownId;
                object medicalEventValue;
                // The medical event id is resolved for every mode this builder serves, not only
                // medical ones, and stays FP.UnknownId when absent.
                if (ReportUtilsDB.ResolveValue("MedicalEvent.MedicalEvent", null, resolver, dataSource, out medicalEventValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                {
                    medicalEventId = (int)medicalEventValue;
                }

                int personId = FP.UnknownId;
                object personValue;
                string linkPerson;

                // Decide resolve value for person id according to links mode.
                if (linkMode == ReportItemLinkMode.NewReporter || linkMode == ReportItemLinkMode.MedicalReporter)
                {
                    // Reporter modes read the environment's reporter person rather than the row's
                    // person, so every row yields the same person id for these modes.
                    linkPerson = "Environment.Reporter.Person";
                }
                else
                {
                    linkPerson = "Person.Person";
                }

                // A non-empty LinkPerson overrides the key chosen from the link mode.
                if (!String.IsNullOrEmpty(context.LinkPerson))
                {
                    linkPerson = context.LinkPerson;
                }

                // Whichever key was chosen, a result that is not Int32 leaves personId at
                // FP.UnknownId and the link is still made.
                if (ReportUtilsDB.ResolveValue(linkPerson, null, resolver, dataSource, out personValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                {
                    personId = (int)personValue;
                }

                object groupValue;
                ReportResolverValueType groupValueType = ReportUtilsDB.ResolveValue( "Group.Group", null, resolver, dataSource, out groupValue, FP.UnknownId, out benchmarkInfo);
                int[] groupIds = null;
                if (groupValueType == ReportResolverValueType.Int32)
                {
                    // At most one group id is carried; GroupIds stays null when Group.Group does
                    // not resolve.
                    groupIds = new int[] { (int)groupValue };
                }


                // baseDate is passed by reference and replaced only when the style's key resolves
                // to a DateTime. The offset below is applied to whichever date results.
                GetBaseDate(context, resolver, dataSource, ref baseDate, FP.UnknownId, ref benchmarkInfo);

                linkParams = new ReportLinkParams();

                linkParams.LinkMode = linkMode;
                linkParams.LayoutId = context.AssessmentLayoutLinkId;
                linkParams.StoredFileId = fileId;
                linkParams.PersonId = personId;
                linkParams.GroupIds = groupIds;
                // The offset is added in days after the base date is resolved, so an offset of -1
                // gives the day before.
                linkParams.TestDate = baseDate.AddDays(context.ReportLayoutLinkDateEndOffset);
                // MatchIds always has exactly one element, FP.UnknownId when no match resolved.
                linkParams.MatchIds = new int[] { matchId };
                linkParams.ClubId = clubId;
                linkParams.MedicalEventId = medicalEventId;
                linkParams.HasLink = true;
            }
            return linkParams;
        }

        /// <summary>
        /// Picks the same date as ResolveDate, but writes it into the caller's baseDate by
        /// reference. The new-record builder and the scouting overview case both depend on that
        /// in-place update happening before they add the end offset.
        /// </summary>
        private static void GetBaseDate(ReportLinkContext context, IReportResolver resolver, ReportDataSource dataSource, ref DateTime baseDate, int benchmarkSetId, ref ReportBenchmarkInfo benchmarkInfoUnused)
        {
            string baseDateKey = GetBaseDateKey(context.AssessmentLayoutLinkDateStyle, context.AssessmentLayoutLinkDateKey);
            object dateValue;
            if (!string.IsNullOrEmpty(baseDateKey) && ReportUtilsDB.ResolveValue(baseDateKey, null, resolver, dataSource, out dateValue, benchmarkSetId, out benchmarkInfoUnused) == ReportResolverValueType.DateTime)
            {
                baseDate = (DateTime)dateValue;
            }
        }

        /// <summary>
        /// Convenience overload: derives link properties from the definition id, canvas and
        /// control, then delegates with the control's own expression. That expression also supplies
        /// the data source inside the main overload.
        /// </summary>
        public static ReportLinkParams GetResolvedItemLinkParams(ReportCanvas parentReportCanvas, ReportControl control, IReportResolver resolver, DateTime baseDate, ReportDefinition definition)
        {
            return GetResolvedItemLinkParams(
                    ReportLinkProperties.GetLinkPropertiesFromControl(definition.Id, parentReportCanvas, control),
                    resolver,
                    baseDate,
                    control.Expression,
                    definition);
        }

        /// <summary>
        /// Inherit is replaced by Environment.ShowMode when that resolves to Int32; otherwise
        /// Inherit is returned unchanged.
        /// </summary>
        public static AssessmentDefaultShowMode GetShowMode(ReportLinkProperties linkProperties, IReportResolver resolver, ReportDataSource dataSource)
        {
            // The configured mode is returned as is unless it is Unknown; only then is the
            // environment consulted.
            AssessmentDefaultShowMode showMode = linkProperties.ReportLayoutLinkShowMode;

            if (linkProperties.ReportLayoutLinkShowMode == AssessmentDefaultShowMode.Unknown)
            {
                object showModeValue = null;
                ReportBenchmarkInfo benchmarkInfo;

                if (ReportUtilsDB.ResolveValue(
                    "Environment.ShowMode",
                    null,
                    resolver,
                    dataSource,
                    out showModeValue,
                    FP.UnknownId,
                    out benchmarkInfo) == ReportResolverValueType.Int32)
                {
                    // The environment's integer becomes the enum value directly; for example, 2
                    // gives whichever member has the value 2.
                    showMode = (AssessmentDefaultShowMode)(int)showModeValue;
                }
            }
            return showMode;
        }

        /// <summary>
        /// Main dispatcher: switches on the link mode and returns params describing the link
        /// target. It returns null when the mode is None, when the mode is not handled, or when a
        /// key the mode needs does not resolve. Some modes return params with HasLink false or
        /// never set, so callers need to check HasLink and not only null.
        /// </summary>
        public static ReportLinkParams GetResolvedItemLinkParams(ReportLinkProperties linkProperties, IReportResolver resolver, DateTime baseDate, ReportExpression expression, ReportDefinition definition)
        {
            ReportLinkParams linkParams = null;
            if (linkProperties.LinkMode != ReportItemLinkMode.None)
            {
                // Without an expression the data source stays null, and every lookup below passes
                // null as the data source.
                ReportDataSource dataSource = null;
                if (expression != null)
                {
                    dataSource = expression.DataSource;
                }

                // Shared by every case below as the out target of the resolver; its value is never
                // read in this method.
                ReportBenchmarkInfo benchmarkInfo;

                switch (linkProperties.LinkMode)
                {
                    case ReportItemLinkMode.ViewAssessment:
                    case ReportItemLinkMode.CurrentAssessment:
                    case ReportItemLinkMode.ViewOnlyAssessment:
                    case ReportItemLinkMode.ViewAndEditAssessment:
                    case ReportItemLinkMode.AssessmentChart:
                        // The five view modes share one builder, which returns null unless the
                        // assessment key resolves to an Int32.
                        linkParams = GetResolvedItemLinkParamsViewAssessment(linkProperties.LinkMode, resolver, dataSource, expression);
                        break;
                    case ReportItemLinkMode.NewAssessment:
                    case ReportItemLinkMode.NewMedical:
                    case ReportItemLinkMode.NewReporter:
                    case ReportItemLinkMode.MedicalReporter:
                    case ReportItemLinkMode.MedicalReporterWebPage:
                        // The properties are reduced to a ReportLinkContext so the shared
                        // new-record builder can serve both link modes and edit modes.
                        linkParams = GetResolvedItemLinkParamsNewAssessmentOrMedicalGeneric(
                            linkProperties.LinkMode,
                            linkProperties.GetContext(),
                            resolver,
                            dataSource,
                            baseDate,
                            expression);
                        break;
                    case ReportItemLinkMode.ReportNewAssessment:
                    case ReportItemLinkMode.ReportNewMedical:
                        // These two modes resolve the person from the assessment row and take
                        // their date settings straight from the properties.
                        linkParams = GetResolvedItemLinkParamsNewAssessmentOrMedicalGenericByAssessmentPerson(
                            linkProperties,
                            resolver,
                            dataSource,
                            baseDate);
                        break;
                    case ReportItemLinkMode.ViewConsultation:
                        // All four consultation keys must resolve to Int32, checked in order; the
                        // first failure leaves linkParams null and skips the rest.
                        object consultationValue;
                        object layoutValue;
                        object personValue;
                        object medicalTypeValue;

                        // Consultation 
                        if (ReportUtilsDB.ResolveValue("Consultation.Consultation", null, resolver, dataSource, out consultationValue, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        int consultationId = (int)consultationValue;

                        // Layout
                        if (ReportUtilsDB.ResolveValue("Consultation.Layout", null, resolver, dataSource, out layoutValue, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        int consultationLayoutId = (int)layoutValue;

                        // Person
                        if (ReportUtilsDB.ResolveValue("Consultation.Person", null, resolver, dataSource, out personValue, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        int consultationPersonId = (int)personValue;

                        // Medical Type
                        if (ReportUtilsDB.ResolveValue("Consultation.MedicalType", null, resolver, dataSource, out medicalTypeValue, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        // The medical type integer is cast straight to the enum.
                        ConsultationMedicalType medicalType = (ConsultationMedicalType)(int)medicalTypeValue;

                        linkParams = new ReportLinkParams();

                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.ConsultationId = consultationId;
                        linkParams.LayoutId = consultationLayoutId;
                        linkParams.PersonId = consultationPersonId;
                        linkParams.MedicalType = medicalType;
                        linkParams.HasLink = true;

                        break;
                    case ReportItemLinkMode.Profile:
                        // If the first Int32 found equals FP.UnknownId, the loop still stops there
                        // and the check below drops the link, because it cannot tell that value
                        // from no match.
                        int medicalEventPersonId = FP.UnknownId;
                        object medicalEventPersonValue;
                        // The order sets priority: Person.Person wins over Consultation,
                        // MedicalEvent and Assessment person ids.
                        string[] resolverPlayer = { "Person.Person", "Consultation.Person", "MedicalEvent.Person", "Assessment.Person" };
                        foreach (string resolver1 in resolverPlayer)
                        {
                            if (ReportUtilsDB.ResolveValue(resolver1, null, resolver, dataSource, out medicalEventPersonValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                            {
                                medicalEventPersonId = (int)medicalEventPersonValue;
                                break;
                            }
                        }
                        if (medicalEventPersonId == FP.UnknownId)
                        {
                            break;
                        }

                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.PersonId = medicalEventPersonId;
                        linkParams.HasLink = true;

                        break;

                    case ReportItemLinkMode.MatchProfile:
                        object matchValueMatchProfile;

                        ReportResolverValueType matchValueMatchProfileType = ReportUtilsDB.ResolveValue("Match.Match", null, resolver, dataSource, out matchValueMatchProfile, FP.UnknownId, out benchmarkInfo);

                        // Unlike most modes, the link exists even when no match resolves; MatchIds
                        // is then left unset.
                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        // PersonId is set explicitly to FP.UnknownId for match profiles, so no
                        // person is carried even when the row has one.
                        linkParams.PersonId = FP.UnknownId;
                        linkParams.HasLink = true;

                        if (matchValueMatchProfileType != ReportResolverValueType.Int32)
                        {
                            break;
                        }

                        linkParams.MatchIds = new int[] { (int)matchValueMatchProfile };

                        break;

                    case ReportItemLinkMode.PersonAssessmentSummary:
                    case ReportItemLinkMode.PersonAssessmentSummaryFor14Day:
                        // Summary modes carry only the mode; nothing is resolved, so these links
                        // exist for every row.
                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.HasLink = true;
                        break;
                    case ReportItemLinkMode.PersonAnalysisDetailLink:
                    case ReportItemLinkMode.PersonAnalysisDetailLinkWithSeriesParameter:
                        // Same key priority as Profile, with its own locals; the first Int32 found
                        // wins.
                        int linkPlayerProfilePersonId = FP.UnknownId;
                        object linkPlayerProfilePersonValue;
                        string[] resolverPlayerProfile = { "Person.Person", "Consultation.Person", "MedicalEvent.Person", "Assessment.Person" };
                        foreach (string resolver1 in resolverPlayerProfile)
                        {
                            if (ReportUtilsDB.ResolveValue(resolver1, null, resolver, dataSource, out linkPlayerProfilePersonValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                            {
                                linkPlayerProfilePersonId = (int)linkPlayerProfilePersonValue;
                                break;
                            }
                        }
                        if (linkPlayerProfilePersonId == FP.UnknownId)
                        {
                            break;
                        }

                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.HasLink = true;
                        linkParams.PersonId = linkPlayerProfilePersonId;

                        // Only the series-parameter variant forwards PersonLayoutId; the plain
                        // variant leaves LayoutId at whatever ReportLinkParams starts with.
                        if (linkProperties.LinkMode == ReportItemLinkMode.PersonAnalysisDetailLinkWithSeriesParameter)
                        {
                            linkParams.LayoutId = linkProperties.PersonLayoutId;
                        }
                        break;

                    case ReportItemLinkMode.Group:
                        // Group links need the binding expression, because the group id key is the
                        // bound display field with ".GroupId" appended; for example, "Group.Name"
                        // gives "Group.Name.GroupId".
                        if (expression == null)
                        {
                            break;
                        }
                        object groupValueExpression;
                        if (ReportUtilsDB.ResolveValue(expression.BindingDisplayField + ".GroupId", null, resolver, dataSource, out groupValueExpression, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        int groupIdExpression = (int)groupValueExpression;

                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.GroupIds = new int[] { groupIdExpression };
                        linkParams.HasLink = true;
                        break;

                    case ReportItemLinkMode.ExerciseLink:
                    case ReportItemLinkMode.ExerciseLinkWebPage:
                        if (expression == null)
                        {
                            break;
                        }
                        object exerciseLinkValue;
                        // The exercise link id is the bound display field's own value, which must
                        // resolve to an Int32.
                        if (ReportUtilsDB.ResolveValue(expression.BindingDisplayField, null, resolver, dataSource, out exerciseLinkValue, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        int exerciseLinkId = (int)exerciseLinkValue;

                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.ExerciseLinkId = exerciseLinkId;
                        linkParams.HasLink = true;
                        break;

                    case ReportItemLinkMode.ConversationThread:
                    case ReportItemLinkMode.ConversationThreadInbox:
                        if (expression == null)
                        {
                            break;
                        }
                        // GetConversationThreadIds may return an empty array. Only null drops the
                        // link, so an aggregated thread breakdown with no resolvable items still
                        // links with no ids.
                        int[] conversationThreadIds = GetConversationThreadIds(linkProperties, resolver, dataSource);
                        if (conversationThreadIds == null)
                        {
                            break;
                        }

                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.ConversationThreadIds = conversationThreadIds;
                        linkParams.HasLink = true;
                        break;

                    case ReportItemLinkMode.Period:
                    case ReportItemLinkMode.PeriodByPerson:
                    case ReportItemLinkMode.PersonTimeline:
                    case ReportItemLinkMode.PersonCalendar:
                    case ReportItemLinkMode.PersonDiary:
                    case ReportItemLinkMode.PersonWellness:
                    case ReportItemLinkMode.PersonTrainingLoad:
                    case ReportItemLinkMode.PersonAvailability:
                        object personValueReport;
                        // Person and both report bounds must resolve. The bounds then serve only
                        // as defaults that the configured start and end date styles may replace.
                        if (ReportUtilsDB.ResolveValue("Person.Person", null, resolver, dataSource, out personValueReport, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        int personIdReport = (int)personValueReport;

                        object fromDateValueReport;
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportFrom", null, resolver, dataSource, out fromDateValueReport, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }
                        DateTime fromDateReport = (DateTime)fromDateValueReport;

                        object toDateValueReport;
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportTo", null, resolver, dataSource, out toDateValueReport, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }
                        DateTime toDateReport = (DateTime)toDateValueReport;

                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.PersonId = personIdReport;
                        linkParams.HasLink = true;
                        // GetDate keeps the report bound when its style is None or its value does
                        // not parse; for example, Literal with "abc" keeps fromDateReport.
                        linkParams.FromDate = GetDate(linkProperties.ReportLayoutLinkDateStartStyle, linkProperties.ReportLayoutLinkDateStartKey, linkProperties.ReportLayoutLinkDateStartValue, fromDateReport, resolver, dataSource, baseDate);
                        linkParams.ToDate = GetDate(linkProperties.ReportLayoutLinkDateEndStyle, linkProperties.ReportLayoutLinkDateEndKey, linkProperties.ReportLayoutLinkDateEndValue, toDateReport, resolver, dataSource, baseDate);

                        break;

                    case ReportItemLinkMode.EditPlayer:
                    case ReportItemLinkMode.EditConsultation:
                    case ReportItemLinkMode.EditMedicalEvent:
                        object personValueEdit;
                        // Edit modes need only Person.Person; none of the other person keys is
                        // tried as a fallback here.
                        if (ReportUtilsDB.ResolveValue("Person.Person", null, resolver, dataSource, out personValueEdit, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        int personIdEdit = (int)personValueEdit;

                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.PersonId = personIdEdit;
                        linkParams.HasLink = true;
                        break;

                    case ReportItemLinkMode.PersonOverview:
                    case ReportItemLinkMode.AssessmentOverview:
                    case ReportItemLinkMode.InjuryOverview:
                    case ReportItemLinkMode.GroupAttendanceOverview:
                        // Overview links need a target report layout; an unknown one ends the case
                        // before any value is resolved.
                        if (linkProperties.ReportLayoutLinkId == FP.UnknownId)
                        {
                            break;
                        }

                        object personValueOverview;
                        if (ReportUtilsDB.ResolveValue("Person.Person", null, resolver, dataSource, out personValueOverview, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        int personIdOverview = (int)personValueOverview;

                        object fromDateValueOverview;
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportFrom", null, resolver, dataSource, out fromDateValueOverview, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }
                        DateTime fromDateOverview = (DateTime)fromDateValueOverview;

                        object toDateValueOverview;
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportTo", null, resolver, dataSource, out toDateValueOverview, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }
                        DateTime toDateOverview = (DateTime)toDateValueOverview;

                        linkParams = new ReportLinkParams();

                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.ReportLayoutId = linkProperties.ReportLayoutLinkId;
                        linkParams.FromDate = GetDate(linkProperties.ReportLayoutLinkDateStartStyle, linkProperties.ReportLayoutLinkDateStartKey, linkProperties.ReportLayoutLinkDateStartValue, fromDateOverview, resolver, dataSource, baseDate);
                        linkParams.ToDate = GetDate(linkProperties.ReportLayoutLinkDateEndStyle, linkProperties.ReportLayoutLinkDateEndKey, linkProperties.ReportLayoutLinkDateEndValue, toDateOverview, resolver, dataSource, baseDate);
                        // The person scopes the target report through PersonIds, though
                        // GroupAttendanceOverview may move it into a row condition below.
                        linkParams.PersonIds = new int[] { personIdOverview };
                        // An empty group list, not null, so the person alone scopes the target
                        // report.
                        linkParams.GroupIds = new int[] { };
                        // Show mode is stored as its integer value.
                        linkParams.ShowMode = (int)GetShowMode(linkProperties, resolver, dataSource);
                        linkParams.CurrentGroupMembersOnly = GetCurrentGroupMembersOnly(linkProperties.ReportLayoutLinkCurrentGroupMembersOnly, resolver, dataSource);
                        linkParams.IncludeSubGroupMembers = GetIncludeSubGroupMembers(linkProperties.ReportLayoutLinkIncludeSubGroupMembers, resolver, dataSource);
                        linkParams.IncludeSubGroups = GetIncludeSubGroups(linkProperties.ReportLayoutLinkIncludeSubGroups, resolver, dataSource);
                        linkParams.BreakdownParameters = GetFormulaConditionByBreakdownType(linkProperties.FormulaConditionByBreakdownType, resolver, dataSource, definition);
                        // Filters combine the configured link filters with the environment's
                        // current filter selections; GetFilters decides which source wins for each
                        // key.
                        linkParams.Filters = GetFilters(linkProperties.Filters, resolver, dataSource, definition);
                        linkParams.FilterPromptKeys = GetPromptKeys(linkProperties);
                        linkParams.EnvironmentData = ResolveEnvironmentData(linkProperties.EnvironmentData, resolver, dataSource);

                        // Sort settings are copied only when a control name is set; otherwise both
                        // sort fields keep their defaults.
                        if (!string.IsNullOrEmpty(linkProperties.ReportLayoutLinkSortByControlName))
                        {
                            linkParams.SortByControlName = linkProperties.ReportLayoutLinkSortByControlName;
                            linkParams.SortByControlNameAscending = linkProperties.ReportLayoutLinkSortByControlNameAscending;
                        }

                        // The target is carried in ReportLayoutId, so LayoutId is set to
                        // FP.UnknownId.
                        linkParams.LayoutId = FP.UnknownId;
                        linkParams.HasLink = true;
                        // When the group resolves, the person moves from PersonIds to a row
                        // condition on that group, and sub-groups are off. Sub-group members are
                        // forced on either way.
                        if (linkProperties.LinkMode == ReportItemLinkMode.GroupAttendanceOverview)
                        {
                            object groupIdAttendance;
                            ReportResolverValueType groupIdAttendanceType = ReportUtilsDB.ResolveValue("Group.Group", null, resolver, dataSource, out groupIdAttendance, FP.UnknownId, out benchmarkInfo);

                            if (groupIdAttendanceType == ReportResolverValueType.Int32)
                            {
                                int groupIdAttendanceValue = (int)groupIdAttendance;
                                linkParams.GroupIds = new int[] { groupIdAttendanceValue };
                                linkParams.PersonIdsForRowCondition = new int[] { personIdOverview };
                                linkParams.IncludeSubGroups = false;
                                linkParams.PersonIds = new int[] { };
                            }

                            linkParams.IncludeSubGroupMembers = true;
                        }
                        break;
                    case ReportItemLinkMode.Group1:
                    case ReportItemLinkMode.GroupWithSortByControlName:
                    case ReportItemLinkMode.GroupsComparison:
                    case ReportItemLinkMode.GroupSeriesComparisonByGroup:
                    case ReportItemLinkMode.ImpairmentsByGroup:
                    case ReportItemLinkMode.ImpairmentsByGroupAggregateByGroup:
                        // These group report modes need a layout, an Int32 Group.Group and both
                        // report bounds, checked in that order.
                        if (linkProperties.ReportLayoutLinkId == FP.UnknownId)
                        {
                            break;
                        }
                        object groupValueReport;
                        if (ReportUtilsDB.ResolveValue("Group.Group", null, resolver, dataSource, out groupValueReport, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }

                        int groupIdReport = (int)groupValueReport;

                        object fromDateReportValue;
                        object toDateReportValue;
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportFrom", null, resolver, dataSource, out fromDateReportValue, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }
                        DateTime fromDateReportRange = (DateTime)fromDateReportValue;

                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportTo", null, resolver, dataSource, out toDateReportValue, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }
                        DateTime toDateReportRange = (DateTime)toDateReportValue;

                        linkParams = new ReportLinkParams();

                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.ReportLayoutId = linkProperties.ReportLayoutLinkId;
                        linkParams.FromDate = GetDate(linkProperties.ReportLayoutLinkDateStartStyle, linkProperties.ReportLayoutLinkDateStartKey, linkProperties.ReportLayoutLinkDateStartValue, fromDateReportRange, resolver, dataSource, baseDate);
                        linkParams.ToDate = GetDate(linkProperties.ReportLayoutLinkDateEndStyle, linkProperties.ReportLayoutLinkDateEndKey, linkProperties.ReportLayoutLinkDateEndValue, toDateReportRange, resolver, dataSource, baseDate);
                        // PersonIds is empty, so the single group alone scopes the target.
                        linkParams.PersonIds = new int[] { };
                        linkParams.GroupIds = new int[] { groupIdReport };
                        linkParams.ShowMode = (int)GetShowMode(linkProperties, resolver, dataSource);
                        linkParams.Filters = GetFilters(linkProperties.Filters, resolver, dataSource, definition);
                        linkParams.EnvironmentData = ResolveEnvironmentData(linkProperties.EnvironmentData, resolver, dataSource);
                        linkParams.FilterPromptKeys = GetPromptKeys(linkProperties);
                        linkParams.CurrentGroupMembersOnly = GetCurrentGroupMembersOnly(linkProperties.ReportLayoutLinkCurrentGroupMembersOnly, resolver, dataSource);
                        linkParams.IncludeSubGroupMembers = GetIncludeSubGroupMembers(linkProperties.ReportLayoutLinkIncludeSubGroupMembers, resolver, dataSource);
                        linkParams.IncludeSubGroups = GetIncludeSubGroups(linkProperties.ReportLayoutLinkIncludeSubGroups, resolver, dataSource);
                        linkParams.BreakdownParameters = GetFormulaConditionByBreakdownType(linkProperties.FormulaConditionByBreakdownType, resolver, dataSource, definition);
                        if (!string.IsNullOrEmpty(linkProperties.ReportLayoutLinkSortByControlName))
                        {
                            linkParams.SortByControlName = linkProperties.ReportLayoutLinkSortByControlName;
                            linkParams.SortByControlNameAscending = linkProperties.ReportLayoutLinkSortByControlNameAscending;
                        }
                        linkParams.LayoutId = FP.UnknownId;
                        linkParams.HasLink = true;
                        // These overrides replace the values read from the link properties just
                        // above.
                        bool includeChildGroups = linkProperties.LinkMode == ReportItemLinkMode.GroupSeriesComparisonByGroup
                            || linkProperties.LinkMode == ReportItemLinkMode.ImpairmentsByGroup
                            || linkProperties.LinkMode == ReportItemLinkMode.ImpairmentsByGroupAggregateByGroup;
                        // For example, ImpairmentsByGroup gives IncludeSubGroups true and Group1
                        // gives false, whatever the properties said.
                        linkParams.IncludeSubGroups = includeChildGroups;
                        linkParams.IncludeSubGroupMembers = true;
                        break;
                    case ReportItemLinkMode.AssessmentComparison:
                        object groupValueReportRange;
                        // Only Group.Group must resolve; no layout check is made for this mode.
                        if (ReportUtilsDB.ResolveValue("Group.Group", null, resolver, dataSource, out groupValueReportRange, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }

                        int groupIdReportRange = (int)groupValueReportRange;

                        linkParams = new ReportLinkParams();

                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.GroupIds = new int[] { groupIdReportRange };

                        // Only group and today's date are set; HasLink stays false for this mode.
                        linkParams.ToDate = DateTime.Today;

                        break;
                    case ReportItemLinkMode.BatterySeriesComparison:
                    case ReportItemLinkMode.SeriesComparison:
                    case ReportItemLinkMode.PersonSeriesComparison:
                    case ReportItemLinkMode.GroupAssessmentSeriesComparison:
                    case ReportItemLinkMode.GroupSeriesComparison:
                    case ReportItemLinkMode.ExerciseSeriesComparison:
                    case ReportItemLinkMode.AssessmentByDate1:
                    case ReportItemLinkMode.FullReportSeriesComparison:
                        if (linkProperties.ReportLayoutLinkId == FP.UnknownId)
                        {
                            break;
                        }
                        // Group ids are resolved here but their type is checked only together with
                        // ReportTo below.
                        object groupIdsValue;
                        ReportResolverValueType groupIdsValueType = ReportUtilsDB.ResolveValue("Environment.GroupIds", null, resolver, dataSource, out groupIdsValue, FP.UnknownId, out benchmarkInfo);

                        object environmentPersonIds;
                        ReportUtilsDB.ResolveValue("Environment.PersonIds", null, resolver, dataSource, out environmentPersonIds, FP.UnknownId, out benchmarkInfo);

                        object fromDateSeriesComparison;
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportFrom", null, resolver, dataSource, out fromDateSeriesComparison, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }

                        DateTime fromDateSeriesComparison1 = (DateTime)fromDateSeriesComparison;

                        object toDateSeriesComparison;
                        // Environment.GroupIds must resolve as a comma-separated string.
                        // Environment.PersonIds may fail, and then gives an empty array.
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportTo", null, resolver, dataSource, out toDateSeriesComparison, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime
                            || groupIdsValueType != ReportResolverValueType.String)
                        {
                            break;
                        }
                        DateTime toDateSeriesComparison1 = (DateTime)toDateSeriesComparison;

                        linkParams = new ReportLinkParams();
                        // Four of the eight series modes also carry assessment ids; the other four
                        // link without any.
                        if (linkProperties.LinkMode == ReportItemLinkMode.AssessmentByDate1 ||
                            linkProperties.LinkMode == ReportItemLinkMode.SeriesComparison ||
                            linkProperties.LinkMode == ReportItemLinkMode.ExerciseSeriesComparison ||
                            linkProperties.LinkMode == ReportItemLinkMode.FullReportSeriesComparison)
                        {
                            // When the row has no Int32 assessment id, no assessment ids are set
                            // and the link is still built.
                            int assessmentIdValue = GetAssessmentId(resolver, dataSource);
                            if (assessmentIdValue != FP.UnknownId)
                            {
                                // GetAssessmentIds returns this row's id alone, or every
                                // aggregated id when the Assessment breakdown aggregates.
                                int[] assessmentIds = GetAssessmentIds(linkProperties, resolver, dataSource, assessmentIdValue);

                                switch (linkProperties.LinkMode)
                                {
                                    case ReportItemLinkMode.AssessmentByDate1:
                                    case ReportItemLinkMode.ExerciseSeriesComparison:
                                        // These two modes pass the ids as a row condition; the two
                                        // comparison modes pass them as the assessment selection.
                                        linkParams.AssessmentIdsForRowCondition = assessmentIds;
                                        break;
                                    case ReportItemLinkMode.SeriesComparison:
                                    case ReportItemLinkMode.FullReportSeriesComparison:
                                        linkParams.AssessmentIds = assessmentIds;
                                        break;
                                }
                            }
                        }

                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.ReportLayoutId = linkProperties.ReportLayoutLinkId;
                        linkParams.FromDate = GetDate(linkProperties.ReportLayoutLinkDateStartStyle, linkProperties.ReportLayoutLinkDateStartKey, linkProperties.ReportLayoutLinkDateStartValue, fromDateSeriesComparison1, resolver, dataSource, baseDate);
                        linkParams.ToDate = GetDate(linkProperties.ReportLayoutLinkDateEndStyle, linkProperties.ReportLayoutLinkDateEndKey, linkProperties.ReportLayoutLinkDateEndValue, toDateSeriesComparison1, resolver, dataSource, baseDate);
                        // GetElementIds parses the value's string form and skips anything that is
                        // not an integer, so a null value gives an empty array.
                        linkParams.PersonIds = GetElementIds(environmentPersonIds);
                        linkParams.GroupIds = GetElementIds(groupIdsValue);
                        linkParams.ShowMode = (int)GetShowMode(linkProperties, resolver, dataSource);
                        linkParams.Filters = GetFilters(linkProperties.Filters, resolver, dataSource, definition);
                        linkParams.EnvironmentData = ResolveEnvironmentData(linkProperties.EnvironmentData, resolver, dataSource);
                        linkParams.FilterPromptKeys = GetPromptKeys(linkProperties);
                        linkParams.CurrentGroupMembersOnly = GetCurrentGroupMembersOnly(linkProperties.ReportLayoutLinkCurrentGroupMembersOnly, resolver, dataSource);
                        linkParams.IncludeSubGroupMembers = GetIncludeSubGroupMembers(linkProperties.ReportLayoutLinkIncludeSubGroupMembers, resolver, dataSource);
                        linkParams.IncludeSubGroups = GetIncludeSubGroups(linkProperties.ReportLayoutLinkIncludeSubGroups, resolver, dataSource);
                        linkParams.BreakdownParameters = GetFormulaConditionByBreakdownType(linkProperties.FormulaConditionByBreakdownType, resolver, dataSource, definition);

                        if (!string.IsNullOrEmpty(linkProperties.ReportLayoutLinkSortByControlName))
                        {
                            linkParams.SortByControlName = linkProperties.ReportLayoutLinkSortByControlName;
                            linkParams.SortByControlNameAscending = linkProperties.ReportLayoutLinkSortByControlNameAscending;
                        }

                        // PersonId and TestDate are set to their unknown values, and the id lists
                        // and date range carry the scope instead.
                        linkParams.PersonId = FP.UnknownId;
                        linkParams.TestDate = FP.UnknownDate;
                        linkParams.HasLink = true;
                        break;
                    case ReportItemLinkMode.PersonAssessmentTableWithFilters:
                    case ReportItemLinkMode.PersonSummaryTableWithFilters:
                    case ReportItemLinkMode.PersonAssessmentChartWithFilters:
                    case ReportItemLinkMode.PersonMultipleAssessmentTableWithFilters:
                        // These modes need a layout, an Int32 assessment id, both report bounds, a
                        // person and a string Environment.GroupIds; each missing piece ends the
                        // case.
                        if (linkProperties.ReportLayoutLinkId == FP.UnknownId)
                        {
                            break;
                        }

                        int assessmentIdReportLink = GetAssessmentId(resolver, dataSource);
                        if (assessmentIdReportLink == FP.UnknownId)
                        {
                            break;
                        }

                        object layoutValueReportLink;
                        ReportResolverValueType layoutValueTypeReportLink = ReportUtilsDB.ResolveValue("Assessment.Layout", null, resolver, dataSource, out layoutValueReportLink, FP.UnknownId, out benchmarkInfo);
                        // Holds the assessment's layout id, or FP.UnknownId when Assessment.Layout
                        // does not resolve; it becomes LayoutId below.
                        int layoutValueReportLinkType = FP.UnknownId;
                        if (layoutValueTypeReportLink == ReportResolverValueType.Int32)
                        {
                            layoutValueReportLinkType = (int)layoutValueReportLink;
                        }


                        // Date
                        object fromDateValueReportLink;
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportFrom", null, resolver, dataSource, out fromDateValueReportLink, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }
                        DateTime fromDateReportLink = (DateTime)fromDateValueReportLink;

                        object toDateValueReportLink;
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportTo", null, resolver, dataSource, out toDateValueReportLink, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }

                        // Person
                        object personValueReportLink;
                        ReportResolverValueType personValueTypeReportLink = ReportUtilsDB.ResolveValue("Person.Person", null, resolver, dataSource, out personValueReportLink, FP.UnknownId, out benchmarkInfo);
                        // Falls back to the assessment's person only when Person.Person resolved
                        // to None, not when it resolved to another type.
                        if (personValueTypeReportLink == ReportResolverValueType.None)
                        {
                            personValueTypeReportLink = ReportUtilsDB.ResolveValue("Assessment.Person", null, resolver, dataSource, out personValueReportLink, FP.UnknownId, out benchmarkInfo);
                        }

                        if (personValueTypeReportLink != ReportResolverValueType.Int32)
                        {
                            break;
                        }

                        // group
                        object groupValueReportLink;
                        // The group list must resolve as a string for the link to exist; an empty
                        // string still passes and gives an empty array.
                        if (ReportUtilsDB.ResolveValue("Environment.GroupIds", null, resolver, dataSource, out groupValueReportLink, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.String)
                        {
                            break;
                        }

                        // The casts wait until every check has passed, so no value of the wrong
                        // type is unboxed.
                        int personReportLink = (int)personValueReportLink;
                        DateTime toDateReportLink = (DateTime)toDateValueReportLink;

                        linkParams = new ReportLinkParams();
                        // The table mode filters rows by assessment; the other modes pass it as
                        // the assessment selection.
                        if (linkProperties.LinkMode == ReportItemLinkMode.PersonAssessmentTableWithFilters)
                        {
                            linkParams.AssessmentIdsForRowCondition = new int[] { assessmentIdReportLink };
                        }
                        else
                        {
                            linkParams.AssessmentIds = new int[] { assessmentIdReportLink };
                        }
                        linkParams.PersonIds = new int[] { personReportLink };
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.ReportLayoutId = linkProperties.ReportLayoutLinkId;
                        linkParams.FromDate = GetDate(linkProperties.ReportLayoutLinkDateStartStyle, linkProperties.ReportLayoutLinkDateStartKey, linkProperties.ReportLayoutLinkDateStartValue, fromDateReportLink, resolver, dataSource, baseDate);
                        linkParams.ToDate = GetDate(linkProperties.ReportLayoutLinkDateEndStyle, linkProperties.ReportLayoutLinkDateEndKey, linkProperties.ReportLayoutLinkDateEndValue, toDateReportLink, resolver, dataSource, baseDate);
                        linkParams.GroupIds = GetElementIds(groupValueReportLink);
                        linkParams.ShowMode = (int)GetShowMode(linkProperties, resolver, dataSource);
                        linkParams.EnvironmentData = ResolveEnvironmentData(linkProperties.EnvironmentData, resolver, dataSource);
                        linkParams.Filters = GetFilters(linkProperties.Filters, resolver, dataSource, definition);
                        linkParams.FilterPromptKeys = GetPromptKeys(linkProperties);
                        linkParams.CurrentGroupMembersOnly = GetCurrentGroupMembersOnly(linkProperties.ReportLayoutLinkCurrentGroupMembersOnly, resolver, dataSource);
                        linkParams.IncludeSubGroupMembers = GetIncludeSubGroupMembers(linkProperties.ReportLayoutLinkIncludeSubGroupMembers, resolver, dataSource);
                        linkParams.IncludeSubGroups = GetIncludeSubGroups(linkProperties.ReportLayoutLinkIncludeSubGroups, resolver, dataSource);
                        linkParams.BreakdownParameters = GetFormulaConditionByBreakdownType(linkProperties.FormulaConditionByBreakdownType, resolver, dataSource, definition);

                        if (!string.IsNullOrEmpty(linkProperties.ReportLayoutLinkSortByControlName))
                        {
                            linkParams.SortByControlName = linkProperties.ReportLayoutLinkSortByControlName;
                            linkParams.SortByControlNameAscending = linkProperties.ReportLayoutLinkSortByControlNameAscending;
                        }

                        // Unlike the other report modes, this sets LayoutId to the assessment's
                        // layout rather than FP.UnknownId.
                        linkParams.LayoutId = layoutValueReportLinkType;
                        linkParams.PersonId = FP.UnknownId;
                        linkParams.TestDate = FP.UnknownDate;
                        linkParams.HasLink = true;

                        break;
                    case ReportItemLinkMode.Match:
                    case ReportItemLinkMode.TeamBattingSummaryPage:
                    case ReportItemLinkMode.TeamBattingSummaryBalls:
                        // Match modes need a layout, an Int32 Match.Match and both report bounds;
                        // the group and person lists are optional.
                        if (linkProperties.ReportLayoutLinkId == FP.UnknownId)
                        {
                            break;
                        }
                        object matchValue;
                        if (ReportUtilsDB.ResolveValue("Match.Match", null, resolver, dataSource, out matchValue, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        int matchIdReport = (int)matchValue;

                        object fromDateValue;
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportFrom", null, resolver, dataSource, out fromDateValue, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }
                        DateTime matchFromDate = (DateTime)fromDateValue;

                        object toDateValue;
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportTo", null, resolver, dataSource, out toDateValue, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }
                        DateTime matchToDate = (DateTime)toDateValue;

                        object groupValueMatch;
                        // The returned types are ignored here; GetElementIds later parses whatever
                        // value came back.
                        ReportUtilsDB.ResolveValue("Environment.GroupIds", null, resolver, dataSource, out groupValueMatch, FP.UnknownId, out benchmarkInfo);
                        object personValueMatch;
                        ReportUtilsDB.ResolveValue("Environment.PersonIds", null, resolver, dataSource, out personValueMatch, FP.UnknownId, out benchmarkInfo);

                        linkParams = new ReportLinkParams();
                        linkParams.MatchIds = new int[] { matchIdReport };
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.ReportLayoutId = linkProperties.ReportLayoutLinkId;
                        linkParams.FromDate = GetDate(linkProperties.ReportLayoutLinkDateStartStyle, linkProperties.ReportLayoutLinkDateStartKey, linkProperties.ReportLayoutLinkDateStartValue, matchFromDate, resolver, dataSource, baseDate);
                        linkParams.ToDate = GetDate(linkProperties.ReportLayoutLinkDateEndStyle, linkProperties.ReportLayoutLinkDateEndKey, linkProperties.ReportLayoutLinkDateEndValue, matchToDate, resolver, dataSource, baseDate);
                        linkParams.ShowMode = (int)GetShowMode(linkProperties, resolver, dataSource);
                        linkParams.Filters = GetFilters(linkProperties.Filters, resolver, dataSource, definition);
                        linkParams.FilterPromptKeys = GetPromptKeys(linkProperties);
                        linkParams.EnvironmentData = ResolveEnvironmentData(linkProperties.EnvironmentData, resolver, dataSource);
                        linkParams.CurrentGroupMembersOnly = GetCurrentGroupMembersOnly(linkProperties.ReportLayoutLinkCurrentGroupMembersOnly, resolver, dataSource);
                        linkParams.IncludeSubGroupMembers = GetIncludeSubGroupMembers(linkProperties.ReportLayoutLinkIncludeSubGroupMembers, resolver, dataSource);
                        linkParams.IncludeSubGroups = GetIncludeSubGroups(linkProperties.ReportLayoutLinkIncludeSubGroups, resolver, dataSource);
                        linkParams.BreakdownParameters = GetFormulaConditionByBreakdownType(linkProperties.FormulaConditionByBreakdownType, resolver, dataSource, definition);
                        if (!string.IsNullOrEmpty(linkProperties.ReportLayoutLinkSortByControlName))
                        {
                            linkParams.SortByControlName = linkProperties.ReportLayoutLinkSortByControlName;
                            linkParams.SortByControlNameAscending = linkProperties.ReportLayoutLinkSortByControlNameAscending;
                        }
                        linkParams.GroupIds = GetElementIds(groupValueMatch);
                        linkParams.PersonIds = GetElementIds(personValueMatch);
                        linkParams.PersonId = FP.UnknownId;
                        linkParams.TestDate = FP.UnknownDate;
                        linkParams.HasLink = true;

                        break;
                    case ReportItemLinkMode.PersonMedicalTableWithFilterByClub:
                    case ReportItemLinkMode.PersonMedicalListWithFilterByClub:
                    case ReportItemLinkMode.PersonMedicalChartWithFilterByClub:
                        // Same shape as the match modes, but keyed on Club.Club, which must
                        // resolve to an Int32.
                        if (linkProperties.ReportLayoutLinkId == FP.UnknownId)
                        {
                            break;
                        }
                        object clubValueReport;
                        if (ReportUtilsDB.ResolveValue("Club.Club", null, resolver, dataSource, out clubValueReport, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        int clubIdReport = (int)clubValueReport;

                        object fromDateValueClub;
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportFrom", null, resolver, dataSource, out fromDateValueClub, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }
                        DateTime clubFromDate = (DateTime)fromDateValueClub;

                        object toDateValueClub;
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportTo", null, resolver, dataSource, out toDateValueClub, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }
                        DateTime clubToDate = (DateTime)toDateValueClub;

                        object groupValueClub;
                        ReportUtilsDB.ResolveValue("Environment.GroupIds", null, resolver, dataSource, out groupValueClub, FP.UnknownId, out benchmarkInfo);
                        object personValueClub;
                        ReportUtilsDB.ResolveValue("Environment.PersonIds", null, resolver, dataSource, out personValueClub, FP.UnknownId, out benchmarkInfo);

                        linkParams = new ReportLinkParams();
                        linkParams.ClubId = clubIdReport;
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.ReportLayoutId = linkProperties.ReportLayoutLinkId;
                        linkParams.FromDate = GetDate(linkProperties.ReportLayoutLinkDateStartStyle, linkProperties.ReportLayoutLinkDateStartKey, linkProperties.ReportLayoutLinkDateStartValue, clubFromDate, resolver, dataSource, baseDate);
                        linkParams.ToDate = GetDate(linkProperties.ReportLayoutLinkDateEndStyle, linkProperties.ReportLayoutLinkDateEndKey, linkProperties.ReportLayoutLinkDateEndValue, clubToDate, resolver, dataSource, baseDate);
                        linkParams.ShowMode = (int)GetShowMode(linkProperties, resolver, dataSource);
                        linkParams.Filters = GetFilters(linkProperties.Filters, resolver, dataSource, definition);
                        linkParams.FilterPromptKeys = GetPromptKeys(linkProperties);
                        linkParams.EnvironmentData = ResolveEnvironmentData(linkProperties.EnvironmentData, resolver, dataSource);
                        linkParams.CurrentGroupMembersOnly = GetCurrentGroupMembersOnly(linkProperties.ReportLayoutLinkCurrentGroupMembersOnly, resolver, dataSource);
                        linkParams.IncludeSubGroupMembers = GetIncludeSubGroupMembers(linkProperties.ReportLayoutLinkIncludeSubGroupMembers, resolver, dataSource);
                        linkParams.IncludeSubGroups = GetIncludeSubGroups(linkProperties.ReportLayoutLinkIncludeSubGroups, resolver, dataSource);
                        linkParams.BreakdownParameters = GetFormulaConditionByBreakdownType(linkProperties.FormulaConditionByBreakdownType, resolver, dataSource, definition);
                        if (!string.IsNullOrEmpty(linkProperties.ReportLayoutLinkSortByControlName))
                        {
                            linkParams.SortByControlName = linkProperties.ReportLayoutLinkSortByControlName;
                            linkParams.SortByControlNameAscending = linkProperties.ReportLayoutLinkSortByControlNameAscending;
                        }
                        linkParams.GroupIds = GetElementIds(groupValueClub);
                        linkParams.PersonIds = GetElementIds(personValueClub);
                        linkParams.PersonId = FP.UnknownId;
                        linkParams.TestDate = FP.UnknownDate;
                        linkParams.HasLink = true;

                        break;
                    case ReportItemLinkMode.PersonMedicalTableWithFilters:
                    case ReportItemLinkMode.PersonMedicalTableWithFiltersRaw:
                    case ReportItemLinkMode.PersonMedicalListWithFilters:
                        if (linkProperties.ReportLayoutLinkId == FP.UnknownId)
                        {
                            break;
                        }
                        // A fixed -1 is passed as the only person id; no person is resolved for
                        // these modes.
                        int filteredPersonId = -1;

                        object fromDateValueFiltered;
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportFrom", null, resolver, dataSource, out fromDateValueFiltered, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }
                        DateTime fromDateFiltered = (DateTime)fromDateValueFiltered;

                        object toDateValueFiltered;
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportTo", null, resolver, dataSource, out toDateValueFiltered, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.DateTime)
                        {
                            break;
                        }
                        DateTime toDateFiltered = (DateTime)toDateValueFiltered;

                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.ReportLayoutId = linkProperties.ReportLayoutLinkId;
                        linkParams.FromDate = GetDate(linkProperties.ReportLayoutLinkDateStartStyle, linkProperties.ReportLayoutLinkDateStartKey, linkProperties.ReportLayoutLinkDateStartValue, fromDateFiltered, resolver, dataSource, baseDate);
                        linkParams.ToDate = GetDate(linkProperties.ReportLayoutLinkDateEndStyle, linkProperties.ReportLayoutLinkDateEndKey, linkProperties.ReportLayoutLinkDateEndValue, toDateFiltered, resolver, dataSource, baseDate);
                        linkParams.PersonIds = new int[] { filteredPersonId };
                        // GroupIds is empty, so only the fixed person entry and the filters scope
                        // the target.
                        linkParams.GroupIds = new int[] { };
                        linkParams.ShowMode = (int)GetShowMode(linkProperties, resolver, dataSource);
                        linkParams.Filters = GetFilters(linkProperties.Filters, resolver, dataSource, definition);
                        linkParams.FilterPromptKeys = GetPromptKeys(linkProperties);
                        linkParams.CurrentGroupMembersOnly = GetCurrentGroupMembersOnly(linkProperties.ReportLayoutLinkCurrentGroupMembersOnly, resolver, dataSource);
                        linkParams.IncludeSubGroupMembers = GetIncludeSubGroupMembers(linkProperties.ReportLayoutLinkIncludeSubGroupMembers, resolver, dataSource);
                        linkParams.IncludeSubGroups = GetIncludeSubGroups(linkProperties.ReportLayoutLinkIncludeSubGroups, resolver, dataSource);
                        linkParams.BreakdownParameters = GetFormulaConditionByBreakdownType(linkProperties.FormulaConditionByBreakdownType, resolver, dataSource, definition);
                        linkParams.EnvironmentData = ResolveEnvironmentData(linkProperties.EnvironmentData, resolver, dataSource);
                        if (!string.IsNullOrEmpty(linkProperties.ReportLayoutLinkSortByControlName))
                        {
                            linkParams.SortByControlName = linkProperties.ReportLayoutLinkSortByControlName;
                            linkParams.SortByControlNameAscending = linkProperties.ReportLayoutLinkSortByControlNameAscending;
                        }
                        linkParams.LayoutId = FP.UnknownId;
                        linkParams.HasLink = true;
                        break;

                    case ReportItemLinkMode.StoredFile:
                    case ReportItemLinkMode.Download:
                    case ReportItemLinkMode.Dosing:
                        // The file id is resolved with both the display and the data field, unlike
                        // Document, which passes only the display field.
                        if (expression == null)
                        {
                            break;
                        }
                        object expressionValueDosingScreen;
                        if (ReportUtilsDB.ResolveValue(
                                expression.BindingDisplayField,
                                expression.BindingDataField,
                                resolver,
                                dataSource,
                                out expressionValueDosingScreen,
                                FP.UnknownId,
                                out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        int fileIdDosingScreen = (int)expressionValueDosingScreen;
                        if (fileIdDosingScreen == FP.UnknownId)
                        {
                            break;
                        }
                        linkParams = new ReportLinkParams();

                        linkParams.LinkMode = linkProperties.LinkMode;
                        // Only Dosing is marked as a link; StoredFile and StoredFileDownload
                        // return params with HasLink false. A resolved id equal to FP.UnknownId
                        // yields no params at all.
                        linkParams.HasLink = (linkProperties.LinkMode == ReportItemLinkMode.Dosing);
                        linkParams.StoredFileId = fileIdDosingScreen;
                        break;

                    case ReportItemLinkMode.Series:
                        // The Series link is marked valid even when no series ids resolve;
                        // SeriesIds then stays unset.
                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.HasLink = true;
                        // GetSeriesIds gives null when a single series does not resolve, but an
                        // empty array when an aggregated breakdown has no items; the empty array
                        // is still assigned.
                        int[] seriesIdsSeries = GetSeriesIds(linkProperties, resolver, dataSource);
                        if (seriesIdsSeries == null)
                        {
                            break;
                        }
                        linkParams.SeriesIds = seriesIdsSeries;
                        break;

                    case ReportItemLinkMode.PersonSummary:
                        object personSummaryValue = null;
                        // Falls back to Assessment.Person only when Person.Person gives None; a
                        // result of another type drops the link.
                        ReportResolverValueType personSummaryValueType = ReportUtilsDB.ResolveValue("Person.Person", null, resolver, dataSource, out personSummaryValue, FP.UnknownId, out benchmarkInfo);
                        if (personSummaryValueType == ReportResolverValueType.None)
                        {
                            personSummaryValueType = ReportUtilsDB.ResolveValue("Assessment.Person", null, resolver, dataSource, out personSummaryValue, FP.UnknownId, out benchmarkInfo);
                        }

                        if (personSummaryValueType != ReportResolverValueType.Int32)
                        {
                            break;
                        }

                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.HasLink = true;
                        linkParams.PersonId = (int)personSummaryValue;
                        break;

                    case ReportItemLinkMode.NewConversation:
                    case ReportItemLinkMode.NewConversationForSeries:
                    case ReportItemLinkMode.NewConversationForSeriesComparison:
                    case ReportItemLinkMode.NewConversationForGroup:
                        // Conversation links are always created for these modes; dates and series
                        // ids are added only when they resolve.
                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;

                        object fromDateValueConversation;
                        // Dates are set only when both report bounds resolve; otherwise the
                        // conversation link is made without them.
                        if (ReportUtilsDB.ResolveValue("Environment.Date.ReportFrom", null, resolver, dataSource, out fromDateValueConversation, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.DateTime)
                        {
                            DateTime fromDateConversation = (DateTime)fromDateValueConversation;
                            object toDateValueConversation;
                            if (ReportUtilsDB.ResolveValue("Environment.Date.ReportTo", null, resolver, dataSource, out toDateValueConversation, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.DateTime)
                            {
                                DateTime toDateConversation = (DateTime)toDateValueConversation;
                                linkParams.FromDate = GetDate(linkProperties.ReportLayoutLinkDateStartStyle, linkProperties.ReportLayoutLinkDateStartKey, linkProperties.ReportLayoutLinkDateStartValue, fromDateConversation, resolver, dataSource, baseDate);
                                linkParams.ToDate = GetDate(linkProperties.ReportLayoutLinkDateEndStyle, linkProperties.ReportLayoutLinkDateEndKey, linkProperties.ReportLayoutLinkDateEndValue, toDateConversation, resolver, dataSource, baseDate);
                            }
                        }

                        // ConversationLayoutId is copied as configured, even when it is unknown.
                        linkParams.ConversationLayoutId = linkProperties.ConversationLayoutId;
                        linkParams.HasLink = true;
                        // NewConversationForGroup is not among the modes GetSeriesIds handles, so
                        // it always gets null here and carries no series ids.
                        int[] seriesIdsConversation = GetSeriesIds(linkProperties, resolver, dataSource);
                        if (seriesIdsConversation == null)
                        {
                            break;
                        }
                        linkParams.SeriesIds = seriesIdsConversation;
                        break;

                    case ReportItemLinkMode.Document:
                        if (expression == null)
                        {
                            break;
                        }
                        object documentValue;
                        // The display field's value, when it is an Int32, is taken as the stored
                        // file id.
                        if (ReportUtilsDB.ResolveValue(expression.BindingDisplayField, null, resolver, dataSource, out documentValue, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        int documentFileId = (int)documentValue;

                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.StoredFileId = documentFileId;
                        linkParams.HasLink = true;
                        break;

                    // A ball link needs the medical event, its match, team batting, inning, over
                    // and ball, resolved in that order; the first missing or non-positive value
                    // ends the case.
                    case ReportItemLinkMode.MedicalEventBall:
                        int ballMedicalEventId = FP.UnknownId;
                        object ballMedicalEventValue;
                        if (ReportUtilsDB.ResolveValue("MedicalEvent.MedicalEvent", null, resolver, dataSource, out ballMedicalEventValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                        {
                            ballMedicalEventId = (int)ballMedicalEventValue;
                        }
                        // A resolved value equal to FP.UnknownId is rejected in the same way as a
                        // failed lookup.
                        if (ballMedicalEventId == FP.UnknownId)
                        {
                            break;
                        }

                        int ballMatchId = FP.UnknownId;
                        object ballMatchValue;
                        if (ReportUtilsDB.ResolveValue("MedicalEvent.MatchId", null, resolver, dataSource, out ballMatchValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                        {
                            ballMatchId = (int)ballMatchValue;
                        }
                        if (ballMatchId == FP.UnknownId)
                        {
                            break;
                        }

                        int ballTeamBattingId = FP.UnknownId;
                        object ballTeamBattingValue;
                        if (ReportUtilsDB.ResolveValue("MedicalEvent.TeamBattingId", null, resolver, dataSource, out ballTeamBattingValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                        {
                            ballTeamBattingId = (int)ballTeamBattingValue;
                        }
                        if (ballTeamBattingId == FP.UnknownId)
                        {
                            break;
                        }

                        int ballInning = 0;
                        object ballInningValue;
                        if (ReportUtilsDB.ResolveValue("MedicalEvent.Inning", null, resolver, dataSource, out ballInningValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                        {
                            ballInning = (int)ballInningValue;
                        }
                        // Inning, over and ball must all be positive; zero means not resolved.
                        if (ballInning <= 0)
                        {
                            break;
                        }

                        int ballOver = 0;
                        object ballOverValue;
                        if (ReportUtilsDB.ResolveValue("MedicalEvent.Over", null, resolver, dataSource, out ballOverValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                        {
                            ballOver = (int)ballOverValue;
                        }
                        if (ballOver <= 0)
                        {
                            break;
                        }

                        int ballNumber = 0;
                        object ballNumberValue;
                        if (ReportUtilsDB.ResolveValue("MedicalEvent.Ball", null, resolver, dataSource, out ballNumberValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                        {
                            ballNumber = (int)ballNumberValue;
                        }
                        if (ballNumber <= 0)
                        {
                            break;
                        }

                        // Each coordinate goes into a one-element array; the medical event id is
                        // checked above but not stored in the params.
                        linkParams = new ReportLinkParams();
                        linkParams.MatchIds = new int[] { ballMatchId };
                        linkParams.InningIds = new int[] { ballInning };
                        linkParams.TeamBattingIds = new int[] { ballTeamBattingId };
                        linkParams.BallIds = new int[] { ballNumber };
                        linkParams.OverIds = new int[] { ballOver };
                        // HasLink is not set for ball links.
                        linkParams.LinkMode = ReportItemLinkMode.MedicalEventBall;
                        break;

                    case ReportItemLinkMode.CustomLinkParams:
                        int[] customMatchIds = new int[0];
                        int[] customTeamBattingIds = new int[0];
                        int[] customInningIds = new int[0];
                        int[] customOverIds = new int[0];
                        int[] customBallIds = new int[0];
                        // Raised by any of the seven keys that resolves, so a lone player or
                        // timestamp is enough to build the link.
                        bool hasCustomValue = false;
                        int[] customPlayerIds = new int[0];
                        DateTime[] customUtcTimestamps = new DateTime[0];
                        // Each '&'-separated pair must split on '=' into exactly two parts;
                        // anything else is skipped. For example "match=Match.Match&ball" keeps
                        // only the match pair. Each key's value is itself a resolver name, not a
                        // literal id.
                        foreach (string customPair in linkProperties.LinkParamsStringValue.Split('&'))
                        {
                            // A value containing "=" splits into more than two parts and is
                            // skipped; for example, "match=A=B" is skipped whole.
                            string[] customKeyValue = customPair.Split('=');
                            if (customKeyValue.Length != 2)
                            {
                                continue;
                            }

                            object customValue;
                            // Key names are compared exactly, so "Match=..." is ignored, as is any
                            // key not listed.
                            switch (customKeyValue[0])
                            {
                                case "match":
                                case "teamBatting":
                                case "inning":
                                case "player":
                                case "over":
                                case "ball":
                                    // A value that does not resolve to Int32 leaves any earlier id
                                    // for that key in place.
                                    if (ReportUtilsDB.ResolveValue(customKeyValue[1], null, resolver, dataSource, out customValue, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                                    {
                                        break;
                                    }
                                    // The flag is set before the key is matched again, so any of
                                    // the six integer keys that resolves counts.
                                    hasCustomValue = true;
                                    // A later pair with the same key replaces the earlier one, so
                                    // every array holds at most one id.
                                    switch (customKeyValue[0])
                                    {
                                        case "match":
                                            customMatchIds = new int[] { (int)customValue };
                                            break;
                                        case "teamBatting":
                                            customTeamBattingIds = new int[] { (int)customValue };
                                            break;
                                        case "inning":
                                            customInningIds = new int[] { (int)customValue };
                                            break;
                                        case "over":
                                            customOverIds = new int[] { (int)customValue };
                                            break;
                                        case "ball":
                                            customBallIds = new int[] { (int)customValue };
                                            break;
                                        case "player":
                                            customPlayerIds = new int[] { (int)customValue };
                                            break;
                                    }
                                    break;
                                case "utcTimestamp":
                                    // Timestamps must resolve to a DateTime, and the resolved
                                    // value is stored as is.
                                    if (ReportUtilsDB.ResolveValue(customKeyValue[1], null, resolver, dataSource, out customValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.DateTime)
                                    {
                                        hasCustomValue = true;
                                        customUtcTimestamps = new DateTime[] { (DateTime)customValue };
                                    }
                                    break;
                            }
                        }
                        // The link is built only when at least one pair resolved. Keys that never
                        // resolved stay as empty arrays rather than null.
                        if (!hasCustomValue)
                        {
                            break;
                        }

                        // HasLink is not set here, unlike most other modes.
                        linkParams = new ReportLinkParams
                        {
                            MatchIds = customMatchIds,
                            TeamBattingIds = customTeamBattingIds,
                            InningIds = customInningIds,
                            OverIds = customOverIds,
                            BallIds = customBallIds,
                            PlayerIds = customPlayerIds,
                            UtcTimestamps = customUtcTimestamps,
                            LinkMode = ReportItemLinkMode.CustomLinkParams
                        };
                        break;

                    case ReportItemLinkMode.PlayerMultipleAssessmentTable:
                    case ReportItemLinkMode.SelectPerson:
                        object groupValueForSelectPersonForm;
                        // Both modes carry only the group from Group.Group, in GroupId rather than
                        // GroupIds.
                        if (ReportUtilsDB.ResolveValue("Group.Group", null, resolver, dataSource, out groupValueForSelectPersonForm, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                        {
                            break;
                        }

                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.HasLink = true;
                        linkParams.GroupId = (int)groupValueForSelectPersonForm;
                        break;

                    case ReportItemLinkMode.Scouting:
                        object scoutingPersonSessionValue = null;
                        // Needs an Int32 SCPersonSession id; the layout comes from
                        // PersonSessionLayoutLinkId as configured.
                        ReportResolverValueType scoutingSessionValueType = ReportUtilsDB.ResolveValue("SCPersonSession.SCPersonSession", null, resolver, dataSource, out scoutingPersonSessionValue, FP.UnknownId, out benchmarkInfo);
                        if (scoutingSessionValueType != ReportResolverValueType.Int32)
                        {
                            break;
                        }

                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.HasLink = true;
                        linkParams.PersonSessionId = (int)scoutingPersonSessionValue;
                        linkParams.LayoutId = linkProperties.PersonSessionLayoutLinkId;
                        break;

                    case ReportItemLinkMode.ScoutingOverview:

                        object scoutingOverviewPersonValue = null;
                        ReportResolverValueType scoutingOverviewPersonValueType = ReportUtilsDB.ResolveValue("Person.Person", null, resolver, dataSource, out scoutingOverviewPersonValue, FP.UnknownId, out benchmarkInfo);
                        // The person falls back to Assessment.Person only on None, as in
                        // PersonSummary.
                        if (scoutingOverviewPersonValueType == ReportResolverValueType.None)
                        {
                            scoutingOverviewPersonValueType = ReportUtilsDB.ResolveValue("Assessment.Person", null, resolver, dataSource, out scoutingOverviewPersonValue, FP.UnknownId, out benchmarkInfo);
                        }

                        if (scoutingOverviewPersonValueType != ReportResolverValueType.Int32)
                        {
                            break;
                        }

                        // The context supplies the date style, key and offset. baseDate is updated
                        // in place and then shifted by the end offset; for example, an offset of 3
                        // moves the resolved date three days later.
                        ReportLinkContext scoutingPersonContext = linkProperties.GetContext();
                        GetBaseDate(scoutingPersonContext, resolver, dataSource, ref baseDate, FP.UnknownId, ref benchmarkInfo);
                        
                        linkParams = new ReportLinkParams();
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.HasLink = true;
                        linkParams.PersonId = (int)scoutingOverviewPersonValue;
                        linkParams.LayoutId = linkProperties.PersonSessionLayoutLinkId;
                        linkParams.TestDate = baseDate.AddDays(scoutingPersonContext.ReportLayoutLinkDateEndOffset);
                        break;

                    case ReportItemLinkMode.CallMobilePhone:
                    case ReportItemLinkMode.CallHomePhone1:
                    case ReportItemLinkMode.CallHomePhone2:
                    case ReportItemLinkMode.CallWorkPhone:
                    case ReportItemLinkMode.SMSMobilePhone:
                    case ReportItemLinkMode.Call:
                    case ReportItemLinkMode.SMS:
                        string[] resolverValueKeys;
                        string[] resolverDataKeys;
                        // Call and SMS read the expression's bound field. The fixed phone modes
                        // try the Person field and then the Assessment field of the same name; for
                        // example, CallWorkPhone tries "Person.TelephoneWork" and then
                        // "Assessment.TelephoneWork".
                        if (linkProperties.LinkMode == ReportItemLinkMode.Call || linkProperties.LinkMode == ReportItemLinkMode.SMS)
                        {
                            if (expression == null)
                            {
                                resolverValueKeys = new string[0];
                                resolverDataKeys = new string[0];
                            }
                            else
                            {
                                resolverValueKeys = new string[] { expression.BindingDisplayField };
                                resolverDataKeys = new string[] { expression.BindingDataField };
                            }
                        }
                        else
                        {
                            string resolverValueKeyFieldName = GetResolveValueKeyFieldName(linkProperties.LinkMode);
                            if (string.IsNullOrEmpty(resolverValueKeyFieldName))
                            {
                                resolverValueKeys = new string[0];
                            }
                            else
                            {
                                resolverValueKeys = new string[] {
                                                                     "Person." + resolverValueKeyFieldName,
                                                                     "Assessment." + resolverValueKeyFieldName
                                                                 };
                            }
                            // Data keys for the fixed modes are all null, one for each value key.
                            resolverDataKeys = new string[resolverValueKeys.Length];
                        }

                        // This second check also covers Navigate and NavigateSMS, which take their
                        // keys from the expression. They pass because GetResolveValueKeyFieldName
                        // maps them to "Call" and "SMS"; a mode missing from that map gets no
                        // link.
                        if (resolverValueKeys.Length == 0 || string.IsNullOrEmpty(GetResolveValueKeyFieldName(linkProperties.LinkMode)))
                        {
                            break;
                        }

                        object phoneNumberValue = null;
                        ReportResolverValueType phoneNumberValueType = ReportResolverValueType.None;
                        // The first key that resolves to anything other than None wins, even if it
                        // is not a string. In that case the type check below drops the link
                        // instead of trying the next key.
                        for (int i = 0; i < resolverValueKeys.Length; i++)
                        {
                            phoneNumberValueType = ReportUtilsDB.ResolveValue(resolverValueKeys[i], resolverDataKeys[i], resolver, dataSource, out phoneNumberValue, FP.UnknownId, out benchmarkInfo);
                            if (phoneNumberValueType != ReportResolverValueType.None)
                            {
                                break;
                            }
                        }

                        if (phoneNumberValueType != ReportResolverValueType.String)
                        {
                            break;
                        }

                        string phoneNumberValueString = (string)phoneNumberValue;

                        linkParams = new ReportLinkParams();
                        linkParams.PhoneNumber = phoneNumberValueString;
                        linkParams.LinkMode = linkProperties.LinkMode;
                        // The phone number is carried in the params, but HasLink stays false for
                        // every phone and SMS mode.
                        linkParams.HasLink = false;
                        break;
                    case ReportItemLinkMode.EmailPrimary:
                    case ReportItemLinkMode.EmailSecondary:
                    case ReportItemLinkMode.Email:
                        string[] emailResolverValueKeys;
                        string[] emailResolverDataKeys;
                        // Email reads the bound field. EmailPrimary and EmailSecondary try
                        // "Person.Email" or "Person.Email2" first, then the Assessment field with
                        // the same suffix.
                        if (linkProperties.LinkMode == ReportItemLinkMode.Email)
                        {
                            if (expression == null)
                            {
                                emailResolverValueKeys = new string[0];
                                emailResolverDataKeys = new string[0];
                            }
                            else
                            {
                                emailResolverValueKeys = new string[] { expression.BindingDisplayField };
                                emailResolverDataKeys = new string[] { expression.BindingDataField };
                            }
                        }
                        else
                        {
                            string emailResolverValueKeyFieldName = GetResolveValueKeyFieldName(linkProperties.LinkMode);
                            if (string.IsNullOrEmpty(emailResolverValueKeyFieldName))
                            {
                                emailResolverValueKeys = new string[0];
                            }
                            else
                            {
                                emailResolverValueKeys = new string[] {
                                                                     "Person." + emailResolverValueKeyFieldName,
                                                                     "Assessment." + emailResolverValueKeyFieldName
                                                                 };
                            }
                            emailResolverDataKeys = new string[emailResolverValueKeys.Length];
                        }

                        // Unlike the phone case, there is no second check on the mode's field
                        // name; an empty key list is the only exit before resolving.
                        if (emailResolverValueKeys.Length == 0)
                        {
                            break;
                        }

                        object emailValue = null;
                        ReportResolverValueType emailValueType = ReportResolverValueType.None;
                        // The first key that resolves to anything other than None wins; a result
                        // there that is not a string drops the link without trying the next key.
                        for (int i = 0; i < emailResolverValueKeys.Length; i++)
                        {
                            emailValueType = ReportUtilsDB.ResolveValue(emailResolverValueKeys[i], emailResolverDataKeys[i], resolver, dataSource, out emailValue, FP.UnknownId, out benchmarkInfo);
                            if (emailValueType != ReportResolverValueType.None)
                            {
                                break;
                            }
                        }

                        if (emailValueType != ReportResolverValueType.String)
                        {
                            break;
                        }

                        string emailValueString = (string)emailValue;

                        linkParams = new ReportLinkParams();
                        linkParams.EmailAddress = emailValueString;
                        linkParams.LinkMode = linkProperties.LinkMode;
                        // The address is carried in the params, but HasLink stays false for every
                        // email mode.
                        linkParams.HasLink = false;
                        break;

                    case ReportItemLinkMode.WebLink:
                        if (expression == null)
                        {
                            break;
                        }
                        object expressionValue;
                        // The bound value must resolve to a string, and that string becomes Url as
                        // it is.
                        if (ReportUtilsDB.ResolveValue(
                                expression.BindingDisplayField,
                                expression.BindingDataField,
                                resolver,
                                dataSource,
                                out expressionValue,
                                FP.UnknownId,
                                out benchmarkInfo) != ReportResolverValueType.String)
                        {
                            break;
                        }

                        string externalUrl = (string)expressionValue;

                        linkParams = new ReportLinkParams();
                        linkParams.Url = externalUrl;
                        linkParams.LinkMode = linkProperties.LinkMode;
                        linkParams.HasLink = true;
                        break;

                    case ReportItemLinkMode.IccMatchBreakdown:
                    case ReportItemLinkMode.IccMatchGUIDBreakdown:
                        // With a data source, the first Trx or TrxCricket breakdown is
                        // used. Without one, the definition's own data source is searched instead.
                        ReportBreakdown matchBreakdown = null;
                        if (dataSource != null)
                        {
                            // Null entries in the breakdown list are skipped, and the first Trx or
                            // TrxCricket breakdown in list order wins.
                            foreach (ReportBreakdown breakdown in dataSource.Breakdowns)
                            {
                                if (breakdown != null)
                                {
                                    if (breakdown.Type == ReportBreakdownType.Trx || breakdown.Type == ReportBreakdownType.TrxCricket)
                                    {
                                        matchBreakdown = breakdown;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
#pragma warning disable CS0612 // Type or member is obsolete
                            matchBreakdown = definition.DataSource.Breakdowns.Where(x => x.Type == ReportBreakdownType.Trx || x.Type == ReportBreakdownType.TrxCricket).FirstOrDefault();
#pragma warning restore CS0612 // Type or member is obsolete
                        }


                        if (matchBreakdown != null)
                        {
                            // Without an aggregate, every key field must resolve to Int32. If any
                            // field fails, the inner break leaves linkParams null, and the code
                            // falls back to Match.Match below.
                            if (matchBreakdown.AggregateFunction == ReportAggregateFunction.None_)
                            {
                                switch (matchBreakdown.Type)
                                {
                                    case ReportBreakdownType.Trx:
                                    {
                                        string matchBreakdownName = ReportBreakdown.GetItemNameFromBreakdownType(ReportBreakdownType.Trx);
                                        // The three Trx keys are read in order under the Trx item
                                        // name; their values land in MatchIds, CallNumber and
                                        // TrxId.
                                        string[] fieldNames = new string[] { "MatchId", "CallNumber", "TrxId" };

                                        int[] fieldValues = new int[fieldNames.Length];
                                        int resolvedCount = 0;
                                        // resolvedCount ends below fieldNames.Length exactly when
                                        // a field failed to resolve.
                                        for (; resolvedCount < fieldNames.Length; resolvedCount++)
                                        {
                                            object fieldValue;
                                            if (ReportUtilsDB.ResolveValue(matchBreakdownName + "." + fieldNames[resolvedCount], null, resolver, dataSource, out fieldValue, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                                            {
                                                break;
                                            }
                                            fieldValues[resolvedCount] = (int)fieldValue;
                                        }
                                        if (resolvedCount != fieldNames.Length)
                                        {
                                            break;
                                        }

                                        linkParams = new ReportLinkParams();
                                        linkParams.ReportLayoutId = linkProperties.SourceReportLayoutId;
                                        linkParams.SourceReportControlName = linkProperties.SourceReportControlName;
                                        linkParams.SourceReportCanvasType = linkProperties.SourceReportCanvasType;
                                        linkParams.SourceReportCanvasName = linkProperties.SourceReportCanvasName;
                                        linkParams.LinkMode = linkProperties.LinkMode;
                                        linkParams.HasLink = true;
                                        // Only one match id is carried when the breakdown does not
                                        // aggregate.
                                        linkParams.MatchIds = new int[] { fieldValues[0] };
                                        linkParams.CallNumber = fieldValues[1];
                                        linkParams.TrxId = fieldValues[2];
                                    }
                                    break;
                                    case ReportBreakdownType.TrxCricket:
                                    {
                                        string matchBreakdownName = ReportBreakdown.GetItemNameFromBreakdownType(ReportBreakdownType.TrxCricket);
                                        // TrxCricket reads four keys; their values land in
                                        // MatchIds, TeamBattingIds, InningIds and TrxId, in that
                                        // order.
                                        string[] fieldNames = new string[] { "MatchId", "TeamBattingId", "InningId", "TrxId" };

                                        int[] fieldValues = new int[fieldNames.Length];
                                        int resolvedCount = 0;
                                        for (; resolvedCount < fieldNames.Length; resolvedCount++)
                                        {
                                            object fieldValue;
                                            if (ReportUtilsDB.ResolveValue(matchBreakdownName + "." + fieldNames[resolvedCount], null, resolver, dataSource, out fieldValue, FP.UnknownId, out benchmarkInfo) != ReportResolverValueType.Int32)
                                            {
                                                break;
                                            }
                                            fieldValues[resolvedCount] = (int)fieldValue;
                                        }
                                        if (resolvedCount != fieldNames.Length)
                                        {
                                            break;
                                        }

                                        linkParams = new ReportLinkParams();
                                        linkParams.ReportLayoutId = linkProperties.SourceReportLayoutId;
                                        linkParams.SourceReportControlName = linkProperties.SourceReportControlName;
                                        linkParams.SourceReportCanvasType = linkProperties.SourceReportCanvasType;
                                        linkParams.SourceReportCanvasName = linkProperties.SourceReportCanvasName;
                                        linkParams.LinkMode = linkProperties.LinkMode;
                                        linkParams.HasLink = true;
                                        linkParams.MatchIds = new int[] { fieldValues[0] };
                                        // A team batting or inning id of zero or less becomes an
                                        // empty array rather than a one-element array.
                                        linkParams.TeamBattingIds = fieldValues[1] > 0 ? new int[] { fieldValues[1] } : new int[0];
                                        linkParams.InningIds = fieldValues[2] > 0 ? new int[] { fieldValues[2] } : new int[0];
                                        linkParams.TrxId = fieldValues[3];
                                    }
                                    break;
                                }
                            }
                            else if (matchBreakdown.Type == ReportBreakdownType.Trx)
                            {
                                // An aggregated Trx breakdown collects the distinct match ids
                                // across its aggregated items. An aggregated TrxCricket breakdown
                                // has no branch of its own and goes straight to the fallback
                                // below.
                                int[] matchIds = GetDistinctMatchIds(resolver, dataSource);
                                if (matchIds.Length > 0)
                                {
                                    linkParams = new ReportLinkParams();
                                    linkParams.ReportLayoutId = linkProperties.SourceReportLayoutId;
                                    linkParams.SourceReportControlName = linkProperties.SourceReportControlName;
                                    linkParams.SourceReportCanvasType = linkProperties.SourceReportCanvasType;
                                    linkParams.SourceReportCanvasName = linkProperties.SourceReportCanvasName;
                                    linkParams.LinkMode = linkProperties.LinkMode;
                                    linkParams.HasLink = true;
                                    linkParams.MatchIds = matchIds;
                                }
                            }
                        }

                        // fall back to normal match key values
                        if (linkParams == null)
                        {
                            object matchValueIcc;
                            // Reached when no Trx breakdown was found, a key field failed, or the
                            // aggregated walk found no match ids.
                            if (ReportUtilsDB.ResolveValue("Match.Match", null, resolver, dataSource, out matchValueIcc, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                            {
                                int matchIdIcc = (int)matchValueIcc;
                                // Only positive match ids produce a fallback link.
                                if (matchIdIcc > 0)
                                {
                                    linkParams = new ReportLinkParams();
                                    linkParams.ReportLayoutId = linkProperties.SourceReportLayoutId;
                                    linkParams.SourceReportControlName = linkProperties.SourceReportControlName;
                                    linkParams.SourceReportCanvasType = linkProperties.SourceReportCanvasType;
                                    linkParams.SourceReportCanvasName = linkProperties.SourceReportCanvasName;
                                    linkParams.LinkMode = linkProperties.LinkMode;
                                    linkParams.HasLink = true;
                                    linkParams.MatchIds = new int[] { matchIdIcc };
                                }
                            }
                        }
                        break;
                }
            }
            return linkParams;
        }

        /// <summary>
        /// Lists the keys of Prompt-mode filters in their configured order, with duplicates kept.
        /// </summary>
        private static List<string> GetPromptKeys(ReportLinkProperties linkProperties)
        {
            return linkProperties.Filters
                .Where(x => x.Mode == LinkFilter.LinkFilterMode.Prompt)
                .Select(x => x.Key)
                .ToList();
        }

        /// <summary>
        /// Also used by the aggregated Trx link path. It returns an empty array when the first item
        /// does not resolve.
        /// </summary>
        public static int[] GetDistinctMatchIds(IReportResolver resolver, ReportDataSource dataSource)
        {
            // The Trx item name is looked up once and ".MatchId" appended, the same key the
            // non-aggregated Trx path reads.
            string breakdownName = ReportBreakdown.GetItemNameFromBreakdownType(ReportBreakdownType.Trx);
            List<int> matchIds = new List<int>();
            int callItems = 0;
            // The loop asks for item 0, 1, 2 and so on, and stops at the first index that does not
            // resolve to Int32. Duplicates are then removed, for example 7,7,9 gives 7,9.
            while (true)
            {
                object value;
                // The extra arguments ask for the NthFromStart aggregate at index callItems rather
                // than the row's own value.
                if (ReportUtilsDB.ResolveValue(breakdownName + ".MatchId", null, resolver, dataSource, out value, FP.UnknownId, out _, ReportAggregateFunction.NthFromStart, callItems) != ReportResolverValueType.Int32)
                {
                    break;
                }
                matchIds.Add((int)value);
                callItems++;
            }
            // Duplicates are removed after the loop, so the result can be shorter than the number
            // of items walked.
            return matchIds.Distinct().ToArray();
        }

        /// <summary>
        /// Parses a comma-separated id list with the invariant culture, skipping entries that are
        /// not integers. For example "3,x,5" gives [3,5]. Null or empty input gives an empty list.
        /// </summary>
        public static IList<int> GetSeriesIds(string externalId2)
        {
            List<int> result = new List<int>();
            if (!string.IsNullOrEmpty(externalId2))
            {
                // Empty entries, such as the middle of "3,,5", fail to parse and are skipped;
                // NumberStyles.Integer allows leading and trailing spaces and a sign.
                string[] seriesIds = externalId2.Split(',');
                foreach (string id in seriesIds)
                {
                    if (int.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out int idValue))
                    {
                        result.Add(idValue);
                    }
                }
            }
            // The list is returned as an array, which is fixed-size when used through IList<int>.
            return result.ToArray();
        }

        /// <summary>
        /// Reads the group's ExternalId2 as a comma-separated series id list. It returns null
        /// rather than an empty list when the key does not resolve to a string, and the caller
        /// treats null as no series.
        /// </summary>
        private static IList<int> GetSeriesIdsFromGroup(IReportResolver resolver, ReportDataSource dataSource)
        {
            ReportBenchmarkInfo benchmarkInfo;
            object seriesIdsFromGroup = null;
            if (ReportUtilsDB.ResolveValue("Group.ExternalId2", null, resolver, dataSource, out seriesIdsFromGroup, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.String)
            {
                return GetSeriesIds((string)seriesIdsFromGroup);
            }
            return null;
        }

        /// <summary>
        /// Returns the row's Series.Series id when it is an Int32, otherwise FP.UnknownId.
        /// </summary>
        private static int GetSeriesId(IReportResolver resolver, ReportDataSource dataSource)
        {
            ReportBenchmarkInfo benchmarkInfo;
            object value = null;
            if (ReportUtilsDB.ResolveValue("Series.Series", null, resolver, dataSource, out value, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
            {
                return (int)value;
            }
            return FP.UnknownId;
        }

        /// <summary>
        /// Returns the row's conversation thread id when it is an Int32, otherwise FP.UnknownId.
        /// </summary>
        private static int GetConversationThreadId(IReportResolver resolver, ReportDataSource dataSource)
        {
            ReportBenchmarkInfo benchmarkInfo;
            object value = null;
            if (ReportUtilsDB.ResolveValue("ConversationThread.ConversationThreadId", null, resolver, dataSource, out value, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
            {
                return (int)value;
            }
            return FP.UnknownId;
        }

        /// <summary>
        /// Used by edit-mode routing and several link modes. A resolved Int32 equal to FP.UnknownId
        /// looks the same to callers as a failed lookup.
        /// </summary>
        private static int GetAssessmentId(IReportResolver resolver, ReportDataSource dataSource)
        {
            ReportBenchmarkInfo benchmarkInfo;
            object value = null;
            if (ReportUtilsDB.ResolveValue("Assessment.Assessment", null, resolver, dataSource, out value, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
            {
                return (int)value;
            }
            return FP.UnknownId;
        }


        private static int[] GetSeriesIds(ReportLinkProperties linkProperties, IReportResolver resolver, ReportDataSource dataSource)
        {
            int[] seriesIds = null;

            // Other link modes always get null. Callers treat null as "leave SeriesIds unset",
            // while an empty array is still assigned.
            if (linkProperties.LinkMode == ReportItemLinkMode.NewConversation ||
                linkProperties.LinkMode == ReportItemLinkMode.NewConversationForSeries ||
                linkProperties.LinkMode == ReportItemLinkMode.NewConversationForSeriesComparison ||
                linkProperties.LinkMode == ReportItemLinkMode.Series)
            {
                ReportBreakdown breakdown = null;
                if (dataSource != null)
                {
                    // The first Series breakdown in list order decides between the single-id path
                    // and the aggregated path.
                    foreach (ReportBreakdown b in dataSource.Breakdowns)
                    {
                        if (b.Type == ReportBreakdownType.Series)
                        {
                            breakdown = b;
                            break;
                        }
                    }
                }
                // Without a Series breakdown, or with one that has no aggregate, the single
                // Series.Series id is used. If that is unknown, the group's ExternalId2 list is
                // tried. An aggregated breakdown instead walks every aggregated row.
                if (breakdown == null || breakdown.AggregateFunction == ReportAggregateFunction.None_)
                {
                    int seriesId = GetSeriesId(resolver, dataSource);
                    if (seriesId != FP.UnknownId)
                    {
                        seriesIds = new int[] { seriesId };
                    }
                    else
                    {
                        // For example, a group whose ExternalId2 is "10,20" gives [10,20] when
                        // Series.Series does not resolve.
                        IList<int> seriesIdsFromGroup = GetSeriesIdsFromGroup(resolver, dataSource);
                        if (seriesIdsFromGroup != null)
                        {
                            seriesIds = seriesIdsFromGroup.ToArray();
                        }
                    }
                }
                else
                {
                    List<int> resolvedSeriesIds = new List<int>();
                    int callItem = 0;
                    while (true)
                    {
                        object value;
                        // Walks aggregated items from index 0 until one fails to resolve; unlike
                        // GetDistinctMatchIds, duplicates are kept.
                        if (ReportUtilsDB.ResolveValue("Series.Series", null, resolver, dataSource, out value, FP.UnknownId, out _, ReportAggregateFunction.NthFromStart, callItem) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        resolvedSeriesIds.Add((int)value);
                        callItem++;
                    }
                    // An aggregated breakdown with no resolvable items gives an empty array, not
                    // null.
                    seriesIds = resolvedSeriesIds.ToArray();
                }
            }

            return seriesIds;
        }

        private static int[] GetConversationThreadIds(ReportLinkProperties linkProperties, IReportResolver resolver, ReportDataSource dataSource)
        {
            int[] conversationThreadIds = null;

            // Returns null for modes other than the two thread modes.
            if (linkProperties.LinkMode == ReportItemLinkMode.ConversationThread ||
                linkProperties.LinkMode == ReportItemLinkMode.ConversationThreadInbox)
            {
                ReportBreakdown breakdown = null;
                if (dataSource != null)
                {
                    foreach (ReportBreakdown b in dataSource.Breakdowns)
                    {
                        if (b.Type == ReportBreakdownType.ConversationThread)
                        {
                            breakdown = b;
                            break;
                        }
                    }
                }
                // This mirrors GetSeriesIds but has no group fallback, so an unresolved single
                // thread gives null and the caller drops the link.
                if (breakdown == null || breakdown.AggregateFunction == ReportAggregateFunction.None_)
                {
                    int conversationThreadId = GetConversationThreadId(resolver, dataSource);
                    if (conversationThreadId != FP.UnknownId)
                    {
                        conversationThreadIds = new int[] { conversationThreadId };
                    }
                }
                else
                {
                    List<int> resolvedConversationThreadIds = new List<int>();
                    int callItem = 0;
                    while (true)
                    {
                        object value;
                        // Ids are collected in the order the aggregate returns them, duplicates
                        // included.
                        if (ReportUtilsDB.ResolveValue("ConversationThread.ConversationThreadId", null, resolver, dataSource, out value, FP.UnknownId, out _, ReportAggregateFunction.NthFromStart, callItem) != ReportResolverValueType.Int32)
                        {
                            break;
                        }
                        resolvedConversationThreadIds.Add((int)value);
                        callItem++;
                    }
                    conversationThreadIds = resolvedConversationThreadIds.ToArray();
                }
            }

            return conversationThreadIds;
        }

        private static int[] GetAssessmentIds(ReportLinkProperties linkProperties, IReportResolver resolver, ReportDataSource dataSource, int assessmentId)
        {
            int[] assessmentIds = null;

            // Returns null when the id is unknown or the mode is not one of the four series modes.
            if (assessmentId != FP.UnknownId)
            {
                if (linkProperties.LinkMode == ReportItemLinkMode.AssessmentByDate1 ||
                    linkProperties.LinkMode == ReportItemLinkMode.SeriesComparison ||
                    linkProperties.LinkMode == ReportItemLinkMode.ExerciseSeriesComparison ||
                    linkProperties.LinkMode == ReportItemLinkMode.FullReportSeriesComparison)
                {
                    // The first Assessment breakdown decides. With none, or with no aggregate, the
                    // result is just the passed id, so 42 gives [42]. With an aggregate, every
                    // aggregated item is read instead, and the passed id is not added on its own.
                    ReportBreakdown breakdown = null;
                    if (dataSource != null)
                    {
                        foreach (ReportBreakdown b in dataSource.Breakdowns)
                        {
                            if (b.Type == ReportBreakdownType.Assessment)
                            {
                                breakdown = b;
                                break;
                            }
                        }
                    }
                    if (breakdown == null || breakdown.AggregateFunction == ReportAggregateFunction.None_)
                    {
                        assessmentIds = new int[] { assessmentId };
                    }
                    else
                    {
                        List<int> resolvedAssessmentIds = new List<int>();
                        int callItem = 0;
                        while (true)
                        {
                            object value;
                            // Stops at the first item that is not an Int32, so the result can be
                            // empty even though a valid id was passed in.
                            if (ReportUtilsDB.ResolveValue("Assessment.Assessment", null, resolver, dataSource, out value, FP.UnknownId, out _, ReportAggregateFunction.NthFromStart, callItem) != ReportResolverValueType.Int32)
                            {
                                break;
                            }
                            resolvedAssessmentIds.Add((int)value);
                            callItem++;
                        }
                        assessmentIds = resolvedAssessmentIds.ToArray();
                    }
                }
            }

            return assessmentIds;
        }
    
        /// <summary>
        /// Constant keeps defaultDate. Absolute parses value as a date using the current culture.
        /// The base-date styles subtract value days from the base date, so value "7" on 10 March
        /// gives 3 March. Expression evaluates value as a formula. If parsing or evaluation fails,
        /// defaultDate is kept.
        /// </summary>
        public static DateTime GetDate(ReportDateStyle style, string key, string value, DateTime defaultDate, IReportResolver resolver, ReportDataSource dataSource, DateTime baseDate)
        {
            DateTime date = defaultDate;

            // Each style leaves date at defaultDate when it cannot produce a value, so a failed
            // style never yields an unset date.
            switch (style)
            {
                case ReportDateStyle.None:
                    date = defaultDate;
                    break;
                case ReportDateStyle.Literal:
                    DateTime newDate;
                    // DateTime.TryParse reads the text with the current culture, so the same text
                    // can give different dates under different culture settings.
                    if (DateTime.TryParse(value, out newDate))
                    {
                        date = newDate;
                    }
                    break;
                case ReportDateStyle.DaysBeforeDateFrom:
                case ReportDateStyle.DaysBeforeDateTo:
                case ReportDateStyle.DaysBeforeDateNow:
                case ReportDateStyle.DaysBeforeRowBinding:
                    int resourceOffsetDays;
                    // The base date comes from GetBaseDate for the same style. For example,
                    // DaysBeforeDateTo with "7" takes ReportTo and goes back seven days, while
                    // DaysBeforeDateNow has no key and uses the baseDate argument. A value that
                    // does not parse, such as "seven", keeps defaultDate.
                    if (int.TryParse(value, out resourceOffsetDays))
                    {
                        // The offset is subtracted, so a negative value moves the date forward.
                        date = GetBaseDate(style, key, resolver, dataSource, baseDate).AddDays(0 - resourceOffsetDays);
                    }
                    break;
                case ReportDateStyle.Formula:
                    // Formulas are evaluated against a name table over the same resolver and data
                    // source, and only a non-null DateTime result replaces the default.
                    ReportBreakdownNameTable nameTable = new ReportBreakdownNameTable(resolver, dataSource);
                    ExpressionValue evalResult = TryEvaluateExpression(value, nameTable);
                    if (evalResult.Type == ExpressionValueType.DateTime)
                    {
                        if (evalResult.AsNullableDate() != null)
                        {
                            date = evalResult.AsNullableDate().Value;
                        }
                    }
                    break;
            }

            return date;
        }

        /// <summary>
        /// Evaluates each environment variable's formula and stores the result as a literal report
        /// expression under the variable's name. The target therefore receives fixed values
        /// computed for this row rather than formulas.
        /// </summary>
        public static Dictionary<string, ReportExpression> ResolveEnvironmentData(IList<EnvironmentVariable> environmentData, IReportResolver resolver, ReportDataSource dataSource)
        {
            ReportBreakdownNameTable nameTable = new ReportBreakdownNameTable(resolver, dataSource);

            Dictionary<string, ReportExpression> ret = new Dictionary<string, ReportExpression>();

            // Only non-null date, number and string results are stored. A later variable with the
            // same name overwrites an earlier one.
            foreach (EnvironmentVariable ev in environmentData)
            {
                ExpressionValue evalResult = TryEvaluateExpression(ev.Value, nameTable);

                // Any other result type, including Null from a failed parse or evaluation, is not
                // stored, so that variable is left out.
                switch (evalResult.Type)
                {
                    case ExpressionValueType.DateTime:
                        DateTime? date = evalResult.AsNullableDate();
                        if (date != null)
                        {
                            ret[ev.Name] = ReportExpression.CreateLiteral(date.Value);
                        }
                        break;
                    case ExpressionValueType.Double:
                        double? number = evalResult.AsNullableDouble();
                        if (number != null)
                        {
                            ret[ev.Name] = ReportExpression.CreateLiteral(number.Value);
                        }
                        break;
                    case ExpressionValueType.String:
                        string str = evalResult.AsString();
                        if (str != null)
                        {
                            ret[ev.Name] = ReportExpression.CreateLiteral(str);
                        }
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Resolves the base date for a date style. It looks up the key from GetBaseDateKey and
        /// returns baseDate when there is no key or the key does not give a DateTime.
        /// </summary>
        private static DateTime GetBaseDate(ReportDateStyle style, string key, IReportResolver resolver, ReportDataSource dataSource, DateTime baseDate)
        {
            string baseDateKey = GetBaseDateKey(style, key);
            ReportBenchmarkInfo benchmarkInfoUnused = null;
            return ResolveDate(resolver, dataSource, baseDate, FP.UnknownId, ref benchmarkInfoUnused, baseDateKey);
        }

        /// <summary>
        /// Parse failures and evaluation exceptions both return ExpressionValue.Null, so callers
        /// only check the result type.
        /// </summary>
        private static ExpressionValue TryEvaluateExpression(string formula, IExpressionNameTable nameTable)
        {
            Expression expression;
            string error;
            // The second TryParse argument is null and the error text is discarded; only success
            // or failure matters here.
            if (Expression.TryParse(formula, null, out expression, out error))
            {
                try
                {
                    // Any exception from evaluation, including one raised during a name lookup, is
                    // caught below and turned into Null.
                    return expression.Evaluate(nameTable);
                }
                catch (Exception)
                {
                }
            }
            return ExpressionValue.Null;
        }

        /// <summary>
        /// Rebuilds the report's current filter selections from numbered environment keys: a filter
        /// count, then each filter's field name, item count and items. The result maps each field
        /// name to its selected integer ids.
        /// </summary>
        public static Dictionary<string, List<int>> GetFiltersFromReportEnvironment(IReportResolver resolver, ReportDataSource dataSource)
        {
            Dictionary<string, List<int>> result = new Dictionary<string, List<int>>();
            ReportBenchmarkInfo benchmarkInfo;
            object value;
            // A missing or non-Int32 count gives an empty dictionary.
            if (ReportUtilsDB.ResolveValue("Environment.SelectedFiltersCount", null, resolver, dataSource, out value, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
            {
                int filterCount = (int)value;
                // Filter and item names are 1-based: the first filter's third item is
                // "Environment.Filter1.Item3.Value". Items that are not Int32 are skipped.
                for (int i = 0; i < filterCount; i++)
                {
                    object newValue;
                    // A filter whose field does not resolve to a string is skipped along with its
                    // items. If two filters name the same field, the later one replaces the
                    // earlier.
                    if (ReportUtilsDB.ResolveValue(string.Format("Environment.Filter{0}.Field", i + 1), null, resolver, dataSource, out newValue, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.String)
                    {
                        string fieldName = (string)newValue;
                        // A filter whose field resolves still gets an entry, empty if its item
                        // count does not resolve.
                        result[fieldName] = new List<int>();
                        object newValue2;
                        if (ReportUtilsDB.ResolveValue(string.Format("Environment.Filter{0}.SelectedItemsCount", i + 1), null, resolver, dataSource, out newValue2, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                        {
                            int itemCount = (int)newValue2;
                            for (int j = 0; j < itemCount; j++)
                            {
                                object newValue3;
                                if (ReportUtilsDB.ResolveValue(string.Format("Environment.Filter{0}.Item{1}.Value", i + 1, j + 1), null, resolver, dataSource, out newValue3, FP.UnknownId, out benchmarkInfo) == ReportResolverValueType.Int32)
                                {
                                    int itemId = (int)newValue3;
                                    result[fieldName].Add(itemId);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the filter map passed to a link target. It first applies the link's own filter
        /// settings, then merges the environment's current selections for every key those settings
        /// do not claim.
        /// </summary>
        public static Dictionary<string, List<int>> GetFilters(List<LinkFilter> expressions, IReportResolver resolver, ReportDataSource dataSource, ReportDefinition definition)
        {
            Dictionary<string, List<int>> result = new Dictionary<string, List<int>>();
            ReportBreakdownNameTable nameTable = new ReportBreakdownNameTable(resolver, dataSource);

            IList<string> promptFields = new List<string>();

            // A null filter list skips straight to the environment merge.
            if (expressions != null)
            {
                foreach (LinkFilter expression in expressions)
                {
                    if (expression != null)
                    {
                        switch (expression.Mode)
                        {
                            // Default neither writes the key nor adds it to promptFields.
                            case LinkFilter.LinkFilterMode.Default:
                                break;
                            case LinkFilter.LinkFilterMode.Formula:
                                List<int> formulaFolderIds = new List<int>();
                                // Each formula is evaluated separately, and results that are not
                                // numbers are skipped; for example, formulas yielding 3 and a
                                // string give [3].
                                foreach (string formula in expression.Values)
                                {
                                    ExpressionValue evalResult = TryEvaluateExpression(formula, nameTable);
                                    if (evalResult.Type == ExpressionValueType.Double)
                                    {
                                        double? number = evalResult.AsNullableDouble();
                                        if (number != null)
                                        {
                                            // Formula results are truncated toward zero, so 4.9
                                            // becomes 4.
                                            formulaFolderIds.Add((int)number.Value);
                                        }
                                    }
                                }
                                // The key is claimed even when every formula fails, leaving an
                                // empty list that still blocks the environment value.
                                promptFields.Add(expression.Key);
                                result[expression.Key] = formulaFolderIds;
                                break;
                            case LinkFilter.LinkFilterMode.Static:
                                promptFields.Add(expression.Key);
                                // int.Parse throws on any value that is not an integer, unlike the
                                // TryParse used for formulas.
                                result[expression.Key] = expression.Values.Select(x => int.Parse(x, CultureInfo.InvariantCulture)).ToList();
                                break;
                            case LinkFilter.LinkFilterMode.Clear:
                                promptFields.Add(expression.Key);
                                // Clear writes an empty list and claims the key, which removes any
                                // environment selection for it.
                                result[expression.Key] = new List<int>();
                                break;
                            case LinkFilter.LinkFilterMode.Prompt:
                                // Prompt claims the key without writing it, so the target gets no
                                // value for it from either source.
                                promptFields.Add(expression.Key);
                                break;
                        }
                    }
                }
            }

            // Environment filters are merged last, but never for keys listed under Formula,
            // Static, Clear or Prompt. Keys under Default are overridden by the environment.
            Dictionary<string, List<int>> environmentFilters = GetFiltersFromReportEnvironment(resolver, dataSource);
            foreach (KeyValuePair<string, List<int>> pair in environmentFilters)
            {
                // Keys match only when they are exactly equal, including case.
                if (!promptFields.Contains(pair.Key))
                {
                    // The environment's list object is stored directly, not copied.
                    result[pair.Key] = pair.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Turns link conditions into per-breakdown parameters for the target. Each condition
        /// yields a condition formula and a row condition formula, each chosen by its own mode,
        /// plus the must-exist setting.
        /// </summary>
        public static Dictionary<ReportBreakdownType, BreakdownParameters> GetFormulaConditionByBreakdownType(List<LinkCondition> expressions, IReportResolver resolver, ReportDataSource dataSource, ReportDefinition definition)
        {
            Dictionary<ReportBreakdownType, BreakdownParameters> result = new Dictionary<ReportBreakdownType, BreakdownParameters>();
            ReportBreakdownNameTable nameTable = new ReportBreakdownNameTable(resolver, dataSource);

            // Load formula conditions from current and source data sources
            if (expressions != null)
            {
                foreach (LinkCondition expression in expressions)
                {
                    if (expression == null)
                    {
                        continue;
                    }

                    // Both formulas are derived with the condition's Target; only the mode and the
                    // formula text differ between the two calls.
                    string formula = GetConditionFormula(dataSource, definition, nameTable, expression.Mode, expression.ConditionFormula, expression.Target);
                    string rowFormula = GetConditionFormula(dataSource, definition, nameTable, expression.RowMode, expression.RowConditionFormula, expression.Target);

                    // An entry is written when either formula is set or existence is not
                    // Default. A later condition with the same target replaces an earlier one.
                    if (!string.IsNullOrEmpty(formula) ||
                        expression.MustExistForParent != MustExistForParentMode.Default ||
                        !string.IsNullOrEmpty(rowFormula))
                    {
                        result[expression.Target] = new BreakdownParameters
                        {
                            MustExistForParent = expression.MustExistForParent,
                            ConditionFormula = formula,
                            RowConditionFormula = rowFormula,
                        };
                    }
                }
            }


            return result;
        }

        private static string GetConditionFormula(ReportDataSource dataSource, ReportDefinition definition, ReportBreakdownNameTable nameTable, LinkCondition.LinkConditionMode mode, string formula, ReportBreakdownType target)
        {
            // Formula mode returns an empty string when the result is not a string; Default
            // returns null. Both count as empty to the caller.
            string resultFormula = string.Empty;

            switch (mode)
            {
                case LinkCondition.LinkConditionMode.Default:
                    resultFormula = null;
                    break;
                case LinkCondition.LinkConditionMode.Formula:
                    // Formula mode expects the expression to evaluate to a string, which becomes
                    // the condition text; for example, an expression yielding "Score > 5" passes
                    // that text on.
                    ExpressionValue evalResultSourceCurrent = TryEvaluateExpression(formula, nameTable);
                    if (evalResultSourceCurrent.Type == ExpressionValueType.String)
                    {
                        resultFormula = evalResultSourceCurrent.AsString();
                    }
                    break;
                case LinkCondition.LinkConditionMode.InheritFromSourceReportDataSource:
                    // Only the first breakdown of the target type in the definition's data source
                    // is read; when there is none, the null-conditional gives null.
                    resultFormula = definition.DataSource.Breakdowns
#pragma warning disable CS0612 // Type or member is obsolete
                        .Where(x => x.Type == target)
#pragma warning restore CS0612 // Type or member is obsolete
                        .FirstOrDefault()?.ConditionFormula;
                    break;
                case LinkCondition.LinkConditionMode.InheritFromCurrentDataSource:
                    // A null current data source leaves the initial empty string.
                    if (dataSource != null)
                    {
                        resultFormula = dataSource.Breakdowns
                            .Where(x => x.Type == target)
                            .FirstOrDefault()?.ConditionFormula;
                    }
                    break;
                // Each part is wrapped in parentheses and joined with AND. For example "A" and "B"
                // give "(A) AND (B)", and only "B" gives "(B)". When both are empty the result
                // stays the initial empty string.
                case LinkCondition.LinkConditionMode.InheritFromSourceReportDataSourceAndCurrentDataSource:
                    string baseFormula = definition.DataSource.Breakdowns
#pragma warning disable CS0612 // Type or member is obsolete
                        .Where(x => x.Type == target)
#pragma warning restore CS0612 // Type or member is obsolete
                        .FirstOrDefault()?.ConditionFormula;
                    string operatorBeforeSuffix = string.Empty;
                    if (!string.IsNullOrEmpty(baseFormula))
                    {
                        resultFormula = $"({baseFormula})";
                        operatorBeforeSuffix = " AND ";
                    }
                    if (dataSource != null)
                    {
                        string newFormula = dataSource.Breakdowns
                            .Where(x => x.Type == target)
                            .FirstOrDefault()?.ConditionFormula;
                        if (!string.IsNullOrEmpty(newFormula))
                        {
                            resultFormula = $"{resultFormula}{operatorBeforeSuffix}({newFormula})";
                        }
                    }
                    break;
            }

            return resultFormula;
        }

        /// <summary>
        /// Each wrapper reads a different environment key when the setting is Inherit; the fixed
        /// True and False settings ignore the environment.
        /// </summary>
        public static bool GetCurrentGroupMembersOnly(CurrentGroupMembersOnly value, IReportResolver resolver, ReportDataSource dataSource)
        {
            return GetCurrentGroupMembersValue(value, resolver, dataSource, displayKey: "Environment.CurrentGroupMembersOnly");
        }
    
        public static bool GetIncludeSubGroupMembers(CurrentGroupMembersOnly value, IReportResolver resolver, ReportDataSource dataSource)
        {
            return GetCurrentGroupMembersValue(value, resolver, dataSource, displayKey: "Environment.IncludeSubGroupMembers");
        }
    
        public static bool GetIncludeSubGroups(CurrentGroupMembersOnly value, IReportResolver resolver, ReportDataSource dataSource)
        {
            return GetCurrentGroupMembersValue(value, resolver, dataSource, displayKey: "Environment.IncludeSubGroups");
        }

        private static bool GetCurrentGroupMembersValue(CurrentGroupMembersOnly value, IReportResolver resolver, ReportDataSource dataSource, string displayKey)
        {
            // Inherit defaults to true when the environment key does not resolve. Only an Int32
            // value of exactly 1 counts as true.
            bool boolValue = true;
            switch (value)
            {
                case CurrentGroupMembersOnly.False:
                    boolValue = false;
                    break;
                case CurrentGroupMembersOnly.True:
                    boolValue = true;
                    break;
                case CurrentGroupMembersOnly.Inherit:
                    object currentGroupMembersOnly;
                    ReportBenchmarkInfo benchmarkInfo;
                    if (ReportUtilsDB.ResolveValue(
                        displayKey,
                        null,
                        resolver,
                        dataSource,
                        out currentGroupMembersOnly,
                        FP.UnknownId,
                        out benchmarkInfo) == ReportResolverValueType.Int32)
                    {
                        // For example, 0 or 2 give false and 1 gives true.
                        boolValue = (int)currentGroupMembersOnly == 1;
                    }
                    break;
            }
            return boolValue;
        }

        /// <summary>
        /// Returns an empty string for modes outside the phone, SMS, email and navigate set.
        /// </summary>
        public static string GetResolveValueKeyFieldName(ReportItemLinkMode linkMode)
        {
            string fieldName = string.Empty;
            // These names are suffixes that the fixed phone and email modes append to "Person."
            // and "Assessment.". For Call and SMS, the name only has to be non-empty to pass the
            // phone case's check. The email case does not read it for Email.
            switch (linkMode)
            {
                case ReportItemLinkMode.CallHomePhone1:
                    fieldName = "TelephoneHome";
                    break;
                case ReportItemLinkMode.CallHomePhone2:
                    fieldName = "TelephoneHome2";
                    break;
                case ReportItemLinkMode.CallMobilePhone:
                // The mobile call and mobile SMS modes share one field.
                case ReportItemLinkMode.SMSMobilePhone:
                    fieldName = "TelephoneMobile";
                    break;
                case ReportItemLinkMode.CallWorkPhone:
                    fieldName = "TelephoneWork";
                    break;
                case ReportItemLinkMode.EmailPrimary:
                    fieldName = "Email";
                    break;
                case ReportItemLinkMode.EmailSecondary:
                    fieldName = "Email2";
                    break;
                case ReportItemLinkMode.Call:
                    fieldName = "Call";
                    break;
                case ReportItemLinkMode.SMS:
                    fieldName = "SMS";
                    break;
                case ReportItemLinkMode.Email:
                    fieldName = "Email";
                    break;
            }
            return fieldName;
        }

        /// <summary>
        /// Reads a comma-separated id string, for example "4, 8,x" gives [4,8], since integer
        /// parsing allows surrounding whitespace. Null gives an empty array.
        /// </summary>
        private static int[] GetElementIds(object groupIdsObject)
        {
            List<int> idList = new List<int>();
            if (groupIdsObject != null)
            {
                // Any object is accepted through ToString, so a boxed int 5 gives [5].
                string ids = groupIdsObject.ToString();

                if (!string.IsNullOrEmpty(ids))
                {
                    string[] idItem = ids.Split(',');
                    foreach (string id in idItem)
                    {
                        // TryParse overwrites the initial value on every path, and nothing is
                        // added on failure.
                        int iGroupId = FP.UnknownId;
                        if (int.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out iGroupId))
                        {
                            idList.Add(iGroupId);
                        }
                    }
                }
            }
            return idList.ToArray();
        }
    }
}
