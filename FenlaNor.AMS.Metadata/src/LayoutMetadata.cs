/*
 * Describes the tblLayout table for the metadata layer: its column list with a default for each
 * column, a primary key, five foreign keys and no extra indexes. GetInvariantMetadata gathers
 * these pieces into one RecordInvariantMetadata. That object is built once, when the class is
 * first used, and exposed as Invariant, while Instance wraps the same object in a RecordMetadata.
 * Both are static readonly fields, so every caller shares the same pair.
 */
namespace FenlaNor.AMS.Metadata
{
    using DalneTor.Metadata;
    using DalneTor.Core;

    public static class LayoutMetadata
    {
        /// <summary>
        /// As a const it is usable inside the static initializer chain regardless of field order,
        /// and it is compiled into any caller that references it.
        /// </summary>
        public const string TableName = "tblLayout";

        /// <summary>
        /// Returns the cached object; no metadata is rebuilt per call.
        /// </summary>
        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Called only from the _invariantInstance initializer. The argument order is table name,
        /// fields, primary key, foreign keys, indexes, so the null from GetIndexes lands in the
        /// last slot.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(
                TableName,
                GetFields(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes()
            );
        }

        /// <summary>
        /// Each entry pairs a column name with its default value, with id and date columns
        /// defaulting to FP.UnknownId and FP.UnknownDate. String columns take a third number: 75
        /// for fldName and fldShortName, 40 for fldNewText, and 0 for the formula columns. The
        /// entries carry no index of their own, so their position in this array is the only order
        /// they have.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            return new[]
            {

                new FieldInvariantMetadata("fldLayout", FP.UnknownId),
                new FieldInvariantMetadata("fldName", "", 75),
                new FieldInvariantMetadata("fldDateCreated", FP.UnknownDate),
                new FieldInvariantMetadata("fldCreator", FP.UnknownId),
                new FieldInvariantMetadata("fldDateModified", FP.UnknownDate),
                new FieldInvariantMetadata("fldModifier", FP.UnknownId),
                new FieldInvariantMetadata("fldLayoutHeight", 200),
                new FieldInvariantMetadata("fldLayoutWidth", 600),
                new FieldInvariantMetadata("fldLayoutBackColor", 16777215),
                new FieldInvariantMetadata("fldVividBackColor", -730112),
                new FieldInvariantMetadata("fldVividForeColor", -16777216),
                new FieldInvariantMetadata("fldPaleBackColor", -1331),
                new FieldInvariantMetadata("fldPaleForeColor", -16777216),
                new FieldInvariantMetadata("fldIsActive", false),
                new FieldInvariantMetadata("fldLayoutType", FP.UnknownId),
                new FieldInvariantMetadata("fldRegion", FP.UnknownId),
                new FieldInvariantMetadata("fldArea", FP.UnknownId),
                new FieldInvariantMetadata("fldAllowGridViewEntry", true),
                new FieldInvariantMetadata("fldDraftInitialToleranceDays", 3),
                new FieldInvariantMetadata("fldDraftResendEveryDays", 30),
                new FieldInvariantMetadata("fldAllowNotification", true),
                new FieldInvariantMetadata("fldNotificationReportId", FP.UnknownId),
                new FieldInvariantMetadata("fldNotificationEarliestCutoffDate", FP.UnknownDate),
                new FieldInvariantMetadata("fldSiteId", FP.UnknownId),
                new FieldInvariantMetadata("fldAllowFutureDateDays", 0),
                new FieldInvariantMetadata("fldAllowPastDateDays", 3650),
                new FieldInvariantMetadata("fldFieldIdsAreLocked", false),
                new FieldInvariantMetadata("fldMaximumAssessmentsPerDay", 0),
                new FieldInvariantMetadata("fldAllowDrafts", false),
                new FieldInvariantMetadata("fldSummaryLayoutFieldId", FP.UnknownId),
                new FieldInvariantMetadata("fldSortOrder", 0),
                new FieldInvariantMetadata("fldHtmlSummaryFormula", "", 0),
                new FieldInvariantMetadata("fldDesignIsLocked", false),
                new FieldInvariantMetadata("fldIsVisibleOnProfile", false),
                new FieldInvariantMetadata("fldParentLayoutId", FP.UnknownId),
                new FieldInvariantMetadata("fldRespectMembershipStartDates", false),
                new FieldInvariantMetadata("fldImage", FP.UnknownId),
                new FieldInvariantMetadata("fldTimelineReportId", FP.UnknownId),
                new FieldInvariantMetadata("fldBackgroundImage", FP.UnknownId),
                new FieldInvariantMetadata("fldShortName", "", 75),
                new FieldInvariantMetadata("fldDefaultShowMode", 1),
                new FieldInvariantMetadata("fldAllowCopy", true),
                new FieldInvariantMetadata("fldAthleteDefault", FP.UnknownId),
                new FieldInvariantMetadata("fldIsWeekly", false),
                new FieldInvariantMetadata("fldIsVisibleOnMedical", false),
                new FieldInvariantMetadata("fldIsForAthletes", false),
                new FieldInvariantMetadata("fldIsForStaff", false),
                new FieldInvariantMetadata("fldIsForAthletesAndStaff", false),
                new FieldInvariantMetadata("fldIsForOpponents", false),
                new FieldInvariantMetadata("fldIsForAthletesAndOpponents", false),
                new FieldInvariantMetadata("fldCurrentGroupMembersOnlyDefault", true),
                new FieldInvariantMetadata("fldIncludeUsersInNoGroupsDefault", false),
                new FieldInvariantMetadata("fldIconImage", FP.UnknownId),
                new FieldInvariantMetadata("fldAppSummaryReportId", FP.UnknownId),
                new FieldInvariantMetadata("fldNewText", "", 40),
                new FieldInvariantMetadata("fldIsVisibleOnAssessmentsMenu", true),
                new FieldInvariantMetadata("fldRespectMembershipEndDates", true),
                new FieldInvariantMetadata("fldIsVisibleInOppositionAnaylsis", false),
                new FieldInvariantMetadata("fldIgnoreAppSyncTimeRanges", false),
                new FieldInvariantMetadata("fldSupportsTime", false),
                new FieldInvariantMetadata("fldDownloadLatestN", -1),
                new FieldInvariantMetadata("fldIsFeaturedOnMedicalProfile", false),
                new FieldInvariantMetadata("fldIsFeaturedOnMedicalProfileLatest", false),
                new FieldInvariantMetadata("fldWidthFormula", "", 0),
                new FieldInvariantMetadata("fldHeightFormula", "", 0),
                new FieldInvariantMetadata("fldAllowedInPlanningCalendar", false),
                new FieldInvariantMetadata("fldSupportsAutoSave", true),
                new FieldInvariantMetadata("fldLayoutEntryPage", 1),
                new FieldInvariantMetadata("fldNavBarBackgroundColor", 16777215),
                new FieldInvariantMetadata("fldNavBarTextColor", 16777215),
                new FieldInvariantMetadata("fldDownloadPDFReportId", FP.UnknownId),
                new FieldInvariantMetadata("fldDownloadExcelReportId", FP.UnknownId),
                new FieldInvariantMetadata("fldShowJumpToReport", false),
                new FieldInvariantMetadata("fldAspect", 3),
                new FieldInvariantMetadata("fldTabBarImage", FP.UnknownId),
                new FieldInvariantMetadata("fldViewModeReportId", FP.UnknownId)
            };
        }

        /// <summary>
        /// The key is built from one LayoutFieldIndex value cast to int, the same enum-to-int step
        /// used for the foreign-key fields.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey((int)LayoutFieldIndex.fldName);
        }

        /// <summary>
        /// No secondary indexes are declared; null, not an empty array, is passed on to
        /// RecordInvariantMetadata.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        /// <summary>
        /// Each link names a local field by LayoutFieldIndex, a column name and the referenced
        /// table. fldCreator and fldModifier both point at tblPerson through fldPerson.
        /// fldNotificationReportId points at tblReportLayout through fldReportLayout, a name that
        /// differs from the local field.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            // The lists hold the same numbers that appear as defaults in GetFields;
            // ignoreValues1 also includes -1, and only the fldArea link uses it.
            var ignoreValues0 = new[] { FP.UnknownId };
            // The fldRegion link below is the one built without any ignore list.
            var ignoreValues1 = new[] { -1, FP.UnknownId };
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField((int)LayoutFieldIndex.fldRegion, "fldRegion"), "tblRegion"),
                new RecordForeignKey(new RecordForeignKeyField((int)LayoutFieldIndex.fldArea, "fldArea", ignoreValues1), "tblAssessmentArea"),
                new RecordForeignKey(new RecordForeignKeyField((int)LayoutFieldIndex.fldNotificationReportId, "fldReportLayout", ignoreValues0), "tblReportLayout"),
                new RecordForeignKey(new RecordForeignKeyField((int)LayoutFieldIndex.fldCreator, "fldPerson", ignoreValues0), "tblPerson"),
                new RecordForeignKey(new RecordForeignKeyField((int)LayoutFieldIndex.fldModifier, "fldPerson", ignoreValues0), "tblPerson")
            };
        }

        /// <summary>
        /// Static field initializers run in textual order, so this line must stay above _instance;
        /// moved below it, _instance would be built from a null invariant.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        /// <summary>
        /// Wraps the same invariant object that Invariant returns, so the two properties always
        /// describe the same table.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
    }
}
