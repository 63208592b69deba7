using System;
using System.Globalization;
using FenlaNor.AMS.App;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// A row of a session's exercise list gives the session exercise it shows.
    /// </summary>
    public class SCEntitySessionExerciseListItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is SCEntitySessionExerciseListItem item ? item.Element : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
