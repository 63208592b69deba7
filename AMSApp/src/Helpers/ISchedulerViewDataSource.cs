/*
 * One bindable scheduler row. It holds a name and a key value, plus an observable collection of
 * the elements shown in the row. It also holds int colours and border settings for the row and its
 * title, and its key type matches ISchedulerElement.Id.
 */
using AMSApp.ViewModels;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace AMSApp.Helpers
{
    public interface ISchedulerViewDataSource : INotifyPropertyChanged
    {
        string Name { get; set; }
        ConversationsViewModel.SchedulerElementKey Value { get; set; }
        int RowBackColor { get; set; }
        ObservableCollection<ISchedulerElement> ItemsSource { get; set; }
        int TitleColor { get; set; }
        int TitleBackgroundColor { get; set; }
        int TitleBorderThickness { get; set; }
        int TitleBorderColor { get; set; }

        int RowBorderThickness { get; set; }
        int RowBorderColor { get; set; }
    }
}
