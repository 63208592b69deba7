/*
 * Numbers naming each setting of a configurable home page report block, such as its layout, date
 * range, selected groups, athletes and roles, view mode, page size and title. Each member has an
 * explicit value, so reordering the members leaves their numbers unchanged; 13 and 28 are not
 * assigned, and BooleanPreferences is the highest at 34.
 */
namespace FenlaNor.AMS.AMSData
{
    public enum ConfigurableHomePageReportBlockPreferenceIndex
    {
        HomePageBlockType = 0,
        ReportLayoutId = 1,
        DateRangeFrom = 2,
        UniqueId = 3,
        ShowLatest = 4,
        GroupIds = 5,
        AthleteIds = 6,
        ConfigurableHomePageBlockType = 7,
        ShowMode = 8,
        CurrentGroupMembersOnly = 9,
        RoleIds = 10,
        ReportSettings = 11,
        DateRangeTo = 12,
        Items1 = 14,
        Items2 = 15,
        PageSize = 16,
        ViewMode = 17,
        Gender = 18,
        ColumnCount = 19,
        SelectedRegionId = 20,
        CustomSelections = 21,
        DateFromLiteral = 22,
        DateToLiteral = 23,
        CustomTitle = 24,
        UseCustomTitle = 25,
        IncludeSubGroups = 26,
        RequirePersonSelection = 27,
        IncludeSubGroupMembers = 29,
        ColumnIndex = 30,
        IncludeRecordsWithoutData = 31,
        RenderAsTile = 32,
        HideReportToolbar = 33,
        BooleanPreferences = 34
    }
}
