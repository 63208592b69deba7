using System;
using System.Globalization;
using System.Linq;
using AMSApp.ViewModels;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// How many of the bound items are checked, e.g. for a filter's "3" badge; no items gives 0.
    /// </summary>
    public class SelectedCheckableItemCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is System.Collections.IEnumerable items ? items.OfType<ICheckableItem>().Count(x => x.Checked) : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
