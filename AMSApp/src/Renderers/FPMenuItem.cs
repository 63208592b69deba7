/*
 * Menu item with an added two-way bindable IsVisible flag that defaults to true.
 */
using AMSApp.Helpers;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class FPMenuItem : MenuItem
    {
        #region Constructor
        public FPMenuItem()
        {
        }
        #endregion

        #region IsVisible Property
        /// <summary>
        /// Only stores the value; nothing in this class reacts when it changes.
        /// </summary>
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(FPMenuItem), true, BindingMode.TwoWay);

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }
        #endregion
    }
}
