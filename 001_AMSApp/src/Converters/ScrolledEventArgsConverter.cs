using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// After a list scrolls, the item now shown first: the list comes as the parameter, its position
    /// in the event. When the item cannot be found the event itself is passed on.
    /// </summary>
    public class ScrolledEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ItemsViewScrolledEventArgs e && parameter is ItemsView itemsView && itemsView.ItemsSource != null && e.FirstVisibleItemIndex >= 0)
            {
                var index = 0;
                foreach (var item in itemsView.ItemsSource)
                {
                    if (index++ == e.FirstVisibleItemIndex)
                    {
                        return item;
                    }
                }
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
