/*
 * Represents one period choice in a list, where the id -1 stands for an entry that shows the
 * caller's text instead of a number.
 */
using FenlaNor.AMS.App;
using System;

namespace AMSApp.Helpers
{
    public class PeriodListItem : IListItem
    {
        private int _periodId;
        private string _allText;

        public bool IsEnabled => true;

        public IFPImageSource ImageSource => null;

        public PeriodListItem(int periodId, string allText)
        {
            _allText = allText;
            _periodId = periodId;
        }

        public int BackgroundColorArgb => FPColor.White;

        public string Description => String.Empty;

        public int ForegroundColorArgb => FPColor.Black;

        public string ImageUrl => String.Empty;

        public int SelectedBackgroundColorArgb => FPColor.LightBlue;

        public int SelectedForegroundColorArgb => FPColor.White;

        /// <summary>
        /// For example, id 3 shows "3", while id -1 shows _allText. Value still returns -1 in that
        /// case, not the text.
        /// </summary>
        public string Text => _periodId != -1 ? _periodId.ToString() : _allText;

        public string Tooltip => String.Empty;

        public int Value => _periodId;
    }
}
