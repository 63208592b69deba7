/*
 * Carousel page that copies state from its current child into its own navigation bar settings.
 * Each time the current page changes, it can copy the child's title, copies nav colours from
 * children implementing INavBarPage, and calls IsCurrentPage on children implementing
 * ICarouselAwarePage.
 */
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin;

namespace AMSApp.Renderers
{
    public class FPCarouselPage : CarouselPage, INavBarPage
    {
        public static readonly BindableProperty NavBackgroundColorProperty =
           BindableProperty.Create("NavBackgroundColor",
               typeof(Color), typeof(FPCarouselPage), NamedColors.Default,
               BindingMode.TwoWay);

        public static readonly BindableProperty NavTextColorProperty =
            BindableProperty.Create("NavTextColor",
                typeof(Color), typeof(FPCarouselPage), NamedColors.Default,
                BindingMode.TwoWay);

        public static readonly BindableProperty StatusBarStyleProperty =
          BindableProperty.Create("StatusBarStyle",
              typeof(StatusBarStyle), typeof(FPCarouselPage), StatusBarStyle.Default,
              BindingMode.TwoWay);

        /// <summary>
        /// When true, the carousel's Title follows the current child page's Title on every page
        /// change.
        /// </summary>
        public bool TitleMatchesChild { get; set; }


        public Color NavBackgroundColor
        {
            get { return (Color)GetValue(FPContentPage.NavBackgroundColorProperty); }
            set { SetValue(FPContentPage.NavBackgroundColorProperty, value); }
        }

        public Color NavTextColor
        {
            get { return (Color)GetValue(FPContentPage.NavTextColorProperty); }
            set { SetValue(FPContentPage.NavTextColorProperty, value); }
        }

        public StatusBarStyle StatusBarStyle
        {
            get { return (StatusBarStyle)GetValue(FPContentPage.StatusBarStyleProperty); }
            set { SetValue(FPContentPage.StatusBarStyleProperty, value); }
        }

        /// <summary>
        /// The updates run before the base call, so anything reacting to the base page-change
        /// notification sees the new title and colours.
        /// </summary>
        protected override void OnCurrentPageChanged()
        {
            UpdateBasedOnCurrentPage();

           
            base.OnCurrentPageChanged();
        }

        private void UpdateBasedOnCurrentPage()
        {
            if (TitleMatchesChild)
            {
                Title = CurrentPage.Title;
            }

            // Children that do not implement INavBarPage leave the previous colours in place.
            INavBarPage currentPage = CurrentPage as INavBarPage;
            if (currentPage != null)
            {
                NavBackgroundColor = currentPage.NavBackgroundColor;
                NavTextColor = currentPage.NavTextColor;
            }

            // Lets the newly shown child know it has become current.
            ICarouselAwarePage carouselAwarePage = CurrentPage as ICarouselAwarePage;
            if (carouselAwarePage != null)
            {
                carouselAwarePage.IsCurrentPage();
            }
        }
    }
}
