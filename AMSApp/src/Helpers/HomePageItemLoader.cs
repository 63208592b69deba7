/*
 * Supplies the dashboard tiles for a home page preference by asking HomePageViewModel for report
 * items, and merges refreshed tiles into existing ones. Navigation is passed as a function, so the
 * current navigation manager is fetched each time items are loaded.
 */
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    public class HomePageItemLoader : IListItemLoader
    {
        private UserContext _userContext;
        private SiteParametersContext _store;
        private PreferenceStringIds _preference;
        /// <summary>
        /// Invoked on every GetLayoutItems call, so it must return a manager by the time tiles are
        /// first loaded.
        /// </summary>
        private Func<INavigationManager> _navigationManager;

        public HomePageItemLoader(UserContext userContext, SiteParametersContext store, PreferenceStringIds preference, Func<INavigationManager> navigationManager) {
            _navigationManager = navigationManager;
            _userContext = userContext;
            _store = store;
            _preference = preference;
        }

        /// <summary>
        /// Home page tiles are reports, which bring their images with them, so no stored files are
        /// needed.
        /// </summary>
        public IList<StoredFile> GetStoredFiles(IDataAccess dal)
        {
            return new List<StoredFile>();
        }

        public async Task<List<ITileListItem>> GetLayoutItems(IDataAccess dal)
        {
            var result = new List<ITileListItem>();
            var items = await HomePageViewModel.GetItems(_userContext, _preference, dal, _store.SiteId, _store, _navigationManager());
            result.AddRange(items);
            return result;
        }

        /// <summary>
        /// Both items must be ReportItemViewModel or the casts throw InvalidCastException. After
        /// AssessmentLayoutItemLoader.Work runs on the pair, the existing tile takes the new tile's
        /// report Model.
        /// </summary>
        public void Update(ITileListItem newItem, ITileListItem existing)
        {
            var newReportItem = (ReportItemViewModel)newItem;
            var existingReportItem = (ReportItemViewModel)existing;
            AssessmentLayoutItemLoader.Work(newItem, existing, _store);
            existingReportItem.Model = newReportItem.Model;
        }
    }

}
