/*
 * Wraps a PlaylistRow for the video viewer's list. Each property reads or writes a column of the
 * wrapped row, converting mark times between the row's seconds and the viewer's milliseconds.
 * PropertyChanged is raised for the displayed values that an edit touches. Apart from the row, the
 * wrapper keeps only IsLoading, PeriodOffset and RowHasVideo, so ToPlaylistRow returns the same
 * row and edits made through either side show in both. The choice of video file is left to
 * PlaylistRowHelper, given the row's angle, period and file name. Clone copies the values into a
 * new store so the copy can change independently.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Playlist;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Core;
using static AMSApp.Helpers.FileHelper;

namespace AMSApp.Helpers
{
    /// <summary>
    /// A row of a playlist file as the video viewer shows it. The marks live in the playlist row in
    /// seconds and are read and written here in milliseconds.
    /// </summary>
    public class AppPlaylistRow : IPlaylistRow, INotifyPropertyChanged
    {
        /// <summary>
        /// One way to play the row: a local file (Quality -1) or a stream at a quality level.
        /// </summary>
        public class VideoSourceOption
        {
            public VideoSource Source { get; set; }
            public string Angle { get; set; }
            public int Quality { get; set; }
        }

        /// <summary>
        /// The row passed to Create, held as is and never copied; every column property reads and
        /// writes it directly.
        /// </summary>
        private readonly PlaylistRow _row;
        private bool _isLoading;

        /// <summary>
        /// Private, so instances come only from Create or Clone.
        /// </summary>
        private AppPlaylistRow(PlaylistRow row, bool rowHasVideo)
        {
            _row = row;
            RowHasVideo = rowHasVideo;
        }

        public static AppPlaylistRow Create(PlaylistRow row, bool rowHasVideo)
        {
            return new AppPlaylistRow(row, rowHasVideo);
        }

        public PlaylistRow ToPlaylistRow()
        {
            return _row;
        }

        /// <summary>
        /// The file the row plays: the match video of the row's angle and period when there is one,
        /// else the row's own file.
        /// </summary>
        public static string GetFilename(string filename, PlaylistRow row, IList<MatchVideo> matchVideos)
        {
            string angle = row.GetString(PlaylistColumnId.CameraAngle);
            // The row's angle is passed both as the angle wanted and as the row's own angle.
            return PlaylistRowHelper.GetFileName(angle, angle, filename, matchVideos, row.GetInt32(PlaylistColumnId.Period));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public IPlaylistRow Clone()
        {
            // A new array store receives a copy of the values, so editing the clone leaves this
            // row alone. PeriodOffset and RowHasVideo are carried over by hand because they are
            // not in the row, and IsLoading starts false.
            var row = new PlaylistRow(new PlaylistRowStoreArray());
            row.CopyValuesFrom(_row);
            return new AppPlaylistRow(row, RowHasVideo) { PeriodOffset = PeriodOffset };
        }

        public void SetRowMarkPoints(int markRawMilliSecs, int leadInMilliSecs, int leadOutMilliSecs, int markInMilliSecs, int markMilliSecs, int markOutMilliSecs)
        {
            // Each argument becomes seconds through a double division by 1000; for example, 12345
            // ms becomes 12.345 s.
            _row.SetRowMarkPoints(markRawMilliSecs / 1000d, leadInMilliSecs / 1000d, leadOutMilliSecs / 1000d, markInMilliSecs / 1000d, markMilliSecs / 1000d, markOutMilliSecs / 1000d);
            // Bindings to these three displayed values are told to read them again after the marks
            // change.
            OnPropertyChanged(nameof(DisplayMarkIn));
            OnPropertyChanged(nameof(DisplayMarkOut));
            OnPropertyChanged(nameof(FormattedTime));
        }

        /// <summary>
        /// Seconds back to milliseconds, rounded to the nearest whole number: 12.3456 s gives
        /// 12345.6, which becomes 12346.
        /// </summary>
        private int GetMillisecs(PlaylistColumnId column) => (int)Math.Round(_row.GetDouble(column) * 1000d);

        public int MarkInMillisecs => GetMillisecs(PlaylistColumnId.MarkIn);
        public int MarkOutMillisecs => GetMillisecs(PlaylistColumnId.MarkOut);
        public int MarkMillisecs => GetMillisecs(PlaylistColumnId.Mark);
        public int MarkRawMillisecs => GetMillisecs(PlaylistColumnId.MarkRaw);
        public int LeadInMillisecs => GetMillisecs(PlaylistColumnId.LeadIn);
        public int LeadOutMillisecs => GetMillisecs(PlaylistColumnId.LeadOut);

        public string DisplayMarkIn => _row.GetString(PlaylistColumnId.DisplayMarkIn);
        public string DisplayMarkOut => _row.GetString(PlaylistColumnId.DisplayMarkOut);

        public string FormattedTime => PlaylistRowHelper.FormatTime(_row.GetDouble(PlaylistColumnId.Mark));

        public string Text
        {
            get => _row.GetString(PlaylistColumnId.Description);
            set
            {
                _row.SetString(PlaylistColumnId.Description, value);
                // Both names are raised because Description reads and writes the same column as
                // Text.
                OnPropertyChanged();
                OnPropertyChanged(nameof(Description));
            }
        }

        public string Description
        {
            get => Text;
            set => Text = value;
        }

        public int PeriodId
        {
            // Setters for these columns write straight to the row and raise no PropertyChanged,
            // unlike Text.
            get => _row.GetInt32(PlaylistColumnId.Period);
            set => _row.SetInt32(PlaylistColumnId.Period, value);
        }

        public int MatchId
        {
            get => _row.GetInt32(PlaylistColumnId.MatchId);
            set => _row.SetInt32(PlaylistColumnId.MatchId, value);
        }

        public string Angle
        {
            get => _row.GetString(PlaylistColumnId.CameraAngle);
            set => _row.SetString(PlaylistColumnId.CameraAngle, value);
        }

        public string Filename
        {
            get => _row.GetString(PlaylistColumnId.FileName);
            set => _row.SetString(PlaylistColumnId.FileName, value);
        }

        public string GetFileName(string angle, IList<MatchVideo> matchVideos)
        {
            return PlaylistRowHelper.GetFileName(angle, Angle, Filename, matchVideos, PeriodId);
        }

        public bool HasVideo(IList<string> availableLocalVideoFilenames, IList<MatchVideo> matchVideos, Dictionary<string, IList<VideoStreamingPath>> angleToPathsDictionary)
        {
            // Checks the file chosen for the row's own angle against the local files and the
            // streaming paths.
            return PlaylistRowHelper.HasAnyVideo(availableLocalVideoFilenames, GetFileName(Angle, matchVideos), angleToPathsDictionary, matchVideos);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                // PropertyChanged is raised on every set, even when the value is unchanged.
                _isLoading = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The start of the row's period in its video, in seconds.
        /// </summary>
        public double PeriodOffset { get; set; }

        public bool RowHasVideo { get; set; }

        /// <summary>
        /// A playlist row carries no thumbnail.
        /// </summary>
        public byte[] Thumb => null;

        public int BackgroundColor => PlaylistRowHelper.GetBackgroundColor(_row);

        public int ForegroundColor
        {
            get
            {
                int color = _row.GetInt32(PlaylistColumnId.ForeColorArgb);
                // A stored 0 is treated as no colour set and shown as black.
                return color == 0 ? FPColor.Black : color;
            }
        }

        public int DetailForegroundColor => FPColor.Gray;

        public bool VideoExists => _row.GetBoolean(PlaylistColumnId.VideoExists);
        public int VideoExistsMask => _row.GetInt32(PlaylistColumnId.VideoExistsMask);
        public int VideoAngleCount => _row.GetInt32(PlaylistColumnId.VideoAngleCount);
        public int InningId => _row.GetInt32(PlaylistColumnId.Innings);
        public int TeamBattingId => _row.GetInt32(PlaylistColumnId.TeamBattingId);
        public int TrxId => _row.GetInt32(PlaylistColumnId.TrxId);

        /// <summary>
        /// TrxId serves as the row's list value.
        /// </summary>
        public int Value => TrxId;
        public string Tooltip => string.Empty;
        public int BackgroundColorArgb => BackgroundColor;
        public int ForegroundColorArgb => ForegroundColor;
        public int SelectedBackgroundColorArgb => FPColor.LightBlue;
        public int SelectedForegroundColorArgb => FPColor.White;
        public string ImageUrl => string.Empty;
        public IFPImageSource ImageSource => null;
        public bool IsEnabled => true;
    }
}
