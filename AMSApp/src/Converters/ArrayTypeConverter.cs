/*
 * Splits the binding's string parameter on commas into a string array and ignores the bound value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    public class ArrayTypeConverter : System.ComponentModel.TypeConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var s = parameter as string;
            // Pieces are not trimmed, so "a, b" gives "a" and " b". A null or non-string parameter
            // gives an empty array.
            if(s != null)
                return s.Split(',');
            
            return new string[0];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
