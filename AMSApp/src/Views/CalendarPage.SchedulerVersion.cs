/*
 * Hosts a DevExpress scheduler bound to a calendar view model. The constructor sets the view model
 * as binding context and attaches tap and long-press behaviours that send converted gesture
 * arguments to view model commands. It also applies one appointment customizer and maps the
 * selected calendar's items onto appointment fields through a data source and a data storage. A
 * nested template builds a similar week view in code. That week view reaches the same commands and
 * items through bindings on a layout whose binding context follows the page's. Converters and the
 * customizer come by key from the page resources.
 */
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.Button;

namespace AMSApp.Views
{
    public partial class CalendarPage : Renderers.FPContentPage
    {
        /// <summary>
        /// Its commands are read once in the constructor, so the behaviours keep the command
        /// instances present at that moment.
        /// </summary>
        CalendarViewModel _viewModel;

        public CalendarPage(CalendarViewModel viewModel)
        {
            // Must run first: calendar, eventsource, storage and the keyed resources are all
            // created here.
            InitializeComponent();

            _viewModel = viewModel;

            this.BindingContext = _viewModel;

            // Copied once rather than bound, so later changes to DisplayDate do not move this
            // calendar.
            this.calendar.Start = _viewModel.DisplayDate;

            // Two behaviours listen to the same Tap event, each with its own converter. One tap
            // therefore reaches both SelectCommand and TimeSlotTappedCommand, each with its own
            // converted value.
            this.calendar.Behaviors.Add(new Behaviours.EventToCommandBehavior()
            {
                EventName = "Tap",
                Command = _viewModel.SelectCommand,
                Converter = (Resources as ResourceDictionary)["schedulerGestureEventArgsToAppointmentConverter"] as Helpers.Calendar.SchedulerGestureEventArgsToAppointmentConverter

            });

            this.calendar.Behaviors.Add(new Behaviours.EventToCommandBehavior()
            {
                EventName = "Tap",
                Command = _viewModel.TimeSlotTappedCommand,
                Converter = (Resources as ResourceDictionary)["schedulerGestureEventArgsToTimeSlotConverter"] as Helpers.Calendar.SchedulerGestureEventArgsToTimeSlotConverter

            });

            // The same pairing for LongPress: one converter feeds the appointment command and the
            // other feeds the time slot command.
            this.calendar.Behaviors.Add(new Behaviours.EventToCommandBehavior()
            {
                EventName = "LongPress",
                Command = _viewModel.AppointmentLongPressCommand,
                Converter = (Resources as ResourceDictionary)["schedulerGestureEventArgsToAppointmentConverter"] as Helpers.Calendar.SchedulerGestureEventArgsToAppointmentConverter

            });

            this.calendar.Behaviors.Add(new Behaviours.EventToCommandBehavior()
            {
                EventName = "LongPress",
                Command = _viewModel.TimeSlotLongPressCommand,
                Converter = (Resources as ResourceDictionary)["schedulerGestureEventArgsToTimeSlotConverter"] as Helpers.Calendar.SchedulerGestureEventArgsToTimeSlotConverter

            });
            // Regular and all-day appointments share the same customizer object from the
            // resources.
            this.calendar.AppointmentStyle = new DevExpress.XamarinForms.Scheduler.AppointmentStyle { Customizer = Resources["appointmentCustomizer"] as DevExpress.XamarinForms.Scheduler.IAppointmentCustomizer };
            this.calendar.AllDayAppointmentStyle = new DevExpress.XamarinForms.Scheduler.AppointmentStyle { Customizer = Resources["appointmentCustomizer"] as DevExpress.XamarinForms.Scheduler.IAppointmentCustomizer };

            // The path resolves against the binding context set above, so appointments come from
            // the view model's SelectedCalendar.Items.
            this.eventsource.SetBinding(DevExpress.XamarinForms.Scheduler.DataSource.AppointmentsSourceProperty, new Xamarin.Forms.Binding("SelectedCalendar.Items"));
            // Each string names a property on an item. An item's StartDate becomes the appointment
            // start, Key becomes its Id and IsAllDay places it in the all-day area.
            this.eventsource.AppointmentMappings = new DevExpress.XamarinForms.Scheduler.AppointmentMappings
            {
                Id = "Key",
                Start = "StartDate",
                End = "EndDate",
                Subject = "Title",
                Description = "Detail",
                AllDay = "IsAllDay"
            };
            // Chain order: items feed eventsource, eventsource feeds storage, and storage feeds
            // the calendar.
            this.storage.DataSource = eventsource;
            this.calendar.DataStorage = storage;

        }

        private sealed partial class WeekViewTemplate
        {
            /// <summary>
            /// Kept so the template can reach the page's Resources and BindingContext.
            /// </summary>
            private readonly CalendarPage _page;

            public WeekViewTemplate(CalendarPage page)
            {
                _page = page;
            }

            /// <summary>
            /// Each call builds a new layout with its own week view, data source and storage, none
            /// shared with the page's calendar.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var layout = new StackLayout();
                // Follows the page's BindingContext, so the relative bindings below resolve
                // against the view model and track any change to it.
                layout.SetBinding(Xamarin.Forms.BindableObject.BindingContextProperty, new Xamarin.Forms.Binding("BindingContext", source: _page));

                var weekView = new DevExpress.XamarinForms.Scheduler.WeekView
                {
                    FirstDayOfWeek = System.DayOfWeek.Monday
                };
                // TwoWay, so when the week view changes its start date, the new value is written
                // back to DisplayDate.
                weekView.SetBinding(DevExpress.XamarinForms.Scheduler.ViewBase.StartProperty, new Xamarin.Forms.Binding("DisplayDate", BindingMode.TwoWay));
                weekView.SetBinding(VisualElement.HeightRequestProperty, new Xamarin.Forms.Binding("Height", source: RelativeBindingSource.Self));

                var appointmentTap = new Behaviours.EventToCommandBehavior()
                {
                    EventName = "Tap",
                    Converter = _page.Resources["schedulerGestureEventArgsToAppointmentConverter"] as IValueConverter
                };
                // Unlike the constructor, commands here are bound by name, so they are resolved on
                // whatever view model the layout's binding context holds.
                appointmentTap.SetBinding(Behaviours.EventToCommandBehavior.CommandProperty, new Xamarin.Forms.Binding("SelectCommand"));
                weekView.Behaviors.Add(appointmentTap);

                var timeSlotTap = new Behaviours.EventToCommandBehavior()
                {
                    EventName = "Tap",
                    Converter = _page.Resources["schedulerGestureEventArgsToTimeSlotConverter"] as IValueConverter
                };
                timeSlotTap.SetBinding(Behaviours.EventToCommandBehavior.CommandProperty, new Xamarin.Forms.Binding("TimeSlotTappedCommand"));
                weekView.Behaviors.Add(timeSlotTap);

                var appointmentLongPress = new Behaviours.EventToCommandBehavior()
                {
                    EventName = "LongPress",
                    Converter = _page.Resources["schedulerGestureEventArgsToAppointmentConverter"] as IValueConverter
                };
                appointmentLongPress.SetBinding(Behaviours.EventToCommandBehavior.CommandProperty, new Xamarin.Forms.Binding("AppointmentLongPressCommand"));
                weekView.Behaviors.Add(appointmentLongPress);

                var timeSlotLongPress = new Behaviours.EventToCommandBehavior()
                {
                    EventName = "LongPress",
                    Converter = _page.Resources["schedulerGestureEventArgsToTimeSlotConverter"] as IValueConverter
                };
                timeSlotLongPress.SetBinding(Behaviours.EventToCommandBehavior.CommandProperty, new Xamarin.Forms.Binding("TimeSlotLongPressCommand"));
                weekView.Behaviors.Add(timeSlotLongPress);

                weekView.AppointmentStyle = new DevExpress.XamarinForms.Scheduler.AppointmentStyle
                {
                    Customizer = _page.Resources["appointmentCustomizer"] as DevExpress.XamarinForms.Scheduler.IAppointmentCustomizer
                };
                weekView.AllDayAppointmentStyle = new DevExpress.XamarinForms.Scheduler.AppointmentStyle
                {
                    Customizer = _page.Resources["appointmentCustomizer"] as DevExpress.XamarinForms.Scheduler.IAppointmentCustomizer
                };

                // Uses the same mappings as the constructor. A change to the item property names
                // must be made in both places.
                var dataSource = new DevExpress.XamarinForms.Scheduler.DataSource();
                dataSource.SetBinding(DevExpress.XamarinForms.Scheduler.DataSource.AppointmentsSourceProperty, new Xamarin.Forms.Binding("SelectedCalendar.Items"));
                dataSource.AppointmentMappings = new DevExpress.XamarinForms.Scheduler.AppointmentMappings
                {
                    Id = "Key",
                    Start = "StartDate",
                    End = "EndDate",
                    Subject = "Title",
                    Description = "Detail",
                    AllDay = "IsAllDay"
                };

                var dataStorage = new DevExpress.XamarinForms.Scheduler.SchedulerDataStorage
                {
                    DataSource = dataSource
                };
                weekView.DataStorage = dataStorage;

                layout.Children.Add(weekView);
                return layout;
            }
        }
    }
}
