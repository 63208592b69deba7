using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// One row of the match list: the match with its clubs, score, series, venue and officials as
    /// text, whether it is ticked, and its video files grouped by file name.
    /// </summary>
    public class MatchItem : INotifyPropertyChanged
    {
        bool _isSelected;

        public MatchItem(Match match, bool isCricket, IDictionary<int, Club> clubs, IDictionary<int, Series> series, IDictionary<int, Venue> venues,
            IDictionary<int, Official> officials, IList<MatchVideo> matchVideos, int backgroundColor)
        {
            Match = match;
            IsCricket = isCricket;
            BackgroundColor = backgroundColor;

            var clubA = GetValueOrDefault(clubs, match.GetTeamId(0));
            var clubB = GetValueOrDefault(clubs, match.GetTeamId(1));
            // A team with no club record shows "Unknown", as the match descriptions elsewhere do.
            ClubAName = clubA?.Name ?? "Unknown";
            ClubBName = clubB?.Name ?? "Unknown";
            ClubAColor = clubA == null ? FPColor.Black : OleToArgb(clubA.ForeColorOle);
            ClubBColor = clubB == null ? FPColor.Black : OleToArgb(clubB.ForeColorOle);

            if (isCricket)
            {
                ClubAScore = CricketMatchItemHelper.GetWicketsRuns(match.GetTeamId(0), 0, match);
                ClubBScore = CricketMatchItemHelper.GetWicketsRuns(match.GetTeamId(1), 0, match);
            }
            else
            {
                ClubAScore = match.GetScore(0).ToString(CultureInfo.CurrentUICulture);
                ClubBScore = match.GetScore(1).ToString(CultureInfo.CurrentUICulture);
            }

            SeriesText = GetValueOrDefault(series, match.SeriesId)?.Name ?? string.Empty;
            VenueText = GetValueOrDefault(venues, match.VenueId)?.Name ?? string.Empty;
            OfficialText = string.Join(", ", match.GetAllOfficialIds()
                .Select(x => GetValueOrDefault(officials, x))
                .Where(x => x != null)
                .Select(x => $"{x.Surname}, {x.OtherNames}"));

            DateText = FormatDate(match, isCricket);
            TimezoneOffsetDescription = GetTimezoneOffsetDescription(match.TimeZone);

            // The first file of the match in sequence order is the one a video source is set from.
            Zuluview = (matchVideos ?? new List<MatchVideo>())
                .OrderBy(x => x.VideoSeqNo)
                .GroupBy(x => x.Filename)
                .FirstOrDefault();
            HasVideo = Zuluview != null;
        }

        public Match Match { get; private set; }
        public bool IsCricket { get; private set; }
        public string ClubAName { get; private set; }
        public string ClubBName { get; private set; }
        public int ClubAColor { get; private set; }
        public int ClubBColor { get; private set; }
        public string ClubAScore { get; private set; }
        public string ClubBScore { get; private set; }
        public string SeriesText { get; private set; }
        public string VenueText { get; private set; }
        public string OfficialText { get; private set; }
        public string DateText { get; private set; }
        public string TimezoneOffsetDescription { get; private set; }
        public int BackgroundColor { get; private set; }
        /// <summary>Image addresses of the series' and the clubs' logos (stored files); null where none is stored.</summary>
        public string SeriesLogo { get; set; }
        public string ClubALogo { get; set; }
        public string ClubBLogo { get; set; }
        public IGrouping<string, MatchVideo> Zuluview { get; private set; }
        public bool HasVideo { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Description => CommonAMSData.FormatMatchDescriptionAMS(Match, ClubAName, ClubBName, IsCricket);

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        static T GetValueOrDefault<T>(IDictionary<int, T> dictionary, int key) where T : class
        {
            T value = null;
            if (dictionary != null)
                dictionary.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// Cricket shows the span of days (one date when the match starts and ends the same day);
        /// other sports show the date and the start time.
        /// </summary>
        static string FormatDate(Match match, bool isCricket)
        {
            if (isCricket)
            {
                var start = match.DateStart_Cricket.Date;
                var end = match.DateEnd_Cricket.Date;
                if (end <= start)
                    return start.ToString("ddd d MMM yyyy", CultureInfo.CurrentUICulture);
                return start.ToString("d MMM", CultureInfo.CurrentUICulture) + " - " + end.ToString("d MMM yyyy", CultureInfo.CurrentUICulture);
            }
            return match.GetMatchDate(false).ToString("ddd d MMM yyyy HH:mm", CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// The zone names carry their offset (GMT_Plus10_00_..., GMT_Minus05_00_...), which is
        /// shown as "GMT+10:00". A match with no zone shows nothing.
        /// </summary>
        static string GetTimezoneOffsetDescription(TimeZoneIds timeZone)
        {
            if (timeZone == TimeZoneIds.None)
                return string.Empty;
            var parts = timeZone.ToString().Split('_');
            if (parts.Length >= 3 && parts[0] == "GMT")
            {
                if (parts[1].StartsWith("Plus", StringComparison.Ordinal))
                    return "GMT+" + parts[1].Substring(4) + ":" + parts[2];
                if (parts[1].StartsWith("Minus", StringComparison.Ordinal))
                    return "GMT-" + parts[1].Substring(5) + ":" + parts[2];
            }
            return "GMT";
        }

        /// <summary>
        /// Club colours are stored as OLE colours (0x00BBGGRR); the views take opaque ARGB.
        /// </summary>
        static int OleToArgb(int ole)
        {
            int r = ole & 0xFF;
            int g = (ole >> 8) & 0xFF;
            int b = (ole >> 16) & 0xFF;
            return unchecked((int)0xFF000000) | (r << 16) | (g << 8) | b;
        }
    }
}
