/*
 * Builds a DevExpress scheduler day view for the calendar page in code and binds it to the page's
 * own binding context. The view's date, gesture commands and appointment source all bind against
 * that shared context. Converters and customizers are looked up by key, in page resources first
 * and then in application resources. Appointment items are mapped field by field onto scheduler
 * properties and reach the view through a data storage.
 */
using AMSApp.Behaviours;
using AMSApp.Renderers;
using DevExpress.XamarinForms.Scheduler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : FPContentPage
    {
        private View CreateDayViewTemplate()
        {
            var layout = new StackLayout();
            // Every later binding without an explicit source resolves against the page's
            // BindingContext through this layout.
            layout.SetBinding(BindingContextProperty, new Binding("BindingContext", source: this));

            var dayView = new DayView();
            // TwoWay keeps DisplayDate and the view's start date in step in both directions.
            dayView.SetBinding(ViewBase.StartProperty, new Binding("DisplayDate", BindingMode.TwoWay));
            dayView.SetValue(ViewBase.FirstDayOfWeekProperty, DayOfWeek.Monday);
            dayView.SetBinding(HeightRequestProperty, new Binding("Height", source: RelativeBindingSource.Self));

            // Tap and LongPress each get two behaviors, one converting the event args to an
            // appointment and one to a time slot, so a single gesture can drive two commands.
            dayView.Behaviors.Add(CreateGestureBehavior("Tap", "SelectCommand", "schedulerGestureEventArgsToAppointmentConverter"));
            dayView.Behaviors.Add(CreateGestureBehavior("Tap", "TimeSlotTappedCommand", "schedulerGestureEventArgsToTimeSlotConverter"));
            dayView.Behaviors.Add(CreateGestureBehavior("LongPress", "AppointmentLongPressCommand", "schedulerGestureEventArgsToAppointmentConverter"));
            dayView.Behaviors.Add(CreateGestureBehavior("LongPress", "TimeSlotLongPressCommand", "schedulerGestureEventArgsToTimeSlotConverter"));

            dayView.SetValue(DayViewBase.AppointmentStyleProperty, new AppointmentStyle
            {
                Customizer = (IAppointmentCustomizer)FindResource("appointmentCustomizer")
            });
            dayView.SetValue(DayViewBase.AllDayAppointmentStyleProperty, new AppointmentStyle
            {
                Customizer = (IAppointmentCustomizer)FindResource("appointmentCustomizer")
            });

            var dataSource = new DataSource();
            dataSource.SetBinding(DataSource.AppointmentsSourceProperty, new Binding("SelectedCalendar.Items"));
            var mappings = new AppointmentMappings
            {
                Start = ToMapping("StartDate"),
                End = ToMapping("EndDate"),
                Subject = ToMapping("Title"),
                Description = ToMapping("Detail"),
                AllDay = ToMapping("IsAllDay")
            };
            // Key identifies each item to the scheduler.
            mappings.Id = ToMapping("Key");
            dataSource.SetValue(DataSource.AppointmentMappingsProperty, mappings);

            var dataStorage = new SchedulerDataStorage();
            dataStorage.SetValue(SchedulerDataStorage.DataSourceProperty, dataSource);
            dayView.SetValue(ViewBase.DataStorageProperty, dataStorage);

            layout.Children.Add(dayView);
            return layout;
        }

        private EventToCommandBehavior CreateGestureBehavior(string eventName, string commandPath, string converterKey)
        {
            var behavior = new EventToCommandBehavior();
            behavior.SetValue(EventToCommandBehavior.EventNameProperty, eventName);
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding(commandPath));
            // A resource of another type fails this cast.
            behavior.Converter = (IValueConverter)FindResource(converterKey);
            return behavior;
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // This is the fallback when the page has no entry; the indexer throws if the key is
            // missing here too.
            return Application.Current.Resources[key];
        }

        private static Mapping ToMapping(string member)
        {
            // Builds each mapping from a member name through the scheduler's own string converter.
            return (Mapping)new MappingConverter().ConvertFromInvariantString(member);
        }
    }
}
