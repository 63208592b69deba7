using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// The disclosure arrow of an expandable row: turned down while the row is expanded, pointing
    /// right while it is collapsed.
    /// </summary>
    public class BoolToDisclosureImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ImageSource.FromFile(value is bool expanded && expanded ? "discrotated245.png" : "disclosureindicator.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
