/*
 * Builds the page for a configurable home page. With exactly one block, that block's page opens
 * directly; otherwise a tile dashboard opens a report page when a tile is selected. Settings,
 * title and store are read in one short data access scope before any view model is built. A block
 * that needs a person first yields a person picker, which pushes the report for the one chosen
 * person; other blocks load their report layout up front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using AMSApp.ViewModels;

namespace AMSApp.Helpers
{
    public class HomePageHelper
    {
        /// <summary>
        /// Returns a report page, a person picker or a dashboard, or null when the only block needs
        /// a person and its report layout is not found.
        /// </summary>
        public static async Task<ISupportNavigationManager> GetModel(DbAccessLayerContainer dalContainer, PreferenceStringIds dataPreference, PreferenceStringIds titlePreference, IAMSStrings amsStrings)
        {
            IList<ConfigurableHomePageBlockSettings> settings;
            string title = string.Empty;
            SiteParametersContext store;
            using (var dal = dalContainer.OpenDAL())
            {
                settings = HomePageViewModel.GetBlockSettings(dal, dalContainer.UserContext, dataPreference);
                var personPreferenceHelper = PersonPreferenceHelper.Create(dal, dalContainer.UserContext);
                title = personPreferenceHelper.GetString(titlePreference);
                store = dalContainer.UserContext.GetStore();
            }
            if (settings.Count == 1)
            {
                var setting = settings.First();
                return await GetPage(dalContainer, dataPreference, amsStrings, setting, 0);
            }
            // model is declared before the loader so the loader's lambda can read
            // model.NavigationManager later; calling that lambda before the assignment below would
            // throw a NullReferenceException.
            LayoutDashboardViewModel model = null;
            var itemLoader = new HomePageItemLoader(dalContainer.UserContext, store, dataPreference, () => model.NavigationManager);
            model = new LayoutDashboardViewModel(dalContainer, XamarinFormsFPDevice.Create(), itemLoader, title);
            model.ItemSelected += async (s, e) =>
            {
                if (e.Item is ReportItemViewModel item)
                {
                    // Tiles whose Model is already set are left alone. Otherwise the page is built
                    // from the tile's own preference id and row index, and nothing is pushed when
                    // GetPage returns null.
                    if (item.Model == null)
                    {
                        var page = await GetPage(dalContainer, item.Settings.PreferenceId, Xamarin.Forms.DependencyService.Get<IAMSStrings>(), item.Settings, item.Settings.RowIndex);
                        if (page != null)
                        {
                            await model.NavigationManager.GetNavigation().PushAsync(page);
                        }
                    }
                }
            };
            return model;
        }

        /// <summary>
        /// index is the block's row index and is passed on to the report parameters loader.
        /// </summary>
        private static async Task<ISupportNavigationManager> GetPage(DbAccessLayerContainer dalContainer, PreferenceStringIds dataPreference, IAMSStrings amsStrings, ConfigurableHomePageBlockSettings settings, int index)
        {
            if (settings.BlockSettings.RequirePersonSelection)
            {
                using (var dal = dalContainer.OpenDAL())
                {
                    var layout = new ReportLayout();
                    // When no report layout is found, no picker is built and the method falls
                    // through to return null.
                    if (layout.Find(dal.Orm, settings.BlockSettings.ReportLayoutId, false))
                    {
                        var showModes = HomePageViewModel.GetShowModesForReportLayout(layout);
                        var filters = HomePageViewModel.GetFilterOptions(settings);
                        var selectParams = new SelectPersonParams
                        {
                            Title = amsStrings.Select + " " + amsStrings.User,
                            AllowedShowModes = showModes,
                            AllowSingleSelect = true,
                            FilterOptions = filters
                        };
                        var selectPersonPage = new SelectPersonViewModel(dalContainer, selectParams);
                        selectPersonPage.SelectedPersonItemChanged += async (s, e) =>
                        {
                            // Only a selection of exactly one person opens the report; any other
                            // count is ignored.
                            if (e.Item.Count == 1)
                            {
                                var personId = e.Item.First();
                                var paramsLoader = new HomePageReportParamsLoader(dalContainer.UserContext, dataPreference, index, new int[] { personId });
                                var model = new ReportViewModel(dalContainer, paramsLoader);
                                model.AddHandlers();
                                // A new data access scope is opened because this handler runs
                                // after the outer using block has already disposed its connection.
                                using (var dal2 = dalContainer.OpenDAL())
                                {
                                    await model.EnsureReportLayoutIsLoaded(dal2);
                                }
                                await selectPersonPage.NavigationManager.GetNavigation().PushAsync(model);
                            }
                        };
                        return selectPersonPage;
                    }
                }
                return null;
            }
            else
            {
                var paramsLoader = new HomePageReportParamsLoader(dalContainer.UserContext, dataPreference, index, null);
                var model = new ReportViewModel(dalContainer, paramsLoader);
                using (var dal = dalContainer.OpenDAL())
                {
                    await model.EnsureReportLayoutIsLoaded(dal);
                }
                model.AddHandlers();
                return model;
            }
        }
    }
}
