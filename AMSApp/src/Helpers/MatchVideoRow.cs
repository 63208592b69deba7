/*
 * Turns one match video into a playlist row, so the viewer can treat a whole period like any event
 * row. The constructor takes the ids, angle text, filename and offset from the match video and
 * starts every mark at that offset. SetRowMarkPoints later replaces all six mark values at once.
 * Finding the file and checking for video go through PlaylistRowHelper, using the row's own angle,
 * filename and period id. Clone copies the row with its current text, offset and marks.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.App;
using static AMSApp.Helpers.FileHelper;

namespace AMSApp.Helpers
{
    /// <summary>
    /// A whole period of a match as a row of the video viewer: the match video of that period and
    /// angle, played from the start of the period in the video. Its marks all sit at that start
    /// until set otherwise.
    /// </summary>
    public class MatchVideoRow : IPlaylistRow, INotifyPropertyChanged
    {
        /// <summary>
        /// Backs IsLoading, which announces its own changes; apart from it, only the three
        /// formatted mark times raise change notices.
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// Mark values are milliseconds into the video file. Lead-in and lead-out start at 0, and
        /// the other four start at the match video's offset.
        /// </summary>
        private int _markRawMillisecs;
        private int _leadInMillisecs;
        private int _leadOutMillisecs;
        private int _markInMillisecs;
        private int _markMillisecs;
        private int _markOutMillisecs;

        public MatchVideoRow(MatchVideo matchVideo, bool rowHasVideo)
        {
            MatchVideo = matchVideo;
            MatchId = matchVideo.MatchId;
            PeriodId = matchVideo.VideoSeqNo;
            // The match video's angle counts from 1, while the angle text is looked up by a
            // 0-based index, so angle 1 reads index 0.
            Angle = GetAngleTextByIndex(matchVideo.Angle - 1);
            Filename = matchVideo.Filename;
            Text = matchVideo.Filename;
            // Offset is in milliseconds, so an offset of 90500 gives a PeriodOffset of 90.5
            // seconds.
            PeriodOffset = matchVideo.Offset / 1000d;
            RowHasVideo = rowHasVideo;
            _markRawMillisecs = _markInMillisecs = _markMillisecs = _markOutMillisecs = matchVideo.Offset;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public MatchVideo MatchVideo { get; }

        public IPlaylistRow Clone()
        {
            // Text and PeriodOffset are copied because both are settable and may no longer match
            // what the constructor derives from the match video; IsLoading is not copied.
            var row = new MatchVideoRow(MatchVideo, RowHasVideo) { Text = Text, PeriodOffset = PeriodOffset };
            // The constructor puts every mark back at the offset, so the current marks, lead times
            // included, must be set after it runs.
            row.SetRowMarkPoints(MarkRawMillisecs, LeadInMillisecs, LeadOutMillisecs, MarkInMillisecs, MarkMillisecs, MarkOutMillisecs);
            return row;
        }

        public void SetRowMarkPoints(int markRawMilliSecs, int leadInMilliSecs, int leadOutMilliSecs, int markInMilliSecs, int markMilliSecs, int markOutMilliSecs)
        {
            _markRawMillisecs = markRawMilliSecs;
            _leadInMillisecs = leadInMilliSecs;
            _leadOutMillisecs = leadOutMilliSecs;
            _markInMillisecs = markInMilliSecs;
            _markMillisecs = markMilliSecs;
            _markOutMillisecs = markOutMilliSecs;
            // Only the formatted times are announced; the integer mark properties and the raw and
            // lead values raise no change of their own.
            OnPropertyChanged(nameof(DisplayMarkIn));
            OnPropertyChanged(nameof(DisplayMarkOut));
            OnPropertyChanged(nameof(FormattedTime));
        }

        public int MarkInMillisecs => _markInMillisecs;
        public int MarkOutMillisecs => _markOutMillisecs;
        public int MarkMillisecs => _markMillisecs;
        public int MarkRawMillisecs => _markRawMillisecs;
        public int LeadInMillisecs => _leadInMillisecs;
        public int LeadOutMillisecs => _leadOutMillisecs;

        public string DisplayMarkIn => PlaylistRowHelper.FormatTimeFromMilliseconds(MarkInMillisecs);
        public string DisplayMarkOut => PlaylistRowHelper.FormatTimeFromMilliseconds(MarkOutMillisecs);
        public string FormattedTime => PlaylistRowHelper.FormatTimeFromMilliseconds(MarkMillisecs);

        public string Text { get; set; }
        public int PeriodId { get; set; }
        public int MatchId { get; set; }
        public string Angle { get; set; }
        public string Filename { get; set; }

        /// <summary>
        /// The start of the period in its video, in seconds.
        /// </summary>
        public double PeriodOffset { get; set; }

        public bool RowHasVideo { get; set; }
        /// <summary>
        /// Both report the flag given at construction; nothing here looks for a file.
        /// </summary>
        public bool VideoExists => RowHasVideo;

        /// <summary>
        /// The row plays the one angle of its match video.
        /// </summary>
        public int VideoAngleCount => RowHasVideo ? 1 : 0;

        /// <summary>
        /// A whole period has no event: no innings, batting team or transaction, and no
        /// per-angle record, so every angle bit is set.
        /// </summary>
        public int InningId => 0;
        public int TeamBattingId => 0;
        public int TrxId => 0;
        public int VideoExistsMask => -1;

        public byte[] Thumb => null;

        public string GetFileName(string angle, IList<MatchVideo> matchVideos)
        {
            // The helper gets both the requested angle and this row's own angle, together with the
            // row's filename, the match videos and the period id, and picks the file from these.
            return PlaylistRowHelper.GetFileName(angle, Angle, Filename, matchVideos, PeriodId);
        }

        public bool HasVideo(IList<string> availableLocalVideoFilenames, IList<MatchVideo> matchVideos, Dictionary<string, IList<VideoStreamingPath>> angleToPathsDictionary)
        {
            // Asks only about the file for the row's own angle; the local filenames, the streaming
            // paths by angle and the match videos are all passed on for the helper to search.
            return PlaylistRowHelper.HasAnyVideo(availableLocalVideoFilenames, GetFileName(Angle, matchVideos), angleToPathsDictionary, matchVideos);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A period row is identified in lists by its period id; its colours, tooltip, image and
        /// enabled state are fixed.
        /// </summary>
        public int Value => PeriodId;
        public string Tooltip => string.Empty;
        public string Description => Filename;
        public int BackgroundColor => FPColor.White;
        public int ForegroundColor => FPColor.Black;
        public int BackgroundColorArgb => BackgroundColor;
        public int ForegroundColorArgb => ForegroundColor;
        public int SelectedBackgroundColorArgb => FPColor.LightBlue;
        public int SelectedForegroundColorArgb => FPColor.White;
        public string ImageUrl => string.Empty;
        public IFPImageSource ImageSource => null;
        public bool IsEnabled => true;
    }
}
