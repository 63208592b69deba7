/*
 * Maps view-model types to page factories and builds pages for them. Callers register a factory
 * for each exact runtime type. GetPage looks up the model's type, awaits that factory with an
 * optional page name and, for models implementing ISupportNavigationManager, gives them a
 * NavigationManager wrapping the new page. The static Instance holds the registrations that
 * NavigationManager passes to each NavigationHelper. SetPage uses the same lookup to put a menu
 * item's view model into the flyout detail area.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Xamarin.Core;
using Xamarin.Forms;
using AMSApp.Helpers.Interfaces;
using System.Threading.Tasks;
using AMSApp.ViewModels;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Forms;
using AMSApp.Renderers;

namespace AMSApp.Helpers
{
    public class NavigationHelperMappings : INavigationHelperMappings
    {
        /// <summary>
        /// Resolved when the object is built, so for Instance this happens on first use of the
        /// type.
        /// </summary>
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();

        private Dictionary<Type, Func<object, string, Task<Page>>> _registered = new Dictionary<Type, Func<object, string, Task<Page>>>();

        public static NavigationHelperMappings Instance = new NavigationHelperMappings();


        public static class Pages
        {
            /// <summary>
            /// Values for the pageName argument that registered factories receive; GetPage without
            /// a name passes an empty string instead.
            /// </summary>
            public const string FilterPage = "FilterPage";
            public const string SelectableItemPage = "SelectableItemPage";
            public const string EditExercisePage = "EditExercisePage";
            public const string SCPersonSessionDetailPage = "SCPersonSessionDetailPage";
            public const string SCPersonSessionPage = "SCPersonSessionPage";
            public const string SelectExercisePage = "SelectExercisePage";
            public const string SelectVideoLibraryItemPage = "SelectVideoLibraryItemPage";
            public const string SCEntitySessionExerciseViewPage = "SCEntitySessionExerciseViewPage";
            public const string ZonePickerPage = "ZonePickerPage";
        }

        
        public Task<Page> GetPage<T>(T model) => GetPage(model, string.Empty);

        public async Task<Page> GetPage<T>(T model, string pageName)
        {
            // The lookup uses the runtime type, so a subclass of a registered type finds nothing
            // and the method returns null.
            if (_registered.TryGetValue(model.GetType(), out var del))
            {
                var page = await del(model, pageName);

                if (model is ISupportNavigationManager)
                {
                    ((ISupportNavigationManager)model).NavigationManager = new NavigationManager(page);
                }

                return page;
            }

            return null;
        }

        public void Register(Type type, Func<object, string, Task<Page>> x)
        {
            // A later registration for the same type replaces the earlier one.
            _registered[type] = x;
        }

        public void Register(Type type, Func<object, string, Page> x)
        {
            // Wraps a synchronous factory in a completed task so both overloads share one
            // dictionary.
            _registered[type] = (a, b) => Task.FromResult(x(a, b));
        }

        public static FlyoutLayoutBehavior GetMasterBehaviour()
        {
            var device = Resolver.Resolve<IFPDevice>();
            // Popover is the result on every platform, including Mac.
            var masterBehaviour = FlyoutLayoutBehavior.Popover;

            if (device.RuntimePlatform == FenlaNor.AMS.Xamarin.Core.DeviceHelper.Mac)
            {
                masterBehaviour = FlyoutLayoutBehavior.Popover;
            }

            return masterBehaviour;
        }

        public async Task SetPage(FenlaNor.AMS.AMSData.MenuItem menuItem, FPMasterDetailPage mainPage, DbAccessLayerContainer dalContainer, IPlatformApp platformApp, IAMSStrings amsStrings, SiteParametersContext store)
        {
            var vm = await MenuViewModel.GetPage(dalContainer, menuItem, platformApp, amsStrings, store);
            var page = await GetPage<object>(vm);

            if (vm is ISupportNavigationManager supportNavigationManager)
            {
                supportNavigationManager.NavigationManager = new NavigationManager(page);
            }

            mainPage.SetDetail(new FPNavigationPage(page));
        }
    }
}
