using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.Helpers.Calendar;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// A calendar as a grouped list: one group for every day from StartDate up to EndDate (EndDate
    /// itself excluded), keyed by a DateHeader and holding the Appointments that fall on that day,
    /// earliest first. Today's header takes the DateHeaderToday colours, a day with appointments the
    /// DateHeader colours and an empty day the Empty colours. The groups are the list's ItemsSource
    /// (one collection, refilled whenever the dates, the appointments or the colours change), and
    /// ReloadCommand, GoToTodayCommand and GoToDateCommand (the parameter is the date) are handed to
    /// the binding context. LongPress is raised with the row held: an appointment, or a day's group
    /// for its header (RaiseLongPress stands in for the platform's long press on a row).
    /// </summary>
    public class GenericCalendarView : CollectionView
    {
        public static readonly BindableProperty StartDateProperty =
            BindableProperty.Create(nameof(StartDate), typeof(DateTime), typeof(GenericCalendarView), DateTime.Today, BindingMode.OneWay, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty EndDateProperty =
            BindableProperty.Create(nameof(EndDate), typeof(DateTime), typeof(GenericCalendarView), DateTime.Today, BindingMode.OneWay, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty AppointmentsProperty =
            BindableProperty.Create(nameof(Appointments), typeof(IEnumerable<ICalendarItem>), typeof(GenericCalendarView), null, BindingMode.OneWay, propertyChanged: OnAppointmentsChanged);

        public static readonly BindableProperty DateHeaderTextColorProperty =
            BindableProperty.Create(nameof(DateHeaderTextColor), typeof(Color), typeof(GenericCalendarView), Color.Default, BindingMode.OneWay, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty DateHeaderBackgroundColorProperty =
            BindableProperty.Create(nameof(DateHeaderBackgroundColor), typeof(Color), typeof(GenericCalendarView), Color.Default, BindingMode.OneWay, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty DateHeaderTodayTextColorProperty =
            BindableProperty.Create(nameof(DateHeaderTodayTextColor), typeof(Color), typeof(GenericCalendarView), Color.Default, BindingMode.OneWay, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty DateHeaderTodayBackgroundColorProperty =
            BindableProperty.Create(nameof(DateHeaderTodayBackgroundColor), typeof(Color), typeof(GenericCalendarView), Color.Default, BindingMode.OneWay, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty EmptyTextColorProperty =
            BindableProperty.Create(nameof(EmptyTextColor), typeof(Color), typeof(GenericCalendarView), Color.Default, BindingMode.OneWay, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty EmptyBackgroundColorProperty =
            BindableProperty.Create(nameof(EmptyBackgroundColor), typeof(Color), typeof(GenericCalendarView), Color.Default, BindingMode.OneWay, propertyChanged: OnDisplayChanged);

        public static readonly BindableProperty ReloadCommandProperty =
            BindableProperty.Create(nameof(ReloadCommand), typeof(ICommand), typeof(GenericCalendarView), null, BindingMode.OneWayToSource,
                defaultValueCreator: b => new Command(() => ((GenericCalendarView)b).Reload()));

        public static readonly BindableProperty GoToTodayCommandProperty =
            BindableProperty.Create(nameof(GoToTodayCommand), typeof(ICommand), typeof(GenericCalendarView), null, BindingMode.OneWayToSource,
                defaultValueCreator: b => new Command(() => ((GenericCalendarView)b).GoToDate(DateTime.Today)));

        public static readonly BindableProperty GoToDateCommandProperty =
            BindableProperty.Create(nameof(GoToDateCommand), typeof(ICommand), typeof(GenericCalendarView), null, BindingMode.OneWayToSource,
                defaultValueCreator: b => new Command<DateTime>(date => ((GenericCalendarView)b).GoToDate(date)));

        private readonly RangeObservableCollection<Grouping<DateHeader, ICalendarItem>> _days = new RangeObservableCollection<Grouping<DateHeader, ICalendarItem>>();

        public GenericCalendarView()
        {
            ItemsSource = _days;
        }

        public event EventHandler<object> LongPress;

        public void RaiseLongPress(object item)
        {
            LongPress?.Invoke(this, item);
        }

        public DateTime StartDate
        {
            get => (DateTime)GetValue(StartDateProperty);
            set => SetValue(StartDateProperty, value);
        }

        public DateTime EndDate
        {
            get => (DateTime)GetValue(EndDateProperty);
            set => SetValue(EndDateProperty, value);
        }

        public IEnumerable<ICalendarItem> Appointments
        {
            get => (IEnumerable<ICalendarItem>)GetValue(AppointmentsProperty);
            set => SetValue(AppointmentsProperty, value);
        }

        public Color DateHeaderTextColor
        {
            get => (Color)GetValue(DateHeaderTextColorProperty);
            set => SetValue(DateHeaderTextColorProperty, value);
        }

        public Color DateHeaderBackgroundColor
        {
            get => (Color)GetValue(DateHeaderBackgroundColorProperty);
            set => SetValue(DateHeaderBackgroundColorProperty, value);
        }

        public Color DateHeaderTodayTextColor
        {
            get => (Color)GetValue(DateHeaderTodayTextColorProperty);
            set => SetValue(DateHeaderTodayTextColorProperty, value);
        }

        public Color DateHeaderTodayBackgroundColor
        {
            get => (Color)GetValue(DateHeaderTodayBackgroundColorProperty);
            set => SetValue(DateHeaderTodayBackgroundColorProperty, value);
        }

        public Color EmptyTextColor
        {
            get => (Color)GetValue(EmptyTextColorProperty);
            set => SetValue(EmptyTextColorProperty, value);
        }

        public Color EmptyBackgroundColor
        {
            get => (Color)GetValue(EmptyBackgroundColorProperty);
            set => SetValue(EmptyBackgroundColorProperty, value);
        }

        public ICommand ReloadCommand
        {
            get => (ICommand)GetValue(ReloadCommandProperty);
            set => SetValue(ReloadCommandProperty, value);
        }

        public ICommand GoToTodayCommand
        {
            get => (ICommand)GetValue(GoToTodayCommandProperty);
            set => SetValue(GoToTodayCommandProperty, value);
        }

        public ICommand GoToDateCommand
        {
            get => (ICommand)GetValue(GoToDateCommandProperty);
            set => SetValue(GoToDateCommandProperty, value);
        }

        private static void OnDisplayChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((GenericCalendarView)bindable).Reload();
        }

        /// <summary>
        /// A collection that reports its changes is followed, so adding or removing an appointment
        /// refills the days.
        /// </summary>
        private static void OnAppointmentsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GenericCalendarView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= view.Appointments_CollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += view.Appointments_CollectionChanged;
            }
            view.Reload();
        }

        private void Appointments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Reload();
        }

        /// <summary>
        /// Refills the days in place (one Reset), so the binding context keeps the same collection.
        /// An appointment shows on every day from its start up to its end; one that ends at midnight
        /// does not show on the day that midnight begins.
        /// </summary>
        private void Reload()
        {
            var appointments = Appointments?.OrderBy(x => x.StartDate).ToList() ?? new List<ICalendarItem>();
            var today = DateTime.Today;

            _days.BeginTransaction();
            _days.Clear();
            for (var day = StartDate.Date; day < EndDate; day = day.AddDays(1))
            {
                var next = day.AddDays(1);
                var items = appointments.Where(x => x.StartDate < next && (x.EndDate > day || x.StartDate >= day)).ToList();
                DateHeader header;
                if (day == today)
                {
                    header = new DateHeader(day, DateHeaderTodayTextColor, DateHeaderTodayBackgroundColor);
                }
                else if (items.Count > 0)
                {
                    header = new DateHeader(day, DateHeaderTextColor, DateHeaderBackgroundColor);
                }
                else
                {
                    header = new DateHeader(day, EmptyTextColor, EmptyBackgroundColor);
                }
                _days.Add(new Grouping<DateHeader, ICalendarItem>(header, items));
            }
            _days.CommitTransactionDirty();
        }

        /// <summary>
        /// Scrolls the day to the top of the list; a date outside StartDate to EndDate is not shown,
        /// so nothing moves.
        /// </summary>
        private void GoToDate(DateTime date)
        {
            for (var i = 0; i < _days.Count; i++)
            {
                if (_days[i].Key.Date == date.Date)
                {
                    ScrollTo(0, i, ScrollToPosition.Start, false);
                    return;
                }
            }
        }
    }
}
