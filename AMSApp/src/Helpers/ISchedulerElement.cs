/*
 * A bindable scheduler entry with start and end times, a title and tooltip, background and text
 * colours as ints, and an Id of the conversations view model's key type.
 */
using AMSApp.ViewModels;
using System;
using System.ComponentModel;

namespace AMSApp.Helpers
{
    public interface ISchedulerElement : INotifyPropertyChanged
    {
        public int BackgroundColor { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }

        public ConversationsViewModel.SchedulerElementKey Id { get; set; }
        
        public string Title { get; set; }
        public string Tooltip { get; set; }

        public int TextColor { get; set; }
    }
}
