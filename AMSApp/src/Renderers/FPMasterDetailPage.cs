/*
 * Flyout page that applies default safe-area settings when built and carries a two-way bindable
 * Badge count, default 0.
 */
using AMSApp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Renderers
{
    public class FPMasterDetailPage : FlyoutPage
    {
        public FPMasterDetailPage()
        {
            SafeAreaHelper.SetDefaultPageSettings(this, true);
        }

        #region Badge

        public static readonly BindableProperty BadgeProperty = BindableProperty.Create(nameof(Badge), typeof(int), typeof(FPMasterDetailPage), 0, BindingMode.TwoWay);

        public int Badge
        {
            get { return (int)GetValue(BadgeProperty); }
            set { SetValue(BadgeProperty, value); }
        }
        #endregion

        public void SetDetail(Page page)
        {
            // CleanUp runs on the outgoing detail only when it is an FPNavigationPage; other page
            // types are simply replaced.
            if (Detail != null && Detail is FPNavigationPage navPage)
                navPage.CleanUp();

            Detail = page;
        }
    }
}
