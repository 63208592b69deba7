/*
 * Turns scheduler gesture arguments into command parameters. One converter gives a Timeslot for a
 * gesture on empty time, and the other gives the data object behind a tapped appointment.
 */
using System;
using System.Globalization;
using DevExpress.XamarinForms.Scheduler;
using Xamarin.Forms;
using AMSApp.ViewModels;

namespace AMSApp.Converters
{
    public class SchedulerGestureEventArgsToTimeSlotConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var gestureEventsArg = value as SchedulerGestureEventArgs;
            
            // A gesture on an appointment, or one with no interval, is passed on unchanged as the
            // gesture arguments themselves. Any value that is not a SchedulerGestureEventArgs is
            // also passed on unchanged.
            if (gestureEventsArg != null && gestureEventsArg.IntervalInfo!= null && gestureEventsArg.AppointmentInfo == null)
            {
                var timeSlot = new CalendarViewModel.Timeslot
                {
                    Start = gestureEventsArg.IntervalInfo.Start,
                    End = gestureEventsArg.IntervalInfo.End,
                    AllDay = gestureEventsArg.IntervalInfo.AllDay
                };
                return timeSlot;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class SchedulerGestureEventArgsToAppointmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var gestureEventsArg = value as SchedulerGestureEventArgs;
            
            // For gesture arguments, any missing link in the chain yields null, so a tap on empty
            // time gives null rather than the arguments. Other values pass through.
            if (gestureEventsArg != null)
            {
                return gestureEventsArg?.AppointmentInfo?.Appointment?.SourceObject;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
