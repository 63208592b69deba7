/*
 * Builds a scheduler month-view template in code. A StackLayout takes the page's BindingContext
 * and holds a MonthView whose start date binds two-way to DisplayDate. Tap and long-press gestures
 * go to view-model commands through converters looked up first in the page's resources, then in
 * the application's. Appointments come from SelectedCalendar.Items, with item properties mapped to
 * scheduler fields by member name.
 */
using System;
using AMSApp.Behaviours;
using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using DevExpress.XamarinForms.Scheduler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class CalendarPage : FPContentPage
    {
        public CalendarPage ()
        {
            InitializeComponent ();
        }

        private DataTemplate CreateMonthViewTemplate ()
        {
            return new DataTemplate (() =>
            {
                var layout = new StackLayout ();
                // The layout takes the page's own BindingContext, so the relative bindings below
                // resolve against the page's view model and not against whatever context the
                // template host gives.
                layout.SetBinding (BindingContextProperty, new Binding ("BindingContext", source: this));

                var monthView = new MonthView ();
                monthView.SetBinding (ViewBase.StartProperty, new Binding (nameof (CalendarViewModel.DisplayDate), BindingMode.TwoWay));
                monthView.SetValue (ViewBase.FirstDayOfWeekProperty, DayOfWeek.Monday);
                // HeightRequest is bound to the view's own Height.
                monthView.SetBinding (HeightRequestProperty, new Binding ("Height", source: RelativeBindingSource.Self));

                // Each gesture gets two behaviors, one converting the event args to an appointment
                // and one to a time slot. A single tap therefore raises both SelectCommand and
                // TimeSlotTappedCommand, each with its own converted argument.
                monthView.Behaviors.Add (CreateCommandBehavior ("Tap", "SelectCommand", "schedulerGestureEventArgsToAppointmentConverter"));
                monthView.Behaviors.Add (CreateCommandBehavior ("Tap", "TimeSlotTappedCommand", "schedulerGestureEventArgsToTimeSlotConverter"));
                monthView.Behaviors.Add (CreateCommandBehavior ("LongPress", "AppointmentLongPressCommand", "schedulerGestureEventArgsToAppointmentConverter"));
                monthView.Behaviors.Add (CreateCommandBehavior ("LongPress", "TimeSlotLongPressCommand", "schedulerGestureEventArgsToTimeSlotConverter"));

                monthView.AppointmentStyle = new AppointmentStyle
                {
                    Customizer = (IAppointmentCustomizer)FindTemplateResource ("appointmentCustomizer")
                };

                var dataSource = new DataSource ();
                dataSource.SetBinding (DataSource.AppointmentsSourceProperty, new Binding ("SelectedCalendar.Items"));
                dataSource.AppointmentMappings = new AppointmentMappings
                {
                    Id = ToMapping ("Key"),
                    Start = ToMapping ("StartDate"),
                    End = ToMapping ("EndDate"),
                    Subject = ToMapping ("Title"),
                    Description = ToMapping ("Detail"),
                    AllDay = ToMapping ("IsAllDay")
                };

                monthView.DataStorage = new SchedulerDataStorage { DataSource = dataSource };

                layout.Children.Add (monthView);
                return layout;
            });
        }

        private EventToCommandBehavior CreateCommandBehavior (string eventName, string commandPath, string converterKey)
        {
            var behavior = new EventToCommandBehavior ();
            behavior.SetValue (EventToCommandBehavior.EventNameProperty, eventName);
            behavior.SetBinding (EventToCommandBehavior.CommandProperty, new Binding (commandPath));
            // If the key is in neither resource dictionary, the lookup returns null and the
            // behavior has no converter.
            behavior.Converter = (IValueConverter)FindTemplateResource (converterKey);
            return behavior;
        }

        private object FindTemplateResource (string key)
        {
            // Page resources win over application resources with the same key, and null is
            // returned when both miss.
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue (key, out value))
                return value;
            return null;
        }

        private static Mapping ToMapping (string member)
        {
            // Turns a member name such as "StartDate" into a Mapping, the same way a XAML string
            // attribute would be converted.
            return (Mapping)new MappingConverter ().ConvertFromInvariantString (member);
        }
    }
}
