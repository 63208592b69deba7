/*
 * Presents one pending deletion queue entry as a list row that cannot be viewed, edited or
 * deleted. Value carries the queue id. The row's only visible wording is Description, built from
 * localized strings, the affected table and the entry's creation time.
 */
namespace AMSApp.Helpers
{
    using FenlaNor.AMS.AMSData;
    using FenlaNor.AMS.App;
    using FenlaNor.AMS.Metadata;

    public class DeleteQueueListItem : ExtendedIListItem
    {
        private IAMSStrings _amsStrings;
        public bool CanEdit => false;

        public bool IsEnabled => true;

        public IFPImageSource ImageSource => null;

        public DeleteQueue Item { get; set; }

        public DeleteQueueListItem(DeleteQueue item, IAMSStrings amsStrings)
        {
            _amsStrings = amsStrings;
            Item = item;
        }

        public bool HasProgress => false;

        public int BackgroundColorArgb => FPColor.White;
        /// <summary>
        /// For a "tblTest" entry this reads as the localized delete word, the assessment word, then
        /// the creation time in parentheses. The stored UTC time is converted to local time and
        /// formatted with the default ToString.
        /// </summary>
        public string Description => _amsStrings.Delete + " " + GetEntityName(Item.Table, _amsStrings) + " (" + Item.DateCreatedUTC.ToLocalTime().ToString() + ")";

        /// <summary>
        /// Only two table names are mapped. Any other table yields an empty string, which leaves a
        /// double space in Description.
        /// </summary>
        private static string GetEntityName(string tableName, IAMSStrings amsStrings)
        {
            var entityName = string.Empty;
            switch (tableName)
            {
                case "tblTest": 
                    entityName = amsStrings.Assessment;
                    break;
                case "tblSCPersonSession":
                    entityName = amsStrings.CalendarItem;
                    break;
            }

            return entityName;
        }

        public int ForegroundColorArgb => FPColor.Black;

        public string ImageUrl => string.Empty;

        public int SelectedBackgroundColorArgb => FPColor.White;

        public int SelectedForegroundColorArgb => FPColor.Black;

        public string Text => string.Empty;

        public string Tooltip => string.Empty;

        public int Value => Item.DeleteQueueId;

        public bool CanView => false;

        public bool CanDelete => false;

        public ListItemType ItemType => ListItemType.DeleteQueue;

        public void Dispose()
        {
        }
    }
}
