/*
 * Wraps a mapping's Xamarin.Forms value converter so it can serve as both
 * ISchedulerMappingConverter and IValueConverter. Every call is forwarded to the wrapped
 * converter, with the parameter packed together with the scheduler in a
 * SchedulerMappingConverterParameter and with InvariantCulture as the culture.
 */
using System;

namespace DevExpress.XamarinForms.Scheduler.Internal  {
    public class SchedulerMappingConverterWrapper : ISchedulerMappingConverter, Xamarin.Forms.IValueConverter {
        Xamarin.Forms.IValueConverter converter;
        SchedulerDataStorage scheduler;
        public static SchedulerMappingConverterWrapper Create(Mapping m, SchedulerDataStorage scheduler) {
            // Returns null when the mapping has no converter, so callers must handle a missing
            // wrapper.
            if(m.Converter == null)
                return null;
            return new SchedulerMappingConverterWrapper(m.Converter, scheduler);
        }
        public SchedulerMappingConverterWrapper(Xamarin.Forms.IValueConverter converter, SchedulerDataStorage scheduler) {
            this.converter = converter;
            this.scheduler = scheduler;
        }
        public object Convert(object obj, Type targetType, object parameter) {
            return converter.Convert(obj, targetType, CreateParameter(parameter), System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// The culture argument is not forwarded; all four methods pass InvariantCulture, so
        /// conversions do not vary with the caller's culture.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            return converter.Convert(value, targetType, CreateParameter(parameter), System.Globalization.CultureInfo.InvariantCulture);
        }
        public object ConvertBack(object obj, Type targetType, object parameter) {
            return converter.ConvertBack(obj, targetType, CreateParameter(parameter), System.Globalization.CultureInfo.InvariantCulture);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            return converter.ConvertBack(value, targetType, CreateParameter(parameter), System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// A new parameter object is made on each call, pairing the scheduler with the caller's own
        /// parameter.
        /// </summary>
        SchedulerMappingConverterParameter CreateParameter(object parameter) {
            return new SchedulerMappingConverterParameter(scheduler, parameter);
        }
    }
}
