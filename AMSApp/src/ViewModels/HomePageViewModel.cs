using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using AMSApp.Helpers;

using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The app's home pages (Home 1 to 4 on the menu): each is a preference holding report blocks,
    /// one per row of its first column, which the home page dashboard shows as tiles. A block
    /// shown in place carries its report; a block rendered as a tile, or one that asks for a
    /// person first, opens on tap.
    /// </summary>
    public class HomePageViewModel
    {
        /// <summary>
        /// Every block of the preference, in row order, so that a block's RowIndex is its index in
        /// the list; empty when the user has no such preference.
        /// </summary>
        public static IList<ConfigurableHomePageBlockSettings> GetBlockSettings(IDataAccess dal, UserContext userContext, PreferenceStringIds preference)
        {
            var result = new List<ConfigurableHomePageBlockSettings>();
            string preferences = ConfigurableHomePageBlockSettings.GetPreferenceString(dal, userContext.User, userContext.Role, userContext.RoleMembership, userContext.Region, preference);
            if (string.IsNullOrEmpty(preferences))
                return result;

            string[] rows = preferences.Split(ConfigurableHomePageBlockSettings.ColumnSeperator)[0].Split(ConfigurableHomePageBlockSettings.RowSeperator);
            for (int rowIndex = 0; rowIndex < rows.Length; rowIndex++)
            {
                var settings = new ConfigurableHomePageBlockSettings();
                settings.Find(userContext.User, userContext.Role, userContext.RoleMembership, userContext.Region, preference, 0, rowIndex, preferences);
                result.Add(settings);
            }
            return result;
        }

        /// <summary>
        /// A tile per active block, named by its title and pictured by its report's icon.
        /// </summary>
        public static async Task<IList<ITileListItem>> GetItems(UserContext userContext, PreferenceStringIds preference, IDataAccess dal, int siteId, SiteParametersContext store, INavigationManager navigationManager)
        {
            var result = new List<ITileListItem>();
            var urlResolver = new StoredFileImageUrlResolver(siteId);
            foreach (ConfigurableHomePageBlockSettings settings in GetBlockSettings(dal, userContext, preference))
            {
                if (!settings.ItemActive(dal, userContext.Region))
                    continue;

                var reportLayout = new ReportLayout();
                if (!ReportLayoutOrm.Find(reportLayout, dal.Orm, settings.BlockSettings.ReportLayoutId, false))
                    reportLayout = null;

                ReportViewModel model = null;
                if (!settings.BlockSettings.RenderAsTile && !settings.BlockSettings.RequirePersonSelection)
                {
                    model = new ReportViewModel(AppHelper.FPCurrent.DALContainer, new HomePageReportParamsLoader(userContext, preference, settings.RowIndex, null))
                    {
                        NavigationManager = navigationManager
                    };
                    model.AddHandlers();
                    await model.Load();
                }

                string imageUrl = reportLayout == null ? null : urlResolver.GetImagePathFromStoredFileId(reportLayout.IconImage);
                result.Add(new ReportItemViewModel(settings, HomePageReportParamsLoader.GetTitle(settings.BlockSettings, reportLayout), imageUrl, store, model));
            }
            return result;
        }

        /// <summary>
        /// The kinds of people the report is for, in the order athletes, staff, opponents,
        /// athletes and staff, athletes and opponents.
        /// </summary>
        public static IList<AssessmentDefaultShowMode> GetShowModesForReportLayout(ReportLayout layout)
        {
            var result = new List<AssessmentDefaultShowMode>();
            if (layout.IncludeAthletes)
                result.Add(AssessmentDefaultShowMode.Athletes);
            if (layout.IncludeStaff)
                result.Add(AssessmentDefaultShowMode.Staff);
            if (layout.IncludeOpponents)
                result.Add(AssessmentDefaultShowMode.Opponents);
            if (layout.IncludeAthletesAndStaff)
                result.Add(AssessmentDefaultShowMode.BothAthletesAndStaff);
            if (layout.IncludeAthletesAndOpponents)
                result.Add(AssessmentDefaultShowMode.BothAthletesAndOpponents);
            return result;
        }

        /// <summary>
        /// The person list starts as the block shows its people: its show mode, current members
        /// only or not, and its group when it names exactly one.
        /// </summary>
        public static PersonFilterOptions GetFilterOptions(ConfigurableHomePageBlockSettings settings)
        {
            ReportBlockSettings blockSettings = settings.BlockSettings;
            return new PersonFilterOptions
            {
                ShowMode = blockSettings.ShowMode,
                CurrentGroupMembersOnly = blockSettings.CurrentGroupMembersOnly,
                GroupId = blockSettings.GroupIds != null && blockSettings.GroupIds.Length == 1 ? blockSettings.GroupIds[0] : -1
            };
        }
    }
}
