/*
 * Backs a searchable time zone picker. The list passed in is kept as the unfiltered source,
 * ActualTimeZoneInfos holds what is currently shown, FilterTimeZonesCommand narrows it by text,
 * and TimeZoneSelectedCommand passes the chosen item to the caller's callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;
namespace DevExpress.XamarinForms.Scheduler {
    public class TimeZoneSelectViewModel : NotifyPropertyChangedBase {
        IEnumerable<TimeZoneViewModel> initialTimeZoneInfos;
        Action<TimeZoneViewModel> timeZoneSelectedCallback;
        IEnumerable<TimeZoneViewModel> actualTimeZoneInfos;
        public IEnumerable<TimeZoneViewModel> ActualTimeZoneInfos {
            get {
                return actualTimeZoneInfos;
            }
            set {
                SetProperty(ref actualTimeZoneInfos, value, nameof(ActualTimeZoneInfos));
            }
        }
        public ICommand FilterTimeZonesCommand { get; }
        public ICommand TimeZoneSelectedCommand { get; }
        public TimeZoneSelectViewModel(IEnumerable<TimeZoneViewModel> timeZones, Action<TimeZoneViewModel> timeZoneSelectedCallback) {
            initialTimeZoneInfos = timeZones;
            actualTimeZoneInfos = timeZones;
            this.timeZoneSelectedCallback = timeZoneSelectedCallback;
            FilterTimeZonesCommand = new Command(ExecuteFilterTimeZonesCommand);
            TimeZoneSelectedCommand = new Command(ExecuteTimeZoneSelectedCommand);
        }
        void ExecuteFilterTimeZonesCommand(object commandParameter) {
            // A null parameter restores the full list; the string cast below then yields null and
            // the method returns. Any other non-string parameter leaves the current list
            // unchanged.
            if (commandParameter == null) {
                ActualTimeZoneInfos = initialTimeZoneInfos;
            }
            var filterText = commandParameter as string;
            if (filterText == null) {
                return;
            }
            // Empty or whitespace-only text also restores the full list.
            if (string.IsNullOrWhiteSpace(filterText)) {
                ActualTimeZoneInfos = initialTimeZoneInfos;
                return;
            }
            // Matching is case-insensitive because both sides are lowered, and it checks
            // DisplayName or RegionInfo as substrings: the text "PAC" becomes "pac" and matches
            // either field containing it. The result is a lazy Where query over the initial list,
            // evaluated whenever it is enumerated.
            var lowerFilterText = filterText.ToLower();
            ActualTimeZoneInfos = initialTimeZoneInfos.Where(tzi => tzi.DisplayName.ToLower().Contains(lowerFilterText) || tzi.RegionInfo.ToLower().Contains(lowerFilterText));
        }
        void ExecuteTimeZoneSelectedCommand(object commandParameter) {
            // Parameters that are not a TimeZoneViewModel are ignored.
            var timeZoneViewModel = commandParameter as TimeZoneViewModel;
            if (timeZoneViewModel == null) {
                return;
            }
            timeZoneSelectedCallback?.Invoke(timeZoneViewModel);
        }
    }
}
