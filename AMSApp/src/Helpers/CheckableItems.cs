using System.ComponentModel;
using System.Runtime.CompilerServices;
using AMSApp.Helpers.Checkable;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    /// <summary>
    /// A check box row of a selection list whose value is an int id.
    /// </summary>
    public class IntCheckableItem : CheckableItem<int>
    {
        public IntCheckableItem()
        {
        }

        public IntCheckableItem(string text, int value)
        {
            Text = text;
            Value = value;
        }
    }

    /// <summary>
    /// The row that checks or clears every row of a selection list. Its text says what a tap
    /// does: the first text while it is clear (select all), the second while it is checked.
    /// </summary>
    public class SelectAllCheckableItem : ICheckableItem
    {
        private readonly string _uncheckedText;
        private readonly string _checkedText;
        private bool _checked;

        public event PropertyChangedEventHandler PropertyChanged;

        public SelectAllCheckableItem(string uncheckedText, string checkedText)
        {
            _uncheckedText = uncheckedText;
            _checkedText = checkedText;
        }

        public string Text => Checked ? _checkedText : _uncheckedText;
        public string Description => string.Empty;
        public string Image => string.Empty;
        public bool HasImage => false;
        public bool IsEnabled => true;
        public int BackgroundColorArgb => FPColor.White;
        public int TextColorArgb => FPColor.Black;
        public CheckableItemType Type => CheckableItemType.SelectAll;

        public bool Checked
        {
            get => _checked;
            set
            {
                _checked = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Text));
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
