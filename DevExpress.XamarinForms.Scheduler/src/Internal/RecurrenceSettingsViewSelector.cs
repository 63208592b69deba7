/*
 * Chooses the recurrence editor for a bound item: each daily, weekly, monthly or yearly recurrence
 * view model gets a new template that builds its own radio group.
 */
using Xamarin.Forms;
namespace DevExpress.XamarinForms.Scheduler.Internal {
	class RecurrenceSettingsViewSelector : DataTemplateSelector {
		protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
			if (item is DailyRecurrenceViewModel) return new DataTemplate(() => new DayRadioGroup());
			if (item is WeeklyRecurrenceViewModel) return new DataTemplate(() => new WeekRadioGroup());
			if (item is MonthlyRecurrenceViewModel) return new DataTemplate(() => new MonthRadioGroup());
			if (item is YearlyRecurrenceViewModel) return new DataTemplate(() => new YearRadioGroup());
			// Any other item gets no template.
			return null;
		}
	}
}
