/*
 * Turns one person's consultation records into per-injury status timelines, merges them into one
 * worst-status-per-day summary, and renders both as Gantt rows with status colours and CSS
 * classes. GetInjuryStatusDateRangesByInjury builds the per-injury ranges.
 * GetInjuryStatusGanttItems takes two such dictionaries, one with all injuries and one
 * monitor-only: it builds a summary row from the monitor-only one through
 * GetInjuryStatusDateRangesSummary, and one detail row per injury through
 * GetGanttItemsFromDateRanges. Day counts come either from row elements (GetDaysInZone) or from
 * repeated one-day summaries (GetSummaryDaysInZoneAsAt). GetMostSevereStatus decides which status
 * wins where injuries overlap; all members are static and keep no state between calls.
 */
using System;
using System.Collections.Generic;
using DalneTor.Utilities;
using DalneTor.Metadata;
using DalneTor.Core;
using System.Linq;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{


    public static class Common_InjuryStatus_Core
    {

        /// <summary>
        /// Works in two passes: it first collects one status item per medical event and
        /// consultation date, then sorts each event's items by date and turns them into
        /// back-to-back ranges. The result is keyed by medical event id, and events with no usable
        /// consultation are absent from it.
        /// </summary>
        public static Dictionary<int, List<InjuryStatusDateRange>> GetInjuryStatusDateRangesByInjury(DateTime dateTodayLocal, IList<Consultation> consultationDataTableForThisPerson, bool onlyIncludeMonitorInjuries, ICollection<int> restrictedMedicalEventIds, int injuryPrefixConsultationListCodeFieldId, Dictionary<int, Dictionary<int, ConsultationField>> consultationFields, Dictionary<int, DateTime> medicalEventInjuryDates, SiteParametersContext store)
        {

            bool dataExpansionIsEnabledOverride = false;
            if (store != null)
            {
                dataExpansionIsEnabledOverride = false;
            }

            // Keyed by medical event id; each list holds that event's status items in input order
            // until the second pass sorts them.
            Dictionary<int, List<StatusItem>> statusItems = new Dictionary<int, List<StatusItem>>();
            foreach (Consultation consultation in consultationDataTableForThisPerson)
            {
                DateTime consultationDate = consultation.DateConsulted;
                if (dataExpansionIsEnabledOverride == true)
                {
                    if (consultation.ConsultationType == 1)
                    {
                        DateTime injuryDateOnsetOnly;
                        if (medicalEventInjuryDates.TryGetValue(consultation.MedicalEventId, out injuryDateOnsetOnly))
                        {
                            if (injuryDateOnsetOnly < consultationDate)
                            {
                                consultationDate = injuryDateOnsetOnly;
                            }
                        }
                    }
                }

                InjuryStatus injStatus = (InjuryStatus)consultation.InjuryStatus;
                // Consultations with Unknown status add no item, so they neither start nor end a
                // range.
                if (injStatus != InjuryStatus.Unknown)
                {
                    int medicalEventId = consultation.MedicalEventId;
                    // Because of the short-circuit, restrictedMedicalEventIds is only read when
                    // onlyIncludeMonitorInjuries is true.
                    if (!onlyIncludeMonitorInjuries || restrictedMedicalEventIds.Contains(medicalEventId))
                    {
                        List<StatusItem> items;
                        if (statusItems.TryGetValue(medicalEventId, out items) == false)
                        {
                            items = new List<StatusItem>();
                            statusItems.Add(medicalEventId, items);
                        }
                        // Only the first consultation seen for a given event and date is kept;
                        // later ones on the same date are dropped, so input order decides which
                        // status wins that day.
                        if (items.Any(item => item.ConsultationDate == consultationDate) == false)
                        {
                            int injPrefixCode = FP.UnknownId;
                            // A negative field id turns the prefix lookup off; otherwise a missing
                            // consultation entry or a missing field both give FP.UnknownId.
                            if (injuryPrefixConsultationListCodeFieldId >= 0)
                            {
                                Dictionary<int, ConsultationField> consultationFieldValues;
                                ConsultationField consultationField;
                                injPrefixCode = consultationFields.TryGetValue(consultation.ConsultationId, out consultationFieldValues) ? consultationFieldValues.TryGetValue(injuryPrefixConsultationListCodeFieldId, out consultationField) ? consultationField.IntegerValue : FP.UnknownId : FP.UnknownId;
                            }

                            items.Add(new StatusItem(injStatus, consultationDate, injPrefixCode));
                        }
                    }
                }
            }

            // Build dates ranges from status items.
            Dictionary<int, List<InjuryStatusDateRange>> dateRangesByInjury = new Dictionary<int, List<InjuryStatusDateRange>>();
            foreach (KeyValuePair<int, List<StatusItem>> itemsForInjury in statusItems)
            {
                int medicalEventId = itemsForInjury.Key;
                List<StatusItem> items = itemsForInjury.Value;
                // Dates are unique within each list because of the duplicate check above, so this
                // unstable sort still gives a fixed order.
                items.Sort((item1, item2) => DateTime.Compare(item1.ConsultationDate, item2.ConsultationDate));
                List<InjuryStatusDateRange> dateRanges = new List<InjuryStatusDateRange>();
                for (int i = 0; i < items.Count; i++)
                {
                    DateTime dateStart = items[i].ConsultationDate;
                    DateTime dateEnd;
                    // Each range runs from its own date to the day before the next item, and the
                    // last one runs to dateTodayLocal. For example, Injured on 1 Mar and Modified
                    // on 5 Mar with today 10 Mar give Injured 1–4 Mar and Modified 5–10 Mar.
                    if (i == items.Count - 1)
                    {
                        dateEnd = dateTodayLocal;
                    }
                    else
                    {
                        dateEnd = items[i + 1].ConsultationDate.AddDays(-1);
                    }

                    dateRanges.Add(new InjuryStatusDateRange(dateStart, dateEnd, items[i].Status, items[i].InjuryPrefixCode));
                }

                dateRangesByInjury.Add(medicalEventId, dateRanges);
            }

            return dateRangesByInjury;
        }

        /// <summary>
        /// Immutable holder for one consultation's status, its effective date and its prefix code,
        /// used only between the two passes of GetInjuryStatusDateRangesByInjury.
        /// </summary>
        private sealed class StatusItem
        {
            public readonly InjuryStatus Status;
            public readonly DateTime ConsultationDate;

            // Injury prefix.
            public readonly int InjuryPrefixCode;

            public StatusItem(InjuryStatus status, DateTime consultationDate, int injuryPrefixCode)
            {
                Status = status;
                ConsultationDate = consultationDate;
                InjuryPrefixCode = injuryPrefixCode;
            }
        }

        /// <summary>
        /// Builds the rows as the chart would, with no hyperlinks and the dark palette, then counts
        /// matching days across every row. When both showSummary and showDetail are true, a day
        /// counted in the summary row is also counted in each detail row that covers it. store must
        /// not be null, because one of its settings is read here.
        /// </summary>
        public static int GetDaysInZone(InjuryStatus status, DateTime startDate, DateTime endDate, bool showSummary, bool showDetail, SiteParametersContext store, InjuryStatusData injuryStatusData)
        {
            SchedulerElementGroup[] ganttItems = GetInjuryStatusGanttItems(injuryStatusData.PersonId, injuryStatusData.InjuryInfos, injuryStatusData.InjuryInfos, injuryStatusData.DateRangesByInjuryAll, injuryStatusData.DateRangesByInjuryMonitorOnly, startDate, endDate, "", showSummary, showDetail, false, true, store, string.Empty, store.ExcludeInjuryOnsetDayInInjuryStats);
            return GetDaysInZone(ganttItems, status, startDate, endDate);
        }

        /// <summary>
        /// Maps each range to one chart element in the same order. The element's CSS class and ARGB
        /// colour come from the range status, and the status and prefix code are copied onto the
        /// element.
        /// </summary>
        public static SchedulerElementGroup GetGanttItemsFromDateRanges(List<InjuryStatusDateRange> dateRanges, string name, string url, bool useNameAndUrlForElements, bool darkCss, int medicalEventId, string value1, string value2, SiteParametersContext store)
        {
            SchedulerElement[] elements = new SchedulerElement[dateRanges.Count];
            for (int i = 0; i < dateRanges.Count; i++)
            {
                InjuryStatusDateRange dateRange = dateRanges[i];
                string css = GetColorCss(store, dateRange.Status, darkCss);
                int color = GetColorCssColorArgb(store, dateRange.Status, darkCss);
                string nameUrlParameter = "";
                string urlParameter = "";
                // Element-level name and URL are set only on request; otherwise they stay empty
                // strings.
                if (useNameAndUrlForElements)
                {
                    nameUrlParameter = name;
                    urlParameter = url;
                }

                elements[i] = new SchedulerElement(nameUrlParameter, dateRange.DateStart, dateRange.DateEnd, 0, "", null, css, color, urlParameter, true, false, false, FP.UnknownDate, FP.UnknownId, medicalEventId, SchedulerElement.SchedulerElementItemType.Other)
                {
                    Value1 = value1,
                    Value2 = value2,
                    InjuryPrefixCode = dateRanges[i].InjuryPrefixCode,
                };
                // GetDaysInZone filters on this value, so every element built here is countable by
                // status.
                elements[i].BarInjuryStatus = dateRange.Status;
            }

            // The group itself always carries the name and URL, whatever useNameAndUrlForElements
            // says.
            return new SchedulerElementGroup(name, FP.UnknownId, true, elements, url, true);
        }

        /// <summary>
        /// Gives the packed ARGB colour for a status. The values are written as hex and cast with
        /// unchecked because they exceed int.MaxValue. The branches mirror GetColorCss case for
        /// case, so a change to one should be matched in the other.
        /// </summary>
        public static int GetColorCssColorArgb(SiteParametersContext store, InjuryStatus status, bool darkCss)
        {
            switch (status)
            {
                case InjuryStatus.Injured:
                    if (darkCss == true)
                    {
                        return unchecked((int)0xffff6666);
                    }

                    return unchecked((int)0xffffaaaa);

                case InjuryStatus.Modified:
                    // When the minor modified status is off, Modified and ModifiedMinor share one
                    // pair of colours; when it is on, each gets its own pair.
                    if (store.ModifiedMinorStatusEnabled)
                    {
                        if (darkCss == true)
                        {
                            return unchecked((int)0xffffcc55);
                        }

                        return unchecked((int)0xffffdd88);
                    }
                    else
                    {
                        if (darkCss == true)
                        {
                            return unchecked((int)0xffffee66);
                        }

                        return unchecked((int)0xffffee99);
                    }

                case InjuryStatus.ModifiedMinor:
                    if (store.ModifiedMinorStatusEnabled)
                    {
                        if (darkCss == true)
                        {
                            return unchecked((int)0xffffff66);
                        }

                        return unchecked((int)0xffffff99);
                    }
                    else
                    {
                        if (darkCss == true)
                        {
                            return unchecked((int)0xffffee66);
                        }

                        return unchecked((int)0xffffee99);
                    }

                case InjuryStatus.Good:
                    if (darkCss == true)
                    {
                        return unchecked((int)0xff66ff66);
                    }

                    return unchecked((int)0xffaaffaa);

                case InjuryStatus.NotSet:
                    if (darkCss == true)
                    {
                        return unchecked((int)0xffdddddd);
                    }

                    return unchecked((int)0xffeeeeee);

                // Unknown and any other status fall through to this single value, whatever darkCss
                // is.
                default:
                    return unchecked((int)0xffffffff);
            }
        }

        /// <summary>
        /// Returns the summary row first, when requested, followed by one detail row per injury.
        /// Detail rows follow the key order of dateRangesByInjuryAll. The summary row uses only the
        /// monitor-only ranges, while detail rows use all ranges.
        /// </summary>
        public static SchedulerElementGroup[] GetInjuryStatusGanttItems(int personId, IList<InjuryInfo> injuryDataTableForThisPersonFullAccess, IList<InjuryInfo> injuryDataTableForThisPersonSecureAccess, Dictionary<int, List<InjuryStatusDateRange>> dateRangesByInjuryAll, Dictionary<int, List<InjuryStatusDateRange>> dateRangesByInjuryMonitorOnly, DateTime minDate, DateTime maxDate, string personName, bool showSummary, bool showDetail, bool addHyperLinks, bool darkCss, SiteParametersContext store, string urlForMedicalDashboard, bool excludeInjuryOnsetDayInInjuryStats)
        {
            // Add all elements.
            List<SchedulerElementGroup> rowsList = new List<SchedulerElementGroup>();

            // Create summary.
            if (showSummary)
            {
                // The summary row's elements get no name or URL of their own and no medical event
                // id; the person's name and the dashboard URL go on the group.
                SchedulerElementGroup summaryRow = GetGanttItemsFromDateRanges(GetInjuryStatusDateRangesSummary(dateRangesByInjuryMonitorOnly, minDate, maxDate), personName, urlForMedicalDashboard, false, darkCss, FP.UnknownId, "", "", store);
                rowsList.Add(summaryRow);
            }

            if (showDetail)
            {
                List<SchedulerElementGroup> injuryDetailRows = new List<SchedulerElementGroup>();

                Dictionary<int, string> medicalEventIdToInjuryUrl = new Dictionary<int, string>();
                // If several full-access records share a medical event, the first record's query
                // string is kept; the ContainsKey check stops Dictionary.Add from throwing on a
                // repeat.
                foreach (InjuryInfo injuryInfo in injuryDataTableForThisPersonFullAccess)
                {
                    int medicalEventId = injuryInfo.MedicalEventId;
                    if (medicalEventIdToInjuryUrl.ContainsKey(medicalEventId) == false)
                    {
                        string urlForInjury = injuryInfo.QueryStringValue;
                        medicalEventIdToInjuryUrl.Add(medicalEventId, urlForInjury);
                    }
                }

                List<int> medicalEventIdsWithFullAccess = new List<int>();
                foreach (InjuryInfo injuryInfo in injuryDataTableForThisPersonFullAccess)
                {
                    medicalEventIdsWithFullAccess.Add(injuryInfo.MedicalEventId);
                }

                List<int> medicalEventIdsWithSecureAccess = new List<int>();
                foreach (InjuryInfo injuryInfo in injuryDataTableForThisPersonSecureAccess)
                {
                    medicalEventIdsWithSecureAccess.Add(injuryInfo.MedicalEventId);
                }

                foreach (int medicalEventId in dateRangesByInjuryAll.Keys)
                {
                    string injuryText = null;
                    string injuryAbbreviation = "";
                    string injuryDescription = "";

                    // Only the first full-access record for the event is used. An event with no
                    // full-access record leaves injuryText null, so its row is left out.
                    foreach (InjuryInfo injuryInfo in injuryDataTableForThisPersonFullAccess)
                    {
                        if (injuryInfo.MedicalEventId == medicalEventId)
                        {
                            // The injury's own text, abbreviation and description are shown only
                            // when the event is also in the secure-access list; otherwise the row
                            // shows a fixed referral text with empty abbreviation and description.
                            if (medicalEventIdsWithSecureAccess.Contains(medicalEventId))
                            {
                                injuryText = injuryInfo.InjuryText;
                                injuryAbbreviation = injuryInfo.InjuryAbbreviation;
                                injuryDescription = injuryInfo.InjuryDescription;
                            }
                            else
                            {
                                injuryText = " * See medical staff";
                            }
                            break;
                        }
                    }

                    if (!string.IsNullOrEmpty(injuryText))
                    {
                        string name = " - " + injuryText;

                        // An injury that has ranges but no entry in the monitor-only dictionary
                        // gets this note in its name when the site supports coloured status.
                        if (store.SiteSupportsColouredInjuryStatus && !dateRangesByInjuryMonitorOnly.ContainsKey(medicalEventId))
                        {
                            name += " (Note: Injury status turned off)";
                        }

                        string nameUrlParameter;
                        if (medicalEventIdToInjuryUrl.TryGetValue(medicalEventId, out nameUrlParameter) == false)
                        {
                            nameUrlParameter = "";
                        }

                        injuryDetailRows.Add(GetGanttItemsFromDateRanges(dateRangesByInjuryAll[medicalEventId], name, nameUrlParameter, true, darkCss, medicalEventId, injuryAbbreviation, injuryDescription, store));
                    }
                }

                rowsList.AddRange(injuryDetailRows);
            }

            return rowsList.ToArray();
        }

        /// <summary>
        /// Gives the CSS class for a status and palette. Like the colour method, Modified and
        /// ModifiedMinor map to one shared class pair unless the minor modified status is on, and
        /// unknown statuses give an empty class.
        /// </summary>
        public static string GetColorCss(SiteParametersContext store, InjuryStatus status, bool darkCss)
        {
            switch (status)
            {
                case InjuryStatus.Injured:
                    if (darkCss == true)
                    {
                        return "injOutDk";
                    }

                    return "injOut";

                case InjuryStatus.Modified:
                    if (store.ModifiedMinorStatusEnabled)
                    {
                        if (darkCss == true)
                        {
                            return "injModMajorDk";
                        }

                        return "injModMajor";
                    }
                    else
                    {
                        if (darkCss == true)
                        {
                            return "injModDk";
                        }

                        return "injMod";
                    }

                case InjuryStatus.ModifiedMinor:
                    if (store.ModifiedMinorStatusEnabled)
                    {
                        if (darkCss == true)
                        {
                            return "injModMinorDk";
                        }

                        return "injModMinor";
                    }
                    else
                    {
                        if (darkCss == true)
                        {
                            return "injModDk";
                        }

                        return "injMod";
                    }

                case InjuryStatus.Good:
                    if (darkCss == true)
                    {
                        return "injGoodDk";
                    }

                    return "injGood";

                case InjuryStatus.NotSet:
                    if (darkCss == true)
                    {
                        return "injNotSetDk";
                    }

                    return "injNotSet";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Builds a one-day summary for asAtDate, so the result is the most severe monitor-only
        /// status covering that day, or Unknown when no range covers it.
        /// </summary>
        public static InjuryStatus GetSummaryStatusAsAt(DateTime asAtDate, InjuryStatusData injuryStatusData)
        {
            List<InjuryStatusDateRange> summaryDateRanges = GetInjuryStatusDateRangesSummary(injuryStatusData.DateRangesByInjuryMonitorOnly, asAtDate, asAtDate);
            if (summaryDateRanges.Count > 0)
            {
                return summaryDateRanges[0].Status;
            }
            else
            {
                return InjuryStatus.Unknown;
            }
        }

        /// <summary>
        /// Counts how many consecutive days up to and including asAtDate share the summary status
        /// of that day, and returns -1 when that status is Unknown. For example, Injured on 8, 9
        /// and 10 Jan and Good on 7 Jan gives 3 for 10 Jan.
        /// </summary>
        public static int GetSummaryDaysInZoneAsAt(DateTime asAtDate, InjuryStatusData injuryStatusData)
        {
            InjuryStatus status = GetSummaryStatusAsAt(asAtDate, injuryStatusData);
            if (status != InjuryStatus.Unknown)
            {
                int daysCount = 1;
                DateTime dateUntested = asAtDate;

                // Stops the backward walk on a status that never changes; since the check follows
                // the increment, the largest possible result is 10001.
                const int maxiumumCheckDays = 10000;

                do
                {
                    dateUntested = dateUntested.AddDays(-1);
                    // Each step rebuilds a one-day summary over every range of every monitored
                    // injury, so the cost grows with both the streak length and the number of
                    // ranges.
                    if (GetSummaryStatusAsAt(dateUntested, injuryStatusData) != status)
                    {
                        break;
                    }

                    daysCount++;
                }
                while (daysCount <= maxiumumCheckDays);

                return daysCount;
            }

            return -1;
        }

        /// <summary>
        /// Injured, Modified, ModifiedMinor and Good texts come from the site settings; NotSet has
        /// fixed text, and any other status gives an empty string.
        /// </summary>
        public static string GetStatusText(SiteParametersContext store, InjuryStatus status)
        {
            switch (status)
            {
                case InjuryStatus.Injured:
                    return store.InjuredStatusText;

                case InjuryStatus.Modified:
                    return store.ModifiedStatusText;

                case InjuryStatus.ModifiedMinor:
                    return store.ModifiedMinorStatusText;

                case InjuryStatus.Good:
                    return store.GoodStatusText;

                case InjuryStatus.NotSet:
                    return "Not known";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Sums, over every element in every group whose bar status matches, the whole days the bar
        /// overlaps the query window, counting both ends.
        /// </summary>
        public static int GetDaysInZone(SchedulerElementGroup[] elementGroups, InjuryStatus desiredInjuryStatus, DateTime startDate, DateTime endDate)
        {
            // Only the start is truncated to midnight; endDate is compared as given.
            DateTime queryStart = startDate.Date;
            int daysCount = 0;

            foreach (SchedulerElementGroup elementGroup in elementGroups)
            {
                foreach (SchedulerElement element in elementGroup.RowElements)
                {
                    if (element.BarInjuryStatus == desiredInjuryStatus)
                    {
                        DateTime barStart = element.StartDate;
                        DateTime barEnd = element.EndDate;

                        if (barStart < queryStart)
                        {
                            barStart = queryStart;
                        }

                        if (barEnd > endDate)
                        {
                            barEnd = endDate;
                        }

                        if (barStart <= barEnd)
                        {
                            // Both ends count: a bar from 3 to 10 Jan queried for 5 to 8 Jan is
                            // clamped to 5–8 Jan, giving 3 + 1 = 4 days. Bars wholly outside the
                            // window give barStart > barEnd and add nothing.
                            daysCount += (int)(barEnd - barStart).TotalDays + 1;
                        }
                    }
                }
            }

            return daysCount;
        }

        /// <summary>
        /// Works day by day from minDate: for each day it takes the most severe status of any range
        /// covering it, across all injuries, then merges runs of equal status into ranges. Days
        /// with no covering range end the current run and start no range.
        /// </summary>
        public static List<InjuryStatusDateRange> GetInjuryStatusDateRangesSummary(Dictionary<int, List<InjuryStatusDateRange>> dateRangesByInjury, DateTime minDate, DateTime maxDate)
        {
            TimeSpan timespan = maxDate - minDate;
            // Both dates count, so minDate equal to maxDate gives one day; a maxDate a day or more
            // before minDate gives an empty result.
            int dayinterval = (int)timespan.TotalDays + 1;

            List<InjuryStatusDateRange> summaryDateRanges = new List<InjuryStatusDateRange>();
            if (dayinterval > 0)
            {
                DateTime dateStart = minDate.Date;

                InjuryStatus[] statusByIndex = new InjuryStatus[dayinterval];
                for (int i = 0; i < statusByIndex.Length; i++)
                {
                    DateTime day = dateStart.AddDays(i);

                    statusByIndex[i] = InjuryStatus.Unknown;

                    foreach (KeyValuePair<int, List<InjuryStatusDateRange>> kpv in dateRangesByInjury)
                    {
                        foreach (InjuryStatusDateRange dateRange in kpv.Value)
                        {
                            if (dateRange.DateStart <= day && dateRange.DateEnd >= day)
                            {
                                // Unknown acts as the neutral start value here, because
                                // GetMostSevereStatus returns the other status when one side is
                                // Unknown.
                                statusByIndex[i] = GetMostSevereStatus(statusByIndex[i], dateRange.Status);
                            }
                        }
                    }
                }

                InjuryStatus currentStatus = InjuryStatus.Unknown;
                int statusCount = 0;
                if (statusByIndex.Length > 0)
                {
                    currentStatus = statusByIndex[0];
                    for (int i = 0; i < statusByIndex.Length; i++)
                    {
                        if (statusByIndex[i] == currentStatus)
                        {
                            statusCount++;
                        }
                        else
                        {
                            // A run is written out only when the status changes, and Unknown runs
                            // are never written. For example, days [Injured, Injured, Unknown,
                            // Good, Good] from 1 Jan write Injured 1–2 Jan here and, after the
                            // loop, Good 4–5 Jan.
                            if (currentStatus != InjuryStatus.Unknown)
                            {
                                summaryDateRanges.Add(new InjuryStatusDateRange(
                                    dateStart.AddDays(i - statusCount),
                                    dateStart.AddDays((i - 1)),
                                    currentStatus));
                            }

                            statusCount = 1;
                        }

                        currentStatus = statusByIndex[i];
                    }
                }

                // Closes the last run, which the loop never writes because no status change
                // follows it.
                if (statusCount > 0 && currentStatus != InjuryStatus.Unknown)
                {
                    summaryDateRanges.Add(new InjuryStatusDateRange(
                        dateStart.AddDays(statusByIndex.Length - statusCount),
                        dateStart.AddDays(statusByIndex.Length - 1),
                        currentStatus));
                }
            }

            return summaryDateRanges;
        }

        /// <summary>
        /// Folds the pair overload over the list, starting from Unknown, so an empty list gives
        /// Unknown.
        /// </summary>
        public static InjuryStatus GetMostSevereStatus(IList<InjuryStatus> statuses)
        {
            InjuryStatus mostSevereStatus = InjuryStatus.Unknown;

            foreach (InjuryStatus status in statuses)
            {
                mostSevereStatus = GetMostSevereStatus(mostSevereStatus, status);
            }

            return mostSevereStatus;
        }

        /// <summary>
        /// Severity runs Injured, Modified, ModifiedMinor, NotSet, Good, from most to least severe.
        /// The first status in that order matching either argument is returned, so (Good, NotSet)
        /// gives NotSet. Unknown, or any status not in the list, only wins when both arguments are
        /// such statuses.
        /// </summary>
        public static InjuryStatus GetMostSevereStatus(InjuryStatus status1, InjuryStatus status2)
        {
            InjuryStatus[] injuryStatusesInMostSevereOrder = {
                    InjuryStatus.Injured,
                    InjuryStatus.Modified,
                    InjuryStatus.ModifiedMinor,
                    InjuryStatus.NotSet,
                    InjuryStatus.Good};

            foreach (InjuryStatus status in injuryStatusesInMostSevereOrder)
            {
                if (status1 == status || status2 == status) { return status; }
            }

            return InjuryStatus.Unknown;
        }

    }
}
