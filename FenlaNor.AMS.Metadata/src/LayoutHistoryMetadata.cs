/*
 * Builds the metadata describing tblLayoutHistory once, when the class is first initialized: 71
 * fields in slot order, a primary key, five foreign keys and no indexes. GetInvariantMetadata
 * gathers these pieces from the private builders and passes them to RecordInvariantMetadata. The
 * static initializers at the bottom cache that result in _invariantInstance and wrap it in a
 * RecordMetadata for Instance. LayoutHistory reads Invariant to create and validate its stores and
 * uses each field's position in GetFields as the slot number in its accessors, so the order of
 * that array is part of the contract.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;
namespace FenlaNor.AMS.Metadata 
{
    public static class LayoutHistoryMetadata
    {
        /// <summary>
        /// Passed as the first argument when the invariant metadata is built.
        /// </summary>
        public const String TableName = "tblLayoutHistory";
        /// <summary>
        /// Returns the invariant cached during type initialization, so every call yields the same
        /// instance.
        /// </summary>
        public static DalneTor.Metadata.RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }
        /// <summary>
        /// Returns the RecordMetadata wrapper created from that same cached invariant.
        /// </summary>
        public static DalneTor.Metadata.RecordMetadata Instance
        {
            get { return _instance; }
        }
        /// <summary>
        /// Only the static initializer of _invariantInstance calls this, so the builders below run
        /// once; arguments go in the order name, fields, primary key, foreign keys, indexes.
        /// </summary>
        private static DalneTor.Metadata.RecordInvariantMetadata GetInvariantMetadata()
        {
            return new DalneTor.Metadata.RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }
        /// <summary>
        /// Each entry's position in this array is the slot number LayoutHistory's accessors use:
        /// entry 0 is fldLayoutHistoryId, entry 58 fldDateLastUpdatedUtc, entry 70
        /// fldViewModeReportId. Inserting, removing or reordering entries shifts every later
        /// position out of line with those accessors, so new columns belong at the end. The kind of
        /// default given matches the accessor pair used for that slot, for example fldIsActive with
        /// false and GetBoolean(14), fldName with a string and GetString(2).
        /// </summary>
        private static DalneTor.Metadata.FieldInvariantMetadata[] GetFields()
        {
            return new DalneTor.Metadata.FieldInvariantMetadata[]
            {
                new DalneTor.Metadata.FieldInvariantMetadata("fldLayoutHistoryId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldLayoutId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldName", "", 75),
                new DalneTor.Metadata.FieldInvariantMetadata("fldDateCreated", FP.UnknownDate),
                new DalneTor.Metadata.FieldInvariantMetadata("fldCreatorId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldDateModified", FP.UnknownDate),
                new DalneTor.Metadata.FieldInvariantMetadata("fldModifierId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldLayoutHeight", 200),
                new DalneTor.Metadata.FieldInvariantMetadata("fldLayoutWidth", 600),
                new DalneTor.Metadata.FieldInvariantMetadata("fldLayoutBackColor", 16777215),
                new DalneTor.Metadata.FieldInvariantMetadata("fldVividBackColor", -730112),
                new DalneTor.Metadata.FieldInvariantMetadata("fldVividForeColor", -16777216),
                new DalneTor.Metadata.FieldInvariantMetadata("fldPaleBackColor", -1331),
                new DalneTor.Metadata.FieldInvariantMetadata("fldPaleForeColor", -16777216),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsActive", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldLayoutType", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldRegionId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldArea", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldAllowGridViewEntry", true),
                new DalneTor.Metadata.FieldInvariantMetadata("fldDraftInitialToleranceDays", 3),
                new DalneTor.Metadata.FieldInvariantMetadata("fldDraftResendEveryDays", 30),
                new DalneTor.Metadata.FieldInvariantMetadata("fldAllowNotification", true),
                new DalneTor.Metadata.FieldInvariantMetadata("fldNotificationReportId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldNotificationEarliestCutoffDate", FP.UnknownDate),
                new DalneTor.Metadata.FieldInvariantMetadata("fldSiteId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldAllowFutureDateDays", 0),
                new DalneTor.Metadata.FieldInvariantMetadata("fldAllowPastDateDays", 3650),
                new DalneTor.Metadata.FieldInvariantMetadata("fldFieldIdsAreLocked", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldMaximumAssessmentsPerDay", 0),
                new DalneTor.Metadata.FieldInvariantMetadata("fldAllowDrafts", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldSummaryLayoutFieldId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldSortOrder", 0),
                new DalneTor.Metadata.FieldInvariantMetadata("fldHtmlSummaryFormula", "", 0),
                new DalneTor.Metadata.FieldInvariantMetadata("fldDesignIsLocked", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsVisibleOnProfile", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldParentLayoutId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldRespectMembershipStartDates", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldImageId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldTimelineReportId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldBackgroundImageId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldShortName", "", 75),
                new DalneTor.Metadata.FieldInvariantMetadata("fldDefaultShowMode", 1),
                new DalneTor.Metadata.FieldInvariantMetadata("fldAllowCopy", true),
                new DalneTor.Metadata.FieldInvariantMetadata("fldAthleteDefault", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsWeekly", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsVisibleOnMedical", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsForAthletes", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsForStaff", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsForAthletesAndStaff", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsForOpponents", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsForAthletesAndOpponents", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldCurrentGroupMembersOnlyDefault", true),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIncludeUsersInNoGroupsDefault", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIconImage", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldAppSummaryReportId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldNewText", "", 40),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsVisibleOnAssessmentsMenu", true),
                new DalneTor.Metadata.FieldInvariantMetadata("fldRespectMembershipEndDates", true),
                new DalneTor.Metadata.FieldInvariantMetadata("fldDateLastUpdatedUtc", FP.UnknownDate),
                new DalneTor.Metadata.FieldInvariantMetadata("fldLastUpdatedById", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsVisibleInOppositionAnaylsis", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIgnoreAppSyncTimeRanges", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsFeaturedOnMedicalProfile", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldIsFeaturedOnMedicalProfileLatest", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldWidthFormula", "", 0),
                new DalneTor.Metadata.FieldInvariantMetadata("fldHeightFormula", "", 0),
                new DalneTor.Metadata.FieldInvariantMetadata("fldAllowedInPlanningCalendar", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldDownloadPDFReportId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldDownloadExcelReportId", FP.UnknownId),
                new DalneTor.Metadata.FieldInvariantMetadata("fldShowJumpToReport", false),
                new DalneTor.Metadata.FieldInvariantMetadata("fldViewModeReportId", FP.UnknownId)
            };
        }
        private static DalneTor.Metadata.RecordPrimaryKey GetPrimaryKey()
        {
            return new DalneTor.Metadata.RecordPrimaryKey(2);
        }
        /// <summary>
        /// No indexes are declared; null goes into the last argument of RecordInvariantMetadata.
        /// </summary>
        private static DalneTor.Metadata.RecordIndex[] GetIndexes()
        {
            return null;
        }
        /// <summary>
        /// Each foreign key gives a slot from this table's field list, a referenced column name and
        /// a table: 16 is fldRegionId, 17 fldArea, 22 fldNotificationReportId, 4 fldCreatorId and 6
        /// fldModifierId.
        /// </summary>
        private static DalneTor.Metadata.RecordForeignKey[] GetForeignKeys()
        {
            // One array instance is shared by three foreign keys. Changing its contents changes all
            // of them at once.
            int[] ignoreValues0 = new[] { FP.UnknownId };
            // Only the tblAssessmentArea key uses this list, which adds -1 alongside FP.UnknownId;
            // the tblRegion key is built with no such list at all.
            int[] ignoreValues1 = new[] { -1, FP.UnknownId };
            // CreatorId and ModifierId both point at tblPerson through the same referenced column
            // name, so two entries share one target table.
            return new DalneTor.Metadata.RecordForeignKey[]
            {
                new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(16, "fldRegion"), "tblRegion"),
                new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(17, "fldArea", ignoreValues1), "tblAssessmentArea"),
                new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(22, "fldReportLayout", ignoreValues0), "tblReportLayout"),
                new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(4, "fldPerson", ignoreValues0), "tblPerson"),
                new DalneTor.Metadata.RecordForeignKey(new DalneTor.Metadata.RecordForeignKeyField(6, "fldPerson", ignoreValues0), "tblPerson")
            };
        }
        /// <summary>
        /// Static field initializers run in textual order, so this line must stay above _instance;
        /// moved below it, _instance would be built from a null invariant.
        /// </summary>
        private static readonly DalneTor.Metadata.RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// Wraps the invariant built on the line above, so Instance and Invariant describe the same
        /// table definition.
        /// </summary>
        private static readonly DalneTor.Metadata.RecordMetadata _instance = new DalneTor.Metadata.RecordMetadata(_invariantInstance);
    }
}
