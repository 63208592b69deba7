/*
 * Code-behind for a stack layout whose tap and focus handlers set the daily recurrence type on the
 * view model taken from its binding context.
 */
using System;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler.Internal {
	public partial class DayRadioGroup : StackLayout {
		/// <summary>
		/// The cast throws if the binding context holds another type.
		/// </summary>
		public DailyRecurrenceViewModel ViewModel { get { return (DailyRecurrenceViewModel)BindingContext; } }

		public DayRadioGroup() {
			InitializeComponent();
		}

		void EveryDayItemTapped(object sender, EventArgs args) {
			ViewModel.DayRepeat = DailyRecurrenceType.EveryDay;
		}

		void EveryWeekdayItemTapped(object sender, EventArgs args) {
			ViewModel.DayRepeat = DailyRecurrenceType.EveryWeekday;
		}

		/// <summary>
		/// Focusing this input selects EveryDay, just as tapping that item does.
		/// </summary>
		void RepeatEveryFocused(object sender, FocusEventArgs args) {
			ViewModel.DayRepeat = DailyRecurrenceType.EveryDay;
		}
	}
}
