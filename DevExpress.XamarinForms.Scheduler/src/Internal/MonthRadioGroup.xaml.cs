/*
 * Lets the user choose between monthly recurrence on a day number or on a day of the week: tapping
 * either option, or focusing its editor, sets the matching type on the view model taken from
 * BindingContext.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DevExpress.XamarinForms.Scheduler.Internal {
    [XamlFilePath("Pages/RepeatEdit/MonthRadioGroup.xaml")]
    public partial class MonthRadioGroup : StackLayout {

        /// <summary>
        /// BindingContext must already be a MonthlyRecurrenceViewModel when any handler runs, since
        /// every handler writes through this cast.
        /// </summary>
        public MonthlyRecurrenceViewModel ViewModel {
            get { return (MonthlyRecurrenceViewModel)BindingContext; }
        }

        public MonthRadioGroup() {
            InitializeComponent();
        }

        void OnDayNumberItemTapped(object sender, EventArgs args) {
            ViewModel.MonthRecurrenceType = MonthlyRecurrenceType.OnDayNumber;
        }

        void OnDayOfWeekItemTapped(object sender, EventArgs args) {
            ViewModel.MonthRecurrenceType = MonthlyRecurrenceType.OnDayOfWeek;
        }

        /// <summary>
        /// Focusing an editor also selects its option, so starting to edit a value switches the
        /// recurrence type without a separate tap.
        /// </summary>
        void OnDayNumberEditFocused(object sender, FocusEventArgs args) {
            ViewModel.MonthRecurrenceType = MonthlyRecurrenceType.OnDayNumber;
        }

        void OnDayOfWeekEditFocused(object sender, FocusEventArgs args) {
            ViewModel.MonthRecurrenceType = MonthlyRecurrenceType.OnDayOfWeek;
        }
    }
}
