/*
 * Builds the report parameters for one configured home page block, chosen by a preference and the
 * block's position in the user's block list. GetParams gets the block settings through the static
 * GetSettings and loads the block's report layout. It then resolves the date range using the
 * site's central time zone offset and collects person and group ids into a new ReportParams.
 * Parameters passed to SetParams take precedence over all of this. GetTitle and GetReportName
 * choose the heading shown for the block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using AMSApp.ViewModels;

namespace AMSApp.Helpers
{
    public class HomePageReportParamsLoader : IReportParamsLoader
    {
        PreferenceStringIds _preference;
        int _index;
        IList<int> _personIds;
        UserContext _userContext;
        /// <summary>
        /// Set only by SetParams; while it is non-null, GetParams returns it unchanged and never
        /// touches the data access layer.
        /// </summary>
        ReportParams _override;

        public HomePageReportParamsLoader(UserContext userContext, PreferenceStringIds preference, int index, IList<int> personIds)
        {
            _userContext = userContext;
            _preference = preference;
            _index = index;
            _personIds = personIds;
        }

        /// <summary>
        /// Returns null rather than throwing when index falls outside the block list, for example
        /// index 3 with only three blocks, or any negative index.
        /// </summary>
        public static ConfigurableHomePageBlockSettings GetSettings(IDataAccess dataAccess, UserContext userContext, PreferenceStringIds preference, int index)
        {
            ConfigurableHomePageBlockSettings result = null;
            IList<ConfigurableHomePageBlockSettings> blockSettings = HomePageViewModel.GetBlockSettings(dataAccess, userContext, preference);
            if (index >= 0 && index < blockSettings.Count)
            {
                result = blockSettings[index];
            }

            return result;
        }

        public ConfigurableHomePageBlockSettings GetSettings(IDataAccess dal)
        {
            return GetSettings(dal, _userContext, _preference, _index);
        }

        public void SetParams(ReportParams reportParams)
        {
            _override = reportParams;
        }

        public ReportParams GetParams(IDataAccess dal)
        {
            // An override set through SetParams wins even if the block settings have since changed
            // or been removed.
            if (_override != null)
                return _override;

            ReportParams result = null;
            ConfigurableHomePageBlockSettings settings = GetSettings(dal);

            if (settings != null)
            {
                ReportBlockSettings setting = settings.BlockSettings;
                SiteParametersContext site = SiteHelper.GetStore(_userContext.Region, _userContext.Role);
                DateTime fromDate = FP.UnknownDate, toDate = FP.UnknownDate;
                ReportLayout reportLayout = new ReportLayout();

                // If the layout id no longer matches a stored layout, result stays null, just as
                // it does when the block settings are missing.
                if (ReportLayoutOrm.Find(reportLayout, dal.Orm, setting.ReportLayoutId, false))
                {
                    ConfigurableHomePageBlockSettings.ResolveStartAndEndDates(site.SiteCentralTimeZoneOffsetMinutes,
                        settings, (ReportDefaultDateRangeType)reportLayout.DefaultDateRange, out fromDate, out toDate,
                        (ReportBlockDateRangeIds)reportLayout.DefaultDateStartOffset, (ReportBlockDateRangeIds)reportLayout.DefaultDateEndOffset);

                    IList<int> personIds = ConfigurableHomePageBlockSettings.GetPersonIds(settings);

                    // Person ids given to the constructor replace the ones saved in the block
                    // settings, even when the given list is empty.
                    if (_personIds != null)
                    {
                        personIds = _personIds;
                    }

                    // load the known groups (for group map)
                    GroupManagerDal.LoadGroupsFromDal(GroupOrm.FindAll(dal.Orm));

                    // The known groups are loaded before the group ids for the block are resolved.
                    int[] groupIds = ConfigurableHomePageBlockSettings.GetGroupIds(dal, site, settings, _userContext.ToRoleMember(), true);

                    result = new ReportParams()
                    {
                        ReportLayoutId = setting.ReportLayoutId,
                        FromDate = fromDate,
                        ToDate = toDate,
                        PersonIds = personIds == null ? null : personIds.ToArray(),
                        GroupIds = groupIds,
                        CurrentGroupMembersOnly = setting.CurrentGroupMembersOnly,
                        IncludeSubGroups = setting.IncludeSubGroups,
                        ShowMode = setting.ShowMode,
                        CustomSelections = setting.CustomSelections,
                        Title = GetTitle(setting, reportLayout),
                        IncludeSubGroupMembers = setting.IncludeSubGroupMembers
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// When UseCustomTitle is set, CustomTitle is used as it stands, even if it is null or
        /// empty. With no layout the title is an empty string.
        /// </summary>
        public static string GetTitle(ReportBlockSettings settings, ReportLayout reportLayout)
        {
            string title = string.Empty;

            if (settings.UseCustomTitle)
            {
                title = settings.CustomTitle;
            }
            else if (reportLayout != null)
            {
                title = GetReportName(reportLayout);
            }

            return title;
        }

        public static string GetReportName(ReportLayout reportLayout)
        {
            string result;
            // Prefers the short name. A null or empty ShortName falls back to the full Name.
            if (string.IsNullOrEmpty(reportLayout.ShortName))
            {
                result = reportLayout.Name;
            }
            else
            {
                result = reportLayout.ShortName;
            }

            return result;
        }
    }
}
