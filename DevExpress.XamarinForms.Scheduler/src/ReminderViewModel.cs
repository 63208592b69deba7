/*
 * Represents one reminder offset before an appointment start as a bindable list item. The offset
 * and its display text are fixed at construction, IsFirst can change and notify bindings through
 * SetProperty, and RemoveCommand hands the item back to its owner's callback for removal.
 */
using System;
using System.Windows.Input;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;
namespace DevExpress.XamarinForms.Scheduler {
    public class ReminderViewModel : NotifyPropertyChangedBase {
        bool isFirst;
        Action<ReminderViewModel> removeCallback;
        public string TimeBeforeStartText { get; }
        public TimeSpan TimeBeforeStart { get; }
        public bool IsFirst {
            get => isFirst;
            set => SetProperty(ref isFirst, value, nameof(IsFirst));
        }
        public bool IsInitialized {
            get {
                // TimeSpan.MinValue serves as the marker for a reminder whose offset has not been
                // set.
                return TimeBeforeStart != TimeSpan.MinValue;
            }
        }
        public ICommand RemoveCommand { get; }
        public ReminderViewModel(TimeSpan timeBeforeStart, bool isFirst = false, Action<ReminderViewModel> removeCallback = null) {
            TimeBeforeStart = timeBeforeStart;
            TimeBeforeStartText = ReminderTextFormatter.ToReminderDisplayText(timeBeforeStart);
            this.isFirst = isFirst;
            this.removeCallback = removeCallback;
            RemoveCommand = new Command(ExecuteRemoveCommand);
        }
        public void ExecuteRemoveCommand() {
            // With no callback supplied, the command does nothing.
            removeCallback?.Invoke(this);
        }
        public override bool Equals(object obj) {
            var viewmodel = obj as ReminderViewModel;
            if (viewmodel == null)
                return false;
            // Equality and the hash use only TimeBeforeStart, so two items with the same offset
            // but different IsFirst values or callbacks count as equal.
            return viewmodel.TimeBeforeStart == TimeBeforeStart;
        }
        public override int GetHashCode() {
            return TimeBeforeStart.GetHashCode();
        }
        public override string ToString() {
            return $"ReminderViewModel({TimeBeforeStartText})";
        }
    }
}
