/*
 * Describes the tblReportLayout table to the DalneTor metadata layer: its columns with their
 * default values, its primary key, its foreign keys and its indexes, of which none are declared.
 * Static initialization calls GetInvariantMetadata once. That call gathers the results of the
 * private builder methods into one RecordInvariantMetadata, which is then wrapped in a
 * RecordMetadata. Both objects are exposed through the read-only Invariant and Instance
 * properties. The fields holding them are readonly, so every caller reaches the same two objects
 * for the life of the type.
 */
namespace FenlaNor.AMS.Metadata
{
    #region using

    using System.Collections.Generic;

    using DalneTor.Core;
    using DalneTor.Metadata;

    #endregion

    /// <user-defined>
    /// <summary>
    /// Record structure information for ReportLayout entity.
    /// </summary>
    /// </user-defined>
    /// <remarks>
    /// This is machine generated content so DO NOT MODIFY.
    /// If structural changes are required,
    /// add to the user-defined areas only if possible.
    /// </remarks>
    public static class ReportLayoutMetadata
    {
        #region Constants

        /// <user-defined>
        /// Table name.
        /// </user-defined>
        public const string TableName = "tblReportLayout";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Static field initializers run in textual order, so this field must stay above _instance.
        /// If the two were swapped, _instance would be constructed while _invariantInstance is
        /// still null. This is the only place GetInvariantMetadata is called, so the builder
        /// methods below run once, when the type is initialized.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance
            = GetInvariantMetadata();
        /// <summary>
        /// Built from the invariant object above rather than by calling GetInvariantMetadata again,
        /// so the builder methods are not rerun for it.
        /// </summary>
        private static readonly RecordMetadata _instance
            = new RecordMetadata(_invariantInstance);

        #endregion Fields

        #region Accessors

        /// <user-defined>
        /// Invariant metadata.
        /// </user-defined>
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        /// <user-defined>
        /// Record metadata.
        /// </user-defined>
        public static RecordMetadata Instance { get { return _instance; } }

        #endregion Accessors

        #region Private

        #region Invariant

        /// <user-defined>
        /// Invariant metadata.
        /// </user-defined>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // Argument order here is table name, fields, primary key, foreign keys, indexes. The
            // builder methods below are declared with indexes before foreign keys, so match this
            // call to the constructor's parameters, not to the source layout.
            return new RecordInvariantMetadata(
                TableName
                ,
                GetFields()
                , GetPrimaryKey()
                , GetForeignKeys()
                , GetIndexes()
                );
        }

        /// <summary>
        /// Each entry pairs a column name with its default value, and the type of that default
        /// (int, bool, string, or the value of FP.UnknownDate) picks the FieldInvariantMetadata
        /// constructor overload. String columns pass one more integer: for example 100 for fldName,
        /// 50 for fldPdfOpenPassword, and 0 for fldDefinition and fldIncludeBooleanPreferenceIds.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            // The defaults given here for fldRegion (-1) and for fldCreator and fldModifiedBy
            // (FP.UnknownId) are the same values GetForeignKeys lists as the foreign-key defaults
            // for those columns. Changing one side without the other leaves a column default out
            // of step with its key's defaults. A new array is built on each call, though the class
            // makes only one call.
            return new[]
            {
                new FieldInvariantMetadata("fldReportLayout",
                    0),
                new FieldInvariantMetadata("fldArea",
                    FP.UnknownId),
                new FieldInvariantMetadata("fldName",
                    "",
                    100),
                new FieldInvariantMetadata("fldCreator",
                    FP.UnknownId),
                new FieldInvariantMetadata("fldDateCreated",
                    DalneTor.Core.FP.UnknownDate),
                new FieldInvariantMetadata("fldModifiedBy",
                    FP.UnknownId),
                new FieldInvariantMetadata("fldDateModified",
                    DalneTor.Core.FP.UnknownDate),
                new FieldInvariantMetadata("fldIsActive",
                    true),
                new FieldInvariantMetadata("fldRegion",
                    -1),
                new FieldInvariantMetadata("fldHasDefinition",
                    false),
                new FieldInvariantMetadata("fldDefinition",
                    "",
                    0),
                new FieldInvariantMetadata("fldIsFeatured",
                    false),
                new FieldInvariantMetadata("fldPdfOpenPassword",
                    "",
                    50),
                new FieldInvariantMetadata("fldEnableGridReporting",
                    true),
                new FieldInvariantMetadata("fldEnableChartReporting",
                    true),
                new FieldInvariantMetadata("fldEnablePivotGridReporting",
                    true),
                new FieldInvariantMetadata("fldEnableWebPageReporting",
                    true),
                new FieldInvariantMetadata("fldEnableReportReporting",
                    true),
                new FieldInvariantMetadata("fldHideDateStart",
                    false),
                new FieldInvariantMetadata("fldDefaultDateStartOffset",
                    365),
                new FieldInvariantMetadata("fldHideDateEnd",
                    false),
                new FieldInvariantMetadata("fldDefaultDateEndOffset",
                    0),
                new FieldInvariantMetadata("fldDefaultDateRange",
                    0),
                new FieldInvariantMetadata("fldMenuLocation",
                    FP.UnknownId),
                new FieldInvariantMetadata("fldDescription",
                    "",
                    150),
                new FieldInvariantMetadata("fldAllowCaching",
                    false),
                new FieldInvariantMetadata("fldIsAdministrationReport",
                    false),
                new FieldInvariantMetadata("fldIsAssessmentReport",
                    false),
                new FieldInvariantMetadata("fldIsMedicalReport",
                    false),
                new FieldInvariantMetadata("fldIsStrengthAndConditioningReport",
                    false),
                new FieldInvariantMetadata("fldIsCampReport",
                    false),
                new FieldInvariantMetadata("fldIsScholarshipsReport",
                    false),
                new FieldInvariantMetadata("fldIsHomePageAdministrationReport",
                    false),
                new FieldInvariantMetadata("fldIsHomePageAssessmentReport",
                    false),
                new FieldInvariantMetadata("fldIsHomePageMedicalReport",
                    false),
                new FieldInvariantMetadata("fldAllowCurrentGroupMemberRestriction",
                    true),
                new FieldInvariantMetadata("fldDefaultCurrentGroupMemberSetting",
                    true),
                new FieldInvariantMetadata("fldDefaultShowMode",
                    1),
                new FieldInvariantMetadata("fldRunCount",
                    0),
                new FieldInvariantMetadata("fldLastRunUtc",
                    DalneTor.Core.FP.UnknownDate),
                new FieldInvariantMetadata("fldStatsLastUpdatedUtc",
                    DalneTor.Core.FP.UnknownDate),
                new FieldInvariantMetadata("fldIsMobileAppReport",
                    false),
                new FieldInvariantMetadata("fldFixedLocationsOnProfile",
                    false),
                new FieldInvariantMetadata("fldFixedLocationsOnMedicalDashboard",
                    false),
                new FieldInvariantMetadata("fldIncludeOpponents",
                    false),
                new FieldInvariantMetadata("fldImage",
                    FP.UnknownId),
                new FieldInvariantMetadata("fldIncludeAthletes",
                    false),
                new FieldInvariantMetadata("fldIncludeAthletesAndStaff",
                    false),
                new FieldInvariantMetadata("fldIncludeAthletesAndOpponents",
                    false),
                new FieldInvariantMetadata("fldIncludeStaff",
                    false),
                new FieldInvariantMetadata("fldAllowFullScreen",
                    true),
                new FieldInvariantMetadata("fldIsCalendarReport",
                    false),
                new FieldInvariantMetadata("fldIconImage",
                    FP.UnknownId),
                new FieldInvariantMetadata("fldShortName",
                    "",
                    75),
                new FieldInvariantMetadata("fldWidthEstimate",
                    400),
                new FieldInvariantMetadata("fldAllowRefresh",
                    true),
                new FieldInvariantMetadata("fldAllowPdf",
                    true),
                new FieldInvariantMetadata("fldAllowExcel",
                    true),
                new FieldInvariantMetadata("fldIsMatchCenterReport",
                    false),
                new FieldInvariantMetadata("fldLoadFlags",
                    0),
                new FieldInvariantMetadata("fldFixedLocationsOnOppositionAnalysis",
                    false),
                new FieldInvariantMetadata("fldIsProgramLibraryReport",
                    false),
                new FieldInvariantMetadata("fldProfileSortOrder",
                    0),
                new FieldInvariantMetadata("fldPreviewImage",
                    FP.UnknownId),
                new FieldInvariantMetadata("fldNavBarBackgroundColor",
                    0xffffff),
                new FieldInvariantMetadata("fldNavBarTextColor",
                    0xffffff),
                new FieldInvariantMetadata("fldSupportsZoom",
                    false),
                new FieldInvariantMetadata("fldFixedLocationsOnInjuryTab",
                    false),
                new FieldInvariantMetadata("fldAllowEmail",
                    false),
                new FieldInvariantMetadata("fldFixedLocationsOnGroups",
                    false),
                new FieldInvariantMetadata("fldIncludeBooleanPreferenceIds",
                    "",
                    0),
                new FieldInvariantMetadata("fldExportToImageForEmail",
                    false),
                new FieldInvariantMetadata("fldIsScheduledTaskAdministrationReport",
                    false),
                new FieldInvariantMetadata("fldIsScheduledTaskAssessmentReport",
                    false),
                new FieldInvariantMetadata("fldIsScheduledTaskMedicalReport",
                    false),
                new FieldInvariantMetadata("fldShowPersonSelection",
                    true),
                new FieldInvariantMetadata("fldAspect",
                    1),
                new FieldInvariantMetadata("fldAppRunFromAMS",
                    false),
                new FieldInvariantMetadata("fldDefaultIncludeSubGroupMembers",
                    true),
                new FieldInvariantMetadata("fldDefaultIncludeSubGroups",
                    false),
                new FieldInvariantMetadata("fldAllowImage",
                    false),
            };
        }

        /// <summary>
        /// Passes the single literal 1 to RecordPrimaryKey. What that integer selects is decided
        /// inside RecordPrimaryKey, so check there before changing this value or the field list.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(
                1
                );
        }

        /// <summary>
        /// RecordInvariantMetadata receives null for the indexes argument here, not an empty array.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null
                ;
        }

        /// <summary>
        /// Declares three foreign keys. Each is built from a column taken from
        /// ReportLayoutFieldIndex and cast to int, the name of the column it refers to, a list of
        /// default values, and the referenced table name. Both fldCreator and fldModifiedBy refer
        /// to fldPerson in tblPerson.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            // A one-element array typed as IList<int>, matching the -1 default that GetFields
            // gives fldRegion. Being an array, it is fixed size, so calling Add on it throws
            // NotSupportedException.
            IList<int> regionDefaults = new[] { -1 };
            // One list instance is shared by the fldCreator and fldModifiedBy keys. It holds
            // FP.UnknownId, the default GetFields gives both columns, so a change to its element
            // would reach both keys.
            IList<int> personDefaults = new[] { FP.UnknownId };
            // The second argument of each RecordForeignKeyField names the column in the referenced
            // table, not this table's column. That is why fldCreator and fldModifiedBy both carry
            // "fldPerson".
            return new[]
            {
                new RecordForeignKey(
                    new RecordForeignKeyField(
                        (int)ReportLayoutFieldIndex.fldRegion,
                        ("fldRegion"),
                        regionDefaults
                        )
                    , "tblRegion"
                    ),
                new RecordForeignKey(
                    new RecordForeignKeyField(
                        (int)ReportLayoutFieldIndex.fldCreator,
                        ("fldPerson"),
                        personDefaults
                        )
                    , "tblPerson"
                    ),
                new RecordForeignKey(
                    new RecordForeignKeyField(
                        (int)ReportLayoutFieldIndex.fldModifiedBy,
                        ("fldPerson"),
                        personDefaults
                        )
                    , "tblPerson"
                    ),
            };
        }

        #endregion Invariant

        #endregion Private
    }
}
