using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// The view model's choice of how a list keeps its place when items are added becomes the
    /// Xamarin.Forms mode of the same name (KeepItemsInView, KeepScrollOffset, KeepLastItemInView);
    /// anything else keeps the items in view.
    /// </summary>
    public class ItemsUpdatingScrollModeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && Enum.TryParse(value.ToString(), out ItemsUpdatingScrollMode mode))
            {
                return mode;
            }
            return ItemsUpdatingScrollMode.KeepItemsInView;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
