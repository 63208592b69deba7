using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;

namespace AMSApp.Helpers
{
    /// <summary>
    /// A video of the download queue: its name, what it shows, and how far its download has got.
    /// </summary>
    public class VideoListItem : INotifyPropertyChanged
    {
        private string _description;
        private string _progressText = string.Empty;

        public VideoListItem(string text, string description)
        {
            Text = text;
            _description = description;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Text { get; }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged();
            }
        }

        public string ProgressText
        {
            get => _progressText;
            set
            {
                _progressText = value;
                OnPropertyChanged();
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// For example "Period 2 Angle A".
        /// </summary>
        public static string GetPeriodAndAngleText(MatchVideo matchVideo, string periodString)
        {
            return periodString + " " + matchVideo.VideoSeqNo + " " + FileHelper.GetAngleDescriptionByIndex(matchVideo.Angle - 1);
        }

        /// <summary>
        /// The match as the app names it everywhere, with its date; a club not in the dictionary
        /// is named "Unknown".
        /// </summary>
        public static string GetMatchNameWithDate(Match match, bool isCricket, Dictionary<int, Club> clubDictionary)
        {
            var clubIdToName = new Dictionary<int, string>();
            foreach (var club in clubDictionary.Values)
                clubIdToName[club.ClubId] = club.Name;
            return CommonAMSData.LoadMatchIdToDescriptionAMS(new[] { match }, isCricket, clubIdToName)[match.MatchId];
        }
    }
}
