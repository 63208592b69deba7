/*
 * A busy page whose layout loads from XAML, optionally bound to a BusyViewModel, plus a typed
 * helper for reading app-wide resources.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.SC;
using Xamarin.Forms;

namespace AMSApp.Views
{
	public partial class BusyPage2 : ContentPage
	{
        public static T TryGetResourceByName<T>(string resourceName, T defaultValue)
        {
            object res;
            Application.Current.Resources.TryGetValue(resourceName, out res);
            // A missing key leaves res null, and null or a value of another type fails the
            // pattern, so defaultValue is returned.
            if(res is T t) return t;
            return defaultValue;
        }

		public BusyPage2 ()
		{
			InitializeComponent ();
		}

        /// <summary>
        /// Chaining to this() builds the XAML before the binding context is set.
        /// </summary>
        public BusyPage2(BusyViewModel model) : this()
        {
            BindingContext = model;
        }
	}
}
