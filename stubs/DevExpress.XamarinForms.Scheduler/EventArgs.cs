// Stand-ins for the scheduler library's event arguments and small types (SchedulerGestureEventArgs,
// IntervalInfo, AppointmentInfo, CreateSourceObjectEventArgs, ItemsCollectionChangedEventArgs,
// ItemPropertyChangedEventArgs, AppointmentInfoEventArgs, UpdateDescriptor, TimerWrapper,
// TimeFormatInfo, TimeZoneInfoTypeConverter, SchedulerMappingConverterParameter): that library is
// not served.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler {
    /// <summary>The time slot under a gesture.</summary>
    public class IntervalInfo {
        public IntervalInfo(DateTime start, DateTime end, bool allDay) {
            Start = start;
            End = end;
            AllDay = allDay;
        }
        public DateTime Start { get; }
        public DateTime End { get; }
        public bool AllDay { get; }
        public DateTimeRange Interval { get { return new DateTimeRange(Start, End); } }
    }

    /// <summary>The appointment under a gesture, with the part of it shown where it was touched.</summary>
    public class AppointmentInfo {
        public AppointmentInfo(AppointmentItem appointment, DateTimeRange visibleInterval) {
            Appointment = appointment;
            VisibleInterval = visibleInterval;
        }
        public AppointmentItem Appointment { get; }
        public DateTimeRange VisibleInterval { get; }
    }

    /// <summary>A tap or long press on a view: the slot under it, and the appointment when one was hit.</summary>
    public class SchedulerGestureEventArgs : EventArgs {
        public SchedulerGestureEventArgs(IntervalInfo intervalInfo, AppointmentInfo appointmentInfo) {
            IntervalInfo = intervalInfo;
            AppointmentInfo = appointmentInfo;
        }
        public IntervalInfo IntervalInfo { get; }
        public AppointmentInfo AppointmentInfo { get; }
    }

    public class CreateSourceObjectEventArgs : EventArgs {
        public CreateSourceObjectEventArgs(ItemType itemType) {
            ItemType = itemType;
        }
        public ItemType ItemType { get; }
        /// <summary>The new source object a handler supplies; null lets the storage create one.</summary>
        public object Instance { get; set; }
    }

    public class ItemsCollectionChangedEventArgs : EventArgs {
        public ItemsCollectionChangedEventArgs(ItemType itemType, NotifyCollectionChangedEventArgs args, IEnumerable items) {
            ItemType = itemType;
            Action = args.Action;
            NewItems = args.NewItems;
            OldItems = args.OldItems;
            Items = items;
        }
        public ItemType ItemType { get; }
        public NotifyCollectionChangedAction Action { get; }
        public IList NewItems { get; }
        public IList OldItems { get; }
        public IEnumerable Items { get; }
    }

    public class ItemPropertyChangedEventArgs : EventArgs {
        public ItemPropertyChangedEventArgs(ItemType itemType, object item, string propertyName) {
            ItemType = itemType;
            Item = item;
            PropertyName = propertyName;
        }
        public ItemType ItemType { get; }
        public object Item { get; }
        public string PropertyName { get; }
    }

    /// <summary>Reads a time zone id (or "Local"/"UTC") written in XAML.</summary>
    public class TimeZoneInfoTypeConverter : Xamarin.Forms.TypeConverter {
        public override object ConvertFromInvariantString(string value) {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            value = value.Trim();
            if (string.Equals(value, "Local", StringComparison.OrdinalIgnoreCase))
                return TimeZoneInfo.Local;
            if (string.Equals(value, "UTC", StringComparison.OrdinalIgnoreCase))
                return TimeZoneInfo.Utc;
            return TimeZoneInfo.FindSystemTimeZoneById(value);
        }
    }
}

namespace DevExpress.XamarinForms.Scheduler.Internal {
    public class AppointmentInfoEventArgs : EventArgs {
        public AppointmentInfoEventArgs(AppointmentInfo appointmentInfo) {
            AppointmentInfo = appointmentInfo;
        }
        public AppointmentInfo AppointmentInfo { get; }
    }

    /// <summary>The parameter a mapping's converter gets: the storage and the caller's parameter.</summary>
    public class SchedulerMappingConverterParameter {
        public SchedulerMappingConverterParameter(SchedulerDataStorage storage, object parameter) {
            Storage = storage;
            Parameter = parameter;
        }
        public SchedulerDataStorage Storage { get; }
        public object Parameter { get; }
    }

    /// <summary>What one change pass did: whether visual data was rebuilt, and which day containers came and went.</summary>
    public class UpdateDescriptor {
        readonly HashSet<int> newContainers = new HashSet<int>();
        readonly HashSet<int> oldContainers = new HashSet<int>();
        public UpdateDescriptor(bool isVisualDataRecreated) {
            IsVisualDataRecreated = isVisualDataRecreated;
        }
        public bool IsVisualDataRecreated { get; }
        public bool IsAllDayAreaUpdated { get; private set; }
        public ICollection<int> NewContainers { get { return newContainers; } }
        public ICollection<int> OldContainers { get { return oldContainers; } }
        public void AddNewContainer(int logicalIndex) { newContainers.Add(logicalIndex); }
        public void AddOldContainer(int logicalIndex) { oldContainers.Add(logicalIndex); }
        public void AddUpdatedAllDayAreaContainer() { IsAllDayAreaUpdated = true; }
    }

    public class UpdateDescriptorEventArgs : EventArgs {
        public UpdateDescriptorEventArgs(UpdateDescriptor updateDescriptor) {
            UpdateDescriptor = updateDescriptor;
        }
        public UpdateDescriptor UpdateDescriptor { get; }
    }

    /// <summary>Runs callback every interval on the platform timer while it returns true.</summary>
    public class TimerWrapper {
        readonly TimeSpan interval;
        readonly Func<bool> callback;
        public TimerWrapper(TimeSpan interval, Func<bool> callback) {
            this.interval = interval;
            this.callback = callback;
        }
        public void Start() {
            Device.StartTimer(interval, callback);
        }
    }

    /// <summary>Custom format strings for parts of a time of day in the current culture (hours, minutes, AM/PM).</summary>
    public class TimeFormatInfo {
        public string HourOnlyFormat { get; private set; } = "%H";
        public string MinutesOnlyFormat { get; private set; } = "mm";
        public string TimeDesignatorOnlyFormat { get; private set; } = "%t";
        public void Initialize() {
            string pattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            bool twelveHour = pattern.Contains("h");
            HourOnlyFormat = twelveHour ? "%h" : (pattern.Contains("HH") ? "HH" : "%H");
            TimeDesignatorOnlyFormat = twelveHour ? (pattern.Contains("tt") ? "tt" : "%t") : "\\ ";
        }
    }
}
