/*
 * Represents one role member as a list row whose text is fixed at construction and whose Value is
 * the role membership of the attached UserContext. Its four colors start from the default, light
 * blue and white values and can be changed afterwards. Each color setter raises PropertyChanged
 * only when the color actually differs.
 */
using AMSApp.Helpers.ListItems;
using FenlaNor.AMS.App;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace AMSApp.Helpers
{
    public class RoleMemberListItem : IListItem, INotifyPropertyChanged
    {
        string _text;
        public bool IsEnabled { get { return true; } }
        public IFPImageSource ImageSource { get { return null; } }

        public UserContext UserContext { get; set; }

        /// <summary>
        /// Unselected colors start from the app defaults; selected colors start as white text on
        /// light blue.
        /// </summary>
        int _backgroundColorArgb = FPColor.DefaultBackgroundColor;
        int _foregroundColorArgb = FPColor.DefaultTextColor;
        int _selectedBackgroundColorArgb = FPColor.LightBlue;
        int _selectedForegroundColorArgb = FPColor.White;

        public RoleMemberListItem(UserContext userContext, string text)
        {
            _text = text;
            UserContext = userContext;
        }

        public string Description { get { return string.Empty; } }
        public string ImageUrl { get { return string.Empty; } }
        /// <summary>
        /// Public, so code outside the class can also raise change notifications for any property
        /// name.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public int BackgroundColorArgb
        {
            get { return _backgroundColorArgb; }
            set
            {
                // Comparing first keeps repeated assignments of the same color from triggering
                // redundant view updates.
                if (_backgroundColorArgb != value)
                {
                    _backgroundColorArgb = value;
                    OnPropertyChanged("BackgroundColorArgb");
                }
            }
        }
        public int ForegroundColorArgb
        {
            get { return _foregroundColorArgb; }
            set
            {
                if (_foregroundColorArgb != value)
                {
                    _foregroundColorArgb = value;
                    OnPropertyChanged("ForegroundColorArgb");
                }
            }
        }

        public int SelectedBackgroundColorArgb
        {
            get { return _selectedBackgroundColorArgb; }
            set
            {
                if (_selectedBackgroundColorArgb != value)
                {
                    _selectedBackgroundColorArgb = value;
                    OnPropertyChanged("SelectedBackgroundColorArgb");
                }
            }
        }

        public int SelectedForegroundColorArgb
        {
            get { return _selectedForegroundColorArgb; }
            set
            {
                if (_selectedForegroundColorArgb != value)
                {
                    _selectedForegroundColorArgb = value;
                    OnPropertyChanged("SelectedForegroundColorArgb");
                }
            }
        }
        public string Text { get { return _text; } }
        public string Tooltip { get { return string.Empty; } }
        /// <summary>
        /// Reads through UserContext on every access, so it reflects a replaced UserContext and
        /// needs one to be set.
        /// </summary>
        public int Value { get { return UserContext.RoleMembership; } }
    }
}
