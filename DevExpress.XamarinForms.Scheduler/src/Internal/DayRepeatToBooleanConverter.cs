/*
 * Compares a bound DailyRecurrenceType value with the binding's converter parameter and returns
 * whether they are equal; it works one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler.Internal
{
    public class DayRepeatToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // If either the value or the parameter is not a DailyRecurrenceType, including null,
            // the result is null rather than false.
            if (!(value is DailyRecurrenceType)) return null;
            if (!(parameter is DailyRecurrenceType)) return null;
            DailyRecurrenceType currentValue = (DailyRecurrenceType)value;
            DailyRecurrenceType typeValue = (DailyRecurrenceType)parameter;
            return currentValue == typeValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A binding that writes back from the target reaches this method and throws.
            throw new NotSupportedException();
        }
    }
}
