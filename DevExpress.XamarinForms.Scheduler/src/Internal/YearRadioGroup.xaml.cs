/*
 * Sets the bound view model's yearly recurrence mode to month-based or week-based when the user
 * taps that option or focuses one of its editors.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    public partial class YearRadioGroup : StackLayout {
        public YearlyRecurrenceViewModel ViewModel {
            // Casts BindingContext directly, so a context of another type throws; an unset context
            // makes the handlers below fail.
            get { return (YearlyRecurrenceViewModel)base.BindingContext; }
        }

        public YearRadioGroup() {
            InitializeComponent();
        }

        void InMonthTapped(object sender, System.EventArgs args) {
            ViewModel.YearRepeat = YearlyRecurrenceType.InMonth;
        }
        void InWeekTapped(object sender, EventArgs args) {
            ViewModel.YearRepeat = YearlyRecurrenceType.InWeek;
        }
        /// <summary>
        /// Focusing an editor also selects its option, keeping the mode in step with the field
        /// being edited.
        /// </summary>
        private void InMonthEditorFocused(object sender, FocusEventArgs args) {
            ViewModel.YearRepeat = YearlyRecurrenceType.InMonth;
        }
        private void InWeekEditorFocused(object sender, FocusEventArgs args) {
            ViewModel.YearRepeat = YearlyRecurrenceType.InWeek;
        }
    }
}
