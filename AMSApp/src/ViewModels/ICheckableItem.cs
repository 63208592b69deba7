/*
 * Bindable checkable list entry with a kind, text, optional image, description, enabled state and
 * ARGB colours; Checked is its only settable member.
 */
using System.ComponentModel;

namespace AMSApp.ViewModels
{
    public interface ICheckableItem : INotifyPropertyChanged
    {
        bool HasImage { get; }
        CheckableItemType Type { get; }
        string Text { get; }
        bool Checked { get; set; }
        string Image { get; }
        int BackgroundColorArgb { get; }
        int TextColorArgb { get; }
        bool IsEnabled { get; }
        string Description { get; }
    }
}
