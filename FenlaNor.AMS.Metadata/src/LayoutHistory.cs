/*
 * Gives typed, named access to one tblLayoutHistory record held in a DalneTor RecordData, where
 * every property reads or writes a single slot by its zero-based position. Each position is that
 * field's place in the list built by LayoutHistoryMetadata.GetFields, so, for example, slot 14 is
 * fldIsActive, and both constructors tie the store to LayoutHistoryMetadata.Invariant. Properties
 * are declared in a different order from the slots; only the number inside each accessor decides
 * which column is touched. Clone and Create both go through the validating constructor.
 */
using System;
using DalneTor.Metadata;
namespace FenlaNor.AMS.Metadata
{
    public sealed class LayoutHistory
    {
        /// <summary>
        /// The one store behind every property; it is set only in a constructor and never replaced,
        /// so all reads and writes on an instance reach the same RecordData.
        /// </summary>
        private readonly DalneTor.Metadata.RecordData _data;
        /// <summary>
        /// Starts a record from the layout-history invariant metadata itself, so the store has the
        /// shape built in LayoutHistoryMetadata.GetFields and needs no separate check.
        /// </summary>
        public LayoutHistory()
        {
           _data = new DalneTor.Metadata.RecordData(LayoutHistoryMetadata.Invariant);
        }
        /// <summary>
        /// Accepts an existing store, but first passes it, with the same invariant, to
        /// Utilities.ValidateRecordData; that call runs before the assignment, so _data is set only
        /// after it returns.
        /// </summary>
        public LayoutHistory(DalneTor.Metadata.RecordData data)
        {
            Utilities.ValidateRecordData(data, LayoutHistoryMetadata.Invariant);
            _data = data;
        }
        /// <summary>
        /// Static factory with the same effect as the public constructor, including the validation
        /// step.
        /// </summary>
        public static LayoutHistory Create(DalneTor.Metadata.RecordData data)
        {
            return new LayoutHistory(data);
        }
        /// <summary>
        /// Exposes the underlying store so code that handles records generically can reach the same
        /// slots by index.
        /// </summary>
        public DalneTor.Metadata.RecordData RecordData
        {
             get { return _data; }
        }
        /// <summary>
        /// Copies the store with RecordData.Clone and wraps the copy through Create, so the copy
        /// goes through the same ValidateRecordData step as any other supplied data.
        /// </summary>
        public LayoutHistory Clone()
        {
             return Create(_data.Clone());
        }
        /// <summary>
        /// Slot 0 is the first entry in GetFields, fldLayoutHistoryId. To add a column, append an
        /// entry there and read it here by its new position; an index that points at another entry
        /// reads or writes whichever column sits there.
        /// </summary>
        public Int32 LayoutHistoryId 
        {
            get { return _data.GetInt32(0);}
            set { _data.SetInt32(0, value);}
        }
        /// <summary>
        /// Slot 58 is fldDateLastUpdatedUtc, near the end of the field list even though this
        /// property is declared third.
        /// </summary>
        public DateTime DateLastUpdatedUtc 
        {
            get { return _data.GetDateTime(58);}
            set { _data.SetDateTime(58, value);}
        }
        /// <summary>
        /// Slot 59, fldLastUpdatedById, directly follows the date above in GetFields.
        /// </summary>
        public Int32 LastUpdatedById 
        {
            get { return _data.GetInt32(59);}
            set { _data.SetInt32(59, value);}
        }
        public Int32 LayoutId 
        {
            get { return _data.GetInt32(1);}
            set { _data.SetInt32(1, value);}
        }
        public String Name 
        {
            get { return _data.GetString(2);}
            set { _data.SetString(2, value);}
        }
        /// <summary>
        /// Slot 3 holds the column fldDateCreated; the Utc suffix is only on this property name.
        /// </summary>
        public DateTime DateCreatedUtc 
        {
            get { return _data.GetDateTime(3);}
            set { _data.SetDateTime(3, value);}
        }
        public Int32 CreatorId 
        {
            get { return _data.GetInt32(4);}
            set { _data.SetInt32(4, value);}
        }
        /// <summary>
        /// Slot 5 is fldDateModified; CreatorId at slot 4 and ModifierId at slot 6 are the
        /// positions named by the two tblPerson foreign keys in LayoutHistoryMetadata.
        /// </summary>
        public DateTime DateModifiedUtc 
        {
            get { return _data.GetDateTime(5);}
            set { _data.SetDateTime(5, value);}
        }
        public Int32 ModifierId 
        {
            get { return _data.GetInt32(6);}
            set { _data.SetInt32(6, value);}
        }
        /// <summary>
        /// Slots 7 and 8 are fldLayoutHeight and fldLayoutWidth, which GetFields declares with 200
        /// and 600.
        /// </summary>
        public Int32 LayoutHeight 
        {
            get { return _data.GetInt32(7);}
            set { _data.SetInt32(7, value);}
        }
        public Int32 LayoutWidth 
        {
            get { return _data.GetInt32(8);}
            set { _data.SetInt32(8, value);}
        }
        /// <summary>
        /// The colour values in slots 9 to 13 are stored as plain Int32; no conversion happens in
        /// this class.
        /// </summary>
        public Int32 LayoutBackColor 
        {
            get { return _data.GetInt32(9);}
            set { _data.SetInt32(9, value);}
        }
        public Int32 VividBackColor 
        {
            get { return _data.GetInt32(10);}
            set { _data.SetInt32(10, value);}
        }
        public Int32 VividForeColor 
        {
            get { return _data.GetInt32(11);}
            set { _data.SetInt32(11, value);}
        }
        public Int32 PaleBackColor 
        {
            get { return _data.GetInt32(12);}
            set { _data.SetInt32(12, value);}
        }
        public Int32 PaleForeColor 
        {
            get { return _data.GetInt32(13);}
            set { _data.SetInt32(13, value);}
        }
        public Boolean IsActive 
        {
            get { return _data.GetBoolean(14);}
            set { _data.SetBoolean(14, value);}
        }
        public Int32 LayoutType 
        {
            get { return _data.GetInt32(15);}
            set { _data.SetInt32(15, value);}
        }
        /// <summary>
        /// Slot 16 is the position named by the tblRegion foreign key; Area at slot 17 is the one
        /// named by the tblAssessmentArea key.
        /// </summary>
        public Int32 RegionId 
        {
            get { return _data.GetInt32(16);}
            set { _data.SetInt32(16, value);}
        }
        public Int32 Area 
        {
            get { return _data.GetInt32(17);}
            set { _data.SetInt32(17, value);}
        }
        public Boolean AllowGridViewEntry 
        {
            get { return _data.GetBoolean(18);}
            set { _data.SetBoolean(18, value);}
        }
        /// <summary>
        /// Declared here but stored at slot 25, after SiteId at 24; the two draft properties below
        /// use slots 19 and 20.
        /// </summary>
        public Int32 AllowFutureDateDays 
        {
            get { return _data.GetInt32(25);}
            set { _data.SetInt32(25, value);}
        }
        public Int32 AllowPastDateDays 
        {
            get { return _data.GetInt32(26);}
            set { _data.SetInt32(26, value);}
        }
        public Int32 DraftInitialToleranceDays 
        {
            get { return _data.GetInt32(19);}
            set { _data.SetInt32(19, value);}
        }
        public Int32 DraftResendEveryDays 
        {
            get { return _data.GetInt32(20);}
            set { _data.SetInt32(20, value);}
        }
        public Boolean AllowNotification 
        {
            get { return _data.GetBoolean(21);}
            set { _data.SetBoolean(21, value);}
        }
        /// <summary>
        /// Slot 22, fldNotificationReportId, is the position named by the tblReportLayout foreign
        /// key.
        /// </summary>
        public Int32 NotificationReportId 
        {
            get { return _data.GetInt32(22);}
            set { _data.SetInt32(22, value);}
        }
        public DateTime NotificationEarliestCutoffDate 
        {
            get { return _data.GetDateTime(23);}
            set { _data.SetDateTime(23, value);}
        }
        public Int32 SiteId 
        {
            get { return _data.GetInt32(24);}
            set { _data.SetInt32(24, value);}
        }
        public Boolean FieldIdsAreLocked 
        {
            get { return _data.GetBoolean(27);}
            set { _data.SetBoolean(27, value);}
        }
        public Int32 MaximumAssessmentsPerDay 
        {
            get { return _data.GetInt32(28);}
            set { _data.SetInt32(28, value);}
        }
        public Boolean AllowDrafts 
        {
            get { return _data.GetBoolean(29);}
            set { _data.SetBoolean(29, value);}
        }
        public Int32 SummaryLayoutFieldId 
        {
            get { return _data.GetInt32(30);}
            set { _data.SetInt32(30, value);}
        }
        public Int32 SortOrder 
        {
            get { return _data.GetInt32(31);}
            set { _data.SetInt32(31, value);}
        }
        public String HtmlSummaryFormula 
        {
            get { return _data.GetString(32);}
            set { _data.SetString(32, value);}
        }
        public Boolean DesignIsLocked 
        {
            get { return _data.GetBoolean(33);}
            set { _data.SetBoolean(33, value);}
        }
        public Boolean IsVisibleOnProfile 
        {
            get { return _data.GetBoolean(34);}
            set { _data.SetBoolean(34, value);}
        }
        /// <summary>
        /// Slot 45 sits between IsWeekly (44) and IsForAthletes (46) in GetFields, not next to
        /// IsVisibleOnProfile at 34.
        /// </summary>
        public Boolean IsVisibleOnMedical 
        {
            get { return _data.GetBoolean(45);}
            set { _data.SetBoolean(45, value);}
        }
        /// <summary>
        /// Slot 56 is fldIsVisibleOnAssessmentsMenu, which comes after fldNewText in GetFields.
        /// </summary>
        public Boolean IsVisibleOnAssessmentsMenu 
        {
            get { return _data.GetBoolean(56);}
            set { _data.SetBoolean(56, value);}
        }
        public Int32 ParentLayoutId 
        {
            get { return _data.GetInt32(35);}
            set { _data.SetInt32(35, value);}
        }
        public Boolean RespectMembershipStartDates 
        {
            get { return _data.GetBoolean(36);}
            set { _data.SetBoolean(36, value);}
        }
        public Int32 ImageId 
        {
            get { return _data.GetInt32(37);}
            set { _data.SetInt32(37, value);}
        }
        public Int32 TimelineReportId 
        {
            get { return _data.GetInt32(38);}
            set { _data.SetInt32(38, value);}
        }
        public Int32 BackgroundImageId 
        {
            get { return _data.GetInt32(39);}
            set { _data.SetInt32(39, value);}
        }
        public String ShortName 
        {
            get { return _data.GetString(40);}
            set { _data.SetString(40, value);}
        }
        public Int32 DefaultShowMode 
        {
            get { return _data.GetInt32(41);}
            set { _data.SetInt32(41, value);}
        }
        public Boolean AllowCopy 
        {
            get { return _data.GetBoolean(42);}
            set { _data.SetBoolean(42, value);}
        }
        public Int32 AthleteDefault 
        {
            get { return _data.GetInt32(43);}
            set { _data.SetInt32(43, value);}
        }
        public Boolean IsWeekly 
        {
            get { return _data.GetBoolean(44);}
            set { _data.SetBoolean(44, value);}
        }
        public Boolean IsForAthletes 
        {
            get { return _data.GetBoolean(46);}
            set { _data.SetBoolean(46, value);}
        }
        public Boolean IsForStaff 
        {
            get { return _data.GetBoolean(47);}
            set { _data.SetBoolean(47, value);}
        }
        public Boolean IsForAthletesAndStaff 
        {
            get { return _data.GetBoolean(48);}
            set { _data.SetBoolean(48, value);}
        }
        public Boolean IsForOpponents 
        {
            get { return _data.GetBoolean(49);}
            set { _data.SetBoolean(49, value);}
        }
        public Boolean IsForAthletesAndOpponents 
        {
            get { return _data.GetBoolean(50);}
            set { _data.SetBoolean(50, value);}
        }
        public Boolean CurrentGroupMembersOnlyDefault 
        {
            get { return _data.GetBoolean(51);}
            set { _data.SetBoolean(51, value);}
        }
        public Boolean IncludeUsersInNoGroupsDefault 
        {
            get { return _data.GetBoolean(52);}
            set { _data.SetBoolean(52, value);}
        }
        public Int32 IconImage 
        {
            get { return _data.GetInt32(53);}
            set { _data.SetInt32(53, value);}
        }
        public Int32 AppSummaryReportId 
        {
            get { return _data.GetInt32(54);}
            set { _data.SetInt32(54, value);}
        }
        public String NewText 
        {
            get { return _data.GetString(55);}
            set { _data.SetString(55, value);}
        }
        public Boolean RespectMembershipEndDates 
        {
            get { return _data.GetBoolean(57);}
            set { _data.SetBoolean(57, value);}
        }
        /// <summary>
        /// The property keeps the column's spelling, fldIsVisibleInOppositionAnaylsis, at slot 60.
        /// </summary>
        public Boolean IsVisibleInOppositionAnaylsis 
        {
            get { return _data.GetBoolean(60);}
            set { _data.SetBoolean(60, value);}
        }
        public Boolean IgnoreAppSyncTimeRanges 
        {
            get { return _data.GetBoolean(61);}
            set { _data.SetBoolean(61, value);}
        }
        public Boolean IsFeaturedOnMedicalProfile 
        {
            get { return _data.GetBoolean(62);}
            set { _data.SetBoolean(62, value);}
        }
        public Boolean IsFeaturedOnMedicalProfileLatest 
        {
            get { return _data.GetBoolean(63);}
            set { _data.SetBoolean(63, value);}
        }
        /// <summary>
        /// Slots 64 and 65 hold text; GetFields gives both columns an empty string and 0 as their
        /// extra arguments.
        /// </summary>
        public String WidthFormula 
        {
            get { return _data.GetString(64);}
            set { _data.SetString(64, value);}
        }
        public String HeightFormula 
        {
            get { return _data.GetString(65);}
            set { _data.SetString(65, value);}
        }
        public Boolean AllowedInPlanningCalendar 
        {
            get { return _data.GetBoolean(66);}
            set { _data.SetBoolean(66, value);}
        }
        public Int32 DownloadPDFReportId 
        {
            get { return _data.GetInt32(67);}
            set { _data.SetInt32(67, value);}
        }
        public Int32 DownloadExcelReportId 
        {
            get { return _data.GetInt32(68);}
            set { _data.SetInt32(68, value);}
        }
        public Boolean ShowJumpToReport 
        {
            get { return _data.GetBoolean(69);}
            set { _data.SetBoolean(69, value);}
        }
        /// <summary>
        /// This is the final slot; with 71 entries in GetFields, a new column appended there would
        /// take position 71.
        /// </summary>
        public Int32 ViewModeReportId 
        {
            get { return _data.GetInt32(70);}
            set { _data.SetInt32(70, value);}
        }
    }
}
