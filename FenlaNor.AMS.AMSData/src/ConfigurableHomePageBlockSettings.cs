using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalneTor;
using DalneTor.Core;
using DalneTor.Utilities;
using DalneTor.Playlist;
using DalneTor.GameAnalysis.Core;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using System.Globalization;

namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// Helpers to deserialize and manage the settings for individual home page blocks.
    /// </summary>
    public sealed class ConfigurableHomePageBlockSettings
    {
        /// <summary>
        /// Column seperator for the preference block.
        /// </summary>
        public const char ColumnSeperator = '|';

        /// <summary>
        /// Row seperator for the preference block.
        /// </summary>
        public const char RowSeperator = '~';

        /// <summary>
        /// Report Settings Item Seperator for the preference block.
        /// </summary>
        public const char BooleanDictionaryItemSep = ',';

        /// <summary>
        /// Report Settings Item Value Seperator for the preference block.
        /// </summary>
        public const char BooleanDictionaryValueSep = '_';

        /// <summary>
        /// Specifies a true value within the Boolean Dictionary.
        /// </summary>
        public const string BooleanDictionaryTrueValue = "1";

        /// <summary>
        /// Specifies a false value within the Boolean Dictionary.
        /// </summary>
        public const string BooleanDictionaryFalseValue = "2";

        /// <summary>
        /// All the export sources which have been refactored
        /// </summary>
        public static readonly ExportSourceIds[] SupportedExportSources = new ExportSourceIds[]
        {
            ExportSourceIds.AssessmentCompletionReport,
            ExportSourceIds.AthleteListing,
            ExportSourceIds.DraftAssessmentsListing,
            ExportSourceIds.GroupListing,
            ExportSourceIds.GroupMembership,
            ExportSourceIds.HealthCheck,
            ExportSourceIds.SecurityCheckReport,
            ExportSourceIds.RoleMembership,
            ExportSourceIds.MembershipExpiry,
            ExportSourceIds.RoleExpiry,
            ExportSourceIds.UserAudit,
            ExportSourceIds.LastSignInReport,
            ExportSourceIds.AmsUsage,
            ExportSourceIds.AmsVideoEncodingAuditReport,
            ExportSourceIds.MatchVideoSummaryReport,
            ExportSourceIds.MatchVideoDetailReport,
            ExportSourceIds.MedicalAthleteInjuryStatusReport,
            ExportSourceIds.MedicalInjuryInformationByInjuryDateReport,
            ExportSourceIds.MedicalInjuryInformationByConsultationDateReport,
            ExportSourceIds.MedicalConsultationSummaryReport,
            ExportSourceIds.MedicalConsultationDetailsReportPhysioBrief,
            ExportSourceIds.MedicalConsultationDetailsReportDoctorBrief,
            ExportSourceIds.MedicalConsultationDetailsReportFull,
            ExportSourceIds.MedicalConsultationMassageTherapy,
            ExportSourceIds.MedicalConsultationNutrition,
            ExportSourceIds.MedicalConsentStatusReport,
            ExportSourceIds.DraftMedicalConsultationsListing,
            ExportSourceIds.MedicalConsultationPsych,
            ExportSourceIds.MissingPlayerLinks,
        };

        /// <summary>
        /// Gets or sets the block settings.
        /// </summary>
        /// <value>
        /// The block settings.
        /// </value>
        public ReportBlockSettings BlockSettings { get; set; } = new ReportBlockSettings();

        /// <summary>
        /// The from literal date converted to Block settings if not already done so.
        /// </summary>
        public DateTime GetDateFromLiteral(int timezoneOffsetMinutes, ReportDefaultDateRangeType defaultDateRangeType, ReportBlockDateRangeIds defaultDateStartOffset, ReportBlockDateRangeIds defaultDateEndOffset)
        {
            DateTime dtDateFromLiteral = BlockSettings.DateFromLiteral;
            // The unknown-date sentinel means no literal date was stored, so the date is computed
            // from the block's range.
            if (BlockSettings.DateFromLiteral == FP.UnknownDate)
            {
                dtDateFromLiteral = GetDateLo(timezoneOffsetMinutes, defaultDateRangeType, defaultDateStartOffset, defaultDateEndOffset);
            }
            return dtDateFromLiteral;
        }

        /// <summary>
        /// The to literal date converted to Block settings if not already done so.
        /// </summary>
        public DateTime GetDateToLiteral(int timezoneOffsetMinutes, ReportDefaultDateRangeType defaultDateRangeType, ReportBlockDateRangeIds defaultDateStartOffset, ReportBlockDateRangeIds defaultDateEndOffset)
        {
            DateTime dtDateToLiteral = BlockSettings.DateToLiteral;
            if (BlockSettings.DateToLiteral == FP.UnknownDate)
            {
                dtDateToLiteral = GetDateHi(timezoneOffsetMinutes, defaultDateRangeType, defaultDateStartOffset, defaultDateEndOffset);
            }
            return dtDateToLiteral;
        }

        /// <summary>
        /// Gets or sets the region identifier.
        /// </summary>
        /// <value>
        /// The region identifier.
        /// </value>
        public int RegionId { get; set; }

        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        public int UserId { get; set; }

        /// <summary>
        /// Gets or sets the role identifier.
        /// </summary>
        /// <value>
        /// The role identifier.
        /// </value>
        public int RoleId { get; set; }

        /// <summary>
        /// Gets or sets the role membership identifier.
        /// </summary>
        /// <value>
        /// The role membership identifier.
        /// </value>
        public int RoleMembershipId { get; set; }

        /// <summary>
        /// Gets a value indicating whether [item active].
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="userRegionId">The user region identifier.</param>
        /// <returns></returns>
        public bool ItemActive(IDataAccess db, int userRegionId)
        {
            bool res = true;
            switch (BlockSettings.BlockType)
            {
                case ConfigurableHomePageBlockType.AssessmentReport:
                case ConfigurableHomePageBlockType.SCReport:
                case ConfigurableHomePageBlockType.MobileAppReport:

                    // check the report layout
                    ReportLayout reportLayout = new ReportLayout();
                    // If the layout row is not found, the result stays true, so a missing layout
                    // does not hide the block.
                    if (ReportLayoutOrm.Find(reportLayout, db.Orm, BlockSettings.ReportLayoutId, false, new[] { ReportLayoutFieldIndex.fldIsActive }))
                    {
                        res = reportLayout.IsActive;
                    }
                    break;
                case ConfigurableHomePageBlockType.AdministrationReport:
                case ConfigurableHomePageBlockType.MedicalReport:
                    // These ids are export sources, not layout ids, so loading them as layouts
                    // would find the wrong row.
                    if (Array.IndexOf(SupportedExportSources, (ExportSourceIds)BlockSettings.ReportLayoutId) >= 0)
                    {
                        // this is a refactored export source - do not try to load as a report layout
                        res = true;
                        break;
                    }
                    // check the report layout
                    ReportLayout reportLayout2 = new ReportLayout();
                    if (ReportLayoutOrm.Find(reportLayout2, db.Orm, BlockSettings.ReportLayoutId, false, new[] { ReportLayoutFieldIndex.fldIsActive }))
                    {
                        res = reportLayout2.IsActive;
                    }
                    break;
                case ConfigurableHomePageBlockType.Custom:
                    switch (BlockSettings.ReportLayoutId)
                    {
                        default:
                            res = true;
                            break;
                    }
                    break;
                default:
                    res = true;
                    break;
            }
            return res;
        }

        /// <summary>
        /// Gets the block settings.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="personId">The person identifier.</param>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="roleMembershipId">The role membership identifier.</param>
        /// <param name="regionId">The region identifier.</param>
        /// <param name="preferenceId">The preference identifier.</param>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="rowIndex">Index of the row.</param>
        /// <returns></returns>
        public static string GetSettingsForOneBlock(IDataAccess db, int personId, int roleId, int roleMembershipId, int regionId, PreferenceStringIds preferenceId, int columnIndex, int rowIndex)
        {
            // load the preferences block
            string s = ConfigurableHomePageBlockSettings.GetPreferenceString(db, personId, roleId, roleMembershipId, regionId, preferenceId);
            // The literal '|' and '~' must stay the same as ColumnSeperator and RowSeperator. An
            // out-of-range column or row throws an IndexOutOfRangeException here.
            string[] columnValues = s.Split(new char[] { '|' });
            string[] rowValues = columnValues[columnIndex].Split(new char[] { '~' });
            return rowValues[rowIndex];
        }


        /// <summary>
        /// Gets the name from the view type.
        /// </summary>
        /// <param name="viewType">Type of the view.</param>
        /// <returns></returns>
        public static string GetName(ConfigurableHomePageBlockCustomView viewType)
        {
            switch (viewType)
            {
                case ConfigurableHomePageBlockCustomView.MedicalAthletes:
                    return "Medical Athlete";
            }
            return string.Empty;
        }

        /// <summary>
        /// Strings the array to int32 array.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public static int[] StringArrayToInt32Array(string[] input)
        {
            int[] res;
            // An empty input, or one whose first item is empty, gives an empty array; this is what
            // "".Split(',') produces. Any other item must be an integer or int.Parse throws.
            if (input.Length == 0 || string.IsNullOrEmpty(input[0]))
            {
                res = new int[0];
            }
            else
            {
                res = new int[input.Length];
                for (int i = 0; i < input.Length; i++)
                {
                    res[i] = int.Parse(input[i]);
                }
            }
            return res;
        }

        /// <summary>
        /// int array to string
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public static string Int32ArrayToString(int[] input)
        {
            // This is the reverse of StringArrayToInt32Array. Example: [3,7] becomes "3,7", and an
            // empty array becomes "".
            return string.Join(BooleanDictionaryItemSep.ToString(), input);
        }

        /// <summary>
        /// Gets or sets the preference identifier.
        /// </summary>
        /// <value>
        /// The preference identifier.
        /// </value>
        public PreferenceStringIds PreferenceId { get; set; }

        /// <summary>
        /// Gets or sets the index of the column.
        /// </summary>
        /// <value>
        /// The index of the column.
        /// </value>
        public int ColumnIndex { get; set; }

        /// <summary>
        /// Gets or sets the index of the row.
        /// </summary>
        /// <value>
        /// The index of the row.
        /// </value>
        public int RowIndex { get; set; }

        /// <summary>
        /// Finds the specified block preferences.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="roleMembershipId">The role membership identifier.</param>
        /// <param name="regionId">The region identifier.</param>
        /// <param name="preferenceId">The preference identifier.</param>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="preferences">The preferences.</param>
        public void Find(int userId, int roleId, int roleMembershipId, int regionId, PreferenceStringIds preferenceId, int columnIndex, int rowIndex, string preferences)
        {
            ColumnIndex = columnIndex;
            RowIndex = rowIndex;
            PreferenceId = preferenceId;
            UserId = userId;
            RoleId = roleId;
            RoleMembershipId = roleMembershipId;
            RegionId = regionId;

            // load the preferences blob
            BlockSettings.SelectedRegionId = int.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.SelectedRegionId, preferences));

            // load the preferences blob
            BlockSettings.PageSize = int.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.PageSize, preferences));

            // load the preferences blob
            BlockSettings.PersonIds = StringArrayToInt32Array(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.AthleteIds, preferences).Split(new char[] { ',' }));

            // load the preferences blob
            BlockSettings.GroupIds = StringArrayToInt32Array(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.GroupIds, preferences).Split(new char[] { ',' }));

            // load the preferences blob
            BlockSettings.RoleIds = StringArrayToInt32Array(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.RoleIds, preferences).Split(new char[] { ',' }));

            // load the preferences blob
            BlockSettings.Items1 = StringArrayToInt32Array(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.Items1, preferences).Split(new char[] { ',' }));

            // load the preferences blob
            BlockSettings.Items2 = StringArrayToInt32Array(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.Items2, preferences).Split(new char[] { ',' }));

            // load the show latest
            BlockSettings.ShowLatest = (ReportBlockShowLatestIds)int.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.ShowLatest, preferences));

            // load the block type
            BlockSettings.BlockType = (ConfigurableHomePageBlockType)int.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.ConfigurableHomePageBlockType, preferences));

            // load the settings
            BlockSettings.Settings = LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.ReportSettings, preferences).Split(new char[] { ',' });

            // load the report id
            BlockSettings.ReportLayoutId = int.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.ReportLayoutId, preferences));

            // load the view mode
            BlockSettings.ViewMode = (ConfigurableHomePageBlockViewMode)int.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex,
                ConfigurableHomePageReportBlockPreferenceIndex.ViewMode, preferences), CultureInfo.InvariantCulture);


            // load the gender
            BlockSettings.Gender = int.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.Gender, preferences));

            // load the ColumnCount
            BlockSettings.ColumnCount = int.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex,
                ConfigurableHomePageReportBlockPreferenceIndex.ColumnCount, preferences));


            // load
            BlockSettings.CustomSelections = LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.CustomSelections, preferences);


            // load
            BlockSettings.IncludeSubGroups = bool.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex,
                ConfigurableHomePageReportBlockPreferenceIndex.IncludeSubGroups, preferences));


            BlockSettings.IncludeSubGroupMembers = bool.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex,
                ConfigurableHomePageReportBlockPreferenceIndex.IncludeSubGroupMembers, preferences));

            // load
            BlockSettings.HideReportToolbar = bool.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex,
                ConfigurableHomePageReportBlockPreferenceIndex.HideReportToolbar, preferences));

            BlockSettings.RequirePersonSelection = bool.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex,
                ConfigurableHomePageReportBlockPreferenceIndex.RequirePersonSelection, preferences));

            BlockSettings.IncludeRecordsWithoutData = bool.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex,
                ConfigurableHomePageReportBlockPreferenceIndex.IncludeRecordsWithoutData, preferences));

            BlockSettings.BooleanPreferences = LoadAssessmentReportBlockColumnPreferenceAsBooleanDictionary(columnIndex, rowIndex,
                ConfigurableHomePageReportBlockPreferenceIndex.BooleanPreferences, preferences);

            // Parse failure leaves the literal date already held in BlockSettings in place.
            if (DateTime.TryParse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex,
                ConfigurableHomePageReportBlockPreferenceIndex.DateFromLiteral, preferences), out DateTime fromDate))
            {
                BlockSettings.DateFromLiteral = fromDate;
            }

            if (DateTime.TryParse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex,
                ConfigurableHomePageReportBlockPreferenceIndex.DateToLiteral, preferences), out DateTime toDate))
            {
                BlockSettings.DateToLiteral = toDate;
            }

            // handle nulls
            if (BlockSettings.Settings.Length == 1 && string.IsNullOrEmpty(BlockSettings.Settings[0]))
            {
                BlockSettings.Settings = new string[0] { };
            }

            BlockSettings.ShowMode = (AssessmentDefaultShowMode)int.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.ShowMode, preferences));
            BlockSettings.CurrentGroupMembersOnly = bool.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.CurrentGroupMembersOnly, preferences));
            BlockSettings.DateRangeFrom = (ReportBlockDateRangeIds)int.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.DateRangeFrom, preferences));
            BlockSettings.DateRangeTo = (ReportBlockDateRangeIds)int.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.DateRangeTo, preferences));
            BlockSettings.CustomTitle = LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.CustomTitle, preferences);
            BlockSettings.UseCustomTitle = bool.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.UseCustomTitle, preferences));
            BlockSettings.RenderAsTile = bool.Parse(LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, ConfigurableHomePageReportBlockPreferenceIndex.RenderAsTile, preferences));
        }

        /// <summary>
        /// Gets the BLOB from settings - used for a single method call layout
        /// </summary>
        /// <returns></returns>
        public string[] GetBlobFromSettings()
        {
            return null;
        }


        /// <summary>
        /// Populates the settings from BLOB - used for a single method call layout
        /// </summary>
        /// <param name="preferencesBlockValues">The preference block values.</param>
        public void PopulateSettingsFromBlob(string[] preferencesBlockValues)
        {
            // load the preferences blob
            BlockSettings.SelectedRegionId = int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.SelectedRegionId, preferencesBlockValues));

            // load the preferences blob
            BlockSettings.PageSize = int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.PageSize, preferencesBlockValues));

            // load the preferences blob
            BlockSettings.PersonIds = StringArrayToInt32Array(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.AthleteIds, preferencesBlockValues).Split(new char[] { ',' }));

            // load the preferences blob
            BlockSettings.GroupIds = StringArrayToInt32Array(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.GroupIds, preferencesBlockValues).Split(new char[] { ',' }));

            // load the preferences blob
            BlockSettings.RoleIds = StringArrayToInt32Array(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.RoleIds, preferencesBlockValues).Split(new char[] { ',' }));

            // load the preferences blob
            BlockSettings.Items1 = StringArrayToInt32Array(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.Items1, preferencesBlockValues).Split(new char[] { ',' }));

            // load the preferences blob
            BlockSettings.Items2 = StringArrayToInt32Array(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.Items2, preferencesBlockValues).Split(new char[] { ',' }));

            // load the show latest
            BlockSettings.ShowLatest = (ReportBlockShowLatestIds)int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.ShowLatest, preferencesBlockValues));

            // load the block type
            BlockSettings.BlockType = (ConfigurableHomePageBlockType)int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.ConfigurableHomePageBlockType, preferencesBlockValues));

            // load the settings
            BlockSettings.Settings = GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.ReportSettings, preferencesBlockValues).Split(new char[] { ',' });

            // load the report id
            BlockSettings.ReportLayoutId = int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.ReportLayoutId, preferencesBlockValues));

            // load the view mode
            BlockSettings.ViewMode = (ConfigurableHomePageBlockViewMode)int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.ViewMode, preferencesBlockValues), CultureInfo.InvariantCulture);

            // load the gender
            BlockSettings.Gender = int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.Gender, preferencesBlockValues));

            // load the ColumnCount
            BlockSettings.ColumnCount = int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.ColumnCount, preferencesBlockValues));

            // load
            BlockSettings.CustomSelections = GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.CustomSelections, preferencesBlockValues);

            // load
            BlockSettings.IncludeSubGroups = bool.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.IncludeSubGroups, preferencesBlockValues));

            // load
            BlockSettings.IncludeSubGroupMembers = bool.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.IncludeSubGroupMembers, preferencesBlockValues));

            BlockSettings.HideReportToolbar = bool.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.HideReportToolbar, preferencesBlockValues));

            BlockSettings.RequirePersonSelection = bool.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.RequirePersonSelection, preferencesBlockValues));

            BlockSettings.IncludeRecordsWithoutData = bool.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.IncludeRecordsWithoutData, preferencesBlockValues));

            BlockSettings.BooleanPreferences = GetAssessmentReportBlockColumnPreferenceAsBooleanDictionary(ConfigurableHomePageReportBlockPreferenceIndex.BooleanPreferences, preferencesBlockValues);

            if (DateTime.TryParse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.DateFromLiteral, preferencesBlockValues), out DateTime fromDate))
            {
                BlockSettings.DateFromLiteral = fromDate;
            }

            if (DateTime.TryParse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.DateToLiteral, preferencesBlockValues), out DateTime toDate))
            {
                BlockSettings.DateToLiteral = toDate;
            }

            // handle nulls
            if (BlockSettings.Settings.Length == 1 && string.IsNullOrEmpty(BlockSettings.Settings[0]))
            {
                BlockSettings.Settings = new string[0] { };
            }

            BlockSettings.ShowMode = (AssessmentDefaultShowMode)int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.ShowMode, preferencesBlockValues));
            BlockSettings.CurrentGroupMembersOnly = bool.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.CurrentGroupMembersOnly, preferencesBlockValues));
            BlockSettings.DateRangeFrom = (ReportBlockDateRangeIds)int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.DateRangeFrom, preferencesBlockValues));
            BlockSettings.DateRangeTo = (ReportBlockDateRangeIds)int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.DateRangeTo, preferencesBlockValues));
            BlockSettings.CustomTitle = GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.CustomTitle, preferencesBlockValues);
            BlockSettings.UseCustomTitle = bool.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.UseCustomTitle, preferencesBlockValues));
            BlockSettings.RenderAsTile = bool.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.RenderAsTile, preferencesBlockValues));
        }

        /// <summary>
        /// Finds the specified block preferences.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="userId">The user identifier.</param>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="roleMembershipId">The role membership identifier.</param>
        /// <param name="regionId">The region identifier.</param>
        /// <param name="preferenceId">The preference identifier.</param>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="rowIndex">Index of the row.</param>
        public void Find(IDataAccess db, int userId, int roleId, int roleMembershipId, int regionId, PreferenceStringIds preferenceId, int columnIndex, int rowIndex)
        {
            string s = GetPreferenceString(db, userId, roleId, roleMembershipId, regionId, preferenceId);
            Find(userId, roleId, roleMembershipId, regionId, preferenceId, columnIndex, rowIndex, s);
        }

        /// <summary>
        /// Deletes the specified block preference.
        /// </summary>
        /// <param name="db">The database interface.</param>
        /// <param name="preferenceId">The preference identifier.</param>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="rowIndex">Index of the row.</param>
        public void Delete(IDataAccess db, PreferenceStringIds preferenceId, int columnIndex, int rowIndex)
        {
            string s = string.Empty;
            if (UserId == (int)PersonIds.Everyone)
            {
                // The Everyone person id means the settings belong to the role rather than to one
                // user. Reads and writes must use the same store.
                s = RolePreferenceDataAccess.GetStringValue(db, RoleId, RegionId, preferenceId, out bool explicitRegionRole);
            }
            else
            {
                s = PersonPreferenceDataAccess.GetStringValue(db, UserId, RoleId, RoleMembershipId, RegionId, preferenceId);
            }
            string[] columnValues = s.Split(new char[] { ColumnSeperator });

            // A column that does not exist leaves everything unchanged. An out-of-range row makes
            // RemoveAt throw an ArgumentOutOfRangeException. Removing a row moves every later
            // block in that column up by one index.
            if (columnValues.Length >= columnIndex + 1)
            {
                var rowValues = columnValues[columnIndex].Split(new char[] { RowSeperator }).ToList();
                rowValues.RemoveAt(rowIndex);
                columnValues[columnIndex] = string.Join(RowSeperator.ToString(), rowValues);
                s = string.Join(ColumnSeperator.ToString(), columnValues);
                if (UserId == (int)PersonIds.Everyone)
                {
                    RolePreferenceDataAccess.SetStringValue(db, RoleId, RegionId, preferenceId, s);
                }
                else
                {
                    PersonPreferenceDataAccess.SetStringValue(db, UserId, RoleId, RoleMembershipId, preferenceId, s, UserId);
                }
            }
        }

        /// <summary>
        /// report id's greater than this are custom views
        /// </summary>
        /// <param name="blocktype">The blocktype.</param>
        /// <param name="reportLayoutId">The report layout identifier.</param>
        /// <returns></returns>
        public static bool IsLayoutDefinedReport(ConfigurableHomePageBlockType blocktype, int reportLayoutId)
        {
            switch (blocktype)
            {
                case ConfigurableHomePageBlockType.AdministrationReport:
                case ConfigurableHomePageBlockType.MedicalReport:
                    // For these two block types the same id field holds either an export source or
                    // a layout id. Membership in SupportedExportSources decides which one it is.
                    if (Array.IndexOf(SupportedExportSources, (ExportSourceIds)reportLayoutId) >= 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                case ConfigurableHomePageBlockType.AssessmentReport:
                    return true;
                case ConfigurableHomePageBlockType.MobileAppReport:
                    return true;
                case ConfigurableHomePageBlockType.SCReport:
                    return true;
                case ConfigurableHomePageBlockType.PublishedReport:
                    return true;

                // These aren't loaded via a layout the same way. In addition, their ID
                // is a number that coincides with the layout definition IDs
                case ConfigurableHomePageBlockType.Custom:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets the export source of the layout.
        /// </summary>
        /// <param name="blockSettings"></param>
        /// <returns>The export source on the layout.</returns>
        public static ExportSourceIds GetExportSource(ConfigurableHomePageBlockSettings blockSettings)
        {
            // Layout-defined reports all map to one export source. For any other block, the stored
            // id is the export source itself.
            if (IsLayoutDefinedReport(blockSettings.BlockSettings.BlockType, blockSettings.BlockSettings.ReportLayoutId))
            {
                return ExportSourceIds.AssessmentByAssessment;
            }
            return (ExportSourceIds)blockSettings.BlockSettings.ReportLayoutId;
        }

        /// <summary>
        /// Gets the person ids.
        /// </summary>
        /// <param name="blockSettings">The block settings.</param>
        /// <returns></returns>
        public static int[] GetPersonIds(ConfigurableHomePageBlockSettings blockSettings)
        {
            int[] selectedPeopleIds = null;
            // A single Everyone entry stands for the block's own user, so the block shows that
            // person alone.
            if (blockSettings.BlockSettings.PersonIds.Length == 1 && blockSettings.BlockSettings.PersonIds[0] == (int)PersonIds.Everyone)
            {
                // if the person selected is everyone and the role is athlete then pass the role member id
                selectedPeopleIds = new int[] { blockSettings.UserId };
            }
            else
            {
                selectedPeopleIds = blockSettings.BlockSettings.PersonIds;
            }
            return selectedPeopleIds;
        }

        /// <summary>
        /// Gets the group ids.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="store">The store.</param>
        /// <param name="blockSettings">The block settings.</param>
        /// <returns></returns>
        public static int[] GetGroupIds(IDataAccess db, SiteParametersContext store, ConfigurableHomePageBlockSettings blockSettings, UserContextRoleMember blockSettingsRoleMember, bool includePastGroups)
        {
            int[] groupIds;
            // A single -1 means all groups this role member can see. They are looked up fresh, so
            // the list follows changes to group membership and visibility.
            if (blockSettings.BlockSettings.GroupIds.Length == 1 && blockSettings.BlockSettings.GroupIds[0] == -1)
            {
                // all but everyone
                // get a list of the groups for this person
                // or if we are an administrator get all groups
                groupIds = db.GetCommonGroups(blockSettingsRoleMember, store
                , new[] { GroupFieldIndex.fldGroup },
                new GetCommonGroupsParams()
                {
                    ActiveOnly = true,
                    GroupCanSeeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership,
                    IncludeAncestors = false,
                    IncludeDescendants = true,
                    CanCreateVisibleOnlyToMembers = store.AssetId_CanCreateVisibleOnlyToMembers,
                    ComparisonField = string.Empty,
                    GroupCanSelectSensitive = store.AssetId_Item_Group_SelectGroupsAllowSensitive,
                    GroupCanSelectSensitiveIfGroupMember = store.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember,
                    GroupTypes = new[] { CodeId_GroupType.AllCombined },
                    IncludeFutureGroups = true,
                    IncludePastGroups = includePastGroups,
                    IncludeRestricedMembership = true,
                    ParentIdShortList = new int[0],
                    RequireMembershipToday = false,
                    SearchText = string.Empty,
                }).Select(x => x.GroupId).ToArray();
            }
            else
            {
                // With sub-groups switched on, the stored ids are expanded through
                // GroupManagerDal. Otherwise they are used as stored.
                if (blockSettings.BlockSettings.IncludeSubGroups)
                {
                    groupIds = GroupManagerDal.AccessibleGroupIds(blockSettings.BlockSettings.GroupIds, false, true);
                }
                else
                {
                    groupIds = blockSettings.BlockSettings.GroupIds;
                }
            }
            return groupIds;
        }

        /// <summary>
        /// Adds a block
        /// </summary>
        /// <param name="db">The database.</param>
        public void Add(IDataAccess db)
        {
            // store the block type
            SaveAssessmentReportBlockType(db, UserId, RoleId, RoleMembershipId, RegionId, PreferenceId, ColumnIndex, RowIndex, HomePageBlock.ConfigurableHomePageBlock);

            // get the preference string again
            Update(db);
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        /// <param name="db">The database.</param>
        public void Update(IDataAccess db)
        {
            // get the preference string again
            string s = GetPreferenceString(db, UserId, RoleId, RoleMembershipId, RegionId, PreferenceId);

            // populate it
            switch (BlockSettings.BlockType)
            {
                case ConfigurableHomePageBlockType.AssessmentReport:
                case ConfigurableHomePageBlockType.AdministrationReport:
                case ConfigurableHomePageBlockType.MedicalReport:
                case ConfigurableHomePageBlockType.SCReport:
                case ConfigurableHomePageBlockType.MobileAppReport:
                    // Layout-defined reports save the full set of filters. Other report blocks
                    // save only their date range and groups.
                    if (IsLayoutDefinedReport(BlockSettings.BlockType, BlockSettings.ReportLayoutId))
                    {
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.IncludeRecordsWithoutData, this.BlockSettings.IncludeRecordsWithoutData.ToString(), ref s);

                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.ConfigurableHomePageBlockType, ((int)this.BlockSettings.BlockType).ToString(), ref s);
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.DateRangeFrom, ((int)this.BlockSettings.DateRangeFrom).ToString(), ref s);
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.DateRangeTo, ((int)this.BlockSettings.DateRangeTo).ToString(), ref s);
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.ShowLatest, ((int)BlockSettings.ShowLatest).ToString(), ref s);
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.ShowMode, ((int)this.BlockSettings.ShowMode).ToString(), ref s);
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.CurrentGroupMembersOnly, this.BlockSettings.CurrentGroupMembersOnly.ToString(), ref s);
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.GroupIds, Int32ArrayToString(this.BlockSettings.GroupIds), ref s);
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.AthleteIds, Int32ArrayToString(this.BlockSettings.PersonIds), ref s);
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.ReportLayoutId, BlockSettings.ReportLayoutId.ToString(), ref s);
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.IncludeSubGroups, this.BlockSettings.IncludeSubGroups.ToString(), ref s);
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.IncludeSubGroupMembers, this.BlockSettings.IncludeSubGroupMembers.ToString(), ref s);
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.RequirePersonSelection, this.BlockSettings.RequirePersonSelection.ToString(), ref s);
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.HideReportToolbar, this.BlockSettings.HideReportToolbar.ToString(), ref s);
                        UpdatePreferenceBooleanPreferences(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.BooleanPreferences, this.BlockSettings.BooleanPreferences, ref s);
                    }
                    else
                    {
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.DateRangeFrom, ((int)this.BlockSettings.DateRangeFrom).ToString(), ref s);
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.DateRangeTo, ((int)this.BlockSettings.DateRangeTo).ToString(), ref s);
                        UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.GroupIds, Int32ArrayToString(this.BlockSettings.GroupIds), ref s);
                    }
                    break;
                case ConfigurableHomePageBlockType.Custom:
                    // Only the MedicalAthlete custom view has settings of its own. Other custom
                    // ids save only the column count.
                    switch (BlockSettings.ReportLayoutId)
                    {
                        case (int)ConfigurableHomePageBlockCustomView.MedicalAthletes:
                            UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.ShowMode, ((int)this.BlockSettings.ShowMode).ToString(), ref s);
                            UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.CurrentGroupMembersOnly, this.BlockSettings.CurrentGroupMembersOnly.ToString(), ref s);
                            UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.GroupIds, Int32ArrayToString(this.BlockSettings.GroupIds), ref s);
                            UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.ViewMode, ((int)this.BlockSettings.ViewMode).ToString(), ref s);
                            UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.Gender, BlockSettings.Gender.ToString(), ref s);
                            break;
                    }
                    break;
            }
            // The column count is saved for every block type, including ones not handled above.
            UpdatePreferenceString(ColumnIndex, RowIndex, ConfigurableHomePageReportBlockPreferenceIndex.ColumnCount, BlockSettings.ColumnCount.ToString(), ref s);
            SetPreferenceString(db, UserId, RoleId, RoleMembershipId, RegionId, PreferenceId, s);
        }

        /// <summary>
        /// Supports the date range.
        /// </summary>
        /// <returns></returns>
        public bool SupportsDateRange()
        {
            switch (BlockSettings.BlockType)
            {
                // Assessment and Administration reports
                case ConfigurableHomePageBlockType.AssessmentReport:
                case ConfigurableHomePageBlockType.AdministrationReport:
                case ConfigurableHomePageBlockType.MedicalReport:
                case ConfigurableHomePageBlockType.SCReport:
                case ConfigurableHomePageBlockType.MobileAppReport:
                    return true;

                case ConfigurableHomePageBlockType.PublishedReport:
                    // does not utilize date ranges since only one version of the file is on the home page
                    return false;

                // Custom
                case ConfigurableHomePageBlockType.Custom:
                    // does not utilize date ranges
                    return false;
            }
            // Block types not listed here do not support date ranges.
            return false;
        }

        /// <summary>
        /// Gets the name of the block type.
        /// </summary>
        /// <param name="blockType">Type of the block.</param>
        /// <returns>The name of the block type</returns>
        public static string GetBlockTypeName(ConfigurableHomePageBlockType blockType)
        {
            switch (blockType)
            {
                case ConfigurableHomePageBlockType.MobileAppReport:
                    return "Mobile App Report";
                case ConfigurableHomePageBlockType.SCReport:
                    return "S&C Dashboard Report";
                case ConfigurableHomePageBlockType.AdministrationReport:
                    return "Administration Report";
                case ConfigurableHomePageBlockType.AssessmentReport:
                    return "Assessment Report";
                case ConfigurableHomePageBlockType.Custom:
                    return "Custom";
                case ConfigurableHomePageBlockType.MedicalReport:
                    return "Medical Report";
                case ConfigurableHomePageBlockType.PublishedReport:
                    return "Published Report";
            }
            return string.Empty;
        }
    

        /// <summary>
        /// Gets the date from the specified date range
        /// </summary>
        /// <param name="dateRange">The date range.</param>
        /// <param name="reportLayoutDefaultDateRangeType"></param>
        /// <param name="baseDate">The date.</param>
        /// <returns>The adjusted date</returns>
        public static DateTime GetDate(ReportBlockDateRangeIds dateRange, ReportDefaultDateRangeType reportLayoutDefaultDateRangeType, int reportLayoutDefaultDateStartOffset, int reportLayoutDefaultDateEndOffset, DateTime literalDate, DateTime baseDate)
        {
            switch (dateRange)
            {
                case ReportBlockDateRangeIds.Now:
                    break;
                case ReportBlockDateRangeIds.YearsAgo100:
                    baseDate = baseDate.AddYears(-100);
                    break;
                case ReportBlockDateRangeIds.YearsAgo10:
                    baseDate = baseDate.AddYears(-10);
                    break;
                case ReportBlockDateRangeIds.YearsAgo2:
                    baseDate = baseDate.AddYears(-2);
                    break;
                case ReportBlockDateRangeIds.MonthsAgo18:
                    baseDate = baseDate.AddMonths(-18);
                    break;
                case ReportBlockDateRangeIds.YearsAgo1:
                    baseDate = baseDate.AddYears(-1);
                    break;
                case ReportBlockDateRangeIds.MonthsAgo9:
                    baseDate = baseDate.AddMonths(-9);
                    break;
                case ReportBlockDateRangeIds.MonthsAgo6:
                    baseDate = baseDate.AddMonths(-6);
                    break;
                case ReportBlockDateRangeIds.MonthsAgo3:
                    baseDate = baseDate.AddMonths(-3);
                    break;
                case ReportBlockDateRangeIds.MonthsAgo2:
                    baseDate = baseDate.AddMonths(-2);
                    break;
                case ReportBlockDateRangeIds.WeeksAgo6:
                    // 42 days is six weeks.
                    baseDate = baseDate.AddDays(-42);
                    break;
                case ReportBlockDateRangeIds.MonthsAgo1:
                    baseDate = baseDate.AddMonths(-1);
                    break;
                case ReportBlockDateRangeIds.WeeksAgo2:
                    baseDate = baseDate.AddDays(-14);
                    break;
                case ReportBlockDateRangeIds.WeeksAgo1:
                    baseDate = baseDate.AddDays(-7);
                    break;
                case ReportBlockDateRangeIds.DaysAgo1:
                    baseDate = baseDate.AddDays(-1);
                    break;
                case ReportBlockDateRangeIds.DaysTime1:
                    baseDate = baseDate.AddDays(1);
                    break;
                case ReportBlockDateRangeIds.WeeksTime1:
                    baseDate = baseDate.AddDays(7);
                    break;
                case ReportBlockDateRangeIds.WeeksTime2:
                    baseDate = baseDate.AddDays(14);
                    break;
                case ReportBlockDateRangeIds.MonthsTime1:
                    baseDate = baseDate.AddMonths(1);
                    break;
                case ReportBlockDateRangeIds.WeeksTime6:
                    baseDate = baseDate.AddDays(42);
                    break;
                case ReportBlockDateRangeIds.MonthsTime2:
                    baseDate = baseDate.AddMonths(2);
                    break;
                case ReportBlockDateRangeIds.MonthsTime3:
                    baseDate = baseDate.AddMonths(3);
                    break;
                case ReportBlockDateRangeIds.MonthsTime6:
                    baseDate = baseDate.AddMonths(6);
                    break;
                case ReportBlockDateRangeIds.MonthsTime9:
                    baseDate = baseDate.AddMonths(9);
                    break;
                case ReportBlockDateRangeIds.YearsTime1:
                    baseDate = baseDate.AddYears(1);
                    break;
                case ReportBlockDateRangeIds.MonthsTime18:
                    baseDate = baseDate.AddMonths(18);
                    break;
                case ReportBlockDateRangeIds.YearsTime2:
                    baseDate = baseDate.AddYears(2);
                    break;
                case ReportBlockDateRangeIds.YearsTime10:
                    baseDate = baseDate.AddYears(10);
                    break;
                case ReportBlockDateRangeIds.DefaultStart:
                    {
                        DateTime defaultStartRangeDate = baseDate;
                        if (reportLayoutDefaultDateRangeType == ReportDefaultDateRangeType.Offset)
                        {
                            // Offset-type layouts move the start back by the offset in days.
                            // Example: an offset of 14 gives 14 days before the base date. Other
                            // range types keep the base date.
                            defaultStartRangeDate = baseDate.AddDays(-1 * reportLayoutDefaultDateStartOffset);
                        }

                        baseDate = defaultStartRangeDate;
                        break;
                    }
                case ReportBlockDateRangeIds.DefaultEnd:
                    {
                        DateTime defaultEndRangeDate = baseDate;
                        if (reportLayoutDefaultDateRangeType == ReportDefaultDateRangeType.Offset)
                        {
                            // Offset-type layouts move the end forward by the offset in days.
                            // Example: an offset of 7 gives 7 days after the base date.
                            defaultEndRangeDate = baseDate.AddDays(reportLayoutDefaultDateEndOffset);
                        }

                        baseDate = defaultEndRangeDate;
                        break;
                    }
                case ReportBlockDateRangeIds.Literal:
                    // The literal date is returned as it is. The caller then adds the time zone
                    // offset to this value as well.
                    return literalDate;
                default:
                    // Values not listed here ignore baseDate and use one year before local now.
                    baseDate = DateTime.Now.AddYears(-1);
                    break;
            }
            return baseDate;
        }

        /// <summary>
        /// Gets the date from the specified date range and adjusts it 
        /// </summary>
        /// <param name="dateRange">The date range.</param>
        /// <param name="timeZoneOffsetMinutes">The time zone offset minutes.</param>
        /// <param name="reportLayoutDefaultDateRangeType"></param>
        /// <param name="literalDate">The date.</param>
        /// <returns>The adjusted date</returns>
        public static DateTime GetDate(ReportBlockDateRangeIds dateRange, ReportDefaultDateRangeType reportLayoutDefaultDateRangeType, int reportLayoutDefaultDateStartOffset, int reportLayoutDefaultDateEndOffset, int timeZoneOffsetMinutes, DateTime literalDate)
        {
            // The offsets are applied to UTC now. The result is then shifted by the offset in
            // minutes.
            var now = DateTime.UtcNow;
            now = ConfigurableHomePageBlockSettings.GetDate(dateRange, reportLayoutDefaultDateRangeType, reportLayoutDefaultDateStartOffset, reportLayoutDefaultDateEndOffset, literalDate, now);
            return ConvertUtcToLocal(now, timeZoneOffsetMinutes);
        }

        /// <summary>
        /// Gets the low date.
        /// </summary>
        /// <param name="timeZoneOffsetMinutes">The time zone offset minutes.</param>
        /// <param name="defaultDateStartOffset"></param>
        /// <param name="defaultDateEndOffset"></param>
        /// <param name="defaultDateRangeType"></param>
        /// <returns></returns>
        public DateTime GetDateLo(int timeZoneOffsetMinutes, ReportDefaultDateRangeType defaultDateRangeType, ReportBlockDateRangeIds defaultDateStartOffset, ReportBlockDateRangeIds defaultDateEndOffset)
        {
            return ConfigurableHomePageBlockSettings.GetDate(BlockSettings.DateRangeFrom, timeZoneOffsetMinutes, defaultDateRangeType, defaultDateStartOffset, defaultDateEndOffset, BlockSettings.DateFromLiteral);
        }

        /// <summary>
        /// Gets the high date.
        /// </summary>
        /// <param name="timeZoneOffsetMinutes">The time zone offset minutes.</param>
        /// <param name="defaultDateRangeType"></param>
        /// <param name="defaultDateEndOffset"></param>
        /// <param name="defaultDateStartOffset"></param>
        /// <returns></returns>
        public DateTime GetDateHi(int timeZoneOffsetMinutes, ReportDefaultDateRangeType defaultDateRangeType, ReportBlockDateRangeIds defaultDateStartOffset, ReportBlockDateRangeIds defaultDateEndOffset)
        {
            return ConfigurableHomePageBlockSettings.GetDate(BlockSettings.DateRangeTo, timeZoneOffsetMinutes, defaultDateRangeType, defaultDateStartOffset, defaultDateEndOffset, BlockSettings.DateToLiteral);
        }

        /// <summary>
        /// Gets the date.
        /// </summary>
        /// <param name="dateRange">The date range.</param>
        /// <param name="timeZoneOffsetMinutes">The time zone offset minutes.</param>
        /// <param name="literalDate">The literal date.</param>
        /// <returns></returns>
        public static DateTime GetDate(ReportBlockDateRangeIds dateRange, int timeZoneOffsetMinutes, ReportDefaultDateRangeType reportLayoutDefaultDateRangeType, ReportBlockDateRangeIds reportLayoutDefaultDateStartOffset, ReportBlockDateRangeIds reportLayoutDefaultDateEndOffset, DateTime literalDate)
        {
            // The enum values are cast to int and used as day counts for the default offsets.
            return ConfigurableHomePageBlockSettings.GetDate(dateRange, reportLayoutDefaultDateRangeType, (int)reportLayoutDefaultDateStartOffset, (int)reportLayoutDefaultDateEndOffset, timeZoneOffsetMinutes, literalDate);
        }

        /// <summary>
        /// Saves the block type for a home page report block.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="personId">The person identifier.</param>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="roleMembershipId">The role membership identifier.</param>
        /// <param name="regionId">The region identifier.</param>
        /// <param name="preferenceId">The preference identifier.</param>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="blockType">Type of the block.</param>
        public static void SaveAssessmentReportBlockType(IDataAccess db, int personId, int roleId, int roleMembershipId, int regionId, PreferenceStringIds preferenceId, int columnIndex, int rowIndex, HomePageBlock blockType)
        {
            // load the preferences blob
            string s = ConfigurableHomePageBlockSettings.GetPreferenceString(db, personId, roleId, roleMembershipId, regionId, preferenceId);

            // process blob
            string[] columnValues = s.Split(new char[] { '|' });
            // The column must already exist; a missing column leaves the stored value untouched. A
            // row past the end is created, and any rows in between become empty because
            // string.Join writes null entries as empty.
            if (columnValues.Length >= columnIndex + 1)
            {
                string[] rowValues = columnValues[columnIndex].Split(new char[] { '~' });
                string[] subValues = new string[0] { };

                if (rowIndex < rowValues.Length)
                {
                    subValues = rowValues[rowIndex].Split(new char[] { ':' });
                }

                // Splitting always returns at least one element, so this resize only runs when the
                // row did not exist.
                if (subValues.Length == 0)
                {
                    // make space for the ConfigurableHomePageBlockType
                    Array.Resize(ref subValues, 1);
                }
                // Part 0 of a block always holds the block type, with no "index=" prefix. It is
                // written with the invariant culture.
                subValues[0] = ((int)blockType).ToString(CultureInfo.InvariantCulture);
                if (rowIndex >= rowValues.Length)
                {
                    // make space for this row
                    Array.Resize(ref rowValues, rowIndex + 1);
                }
                // Rebuilds the stored value from the inside out, block first, then row, then
                // column, so that all the other blocks are kept exactly as they were.
                rowValues[rowIndex] = string.Join(":", subValues);

                // put the block back in the preferences blob
                columnValues[columnIndex] = string.Join("~", rowValues);
                s = string.Join("|", columnValues);

                // save the preference blob
                ConfigurableHomePageBlockSettings.SetPreferenceString(db, personId, roleId, roleMembershipId, regionId, preferenceId, s);
            }
        }

        /// <summary>
        /// Serializes the value.
        /// </summary>
        /// <param name="preference">The preference.</param>
        /// <param name="value">The value.</param>
        /// <returns>Text serialized value for database persistence.</returns>
        public static string SerializeValue(ConfigurableHomePageReportBlockPreferenceIndex preference, Dictionary<PreferenceBooleanIds, bool> value)
        {
            var returnValue = string.Empty;
            // Each entry is stored as "id_1" for true and "id_2" for false, joined with ','.
            // Example: {12:true, 13:false} gives "12_1,13_2". Any other preference index
            // serializes to empty.
            if (preference == ConfigurableHomePageReportBlockPreferenceIndex.BooleanPreferences)
            {
                List<string> items = new List<string>();
                foreach (var key in value.Keys)
                {
                    if (value[key])
                    {
                        items.Add(((int)key).ToString(CultureInfo.InvariantCulture) + BooleanDictionaryValueSep + BooleanDictionaryTrueValue);
                    }
                    else
                    {
                        items.Add(((int)key).ToString(CultureInfo.InvariantCulture) + BooleanDictionaryValueSep + BooleanDictionaryFalseValue);
                    }
                }
                returnValue = string.Join(BooleanDictionaryItemSep.ToString(), items.ToArray());
            }
            else
            {
                returnValue = string.Empty;
            }

            return returnValue;
        }

        /// <summary>
        /// Serializes the value.
        /// </summary>
        /// <param name="preference">The preference.</param>
        /// <param name="value">The value.</param>
        /// <returns>Text serialized value for database persistence.</returns>
        public static string SerializeValue(ConfigurableHomePageReportBlockPreferenceIndex preference, string value)
        {
            var returnValue = string.Empty;
            // CustomSelections is stored as hex text, so free text can never bring '|', '~', ':',
            // '=' or ',' into the stored string. Example: "a|" is stored as "617C".
            if (preference == ConfigurableHomePageReportBlockPreferenceIndex.CustomSelections)
            {
                returnValue = BytesToHexString(Encoding.UTF8.GetBytes(value));
            }
            else
            {
                returnValue = value;
            }

            return returnValue;
        }

        /// <summary>
        /// Deserializes the value.
        /// </summary>
        /// <param name="preference">The preference.</param>
        /// <param name="value">The value.</param>
        /// <returns>The Unserialized value.</returns>
        public static string DeserializeValue(ConfigurableHomePageReportBlockPreferenceIndex preference, string value)
        {
            var returnValue = string.Empty;
            if (preference == ConfigurableHomePageReportBlockPreferenceIndex.CustomSelections)
            {
                // Hex pairs are read two characters at a time. An odd trailing character is
                // dropped because the length is divided by two.
                byte[] data = StringFromHexBytes(value);
                returnValue = Encoding.UTF8.GetString(data, 0, data.Length);
            }
            else
            {
                returnValue = value;
            }

            return returnValue;
        }

        /// <summary>
        /// Strings from hex bytes.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static byte[] StringFromHexBytes(string value)
        {
            // The output has one byte for each two hex characters. Convert.ToByte throws a
            // FormatException on a pair that is not hex.
            byte[] ret = new byte[value.Length / 2];
            for (int i = 0; i < ret.Length; i++)
                ret[i] = Convert.ToByte(value.Substring(i * 2, 2), 16);
            return ret;
        }

        /// <summary>
        /// Strings to hex bytes.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static string BytesToHexString(byte[] value)
        {
            StringBuilder ret = new StringBuilder(2 * value.Length);
            const string hexArray = "0123456789ABCDEF";
            foreach (byte b in value)
            {
                // The high nibble comes first, then the low one. Example: byte 0x7C gives "7" then
                // "C".
                ret.Append(hexArray[b >> 4]).Append(hexArray[b & 0x0F]);
            }
            return ret.ToString();
        }

        /// <summary>
        /// Updates the preference string.
        /// </summary>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="preferenceIndex">Index of the preference.</param>
        /// <param name="value">The value.</param>
        /// <param name="preferences">The preferences.</param>
        public static void UpdatePreferenceString(int columnIndex, int rowIndex,
            ConfigurableHomePageReportBlockPreferenceIndex preferenceIndex,
            string value, ref string preferences)
        {
            // clean up report title text
            if (preferenceIndex == ConfigurableHomePageReportBlockPreferenceIndex.CustomTitle)
            {
                // The title is written into the delimited string as it is, so every separator
                // character the format uses is removed first. Example: "A|B:C" is stored as "ABC".
                value = value.Replace(ColumnSeperator.ToString(), "").Replace(RowSeperator.ToString(), "").Replace("=", "").Replace(":", "").Replace(",","");
            }

            // save the selected blocks
            var defaultValue = SerializeValue(preferenceIndex, value);

            // save the selected blocks
            // columns seperated by |
            UpdatePreferenceSerializedValue(columnIndex, rowIndex, preferenceIndex, defaultValue, ref preferences);
        }

        /// <summary>
        /// Updates the preference boolean preferences.
        /// </summary>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="preferenceIndex">Index of the preference.</param>
        /// <param name="value">The value.</param>
        /// <param name="preferences">The preferences.</param>
        public static void UpdatePreferenceBooleanPreferences(int columnIndex, int rowIndex,
            ConfigurableHomePageReportBlockPreferenceIndex preferenceIndex,
            Dictionary<PreferenceBooleanIds, bool> value, ref string preferences)
        {
            // save the selected blocks
            var defaultValue = SerializeValue(preferenceIndex, value);
            UpdatePreferenceSerializedValue(columnIndex, rowIndex, preferenceIndex, defaultValue, ref preferences);
        }

        /// <summary>
        /// Updates the preference serialized value.
        /// </summary>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="preferenceIndex">Index of the preference.</param>
        /// <param name="serializedValue">The serialized value.</param>
        /// <param name="preferences">The preferences.</param>
        private static void UpdatePreferenceSerializedValue(int columnIndex, int rowIndex,
            ConfigurableHomePageReportBlockPreferenceIndex preferenceIndex,
            string serializedValue, ref string preferences)
        {
            // save the selected blocks
            // columns seperated by |
            string[] columnValues = preferences.Split(new char[] { ColumnSeperator });
            // This does nothing if the column or row does not exist yet. A new block must be
            // created first, as Add does through SaveAssessmentReportBlockType, before its
            // settings can be written.
            if (columnIndex < columnValues.Length)
            {
                // rows seperated by ~
                string[] rowValues = columnValues[columnIndex].Split(new char[] { RowSeperator });
                if (rowIndex < rowValues.Length)
                {
                    // subvalues block type:setting:setting etc

                    string[] subValues = rowValues[rowIndex].Split(new char[] { ':' });
                    // This replaces the existing entry for this index in place, or appends one.
                    // The order of the other parts, including the leading block-type part, is
                    // kept.
                    SetAssessmentReportBlockColumnPreference(preferenceIndex, ref subValues, serializedValue);

                    // put the block back in the preferences blob and return
                    rowValues[rowIndex] = string.Join(":", subValues);
                    columnValues[columnIndex] = string.Join(RowSeperator.ToString(), rowValues);
                    preferences = string.Join(ColumnSeperator.ToString(), columnValues);
                }
            }
        }

        /// <summary>
        /// Sets the preference string.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="personId">The person identifier.</param>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="roleMembershipId">The role membership identifier.</param>
        /// <param name="regionId">The region identifier.</param>
        /// <param name="preferenceId">The preference identifier.</param>
        /// <param name="preferences">The preferences.</param>
        public static void SetPreferenceString(IDataAccess db, int personId, int roleId, int roleMembershipId, int regionId, PreferenceStringIds preferenceId, string preferences)
        {
            if (personId == (int)PersonIds.Everyone)
            {
                RolePreferenceDataAccess.SetStringValue(db, roleId, regionId, preferenceId, preferences);
            }
            else
            {
                // The person id is passed twice: once as the owner and once as the last argument.
                PersonPreferenceDataAccess.SetStringValue(db, personId, roleId, roleMembershipId, preferenceId, preferences, personId);
            }
        }

        /// <summary>
        /// Gets the preference string.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="personId">The person identifier.</param>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="roleMembershipId">The role membership identifier.</param>
        /// <param name="regionId">The region identifier.</param>
        /// <param name="preferenceId">The preference identifier.</param>
        /// <returns></returns>
        public static string GetPreferenceString(IDataAccess db, int personId, int roleId, int roleMembershipId, int regionId, PreferenceStringIds preferenceId)
        {
            string pref = string.Empty;

            // get pref string
            if (preferenceId != PreferenceStringIds.Lo)
            {
                if (personId == (int)PersonIds.Everyone)
                {
                    pref = RolePreferenceDataAccess.GetStringValue(db, roleId, regionId, preferenceId, out bool explicitRegionRole);
                }
                else
                {
                    pref = PersonPreferenceDataAccess.GetStringValue(db, personId, roleId, roleMembershipId, regionId, preferenceId);
                }
            }
            return pref;
        }

        /// <summary>
        /// Loads the assessment report block column preference.
        /// </summary>
        public static string LoadAssessmentReportBlockColumnPreference(int columnIndex, int rowIndex, ConfigurableHomePageReportBlockPreferenceIndex preferenceIndex, string preferences)
        {
            // Walks the stored text down to one block and returns one setting for it. Columns are
            // split on '|', rows on '~', and the block's parts on ':'. A null or empty string, or
            // an out-of-range column or row, gives an empty part list, so the caller gets the
            // default for that setting and never an index error.
            string[] subValues;
            if (string.IsNullOrEmpty(preferences))
            {
                subValues = new string[0] { };
            }
            else
            {
                // columns seperated by |
                var columnValues = preferences.Split(new char[] { ColumnSeperator });
                if (columnIndex >= 0 && columnIndex < columnValues.Length)
                {
                    // rows seperated by ~
                    var rowValues = columnValues[columnIndex].Split(new char[] { RowSeperator });
                    if (rowIndex >= 0 && rowIndex < rowValues.Length)
                    {
                        // subvalues block type:setting:setting etc
                        subValues = rowValues[rowIndex].Split(new char[] { ':' });
                    }
                    else
                    {
                        subValues = new string[0] { };
                    }
                }
                else
                {
                    subValues = new string[0] { };
                }
            }
            return GetAssessmentReportBlockColumnPreference(preferenceIndex, subValues);
        }

        /// <summary>
        /// Loads the assessment report block column preference as boolean dictionary.
        /// </summary>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="rowIndex">Index of the row.</param>
        /// <param name="preferenceIndex">Index of the preference.</param>
        /// <param name="preferences">The preferences.</param>
        /// <returns></returns>
        public static Dictionary<PreferenceBooleanIds, bool> LoadAssessmentReportBlockColumnPreferenceAsBooleanDictionary(
            int columnIndex, int rowIndex, ConfigurableHomePageReportBlockPreferenceIndex preferenceIndex, string preferences)
        {
            var taglist = LoadAssessmentReportBlockColumnPreference(columnIndex, rowIndex, preferenceIndex, preferences);
            var returnValue = new Dictionary<PreferenceBooleanIds, bool>();

            // Parses "id_flag" items. An item is skipped if it does not have exactly two pieces,
            // if its id is not an integer, or if its flag is not one character long. Any
            // one-character flag other than "1" counts as false. A repeated id makes
            // Dictionary.Add throw an ArgumentException.
            foreach (var t in taglist.Split(BooleanDictionaryItemSep))
            {
                var subValues = t.Split(BooleanDictionaryValueSep);
                if (subValues.Length == 2)
                {
                    if (int.TryParse(subValues[0], out int itemId))
                    {
                        if (subValues[1].Length == 1)
                        {
                            returnValue.Add((PreferenceBooleanIds)itemId, subValues[1] == ConfigurableHomePageBlockSettings.BooleanDictionaryTrueValue);
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the assessment report block column preference as boolean dictionary.
        /// </summary>
        /// <param name="preferenceIndex">Index of the preference.</param>
        /// <param name="preferences">The preferences.</param>
        /// <returns></returns>
        public static Dictionary<PreferenceBooleanIds, bool> GetAssessmentReportBlockColumnPreferenceAsBooleanDictionary(
            ConfigurableHomePageReportBlockPreferenceIndex preferenceIndex, string[] preferences)
        {
            var taglist = GetAssessmentReportBlockColumnPreferenceOrEmpty(preferenceIndex, preferences);
            var returnValue = new Dictionary<PreferenceBooleanIds, bool>();

            // Uses the same item rules as the loader above. The raw stored value is read here
            // without defaults, so a missing entry gives an empty dictionary.
            foreach (var t in taglist.Split(BooleanDictionaryItemSep))
            {
                string[] subValues = t.Split(BooleanDictionaryValueSep);
                if (subValues.Length == 2)
                {
                    if (int.TryParse(subValues[0], out var itemId))
                    {
                        if (subValues[1].Length == 1)
                        {
                            returnValue.Add((PreferenceBooleanIds)itemId, subValues[1] == ConfigurableHomePageBlockSettings.BooleanDictionaryTrueValue);
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Assessments the report block column preference exists.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="personId">The person identifier.</param>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="roleMembershipId">The role membership identifier.</param>
        /// <param name="regionId">The region identifier.</param>
        /// <param name="preferenceId">The preference identifier.</param>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="rowIndex">Index of the row.</param>
        /// <returns></returns>
        public static bool AssessmentReportBlockColumnPreferenceExists(IDataAccess db, int personId, int roleId, int roleMembershipId, int regionId, PreferenceStringIds preferenceId, int columnIndex, int rowIndex)
        {
            if (columnIndex < 0 || rowIndex < 0)
            {
                return false;
            }

            string preferences = GetPreferenceString(db, personId, roleId, roleMembershipId, regionId, preferenceId);
            var subValues = new string[0] { };
            string[] columnValues = preferences.Split(new char[] { '|' });
            if (columnIndex < columnValues.Length)
            {
                string[] rowValues = columnValues[columnIndex].Split(new char[] { '~' });
                if (rowIndex < rowValues.Length)
                {
                    subValues = rowValues[rowIndex].Split(new char[] { ':' });
                }
            }
            // Split always returns at least one element. Any row that is in range therefore counts
            // as existing, even if it is empty.
            return subValues.Length > 0;
        }

        /// <summary>
        /// Converts from utc to local.
        /// </summary>
        /// <param name="dtDate">The dt date.</param>
        /// <param name="timeZoneOffsetMinutes">The time zone offset minutes.</param>
        /// <returns></returns>
        public static DateTime ConvertUtcToLocal(DateTime dtDate, int timeZoneOffsetMinutes)
        {
            // The offset is added as it is. Example: 600 minutes moves a UTC time forward by 10
            // hours.
            return dtDate.AddMinutes(timeZoneOffsetMinutes);
        }

        /// <summary>
        /// Gets the report dates.
        /// </summary>
        /// <param name="dateRangeType">Type of the date range.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        public static void GetReportDates(ReportDefaultDateRangeType dateRangeType, ref DateTime fromDate, ref DateTime toDate)
        {
            DateTime startDate = fromDate;
            // The month and year ranges are built from the from date. They fall back to the to
            // date when the from date is unknown.
            if (startDate == FP.UnknownDate)
            {
                startDate = toDate;
            }
            switch (dateRangeType)
            {
                case ReportDefaultDateRangeType.Offset:
                    // strip off time portion otherwise the display will look weird
                    // if a user selects a date range of 3 weeks before and after the start date
                    // and the start date is 25/03/2015 10:45:31 AM
                    // then the date range will be 03/03/2015 10:45:31 to 15/04/2015 10:45:31
                    // instead of the expected 03/03/2015 00:00:00 to 15/04/2015 23:59:59
                    fromDate = new DateTime(fromDate.Year, fromDate.Month, fromDate.Day, 0, 0, 0);
                    // Whole days are used, so the range runs from midnight on the first day to
                    // 23:59:59 on the last.
                    toDate = new DateTime(toDate.Year, toDate.Month, toDate.Day, 23, 59, 59);
                    break;
                case ReportDefaultDateRangeType.Week:
                    fromDate = fromDate.Date;
                    // Steps back to Monday. Example: a Wednesday goes back two days, and the end
                    // is that Monday plus 6, a Sunday.
                    while (fromDate.DayOfWeek != DayOfWeek.Monday)
                    {
                        fromDate = fromDate.AddDays(-1);
                    }
                    toDate = fromDate.AddDays(6);
                    break;
                case ReportDefaultDateRangeType.FourWeeks:
                    fromDate = fromDate.Date;
                    while (fromDate.DayOfWeek != DayOfWeek.Monday)
                    {
                        fromDate = fromDate.AddDays(-1);
                    }
                    // Monday plus 27 days covers four full weeks and ends on a Sunday.
                    toDate = fromDate.AddDays(27);
                    break;
                case ReportDefaultDateRangeType.Month:
                    fromDate = new DateTime(startDate.Year, startDate.Month, 1);
                    // Goes to the first day of the next month and then back one day, so this gives
                    // the last day of the month, 28 to 31.
                    toDate = new DateTime(startDate.Year, startDate.Month, 1).AddMonths(1).AddDays(-1);
                    break;
                case ReportDefaultDateRangeType.Year:
                    fromDate = new DateTime(startDate.Year, 1, 1);
                    toDate = new DateTime(startDate.Year + 1, 1, 1).AddDays(-1);
                    break;
                case ReportDefaultDateRangeType.TwoYear:
                    // Covers the previous calendar year and the current one.
                    fromDate = new DateTime(startDate.Year - 1, 1, 1);
                    toDate = new DateTime(startDate.Year + 1, 1, 1).AddDays(-1);
                    break;
                case ReportDefaultDateRangeType.ThreeYear:
                    fromDate = new DateTime(startDate.Year - 2, 1, 1);
                    toDate = new DateTime(startDate.Year + 1, 1, 1).AddDays(-1);
                    break;
                case ReportDefaultDateRangeType.TwoYearsAroundStartDate:
                    fromDate = new DateTime(fromDate.Year, 1, 1);
                    toDate = new DateTime(fromDate.Year + 2, 1, 1).AddDays(-1);
                    break;
                case ReportDefaultDateRangeType.TwoYearsAroundEndDate:
                    fromDate = new DateTime(toDate.Year - 1, 1, 1);
                    toDate = new DateTime(toDate.Year + 1, 1, 1).AddDays(-1);
                    break;
                case ReportDefaultDateRangeType.FinancialYear:
                    // The financial year starts on 1 July. Example: a date in August falls in the
                    // year from 1 July of that year to 23:59 on 30 June of the next year. A date
                    // in March uses the previous 1 July.
                    if (startDate.Month > 6)
                    {
                        fromDate = new DateTime(startDate.Year, 7, 1);
                        toDate = fromDate.AddYears(1).AddMinutes(-1);
                    }
                    else
                    {
                        fromDate = new DateTime(startDate.Year - 1, 7, 1);
                        toDate = fromDate.AddYears(1).AddMinutes(-1);
                    }
                    break;
                case ReportDefaultDateRangeType.FromFinancialYear:
                    // Only the start moves, to the 1 July on or before the from date. The to date
                    // is left as it is.
                    if (fromDate.Month > 6)
                    {
                        fromDate = new DateTime(fromDate.Year, 7, 1);
                    }
                    else
                    {
                        fromDate = new DateTime(fromDate.Year - 1, 7, 1);
                    }
                    break;
            }
        }

        /// <summary>
        /// Resolves the start and end dates.
        /// </summary>
        /// <param name="timeZoneOffsetMinutes">The time zone offset minutes.</param>
        /// <param name="blockSettings">The block settings.</param>
        /// <param name="defaultDateEndOffset"></param>
        /// <param name="defaultDateStartOffset"></param>
        /// <param name="defaultDateRange">The default date range.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        public static void ResolveStartAndEndDates(
            int timeZoneOffsetMinutes,
            ConfigurableHomePageBlockSettings blockSettings,
            ReportDefaultDateRangeType defaultDateRange,
            out DateTime startDate, out DateTime endDate, ReportBlockDateRangeIds defaultDateStartOffset, ReportBlockDateRangeIds defaultDateEndOffset)
        {
            startDate = blockSettings.GetDateLo(timeZoneOffsetMinutes, defaultDateRange, defaultDateStartOffset, defaultDateEndOffset);
            endDate = blockSettings.GetDateHi(timeZoneOffsetMinutes, defaultDateRange, defaultDateStartOffset, defaultDateEndOffset);

            // When neither end can be worked out, the range is built around local now.
            if (startDate == FP.UnknownDate &&
                endDate == FP.UnknownDate)
            {
                startDate = ConvertUtcToLocal(DateTime.UtcNow, timeZoneOffsetMinutes);
            }

            GetReportDates(defaultDateRange, ref startDate, ref endDate);
        }

        /// <summary>
        /// Resolves the start and end dates.
        /// </summary>
        /// <param name="timeZoneOffsetMinutes">The time zone offset minutes.</param>
        /// <param name="blockSettings">The block settings.</param>
        /// <param name="defaultDateRange">The default date range.</param>
        /// <param name="dateRangeFrom">The date range from.</param>
        /// <param name="dateRangeTo">The date range to.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <param name="defaultDateEndOffset"></param>
        /// <param name="defaultDateStartOffset"></param>
        public static void ResolveStartAndEndDates(
            int timeZoneOffsetMinutes,
            ConfigurableHomePageBlockSettings blockSettings,
            ReportDefaultDateRangeType defaultDateRange,
            ReportBlockDateRangeIds dateRangeFrom,
            ReportBlockDateRangeIds dateRangeTo,
            out DateTime startDate, out DateTime endDate, ReportBlockDateRangeIds defaultDateStartOffset, ReportBlockDateRangeIds defaultDateEndOffset)
        {
            startDate = GetDate(
                dateRangeFrom,
                timeZoneOffsetMinutes,
                defaultDateRange,
                defaultDateStartOffset,
                defaultDateEndOffset,
                blockSettings.GetDateFromLiteral(timeZoneOffsetMinutes, defaultDateRange, defaultDateStartOffset, defaultDateEndOffset));
            endDate = GetDate(
                dateRangeTo,
                timeZoneOffsetMinutes,
                defaultDateRange,
                defaultDateStartOffset,
                defaultDateEndOffset,
                blockSettings.GetDateToLiteral(timeZoneOffsetMinutes, defaultDateRange, defaultDateStartOffset, defaultDateEndOffset));

            if (startDate == FP.UnknownDate &&
                endDate == FP.UnknownDate)
            {
                startDate = ConvertUtcToLocal(DateTime.UtcNow, timeZoneOffsetMinutes);
            }
            GetReportDates(defaultDateRange, ref startDate, ref endDate);
        }

        /// <summary>
        /// Determines whether [is valid date range] [the specified time zone offset minutes].
        /// </summary>
        /// <param name="timeZoneOffsetMinutes">The time zone offset minutes.</param>
        /// <param name="dateRangeFrom">The date range from.</param>
        /// <param name="dateRangeTo">The date range to.</param>
        /// <param name="defaultDateStartOffset"></param>
        /// <param name="defaultDateEndOffset"></param>
        /// <returns></returns>
        public bool IsValidDateRange(int timeZoneOffsetMinutes, ReportBlockDateRangeIds dateRangeFrom, ReportBlockDateRangeIds dateRangeTo, ReportBlockDateRangeIds defaultDateStartOffset, ReportBlockDateRangeIds defaultDateEndOffset, ReportDefaultDateRangeType defaultDateRangeType)
        {
            ResolveStartAndEndDates(timeZoneOffsetMinutes, this, defaultDateRangeType, dateRangeFrom, dateRangeTo, out DateTime startDate, out DateTime endDate, defaultDateStartOffset, defaultDateEndOffset);
            // Equal start and end dates count as a valid range.
            if (endDate >= startDate)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each part of a block has the form "index=value", where index is the integer value of the
        /// preference enum. The first part written by SaveAssessmentReportBlockType has no '=', so
        /// it is never matched here. Example: for parts ["7", "3=25", "5="], index 3 gives "25".
        /// Index 5 gives empty, because an empty value counts as missing. The first match wins.
        /// </summary>
        private static string GetAssessmentReportBlockColumnPreferenceOrEmpty(ConfigurableHomePageReportBlockPreferenceIndex preferenceIndex, string[] subValues)
        {
            // replace index with description
            string index = ((int)preferenceIndex).ToString(CultureInfo.InvariantCulture);
            foreach (string t in subValues)
            {
                int equalPosition = t.IndexOf('=');
                if (equalPosition >= 0)
                {
                    // valid formatted value
                    if (t.Substring(0, equalPosition) == index)
                    {
                        var value = t.Substring(equalPosition + 1);
                        if (value.Length > 0)
                        {
                            return value;
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Sets the assessment report block column preference.
        /// </summary>
        /// <param name="preferenceIndex">Index of the preference.</param>
        /// <param name="subValues">The sub values.</param>
        /// <param name="value">The value.</param>
        public static void SetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex preferenceIndex, ref string[] subValues, string value)
        {
            // replace index with description
            string index = ((int)preferenceIndex).ToString(CultureInfo.InvariantCulture);
            int i;
            // Finds the first part whose key equals the index. Parts without '=' are skipped.
            for (i = 0; i < subValues.Length; i++)
            {
                string s = subValues[i];
                int equalPosition = s.IndexOf('=');
                if (equalPosition >= 0)
                {
                    // valid formatted value
                    if (s.Substring(0, equalPosition) == index)
                    {
                        break;
                    }
                }
            }

            // a valid index not found so make space for the new item
            if (i >= subValues.Length)
            {
                Array.Resize(ref subValues, subValues.Length + 1);
                i = subValues.Length - 1;
            }

            // set the index with the value
            subValues[i] = index + "=" + value;
        }

        /// <summary>
        /// Gets the assessment report block column preference.
        /// </summary>
        /// <param name="preferenceIndex">Index of the preference.</param>
        /// <param name="preferences">The preferences.</param>
        /// <returns></returns>
        private static string GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex preferenceIndex, string[] preferences)
        {
            // An empty or missing value is replaced by a per-setting default, so every int.Parse
            // and bool.Parse in Find and PopulateSettingsFromBlob sees text in the right format. A
            // setting that has neither a stored value nor a case below comes back empty, and
            // parsing that would throw.
            string returnvalue = ConfigurableHomePageBlockSettings.GetAssessmentReportBlockColumnPreferenceOrEmpty(preferenceIndex, preferences);
            if (string.IsNullOrEmpty(returnvalue))
            {
                switch (preferenceIndex)
                {
                    case ConfigurableHomePageReportBlockPreferenceIndex.DateRangeFrom:
                        // The default date range depends on the block type and layout id. Both are
                        // read back through this same method, so each of them falls back to its
                        // own default if it is not stored.
                        var blockType = int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.ConfigurableHomePageBlockType, preferences));
                        var layoutId = int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.ReportLayoutId, preferences));
                        if (IsLayoutDefinedReport((ConfigurableHomePageBlockType)blockType, layoutId))
                        {
                            // Layout-defined reports start from the layout's own default start.
                            // All other blocks start two years back.
                            return ((int)ReportBlockDateRangeIds.DefaultStart).ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            return ((int)ReportBlockDateRangeIds.YearsAgo2).ToString(CultureInfo.InvariantCulture);
                        }
                    case ConfigurableHomePageReportBlockPreferenceIndex.DateRangeTo:
                        var blockType2 = int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.ConfigurableHomePageBlockType, preferences));
                        var layoutId2 = int.Parse(GetAssessmentReportBlockColumnPreference(ConfigurableHomePageReportBlockPreferenceIndex.ReportLayoutId, preferences));
                        if (IsLayoutDefinedReport((ConfigurableHomePageBlockType)blockType2, layoutId2))
                        {
                            // Layout-defined reports end at the layout's default end. All other
                            // blocks end now.
                            return ((int)ReportBlockDateRangeIds.DefaultEnd).ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            return ((int)ReportBlockDateRangeIds.Now).ToString(CultureInfo.InvariantCulture);
                        }
                    case ConfigurableHomePageReportBlockPreferenceIndex.ShowLatest:
                        // int.MaxValue is stored when no "show latest" limit has been set.
                        return int.MaxValue.ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.AthleteIds:
                        // empty string
                        return string.Empty;
                    case ConfigurableHomePageReportBlockPreferenceIndex.GroupIds:
                        // empty string
                        return string.Empty;
                    case ConfigurableHomePageReportBlockPreferenceIndex.ConfigurableHomePageBlockType:
                        return ((int)ConfigurableHomePageBlockType.AssessmentReport).ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.ShowMode:
                        return ((int)AssessmentDefaultShowMode.All).ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.CurrentGroupMembersOnly:
                        return true.ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.IncludeSubGroups:
                        return false.ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.IncludeSubGroupMembers:
                        return true.ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.HideReportToolbar:
                        return false.ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.RequirePersonSelection:
                        return false.ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.RoleIds:
                        // empty string
                        return string.Empty;
                    case ConfigurableHomePageReportBlockPreferenceIndex.ReportSettings:
                        // empty string
                        return string.Empty;
                    case ConfigurableHomePageReportBlockPreferenceIndex.Items1:
                        // empty string
                        return string.Empty;
                    case ConfigurableHomePageReportBlockPreferenceIndex.Items2:
                        // empty string
                        return string.Empty;
                    case ConfigurableHomePageReportBlockPreferenceIndex.PageSize:
                        return 25.ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.ViewMode:
                        return ((int)ConfigurableHomePageBlockViewMode.GridView).ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.Gender:
                        return ((int)CodeId_Gender.Male).ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.IncludeRecordsWithoutData:
                        return false.ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.ColumnCount:
                        return 3.ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.ColumnIndex:
                        return 0.ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.ReportLayoutId:
                        return ((int)ExportSourceIds.AssessmentByAssessment).ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.SelectedRegionId:
                        return ((int)RegionIds.AllRegions).ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.CustomSelections:
                        return string.Empty;
                    case ConfigurableHomePageReportBlockPreferenceIndex.DateFromLiteral:
                        // The sentinel date is written with the invariant culture. Find reads it
                        // back with DateTime.TryParse, and if that fails the literal already in
                        // BlockSettings is kept.
                        return FP.UnknownDate.ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.DateToLiteral:
                        return FP.UnknownDate.ToString(CultureInfo.InvariantCulture);
                    case ConfigurableHomePageReportBlockPreferenceIndex.UseCustomTitle:
                        return false.ToString();
                    case ConfigurableHomePageReportBlockPreferenceIndex.RenderAsTile:
                        return false.ToString();
                    case ConfigurableHomePageReportBlockPreferenceIndex.CustomTitle:
                        return string.Empty;
                    case ConfigurableHomePageReportBlockPreferenceIndex.BooleanPreferences:
                        return string.Empty;
                }
            }
            // CustomSelections comes back from hex. Every other setting is returned unchanged.
            return DeserializeValue(preferenceIndex, returnvalue);
        }
    }
}
