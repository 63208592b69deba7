/*
 * Wraps a conversation thread as a list row: text, value and date come from the thread, while
 * colors, image and most flags are fixed. Only the thread's creator, matched against the user id
 * passed in, can delete it.
 */
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers.ListItems
{
    public class ThreadItem : ExtendedIListItem, IListItem
    {
        /// <summary>
        /// Current user's id, compared with the thread's creator.
        /// </summary>
        private int _meId;
        public bool CanEdit => false;

        public bool IsEnabled => true;

        public IFPImageSource ImageSource => null;

        /// <summary>
        /// Text, Value, CanDelete and Description all read this, so it must not be null.
        /// </summary>
        public ConversationThread Thread { get; set; }

        public ThreadItem(ConversationThread thread, int meId)
        {
            _meId = meId;
            Thread = thread;
        }

        public bool HasProgress
        {
            get { return false; }
        }

        public bool CanView
        {
            get { return false; }
        }

        /// <summary>
        /// With meId 7, a thread whose Creator is 7 is deletable; others are not.
        /// </summary>
        public bool CanDelete => Thread.Creator == _meId;

        public ListItemType ItemType
        {
            get { return ListItemType.ConversationThread; }
        }

        public string Text
        {
            get { return Thread.Text; }
        }

        public int Value
        {
            get { return Thread.Id; }
        }

        public string Tooltip
        {
            get { return string.Empty; }
        }

        public int BackgroundColorArgb
        {
            get { return FPColor.White; }
        }

        public int ForegroundColorArgb
        {
            get { return FPColor.Black; }
        }

        public int SelectedBackgroundColorArgb
        {
            get { return FPColor.White; }
        }

        public int SelectedForegroundColorArgb
        {
            get { return FPColor.Black; }
        }

        public string ImageUrl
        {
            get { return string.Empty; }
        }
        
        public string Description
        {
            get {
                
                // Converts the UTC creation time to local time and shows it as a short date in the
                // current culture's "d" pattern.
                return Thread.DateCreatedUtc.ToLocalTime().ToString("d");
            }
            
        }
    }
}
