using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// A list's Scrolled event as the app's ScrolledEventArgs: the first, centre and last visible
    /// item indexes, which the calendar uses to find the week on show. Any other value passes on
    /// unchanged.
    /// </summary>
    public class ScrolledEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ItemsViewScrolledEventArgs e)
            {
                return new AMSApp.Helpers.ScrolledEventArgs
                {
                    FirstVisibleItemIndex = e.FirstVisibleItemIndex,
                    CenterItemIndex = e.CenterItemIndex,
                    LastVisibleItemIndex = e.LastVisibleItemIndex
                };
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
