/*
 * Compares a bound monthly recurrence type with a converter parameter to give a boolean, and
 * exposes a stack layout's binding context as a weekly recurrence view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	public class MonthlyRecurrenceTypeToBooleanConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			MonthlyRecurrenceType? modelValue = value as MonthlyRecurrenceType?;
			MonthlyRecurrenceType? parameterValue = parameter as MonthlyRecurrenceType?;
			// Gives null rather than false when either side is not a MonthlyRecurrenceType.
			if(modelValue== null || parameterValue == null)
				return null;
			return modelValue.Value == parameterValue.Value;
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			// One-way only: converting back always throws.
			throw new NotSupportedException();
		}
	}
	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WeekRadioGroup : StackLayout {
		/// <summary>
		/// The cast throws if BindingContext holds another type.
		/// </summary>
		public WeeklyRecurrenceViewModel WeekModel { get { return (WeeklyRecurrenceViewModel)BindingContext; } }
		public WeekRadioGroup () {
			InitializeComponent ();
		}
	}
}
