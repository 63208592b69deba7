/*
 * A tab page that puts its tab bar at the bottom on Android. On Android it also turns off swipe
 * paging and sets a light gray bar with black text. On each tab change it calls OnDisappearing on
 * the view models of the other tabs that support it and awaits OnAppearing on the current tab's
 * view model. It can also copy the current tab's title to itself. It raises OnParentSetChanged
 * when it is attached to or detached from a parent.
 */
using AMSApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using System;
using FenlaNor.AMS.App;
using AMSApp.Helpers;

namespace AMSApp.Renderers
{
    public class FPTabbedPage : Xamarin.Forms.TabbedPage
    {
        public bool TitleMatchesChild { get; set; }
        public delegate void OnParentSetHandler(object sender, FenlaNor.AMS.App.TypedEventArgs<bool> e);

        public event OnParentSetHandler OnParentSetChanged;

        private IFPDevice _device = Resolver.Resolve<IFPDevice>();

        /// <summary>
        /// The parameterless constructor always forwards tab changes, with TitleMatchesChild false
        /// until it is set.
        /// </summary>
        public FPTabbedPage()
        {
            Init();
            this.CurrentPageChanged += FPTabbledPage_CurrentPageChanged;
        }

        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.Create("UseSafeArea", typeof(bool), typeof(FPTabbedPage), true, BindingMode.OneWay, propertyChanged: null);

        public bool UseSafeArea
        {
            get
            {
                return (bool)GetValue(FPTabbedPage.UseSafeAreaProperty);
            }
            set
            {
                SetValue(FPTabbedPage.UseSafeAreaProperty, value);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SafeAreaHelper.SetDefaultPageSettings(this, UseSafeArea);
        }

        private void Init()
        {
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            if (_device.RuntimePlatform == _device.Android)
            {
                On<Android>().SetIsSwipePagingEnabled(false);
                this.BarBackgroundColor = Color.LightGray;
                this.BarTextColor = Color.Black;
            }
        }

        /// <summary>
        /// This constructor subscribes to tab changes only when titleMatchesChild is true. Built
        /// with false, the page never forwards appearing or disappearing to its children's view
        /// models.
        /// </summary>
        public FPTabbedPage(bool titleMatchesChild)
        {
            Init();
            TitleMatchesChild = titleMatchesChild;
            if (titleMatchesChild)
                this.CurrentPageChanged += FPTabbledPage_CurrentPageChanged;
        }

        private async void FPTabbledPage_CurrentPageChanged(object sender, EventArgs e)
        {
            
            if (TitleMatchesChild && CurrentPage != null)
            {
                this.Title = CurrentPage.Title;
            }

            // Every tab other than the current one receives OnDisappearing on each change,
            // including tabs that were not visible before.
            foreach (var child in Children)
            {
                if (child != CurrentPage)
                {
                    var x = child.BindingContext as ISupportDisappearing;
                    x?.OnDisappearing();
                }
            }

            var y = CurrentPage?.BindingContext as ISupportAppearing;
            if(y!=null)
            {
               await y.OnAppearing();
            }

        }
        protected override void OnParentSet()

        {
            base.OnParentSet();

            // The event argument is true when the page has just been removed from its parent and
            // false when it has been attached to one.
            OnParentSetChanged?.Invoke(this,new TypedEventArgs<bool>(Parent == null));

        }

    }
}
