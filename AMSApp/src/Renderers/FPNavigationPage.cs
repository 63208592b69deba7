/*
 * Provides a navigation page whose bar colours come from store-configured defaults, which each
 * page can override through INavBarPage. Both constructors load the defaults and subscribe to
 * Pushed and Popped. Each pushed page gets a PropertyChanged handler so that colour changes
 * restyle the bar. On UWP the restyling waits for the page's Appearing event and runs on the main
 * thread. Popping recolours the bar for the new top page and calls OnPopped on the removed content
 * pages, and detaching from the parent does the same for the whole stack.
 */
using System;
using Xamarin.Forms;
using FenlaNor.AMS.Xamarin.Forms;
using AMSApp.Helpers;

namespace AMSApp.Renderers
{
    public class SearchBarBackgroundEffect : RoutingEffect
    {
        /// <summary>
        /// Routes to a platform effect registered under this exact identifier; the platform side
        /// must use the same string.
        /// </summary>
        public SearchBarBackgroundEffect() : base("AMSApp.SearchBarBackgroundEffect")
        {
        }
    }

    public class FPNavigationPage : NavigationPage
    {
        /// <summary>
        /// Fallback bar colours, used when a page has no colour of its own or is not an
        /// INavBarPage.
        /// </summary>
        Color _navBackColor;
        Color _navTextColor;

        /// <summary>
        /// Supplies the platform check and main-thread dispatch used when recolouring.
        /// </summary>
        IFPDevice _device = Resolver.Resolve<IFPDevice>();

        public FPNavigationPage()
        {
            Popped += LifetimeNavigationPage_Popped;
            Pushed += FPNavigationPage_Pushed;

            SetNavBarStyles();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // A null parent means the page has been detached, so every page still on the stack is
            // told it was popped.
            if (Parent == null)
            {
                CleanUp();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        void SetNavBarStyles()
        {
            // If the container or the store is missing, both colour fields keep their default
            // values.
            if (AppHelper.FPCurrent.DALContainer != null)
            {
                var container = AppHelper.FPCurrent.DALContainer.UserContext.GetStore();
                if (container != null)
                {
                    _navBackColor = Color.FromUint((uint)container.IOSAssessmentEntryAppNavBarBackgroundColor);
                    _navTextColor = Color.FromUint((uint)container.IOSAssessmentEntryAppNavBarForeColor);
                }
            }
        }

        public FPNavigationPage(Page page) : base(page)
        {
            Popped += LifetimeNavigationPage_Popped;
            Pushed += FPNavigationPage_Pushed;

            SetNavBarStyles();

            // Removing the handler before adding it keeps one subscription even if the same page
            // object is reused.
            page.PropertyChanged -= TypedPage_PropertyChanged;
            page.PropertyChanged += TypedPage_PropertyChanged;
            UpdateBackgroundColor(page as INavBarPage);
        }


        private void FPNavigationPage_Pushed(object sender, NavigationEventArgs e)
        {
            this.CurrentPage.PropertyChanged -= TypedPage_PropertyChanged;
            this.CurrentPage.PropertyChanged += TypedPage_PropertyChanged;
            // On UWP, recolouring waits for the page's Appearing event instead of happening during
            // the push.
            if (_device.RuntimePlatform == _device.UWP)
            {
                this.CurrentPage.Appearing -= CurrentPage_Appearing;
                this.CurrentPage.Appearing += CurrentPage_Appearing;
                return;
            }
            UpdateBackgroundColor(this.CurrentPage as INavBarPage);
        }

        private void CurrentPage_Appearing(object sender, EventArgs e)
        {
            UpdateBackgroundColor(this.CurrentPage as INavBarPage);
        }

        void UpdateBackgroundColor(INavBarPage typedPage)
        {
            if (_device.RuntimePlatform == _device.UWP)
            {
                // Queued on the main thread so bar properties are set from the UI thread.
                _device.BeginInvokeOnMainThread(() => { UpdateBackgroundColorInternal(typedPage); });
                return;
            }
            UpdateBackgroundColorInternal(typedPage);
        }

        void UpdateBackgroundColorInternal(INavBarPage typedPage)
        {

            if (typedPage == null)
            {
                BarBackgroundColor = _navBackColor;
                BarTextColor = _navTextColor;
                return;
            }
            // NamedColors.Default marks an unset page colour; for example, a page with only
            // NavTextColor set keeps the default background but gets its own text colour.
            BarBackgroundColor = typedPage.NavBackgroundColor == NamedColors.Default ? _navBackColor : typedPage.NavBackgroundColor;
            BarTextColor = typedPage.NavTextColor == NamedColors.Default ? _navTextColor : typedPage.NavTextColor;
        }

        void TypedPage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A StatusBarStyle change also triggers a full bar recolour.
            if (e.PropertyName == FPContentPage.NavBackgroundColorProperty.PropertyName || e.PropertyName == FPContentPage.NavTextColorProperty.PropertyName || e.PropertyName == FPContentPage.StatusBarStyleProperty.PropertyName)
            {
                INavBarPage page = sender as INavBarPage;
                if (page != null)
                {
                    UpdateBackgroundColor(page);
                }
            }
        }

        void LifetimeNavigationPage_Popped(object sender, NavigationEventArgs e)
        {
            // Inside Popped, CurrentPage is already the page now on top, so the bar takes that
            // page's colours.
            UpdateBackgroundColor(this.CurrentPage as INavBarPage);
            CleanUp(e.Page);
        }

        void CleanUp(Page page)
        {
            if (page is FPContentPage)
                ((FPContentPage)page).OnPopped();

            // A popped TabbedPage is not an FPContentPage itself, so each FPContentPage tab is
            // notified separately.
            if (page is TabbedPage)
            {
                foreach (var p in ((TabbedPage)page).Children)
                {
                    var fp = p as FPContentPage;
                    if (fp != null)
                        fp.OnPopped();
                }
            }
        }

        public static FPNavigationPage Create(Page page)
        {
            return new FPNavigationPage(page);
        }

        public static FPNavigationPage Create()
        {
            return new FPNavigationPage();
        }

        /// <summary>
        /// Builds exactly the same page as Create(page).
        /// </summary>
        public static FPNavigationPage CreateWithAppColors(Page page)
        {
            return new FPNavigationPage(page);
        }


        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
        /// <summary>
        /// Calls OnPopped for every content page on the stack without removing any of them.
        /// </summary>
        public void CleanUp()
        {
            foreach (var p in Navigation.NavigationStack)
            {
                CleanUp(p);
            }
        }
    }

    public static class ListViewExtensions
    {
        /// <summary>
        /// Sets the property to the light value or the dark value, following the current app theme.
        /// </summary>
        public static void SetAppTheme(this ListView listView, BindableProperty property, Color light, Color dark)
        {
            listView.SetOnAppTheme(property, light, dark);
        }
    }
}
