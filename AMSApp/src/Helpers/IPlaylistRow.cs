/*
 * A playlist row: one marked clip in a match, with its timing points in milliseconds, period,
 * angle, display colours, text and thumbnail. It also checks whether video exists for the row,
 * using local files, match videos and streaming paths.
 */
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.App;
using static AMSApp.Helpers.FileHelper;
using System.Collections.Generic;

namespace AMSApp.Helpers
{
    public interface IPlaylistRow : IListItem
    {
        int VideoAngleCount { get; }

        string Text { get; set; }

        IPlaylistRow Clone();

        /// <summary>
        /// Sets all six timing values in one call, each in milliseconds, and each matches one of
        /// the Millisecs getters below.
        /// </summary>
        void SetRowMarkPoints(int markRawMilliSecs, int leadInMilliSecs,  int leadOutMilliSecs,
            int markInMilliSecs, int markMilliSecs, int markOutMilliSecs);
        int PeriodId { get; set; }

        string FormattedTime { get; }

        string Angle { get; set; }

        byte[] Thumb { get; }
        
        int BackgroundColor { get; }

        int ForegroundColor { get; }

        bool VideoExists { get; }

        int MatchId { get; set; }

        string DisplayMarkIn { get; }

        string DisplayMarkOut { get; }

        string GetFileName(string angle, IList<MatchVideo> matchVideos);

        string Filename { get; set; }

        /// <summary>
        /// Receives every availability source as an argument: local file names, the match's videos,
        /// and streaming paths keyed by angle string.
        /// </summary>
        bool HasVideo(IList<string> availableLocalVideoFilenames, IList<MatchVideo> matchVideos, Dictionary<string, IList<VideoStreamingPath>> angleToPathsDictionary);

        bool IsLoading { get; set; }

        int MarkInMillisecs { get; }

        int MarkOutMillisecs { get; }

        int MarkRawMillisecs { get; }
        int LeadInMillisecs { get; }

        int LeadOutMillisecs { get; }

        int MarkMillisecs { get; }

        double PeriodOffset { get; set; }

        bool RowHasVideo { get; set; }

        int InningId { get; }
        int TeamBattingId { get; }
        int TrxId { get; }
        int VideoExistsMask { get; }
    }
}
