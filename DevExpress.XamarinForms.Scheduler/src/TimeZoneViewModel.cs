/*
 * Wraps one TimeZoneInfoWrapper as a list item with display text, region, a formatted base UTC
 * offset and a bindable selection flag.
 */
using System;
using DevExpress.XamarinForms.Scheduler.Internal;

namespace DevExpress.XamarinForms.Scheduler {
    public class TimeZoneViewModel : NotifyPropertyChangedBase {
        bool isSelected;
        public string UtcOffset { get; private set; }
        public string DisplayName { get; private set; }
        public string RegionInfo { get; }
        public bool IsSelected {
            get => isSelected;
            set => SetProperty(ref isSelected, value, nameof(IsSelected));
        }
        public TimeZoneInfo TimeZone { get; private set; }
        public TimeZoneViewModel(TimeZoneInfoWrapper timeZoneWrapper, bool isSelected = false) {
            DisplayName = timeZoneWrapper.DisplayName;
            RegionInfo = timeZoneWrapper.RegionInfo;
            // The hh:mm custom format prints the offset without its sign, so the sign is chosen
            // from Ticks: -5 hours gives "GMT-05:00", 5.5 hours gives "GMT+05:30", and zero gives
            // "GMT+00:00".
            UtcOffset = timeZoneWrapper.Info.BaseUtcOffset.Ticks >= 0 ? string.Format("GMT+{0:hh\\:mm}", timeZoneWrapper.Info.BaseUtcOffset) :
                string.Format("GMT-{0:hh\\:mm}", timeZoneWrapper.Info.BaseUtcOffset);
            IsSelected = isSelected;
            TimeZone = timeZoneWrapper.Info;
        }
    }
}
