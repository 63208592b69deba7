/*
 * Month view header item; all behavior comes unchanged from HeaderItemViewModel.
 */
namespace DevExpress.XamarinForms.Scheduler {
    public class MonthViewHeaderItemViewModel : HeaderItemViewModel {
        public MonthViewHeaderItemViewModel(DateTimeRange interval)
            : base(interval) {
        }
    }
}
