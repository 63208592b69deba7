/*
 * Converts between strings and DateTimeRange values for type-descriptor consumers, parsing and
 * formatting with the given culture and returning null instead of throwing when conversion fails.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DevExpress.XamarinForms.Scheduler {
	public class DateTimeRangeTypeConverter : StringConverter {
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			string str = value as string;
			if (string.IsNullOrEmpty(str))
				return null;
			DateTimeRange result;
			if (DateTimeRange.TryParse(str, culture, out result))
				return result;
			return null;
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if (!(value is DateTimeRange))
				return null;
			// The culture-formatted text is returned whatever destinationType asks for.
			return ((DateTimeRange)value).ToString(culture);
		}
	}
}
