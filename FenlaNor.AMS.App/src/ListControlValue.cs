using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// A plain list row: a text and an int value, with optional description, image and colours.
    /// Text and Description are written in place on a bound row (the menu's item and its unread
    /// count), so they tell of a change; a derived row (ReportItemViewModel) tells of its own
    /// through OnPropertyChanged.
    /// </summary>
    public class ListControlValue : IListItem, INotifyPropertyChanged
    {
        private string _text;
        private string _description;

        public ListControlValue()
        {
        }

        public ListControlValue(string text, int value)
        {
            Text = text;
            Value = value;
        }

        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    OnPropertyChanged();
                }
            }
        }

        public int Value { get; set; }
        public string Tooltip { get; set; }
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ImageUrl { get; set; }
        public IFPImageSource ImageSource { get; set; }
        public bool IsEnabled { get; set; } = true;
        public int BackgroundColorArgb { get; set; } = FPColor.DefaultBackgroundColor;
        public int ForegroundColorArgb { get; set; } = FPColor.DefaultTextColor;
        public int SelectedBackgroundColorArgb { get; set; } = FPColor.LightBlue;
        public int SelectedForegroundColorArgb { get; set; } = FPColor.White;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
