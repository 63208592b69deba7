using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AMSApp.Helpers.Interfaces;
using Xamarin.Forms;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Navigates by model: the mappings build the page for a model (optionally a named page), and
    /// the page goes onto the navigation given, or, for a flyout page, onto its detail's
    /// navigation. The stacks list the models (binding contexts) of the pages on them.
    /// </summary>
    public class NavigationHelper : INavigationHelper
    {
        private readonly IFPNavigation _navigation;
        private readonly FlyoutPage _flyoutPage;
        private readonly INavigationHelperMappings _mappings;

        public NavigationHelper(IFPNavigation navigation, INavigationHelperMappings mappings)
        {
            _navigation = navigation;
            _mappings = mappings;
        }

        public NavigationHelper(FlyoutPage flyoutPage, INavigationHelperMappings mappings)
        {
            _flyoutPage = flyoutPage;
            _mappings = mappings;
        }

        private IFPNavigation Navigation
        {
            get
            {
                if (_navigation != null)
                {
                    return _navigation;
                }

                var page = _flyoutPage?.Detail ?? _flyoutPage;
                return page == null ? null : FPNavigationFactory.Get(page.Navigation);
            }
        }

        public IList<object> NavigationStack => Navigation.NavigationStack.Select(x => x.BindingContext).ToList();

        public IList<object> ModalStack => Navigation.ModalStack.Select(x => x.BindingContext).ToList();

        /// <summary>
        /// Does nothing when no page on the stack shows before.
        /// </summary>
        public async Task InsertBefore<T, K>(T model, string pageName, K before)
        {
            var beforePage = Navigation.NavigationStack.FirstOrDefault(x => Equals(x.BindingContext, before));
            if (beforePage != null)
            {
                var page = await _mappings.GetPage(model, pageName);
                Navigation.InsertPageBefore(page, beforePage);
            }
        }

        /// <summary>
        /// The page becomes the detail (in its own navigation page) of this flyout page, or of the
        /// app's main page when that is a flyout page; the flyout closes.
        /// </summary>
        public async Task SetDetail<T>(T model)
        {
            var flyoutPage = _flyoutPage ?? Application.Current.MainPage as FlyoutPage;
            if (flyoutPage != null)
            {
                var page = await _mappings.GetPage(model);
                flyoutPage.Detail = new NavigationPage(page);
                flyoutPage.IsPresented = false;
            }
        }

        public async Task PushWithNavigationAsync<T>(T model)
        {
            var page = await _mappings.GetPage(model);
            await Navigation.PushModalAsync(new NavigationPage(page));
        }

        public async Task SetMainNavigationPage<T>(T model)
        {
            var page = await _mappings.GetPage(model);
            Application.Current.MainPage = new NavigationPage(page);
        }

        public async Task SetMainPage<T>(T model)
        {
            Application.Current.MainPage = await _mappings.GetPage(model);
        }

        public Task PopModalAsync() => Navigation.PopModalAsync();

        public Task PopToRootAsync() => Navigation.PopToRootAsync();

        public Task PopAsync() => Navigation.PopAsync();

        public Task PopModalFormSheetAsync() => Navigation.PopModalFormSheetAsync();

        public Task PushAsync<T>(T model) => PushAsync(model, string.Empty);

        public async Task PushAsync<T>(T model, string pageName)
        {
            var page = await _mappings.GetPage(model, pageName);
            await Navigation.PushAsync(page);
        }

        public Task PushModalFormSheetAsync<T>(T model) => PushModalFormSheetAsync(model, string.Empty);

        public async Task PushModalFormSheetAsync<T>(T model, string view)
        {
            var page = await _mappings.GetPage(model, view);
            await Navigation.PushModalFormSheetAsync(page);
        }

        public Task PushModalAsync<T>(T model) => PushModalAsync(model, string.Empty);

        public async Task PushModalAsync<T>(T model, string view)
        {
            var page = await _mappings.GetPage(model, view);
            await Navigation.PushModalAsync(page);
        }
    }
}
