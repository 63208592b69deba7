using System;
using System.Globalization;
using Xamarin.Forms;
using FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.Converters
{
    public class AlphaConverter : IValueConverter
    {
        private static readonly AlphaConverter InstanceField = new AlphaConverter();
        public static AlphaConverter Instance { get { return InstanceField; } }

        /// <summary>
        /// value must be a Color or the cast throws. The parameter is invariant text (as XAML gives
        /// it, e.g. ".5"), whatever the device's culture.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color color = (Color)value;
            if(parameter!=null)
            {
                String s = parameter.ToString();
                double a = 0.0;
                if(double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out a))
                {
                    // The parsed value replaces the alpha. Color.FromRgba expects 0 to 1.
                    color = Color.FromRgba(color.GetRed(), color.GetGreen(), color.GetBlue(), a);
                }
            }
            return color;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
