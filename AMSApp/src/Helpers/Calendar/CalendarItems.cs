using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.App.generic;
using FenlaNor.AMS.Metadata;
using Color = Xamarin.Forms.Color;

namespace AMSApp.Helpers.Calendar
{
    /// <summary>
    /// The kinds of entry a calendar shows.
    /// </summary>
    public enum CalendarItemType
    {
        SCPersonSession,
        Assessment,
        PersonScheduleItem,
        Text
    }

    /// <summary>
    /// One entry of a calendar as the scheduler maps it (Key, StartDate, EndDate, Title, Detail,
    /// IsAllDay) and colours it (ARGB values).
    /// </summary>
    public interface ICalendarItem
    {
        string Key { get; }
        CalendarItemType CalendarItemType { get; }
        DateTime StartDate { get; }
        DateTime EndDate { get; }
        string Title { get; }
        string Detail { get; }
        bool IsAllDay { get; }
        string ImageUrl { get; }
        int BackgroundColorArgb { get; }
        int TextColorArgb { get; }
    }

    /// <summary>
    /// A strength and conditioning session, shown from the given date for the session's own
    /// length (a pasted copy starts on the day it is pasted to).
    /// </summary>
    public class SCPersonSessionCalendarItem : ICalendarItem
    {
        public SCPersonSessionCalendarItem(SCPersonSession personSession, CalendarItemProperties properties, IAMSStrings amsStrings, DateTime startDate, bool canDelete)
        {
            PersonSession = personSession;
            Properties = properties;
            CanDelete = canDelete;
            StartDate = startDate;
            EndDate = startDate + (personSession.DateSessionEnd - personSession.DateSession);
        }

        public SCPersonSession PersonSession { get; }
        public CalendarItemProperties Properties { get; }
        public bool CanDelete { get; }

        public string Key => CalendarItemType + "_" + PersonSession.PersonSessionId;
        public CalendarItemType CalendarItemType => CalendarItemType.SCPersonSession;
        public DateTime StartDate { get; }
        public DateTime EndDate { get; }
        public string Title => PersonSession.Name;
        public string Detail => Properties?.Description ?? PersonSession.Description;
        public bool IsAllDay => PersonSession.AllDay;
        public string ImageUrl => Properties?.ImageUrl;
        public int BackgroundColorArgb => Properties?.BackgroundColor ?? FPColor.White;
        public int TextColorArgb => Properties?.ForegroundColor ?? FPColor.Black;
    }

    /// <summary>
    /// A schedule item of a person or group calendar, shown from the given start for its own
    /// length.
    /// </summary>
    public class ScheduleItemCalendarItem : ICalendarItem
    {
        public ScheduleItemCalendarItem(PersonScheduleItem scheduleItem, CalendarItemProperties properties, IAMSStrings amsStrings, DateTime startDate)
        {
            ScheduleItem = scheduleItem;
            Properties = properties;
            StartDate = startDate;
            EndDate = startDate + (scheduleItem.DateEnd - scheduleItem.DateStart);
        }

        public PersonScheduleItem ScheduleItem { get; }
        public CalendarItemProperties Properties { get; }

        public string Key => CalendarItemType + "_" + ScheduleItem.PersonScheduleItemId;
        public CalendarItemType CalendarItemType => CalendarItemType.PersonScheduleItem;
        public DateTime StartDate { get; }
        public DateTime EndDate { get; }
        public string Title => ScheduleItem.Name;
        public string Detail => Properties?.Description ?? ScheduleItem.Notes;
        public bool IsAllDay => false;
        public string ImageUrl => Properties?.ImageUrl;
        public int BackgroundColorArgb => Properties?.BackgroundColor ?? FPColor.White;
        public int TextColorArgb => Properties?.ForegroundColor ?? FPColor.Black;
    }

    /// <summary>
    /// An assessment on its test date, titled by its layout and detailed by the layout's summary
    /// formula (empty when the layout has none).
    /// </summary>
    public class AssessmentCalendarItem : ICalendarItem
    {
        private string _detail;

        public AssessmentCalendarItem(
            Assessment assessment,
            LayoutSummaryEvaluator layoutSummaryEvaluator,
            IList<AssessmentField> assessmentFields,
            Layout layout,
            string iconFullPath,
            IList<AssessmentFieldPerson> assessmentFieldPersons,
            bool hasSummaryReport,
            bool canEdit)
        {
            Assessment = assessment;
            LayoutSummaryEvaluator = layoutSummaryEvaluator;
            AssessmentFields = assessmentFields;
            Layout = layout;
            ImageUrl = iconFullPath;
            AssessmentFieldPersons = assessmentFieldPersons;
            HasSummaryReport = hasSummaryReport;
            CanEdit = canEdit;
        }

        public Assessment Assessment { get; }
        public LayoutSummaryEvaluator LayoutSummaryEvaluator { get; }
        public IList<AssessmentField> AssessmentFields { get; }
        public Layout Layout { get; }
        public IList<AssessmentFieldPerson> AssessmentFieldPersons { get; }
        public bool HasSummaryReport { get; }
        public bool CanEdit { get; }

        public string Key => CalendarItemType + "_" + Assessment.TestId;
        public CalendarItemType CalendarItemType => CalendarItemType.Assessment;
        public DateTime StartDate => Assessment.TestDate;
        public DateTime EndDate => Assessment.TestDate;
        public string Title => Layout.Name;

        /// <summary>
        /// Evaluated on first read.
        /// </summary>
        public string Detail => _detail = _detail ?? (LayoutSummaryEvaluator?.EvaluateAsHtml(AssessmentFields) ?? string.Empty);

        public bool IsAllDay => false;
        public string ImageUrl { get; }
        public int BackgroundColorArgb => Layout.PaleBackColor;
        public int TextColorArgb => Layout.PaleForeColor;
    }

    /// <summary>
    /// Entries of the same event (same kind, dates and title) shown as one; it takes its kind,
    /// dates, title and colours from the first of them.
    /// </summary>
    public class GroupedCalendarItem : ICalendarItem
    {
        public GroupedCalendarItem(List<ICalendarItem> items)
        {
            Items = items;
        }

        public List<ICalendarItem> Items { get; }

        private ICalendarItem First => Items[0];

        public string Key => string.Join("|", Items.Select(x => x.Key));
        public CalendarItemType CalendarItemType => First.CalendarItemType;
        public DateTime StartDate => First.StartDate;
        public DateTime EndDate => First.EndDate;
        public string Title => First.Title;
        public string Detail => $"({Items.Count})";
        public bool IsAllDay => First.IsAllDay;
        public string ImageUrl => First.ImageUrl;
        public int BackgroundColorArgb => First.BackgroundColorArgb;
        public int TextColorArgb => First.TextColorArgb;
    }

    /// <summary>
    /// The header of one day's group in the calendar list.
    /// </summary>
    public class DateHeader
    {
        public DateHeader(DateTime date, Color textColor, Color backgroundColor)
        {
            Date = date;
            TextColor = textColor;
            BackgroundColor = backgroundColor;
        }

        public DateTime Date { get; }
        public Color TextColor { get; }
        public Color BackgroundColor { get; }
    }
}
