/*
 * Resolves report field keys for medical events, their three category code levels and injury
 * status into a value plus a ReportResolverValueType, returning None with a null value when a key
 * cannot be resolved. The GetDataBindingItems methods build the lists of keys a report may
 * request, and the ResolveValue methods answer those keys against a StoreLevel passed in on every
 * call. A medical event key goes through the index-based overload first. It loads the event,
 * builds a benchmark context, checks an optional layout prefix and locates the layout field, then
 * hands everything to the second overload. That overload tries fixed event properties, then nested
 * objects (Layout, InjuryCode, related people), and last the stored layout field value chosen by
 * control type. The injury status helpers derive a status, its text or its colour as at a date,
 * following the site parameters.
 */
namespace FenlaNor.AMS.ReportEngine
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using FenlaNor.AMS.Core;
    using FenlaNor.AMS.Expressions;
    using FenlaNor.AMS.Layouts;
    using FenlaNor.AMS.Metadata;
    using FenlaNor.AMS.Reporting;
    using DalneTor.Core;
    using DalneTor.GameAnalysis.Metadata;
    using DalneTor.GameAnalysis.EventRef;

    /// <summary>
    /// Object to resolve data requests to the Reporting DataStores.
    /// </summary>
    public sealed partial class ReportResolver : IReportResolver
    {
        //==========

        // "MedicalEventCategory" items 

        private static ReportBindingItem[] GetDataBindingItems_MedicalEventCategory1()
        {
            // Copies the shared static item array into a new list and returns a fresh array, so a
            // caller that changes the result never alters the static source. The
            // MedicalEventCategory2 and MedicalEventCategory3 builders work the same way.
            List<ReportBindingItem> ret = new List<ReportBindingItem>(_dataBindingItems_MedicalEventCategory1);

            return ret.ToArray();
        }

        /// <summary>
        /// Resolve the value of a field on the "MedicalEventCategory" object.
        /// </summary>
        private static ReportResolverValueType ResolveValue_MedicalEventCategory1(string keyFieldToken0, string keyFieldRemainder, out object value, StoreLevel storeLevel, int medicalEventCategory1Index)
        {
            // The category code is fetched by its position in the store level, not by its id, so
            // the index must come from the same StoreLevel instance.
            Code medicalEventCategory1 = storeLevel.GetMedicalEventCategory1ByIndex(medicalEventCategory1Index);

            // Only plain top-level keys are answered here: any non-empty remainder, such as
            // "Text.X", or a token other than Code, Text or Description falls through to None
            // below.
            if (String.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "Code":
                        // The code id is boxed as an int and tagged Int32 so the caller can
                        // convert it back without inspecting the object.
                        value = medicalEventCategory1.CodeId;
                        return ReportResolverValueType.Int32;
                    case "Text":
                        value = medicalEventCategory1.Text;
                        return ReportResolverValueType.String;
                    case "Description":
                        value = medicalEventCategory1.Description;
                        return ReportResolverValueType.String;
                }
            }

            // Fallback for unknown tokens or dotted keys; callers treat None with a null value as
            // "no value" rather than an error.
            value = null;
            return ReportResolverValueType.None;
        }

        private static ReportBindingItem[] GetDataBindingItems_MedicalEventCategory2()
        {
            List<ReportBindingItem> ret = new List<ReportBindingItem>(_dataBindingItems_MedicalEventCategory2);

            return ret.ToArray();
        }

        /// <summary>
        /// Resolve the value of a field on the "MedicalEventCategory2" object.
        /// </summary>
        private static ReportResolverValueType ResolveValue_MedicalEventCategory2(string keyFieldToken0, string keyFieldRemainder, out object value, int benchmarkSetId, StoreLevel storeLevel, int medicalEventCategory2Index)
        {
            // Same lookup pattern as the first category level, but against the second category
            // table of the store level; benchmarkSetId plays no part in the result.
            Code medicalEventCategory2 = storeLevel.GetMedicalEventCategory2ByIndex(medicalEventCategory2Index);

            // As with the first level, only Code, Text and Description with an empty remainder
            // produce a value.
            if (String.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "Code":
                        value = medicalEventCategory2.CodeId;
                        return ReportResolverValueType.Int32;
                    case "Text":
                        value = medicalEventCategory2.Text;
                        return ReportResolverValueType.String;
                    case "Description":
                        value = medicalEventCategory2.Description;
                        return ReportResolverValueType.String;
                }
            }

            value = null;
            return ReportResolverValueType.None;
        }

        private static ReportBindingItem[] GetDataBindingItems_MedicalEventCategory3()
        {
            List<ReportBindingItem> ret = new List<ReportBindingItem>(_dataBindingItems_MedicalEventCategory3);

            return ret.ToArray();
        }

        /// <summary>
        /// Resolve the value of a field on the "MedicalEventCategory3" object.
        /// </summary>
        private static ReportResolverValueType ResolveValue_MedicalEventCategory3(string keyFieldToken0, string keyFieldRemainder, out object value, int benchmarkSetId, StoreLevel storeLevel, int medicalEventCategory3Index)
        {
            // Third category level, resolved exactly like the first two but through its own store
            // accessor.
            Code medicalEventCategory3 = storeLevel.GetMedicalEventCategory3ByIndex(medicalEventCategory3Index);

            // A non-empty remainder always yields None here, because category codes expose no
            // nested objects.
            if (String.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "Code":
                        value = medicalEventCategory3.CodeId;
                        return ReportResolverValueType.Int32;
                    case "Text":
                        value = medicalEventCategory3.Text;
                        return ReportResolverValueType.String;
                    case "Description":
                        value = medicalEventCategory3.Description;
                        return ReportResolverValueType.String;
                }
            }

            value = null;
            return ReportResolverValueType.None;
        }

        //==========

        // MedicalEvent item

        #region MedicalEvent

        /// <summary>
        /// Gets the data binding items.
        /// </summary>
        public static ReportBindingItem[] GetDataBindingItems_MedicalEvent(SiteParametersContext siteParams, Sport sport, bool includeChildPersonItems)
        {
            // Starts from the fixed medical event items, then appends nested child items in a set
            // order: the layout id and layout children first, then injury code children, then the
            // optional person sections.
            List<ReportBindingItem> ret = new List<ReportBindingItem>(_dataBindingItems_MedicalEvent);

            ret.Add(_dataBindingItem_MedicalEvent_LayoutId);
            // Child items are added under the "Layout." key prefix and the "Layout " display
            // prefix, so they resolve through the "Layout" branch of ResolveValue_MedicalEvent
            // when a remainder is present.
            AppendChildDataBindingItems(ret, GetDataBindingItems_Layout(), "Layout.", "Layout "
                , new ReportBindingReference(ReportBreakdownType.MedicalEvent, 89));
            // InjuryCode children are built from the site parameters and resolve through the
            // "InjuryCode" remainder branch, which defaults to the Name sub-field.
            AppendChildDataBindingItems(ret, GetDataBindingItems_InjuryCode(siteParams), "InjuryCode.", "InjuryCode "
                , new ReportBindingReference(ReportBreakdownType.MedicalEvent, 2));

            // One references array is shared by all five age items below, so each age item carries
            // the same pair of references.
            ReportBindingReference[] references = new ReportBindingReference[] { 
                new ReportBindingReference(ReportBreakdownType.Person, 14)
                ,new ReportBindingReference(ReportBreakdownType.MedicalEvent, 4)
            };
            // Age items are added under every person prefix (Person, Creator, Modifier) so they
            // sit next to that person's own fields in the binding list.
            ReportBindingItem[] medicalEventItems = new ReportBindingItem[] { 
                new ReportBindingItem("AgeOnMedicalEventDate", "Age at time (years)", FPValueType.Integer, 0, (int)FPCodeTypeId.Unknown, references)
                , new ReportBindingItem("AgeOnMedicalEventDateDays", "Age at time (days into year)", FPValueType.Integer, 0, (int)FPCodeTypeId.Unknown, references)
                , new ReportBindingItem("AgeOnMedicalEventDateYearsAndDays", "Age at time (years and days)", FPValueType.Double, 0, (int)FPCodeTypeId.Unknown, references)
                , new ReportBindingItem("AgeOnMedicalEventDateYearsFraction", "Age at time (years fraction)", FPValueType.Double, 0, (int)FPCodeTypeId.Unknown, references)
                , new ReportBindingItem("AgeOnMedicalEventDateAfterCutOff", "Age after birthday in injury year", FPValueType.Integer, 0, (int)FPCodeTypeId.Unknown, references)
            };

            // When child person items are excluded, only the event's own fields, layout items and
            // injury code items are returned.
            if (includeChildPersonItems)
            {
                // The person item list is built once and reused for the three roles, each appended
                // under its own key prefix and display label.
                ReportBindingItem[] personItems = GetDataBindingItems_Person(siteParams, sport);
                // Each role gets its id item first, then its person fields and age items; the
                // prefixes match the Person, Creator and Modifier cases in the resolver.
                ret.Add(_dataBindingItem_MedicalEvent_PersonId);
                AppendChildDataBindingItems(ret, personItems, "Person.", "Athlete "
                    , new ReportBindingReference(ReportBreakdownType.MedicalEvent, 1));
                AppendChildDataBindingItems(ret, medicalEventItems, "Person.", "Athlete "
                    , new ReportBindingReference(ReportBreakdownType.MedicalEvent, 1));

                ret.Add(_dataBindingItem_MedicalEvent_CreatorId);
                AppendChildDataBindingItems(ret, personItems, "Creator.", "Creator "
                    , new ReportBindingReference(ReportBreakdownType.MedicalEvent, 34));
                AppendChildDataBindingItems(ret, medicalEventItems, "Creator.", "Creator "
                    , new ReportBindingReference(ReportBreakdownType.MedicalEvent, 34));

                ret.Add(_dataBindingItem_MedicalEvent_ModifierId);
                AppendChildDataBindingItems(ret, personItems, "Modifier.", "Modifier "
                    , new ReportBindingReference(ReportBreakdownType.MedicalEvent, 36));
                AppendChildDataBindingItems(ret, medicalEventItems, "Modifier.", "Modifier "
                    , new ReportBindingReference(ReportBreakdownType.MedicalEvent, 36));
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Resolves the value.
        /// </summary>
        private static ReportResolverValueType ResolveValue_MedicalEvent(string keyFieldToken0, string keyFieldRemainder
            , out object value, int benchmarkSetId, out ReportBenchmarkInfo benchmarkInfo, out Benchmark[] benchmarks, StoreLevel storeLevel, int medicalEventIndex
            , out BenchmarkContext benchmarkContext)
        {
            // Out parameters are cleared up front so every early return below leaves them defined.
            benchmarkInfo = null;
            benchmarks = null;
            benchmarkContext = null;

            // Looks the event up by index; it can be null, and in that case the benchmark context
            // stays null.
            MedicalEvent medicalEvent = storeLevel.GetMedicalEventByIndex(medicalEventIndex);

            // set benchmark context
            if (medicalEvent != null)
            {
                // Benchmark values are judged as at the injury date of this event.
                benchmarkContext = new BenchmarkContext();
                benchmarkContext.DateAsOf = medicalEvent.InjuryDateTime;

                // people
                Person _person;
                InjurySummaryData injurySummaryData2;
                InjuryStatusData injuryStatusData2;
                // The person is attached to the context only when found in the underlying store;
                // otherwise the context has a date but no person.
                if (storeLevel.Person_FindInUnderlyingStore(medicalEvent.PersonId, out _person, out injurySummaryData2, out injuryStatusData2))
                {
                    benchmarkContext.Person = _person;
                }
            }

            // A negative layout index means the event has no layout, which blocks layout-prefixed
            // keys and layout field values later.
            int layoutIndex = storeLevel.GetMedicalEventByIndex_LayoutIndex(medicalEventIndex);
            InjuryStatusData injuryStatusData = storeLevel.GetMedicalEventInjuryStatusDataByIndex(medicalEventIndex);
            // A token such as "12~Severity" limits the key to events whose layout id is 12; the
            // part after '~' then becomes the field token.
            int slashCharIndex = keyFieldToken0.IndexOf('~');
            if (slashCharIndex >= 0)
            {
                // A layout-prefixed key cannot match an event with no layout.
                if (layoutIndex < 0)
                {
                    value = null;
                    return ReportResolverValueType.None;
                }
                else
                {
                    int wantLayoutId;
                    // The prefix is parsed with invariant culture so the same key text gives the
                    // same layout id whatever the culture settings are; a prefix that does not
                    // parse yields None.
                    if (!Int32.TryParse(keyFieldToken0.Substring(0, slashCharIndex), NumberStyles.Integer, CultureInfo.InvariantCulture, out wantLayoutId))
                    {
                        value = null;
                        return ReportResolverValueType.None;
                    }
                    Layout wantLayout = storeLevel.GetLayoutByIndex(layoutIndex);
                    // Example: for the key "12~Severity" on an event whose layout id is 7, the ids
                    // differ and None is returned; with layout id 12 the token becomes "Severity".
                    if (wantLayoutId != wantLayout.LayoutId)
                    {
                        value = null;
                        return ReportResolverValueType.None;
                    }
                    keyFieldToken0 = keyFieldToken0.Substring(slashCharIndex + 1);
                }
            }

            // The remainder is copied because GetLayoutFieldIndex may rewrite it; the original
            // remainder still drives the fixed-property and nested-object branches of the next
            // overload.
            string keyFieldRemainderNew = keyFieldRemainder;
            int layoutFieldIndex = GetLayoutFieldIndex(keyFieldToken0, storeLevel, layoutIndex, ref keyFieldRemainderNew);
            LayoutField layoutField = null;
            LayoutFieldStoreDetails layoutFieldDetails = null;
            MedicalEventField medicalEventField = null;
            // The three layout field lookups are made only when the field was found; otherwise
            // they stay null and the layout field stage of the next overload is skipped.
            if (layoutFieldIndex >= 0)
            {
                layoutField = storeLevel.GetLayoutFieldByLayoutIndexAndFieldIndex(layoutIndex, layoutFieldIndex);
                layoutFieldDetails = storeLevel.GetLayoutFieldDetailsByLayoutIndexAndFieldIndex(layoutIndex, layoutFieldIndex);
                // The stored value for this event and field is fetched with the same field index
                // as the layout field, so the two stay aligned.
                medicalEventField = storeLevel.GetMedicalEventFieldsByMedicalEventIndexFieldIndex(medicalEventIndex, layoutFieldIndex);
            }
            return ResolveValue_MedicalEvent(keyFieldToken0, keyFieldRemainder
                    , out value, benchmarkSetId, out benchmarkInfo, out benchmarks, storeLevel
                    , medicalEvent, layoutIndex, injuryStatusData
                    , layoutField, keyFieldRemainderNew, layoutFieldDetails, medicalEventField);
        }

        /// <summary>
        /// Resolves the value.
        /// </summary>
        private static ReportResolverValueType ResolveValue_MedicalEvent(string keyFieldToken0, string keyFieldRemainder
            , out object value, int benchmarkSetId, out ReportBenchmarkInfo benchmarkInfo, out Benchmark[] benchmarks, StoreLevel storeLevel
            , MedicalEvent medicalEvent, int layoutIndex, InjuryStatusData injuryStatusData
            , LayoutField layoutField, string keyFieldRemainderNew, LayoutFieldStoreDetails layoutFieldDetails, MedicalEventField medicalEventField)
        {
            // benchmarkContext is not an output of this overload; only the two benchmark outputs
            // are cleared here.
            benchmarkInfo = null;
            benchmarks = null;

            // With no remainder, the token is matched first against fixed event properties; a
            // token that matches none of them falls on to the layout field stage.
            if (String.IsNullOrEmpty(keyFieldRemainder))
            {
                switch (keyFieldToken0)
                {
                    case "MedicalEvent":
                        value = medicalEvent.MedicalEventId;
                        return ReportResolverValueType.Int32;
                    case "Layout":
                        // Returns the event's Layout property as an Int32 id value, not the Layout
                        // object that the "Layout" remainder branch resolves.
                        value = medicalEvent.Layout;
                        return ReportResolverValueType.Int32;
                    case "Person":
                        value = medicalEvent.PersonId;
                        return ReportResolverValueType.Int32;
                    case "Creator":
                        value = medicalEvent.CreatorId;
                        return ReportResolverValueType.Int32;
                    case "Modifier":
                        // "Modifier" maps to the last updater id, matching the Modifier person
                        // branch below.
                        value = medicalEvent.LastUpdatorId;
                        return ReportResolverValueType.Int32;
                    case "Date":
                        value = medicalEvent.InjuryDateTime;
                        return ReportResolverValueType.DateTime;
                    case "DateCreated":
                        value = medicalEvent.DateCreated;
                        return ReportResolverValueType.DateTime;
                    case "DateModified":
                        value = medicalEvent.DateLastUpdated;
                        return ReportResolverValueType.DateTime;
                    case "DaysAvailable":
                        // The Days fields count days in one status within the report environment's
                        // DateFrom to DateTo window.
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, injuryStatusData, InjuryStatus.Good, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, storeLevel.Environment.SiteParameters, false, true);
                    case "DaysModified":
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, injuryStatusData, InjuryStatus.Modified, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, storeLevel.Environment.SiteParameters, false, true);
                    case "DaysModifiedMinor":
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, injuryStatusData, InjuryStatus.ModifiedMinor, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, storeLevel.Environment.SiteParameters, false, true);
                    case "DaysUnavailable":
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, injuryStatusData, InjuryStatus.Injured, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, storeLevel.Environment.SiteParameters, false, true);
                    case "DaysNotKnown":
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, injuryStatusData, InjuryStatus.NotSet, storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo, storeLevel.Environment.SiteParameters, false, true);

                    case "TotalDaysAvailable":
                        // The TotalDays fields use the same calculation over a long window from a
                        // fixed early start date to today's date (DateNow.Date), so they do not
                        // depend on the report range.
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, injuryStatusData, InjuryStatus.Good, new DateTime(1950, 1, 1), storeLevel.Environment.DateNow.Date, storeLevel.Environment.SiteParameters, false, true);
                    case "TotalDaysModified":
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, injuryStatusData, InjuryStatus.Modified, new DateTime(1950, 1, 1), storeLevel.Environment.DateNow.Date, storeLevel.Environment.SiteParameters, false, true);
                    case "TotalDaysModifiedMinor":
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, injuryStatusData, InjuryStatus.ModifiedMinor, new DateTime(1950, 1, 1), storeLevel.Environment.DateNow.Date, storeLevel.Environment.SiteParameters, false, true);
                    case "TotalDaysUnavailable":
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, injuryStatusData, InjuryStatus.Injured, new DateTime(1950, 1, 1), storeLevel.Environment.DateNow.Date, storeLevel.Environment.SiteParameters, false, true);
                    case "TotalDaysNotKnown":
                        return ResolveValue_InjuryStatus_DaysInZone_Single(out value, injuryStatusData, InjuryStatus.NotSet, new DateTime(1950, 1, 1), storeLevel.Environment.DateNow.Date, storeLevel.Environment.SiteParameters, false, true);

                    case "CurrentInjuryStatus":
                        // Status fields are judged as at the end of the report range, DateTo.
                        return ResolveValue_InjuryStatus_InjuryStatusText(out value, injuryStatusData, storeLevel.Environment.DateTo, storeLevel.Environment.SiteParameters);
                    case "CurrentInjuryStatusCode":
                        return ResolveValue_InjuryStatus_InjuryStatus(out value, injuryStatusData, storeLevel.Environment.DateTo, storeLevel.Environment.SiteParameters);
                    case "CurrentInjuryStatusColor":
                        return ResolveValue_InjuryStatus_InjuryStatusColor(out value, injuryStatusData, storeLevel.Environment.DateTo, storeLevel.Environment.SiteParameters);

                    case "MonitorInjuryStatus":
                        // The boolean flag is reported as 1 or 0 with an Int32 type.
                        value = medicalEvent.MonitorInjuryStatus ? 1 : 0;
                        return ReportResolverValueType.Int32;
                    case "InjuryCodeId":
                        value = medicalEvent.InjuryCodeId;
                        return ReportResolverValueType.Int32;
                    case "MatchId":
                        value = medicalEvent.MatchId;
                        return ReportResolverValueType.Int32;
                    case "TeamBattingId":
                        value = medicalEvent.TeamBattingId;
                        return ReportResolverValueType.Int32;
                    case "Over":
                        value = medicalEvent.Over;
                        return ReportResolverValueType.Int32;
                    case "Ball":
                        value = medicalEvent.Ball;
                        return ReportResolverValueType.Int32;
                    case "Inning":
                        value = medicalEvent.Inning;
                        return ReportResolverValueType.Int32;
                }
            }
            else
            {
                // A dotted key is split further only for nested objects; any other token falls
                // through to the layout field stage below.
                switch (keyFieldToken0)
                {
                    case "Layout":
                        {
                            // Get sub-items from Layout
                            if (layoutIndex < 0)
                            {
                                value = null;
                                return ReportResolverValueType.None;
                            }
                            string layoutKeyField, layoutKeyFieldRemainder;
                            // Splits the remainder into its first token and the rest, with null as
                            // the second argument, and resolves that token against the event's
                            // layout object.
                            SplitField(keyFieldRemainder, null, out layoutKeyField, out layoutKeyFieldRemainder);
                            Layout layout = storeLevel.GetLayoutByIndex(layoutIndex);
                            return ResolveValue_Layout(layoutKeyField, layoutKeyFieldRemainder, out value, layout);
                        }
                    case "InjuryCode":
                        {
                            // Get sub-items from InjuryCode
                            string subKeyField, subKeyFieldRemainder;
                            // Passes "Name" as the second argument of SplitField and resolves the
                            // sub-key against the event's own injury code id.
                            SplitField(keyFieldRemainder, "Name", out subKeyField, out subKeyFieldRemainder);

                            return ResolveValue_InjuryCode(subKeyField, subKeyFieldRemainder, medicalEvent.InjuryCodeId, out value, out benchmarkInfo, storeLevel);
                        }
                    #region keyings
                    case "Person":
                    case "Creator":
                    case "Modifier":
                        {
                            // validKeyField and the person id are set together for each role, so
                            // the lookup below runs with the id of the role the key names.
                            bool validKeyField = false;
                            int security_personId = -1;
                            switch (keyFieldToken0)
                            {
                                case "Person":
                                    validKeyField = true;
                                    security_personId = medicalEvent.PersonId;
                                    break;
                                case "Creator":
                                    validKeyField = true;
                                    security_personId = medicalEvent.CreatorId;
                                    break;
                                case "Modifier":
                                    validKeyField = true;
                                    security_personId = medicalEvent.LastUpdatorId;
                                    break;
                            }
                            if (validKeyField)
                            {
                                // People item 
                                Person person;
                                InjurySummaryData injurySummaryData;
                                InjuryStatusData injuryStatusData2;
                                // A person id missing from the underlying store gives None instead
                                // of resolving against an empty person.
                                if (!storeLevel.Person_FindInUnderlyingStore(security_personId, out person, out injurySummaryData, out injuryStatusData2))
                                {
                                    value = null;
                                    return ReportResolverValueType.None;
                                }

                                string personKeyField, personKeyFieldRemainder;
                                SplitField(keyFieldRemainder, null, out personKeyField, out personKeyFieldRemainder);
                                // The remainder is split and resolved as a person key, with the
                                // date range of the report and this event passed as context, so
                                // event-related person fields refer to this event.
                                return ResolveValue_Person(personKeyField, personKeyFieldRemainder, out value
                                    , out benchmarkInfo, storeLevel
                                    , person, injurySummaryData, injuryStatusData2
                                    , storeLevel.Environment.DateFrom, storeLevel.Environment.DateTo
                                    , null, medicalEvent, null, null, null, null, null, null, null);
                            }
                        }
                        // Reached only if no person branch returned; control then moves on to the
                        // layout field stage.
                        break;
                    #endregion
                }
            }

            // All layout field values need a layout, so an event without one stops here with None.
            if (layoutIndex < 0)
            {
                value = null;
                return ReportResolverValueType.None;
            }

            #region values
            // layoutField is non-null only when the first overload found the field by name or id,
            // so unmatched tokens skip to the final None.
            if (layoutField != null)
            {
                // Data or Control record, find Layout Field by field name or Layout Column Id
                if (benchmarkSetId != FP.UnknownId)
                {
                    // Benchmarks are loaded only when benchmarkSetId is -1 and the field details
                    // name a benchmark set with a non-negative index.
                    if (benchmarkSetId == -1)
                    {
                        int benchmarkSetIndex = layoutFieldDetails.BenchmarkSetIndex;
                        if (benchmarkSetIndex >= 0)
                        {
                            benchmarks = storeLevel.GetBenchmarkSetsByIndex(benchmarkSetIndex);
                        }
                    }
                }

                // mimic consultation interface
                Consultation _consultation = new Consultation();
                // A one-element field array is used, so index 0 in every Get call below reads this
                // field's stored value from the medical event field; the consultation array entry
                // is left empty.
                ConsultationLayoutValues consultationLayoutValues = new ConsultationLayoutValues(new LayoutField[] { layoutField }, _consultation, medicalEvent, new ConsultationField[1], new MedicalEventField[] { medicalEventField });

                // The control type decides how the stored value is read and typed; each
                // value-bearing control maps to one result type.
                switch (layoutField.ControlType)
                {
                    case FPControlType.DropDownList:
                    case FPControlType.CodePickerDateList:
                    case FPControlType.CodePickerListCategoryMultiNested:
                    case FPControlType.InjuryCodePicker:
                    case FPControlType.CodePickerInjuryCodingAthleteSelect:
                        {
                            // Picker and list controls store an id, which is then resolved against
                            // the entity type the field points at.
                            int codeId = consultationLayoutValues.GetInt32Value(0);
                            switch (layoutField.EntityType)
                            {
                                case EntityType.CodeType:
                                    {
                                        // map column to data property
                                        int code_CodeTypeId = layoutFieldDetails.CodeTypeId;
                                        // A code type id of zero or below cannot be resolved, so
                                        // the case breaks and ends in None below.
                                        if (code_CodeTypeId > 0)
                                        {
                                            string codeKeyField, codeKeyFieldRemainder;
                                            // Code fields pass "Value" as SplitField's second
                                            // argument, while most entity lookups below pass
                                            // "Description".
                                            SplitField(keyFieldRemainderNew, "Value", out codeKeyField, out codeKeyFieldRemainder);
                                            return ResolveValue_Code(code_CodeTypeId, codeId, codeKeyField, codeKeyFieldRemainder, out value, out benchmarkInfo, storeLevel, layoutField.UseCodeColors);
                                        }
                                    }
                                    break;
                                case EntityType.Tournament:
                                    {
                                        string tournamentKeyField, tournamentKeyFieldRemainder;
                                        SplitField(keyFieldRemainderNew, "Description", out tournamentKeyField, out tournamentKeyFieldRemainder);
                                        return ResolveValue_AllTournament(tournamentKeyField, tournamentKeyFieldRemainder, codeId, out value, storeLevel);
                                    }
                                case EntityType.TournamentType:
                                    {
                                        string tournamentTypeKeyField, tournamentTypeKeyFieldRemainder;
                                        SplitField(keyFieldRemainderNew, "Description", out tournamentTypeKeyField, out tournamentTypeKeyFieldRemainder);
                                        return ResolveValue_AllTournamentType(tournamentTypeKeyField, tournamentTypeKeyFieldRemainder, codeId, out value, storeLevel);
                                    }
                                case EntityType.Region:
                                    {
                                        string regionKeyField, regionKeyFieldRemainder;
                                        SplitField(keyFieldRemainderNew, "Description", out regionKeyField, out regionKeyFieldRemainder);
                                        return ResolveValue_AllRegions(regionKeyField, regionKeyFieldRemainder, codeId, out value, storeLevel);
                                    }
                                case EntityType.GameAnalysisMatch:
                                    {
                                        string matchesKeyField, matchesKeyFieldRemainder;
                                        SplitField(keyFieldRemainderNew, "Description", out matchesKeyField, out matchesKeyFieldRemainder);
                                        return ResolveValue_AllMatches(matchesKeyField, matchesKeyFieldRemainder, codeId, out value, out benchmarkInfo, storeLevel);
                                    }
                                case EntityType.GameAnalysisClub:
                                    {
                                        string clubKeyField, clubKeyFieldRemainder;
                                        SplitField(keyFieldRemainderNew, "Description", out clubKeyField, out clubKeyFieldRemainder);
                                        return ResolveValue_AllClubs(clubKeyField, clubKeyFieldRemainder, codeId, out value, storeLevel);
                                    }
                                case EntityType.InjuryCode:
                                    {
                                        string entityKeyField, entityKeyFieldRemainder;
                                        SplitField(keyFieldRemainderNew, "Name", out entityKeyField, out entityKeyFieldRemainder);
                                        // The injury code picker also receives the event's
                                        // laterality id and the field's code colour setting.
                                        return ResolveValue_InjuryCodePicker(entityKeyField, entityKeyFieldRemainder, codeId, medicalEvent.InjuryLateralityId, out value, out benchmarkInfo, storeLevel, layoutField.UseCodeColors);
                                    }
                                case EntityType.Person:
                                    {
                                        // Person entities ignore the key remainder and always
                                        // resolve the Description of the chosen person in the
                                        // context of this event.
                                        return ResolveValue_PersonEntity("Description", "", codeId, out value, out benchmarkInfo, storeLevel
                                        , null, medicalEvent, null
                                        , null, null, null, null, null, null, null);
                                    }
                                case EntityType.Group:
                                case EntityType.Camp:
                                case EntityType.ConsultationGroup:
                                    {
                                        // Group-like entities take the remainder whole, and an
                                        // empty remainder is replaced by "Description" so a bare
                                        // field key still returns text.
                                        if (String.IsNullOrEmpty(keyFieldRemainderNew))
                                        {
                                            keyFieldRemainderNew = "Description";
                                        }
                                        return ResolveValue_GroupEntity(keyFieldRemainderNew, codeId, out value, storeLevel);
                                    }
                                case EntityType.MedicalEvent:
                                    {
                                        string personMEKeyField, personMEKeyFieldRemainder;
                                        SplitField(keyFieldRemainderNew, "MedicalEvent", out personMEKeyField, out personMEKeyFieldRemainder);
                                        Benchmark[] benchmarks2;
                                        // Nested medical event lookups may return their own
                                        // benchmarks; they are used only when none were loaded
                                        // above, so benchmarks for the outer field take priority.
                                        ReportResolverValueType ret = ResolveValue_MedicalEventEntity(personMEKeyField, personMEKeyFieldRemainder, codeId, out value, benchmarkSetId, out benchmarkInfo, out benchmarks2, storeLevel);

                                        if (benchmarks == null && benchmarks2 != null)
                                        {
                                            benchmarks = benchmarks2;
                                        }

                                        return ret;
                                    }
                            }
                            // Reached for entity types with no case above, or a code field with no
                            // valid code type.
                            value = null;
                            return ReportResolverValueType.None;
                        }

                    case FPControlType.TextBox:
                        {
                            // Text boxes return the stored string as is.
                            value = consultationLayoutValues.GetStringValue(0);
                            return ReportResolverValueType.String;
                        }
                    case FPControlType.DateTime:
                    case FPControlType.DatePicker:
                        {
                            DateTime dt = consultationLayoutValues.GetDateTimeValue(0);
                            // The unknown-date sentinel FP.UnknownDate is reported as None rather
                            // than as a real date.
                            if (dt == FP.UnknownDate)
                            {
                                value = null;
                                return ReportResolverValueType.None;
                            }
                            value = dt;
                            return ReportResolverValueType.DateTime;
                        }
                    case FPControlType.Integer:
                        {
                            value = consultationLayoutValues.GetInt32Value(0);
                            return ReportResolverValueType.Double;
                        }
                    case FPControlType.TBC:
                        {
                            // A boolean value is reported as 1 or 0 with an Int32 type.
                            value = consultationLayoutValues.GetBooleanValue(0) ? 1 : 0;
                            return ReportResolverValueType.Int32;
                        }
                    case FPControlType.RadioButtonList:
                    case FPControlType.CheckBox:
                        {
                            // Radio button lists and check boxes produce no value in this
                            // resolver.
                            value = null;
                            return ReportResolverValueType.None;
                        }
                    case FPControlType.Attachment:
                    case FPControlType.FileAttachmentMultiple:
                    case FPControlType.Panel:
                    case FPControlType.LayoutMultiTab:
                    case FPControlType.CasePanel:
                    case FPControlType.HistoryPanel:
                        {
                            // no values
                            value = null;
                            // Container and attachment controls hold no single value.
                            return ReportResolverValueType.None;
                        }
                    default:
                        // Any control type not listed above throws, so a new control type needs
                        // its own case here before reports can use it.
                        throw new InvalidOperationException("Unexpected control type = " + layoutField.ControlType.ToString());
                }
            }
            #endregion
            // No layout field matched the token, so the key is unresolved.
            value = null;
            return ReportResolverValueType.None;
        }

        private static int GetLayoutFieldIndex(string keyFieldToken0, StoreLevel storeLevel, int layoutIndex, ref string keyFieldRemainderNew)
        {
            // Starts at -1, meaning "not found"; every failed check below returns this value.
            int layoutFieldIndex = -1;
            string name;
            int id;
            string remainder;
            // A field found by name takes priority; the id is used only when there is no name and
            // the id is positive.
            if (TryParseKeyFieldAsLayoutField(keyFieldToken0, out name, out id, out remainder))
            {
                if (!String.IsNullOrEmpty(name))
                {
                    layoutFieldIndex = storeLevel.FindLayoutFieldIndexByLayoutIndexAndFieldName(layoutIndex, name);
                }
                else if (id > 0)
                {
                    layoutFieldIndex = storeLevel.FindLayoutFieldIndexByLayoutIndexAndFieldId(layoutIndex, id);
                }
            }
            // The remainder output is checked even when parsing failed, because the out parameter
            // is always assigned.
            if (!String.IsNullOrEmpty(remainder))
            {
                // ensure a "." is at the start of the 'remainder'
                if (String.IsNullOrEmpty(keyFieldRemainderNew))
                {
                    // Example: remainder ".Value" with an empty caller remainder becomes "Value";
                    // a remainder without a leading '.' invalidates the match.
                    if (remainder[0] == '.')
                    {
                        keyFieldRemainderNew = remainder.Substring(1);
                    }
                    else
                    {
                        // Text after the field reference that does not start with '.' cannot be a
                        // sub-key, so the field is treated as not found.
                        layoutFieldIndex = -1;
                    }
                }
                else
                {
                    // not expecting remainder or keyFieldRemainderNew
                    layoutFieldIndex = -1;
                }
            }
            return layoutFieldIndex;
        }
        #endregion

        //==========

        // InjuryStatus item

        #region InjuryStatus

        private static ReportResolverValueType ResolveValue_InjuryStatus_InjuryStatusDaysInZone(out object value, InjuryStatusData injuryStatusData, DateTime asAtDate, SiteParametersContext siteParams)
        {
            // Events or people without status data give None instead of a zero count.
            if (injuryStatusData == null)
            {
                value = null;
                return ReportResolverValueType.None;
            }

            int totalDaysToAsAt = -1;
            // Sites without coloured injury status keep the -1 sentinel, which the check below
            // turns into None.
            if (siteParams.SiteSupportsColouredInjuryStatus)
            {
                totalDaysToAsAt = Common_InjuryStatus_Core.GetSummaryDaysInZoneAsAt(asAtDate, injuryStatusData);
            }
            // Only a positive day count is returned; zero days and the sentinel both give None.
            if (totalDaysToAsAt > 0)
            {
                value = totalDaysToAsAt;
                return ReportResolverValueType.Int32;
            }

            value = null;
            return ReportResolverValueType.None;
        }

        private static ReportResolverValueType ResolveValue_InjuryStatus_InjuryStatus(out object value, InjuryStatusData injuryStatusData, DateTime asAtDate, SiteParametersContext siteParams)
        {
            if (injuryStatusData == null)
            {
                value = null;
                return ReportResolverValueType.None;
            }

            // Unknown is returned when the site does not support coloured status, so callers
            // always get an Int32 result once status data exists.
            InjuryStatus status = InjuryStatus.Unknown;
            if (siteParams.SiteSupportsColouredInjuryStatus)
            {
                status = Common_InjuryStatus_Core.GetSummaryStatusAsAt(asAtDate, injuryStatusData);
                // An Unknown status is replaced by the site's configured default, but only when
                // that default is itself something other than Unknown.
                if (status == InjuryStatus.Unknown && siteParams.DefaultInjuryStatusWhenNotSet != (int)InjuryStatus.Unknown)
                {
                    status = (InjuryStatus)siteParams.DefaultInjuryStatusWhenNotSet;
                }
            }
            value = status;
            return ReportResolverValueType.Int32;
        }

        private static ReportResolverValueType ResolveValue_InjuryStatus_InjuryStatusText(out object value, InjuryStatusData injuryStatusData, DateTime asAtDate, SiteParametersContext siteParams)
        {
            if (injuryStatusData == null)
            {
                value = null;
                return ReportResolverValueType.None;
            }

            object statusAsObj;
            // Reuses the status resolver so the text follows the same site default rule; a
            // non-Int32 result means no status data.
            if (ResolveValue_InjuryStatus_InjuryStatus(out statusAsObj, injuryStatusData, asAtDate, siteParams) != ReportResolverValueType.Int32)
            {
                value = null;
                return ReportResolverValueType.None;
            }

            // The boxed status is unboxed through int before being cast back to InjuryStatus for
            // the text lookup.
            value = Common_InjuryStatus_Core.GetStatusText(siteParams, (InjuryStatus)(int)statusAsObj);
            return ReportResolverValueType.String;
        }

        private static ReportResolverValueType ResolveValue_InjuryStatus_InjuryStatusColor(out object value, InjuryStatusData injuryStatusData, DateTime asAtDate, SiteParametersContext siteParams)
        {
            if (injuryStatusData == null)
            {
                value = null;
                return ReportResolverValueType.None;
            }

            object statusAsObj;
            // Colour resolution goes through the same status rule as the text, so text and colour
            // always describe the same status.
            if (ResolveValue_InjuryStatus_InjuryStatus(out statusAsObj, injuryStatusData, asAtDate, siteParams) != ReportResolverValueType.Int32)
            {
                value = null;
                return ReportResolverValueType.None;
            }
            // The colour is returned as an ARGB integer, tagged Int32.
            value = Common_InjuryStatus_Core.GetColorCssColorArgb(siteParams, (InjuryStatus)(int)statusAsObj, false);
            return ReportResolverValueType.Int32;
        }
        #endregion
    }
}
