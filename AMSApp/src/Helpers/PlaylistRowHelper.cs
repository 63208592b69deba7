/*
 * Works out which camera angles, local files and streaming URLs a playlist row can play, and
 * converts row times between angles. Availability comes from two places: a dictionary from angle
 * text to streaming paths, each with a quality level and URL, and a list of local file names
 * matched by name. Match videos, picked per angle and period, add a local file and an offset in
 * milliseconds for their angle. The timing helpers take a mark relative to one video's offset and
 * move it onto another angle's video by subtracting the source offset and adding the target's. The
 * remaining helpers format times as clock text and read row colour.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using AMSApp.Helpers.ListItems;
using AMSApp.ViewModels;

using DalneTor.GameAnalysis.Metadata;
using DalneTor.Playlist;

using FenlaNor.AMS.Xamarin.Core;

namespace AMSApp.Helpers
{
    public static class PlaylistRowHelper
    {
        /// <summary>
        /// True if the streaming paths for selectedAngle include one at qualityLevelId with a
        /// non-empty Url. Failing that, it falls back to whether fileName is among the available
        /// local files, but only when selectedAngle has the same angle index as the row's own
        /// angle. A null dictionary or a missing angle entry just skips the streaming check.
        /// </summary>
        public static bool RowSupportsAngle(int qualityLevelId, string selectedAngle,
                                            Dictionary<string, IList<FileHelper.VideoStreamingPath>> angleToPathsDictionary,
                                            IList<string> available, string angle, string fileName)
        {
            bool returnValue = false;
            IList<FileHelper.VideoStreamingPath> pathByAngle = GetPathsByAngle(angleToPathsDictionary, selectedAngle);
            if (pathByAngle != null)
            {
                // Only the first path with the requested quality level is checked, so a later path
                // at the same level with a URL does not count.
                FileHelper.VideoStreamingPath videoStreamingPath = pathByAngle.Where(x => x.VideoQualityLevelId == qualityLevelId).FirstOrDefault();
                if (videoStreamingPath != null)
                {
                    if (!string.IsNullOrEmpty(videoStreamingPath.Url))
                        returnValue = true;
                }
            }
            // The local fallback is limited to the row's own angle because fileName is that
            // angle's file.
            if (!returnValue)
                if (AnglesAreEqual(selectedAngle, angle))
                    returnValue = HasVideo(available, fileName);

            return returnValue;
        }

        /// <summary>
        /// Checks in order and stops at the first hit: any non-empty URL under any angle, then the
        /// row's own file, then each match video's file. With no remote URLs, no own file and an
        /// empty matchVideos the result is false.
        /// </summary>
        public static bool HasAnyVideo(IList<string> localVideoFileNames, string filename, Dictionary<string, IList<FileHelper.VideoStreamingPath>> angleToPathsDictionary, IList<MatchVideo> matchVideos)
        {
            bool hasAny = HasAnyRemoteVideo(angleToPathsDictionary);
            if (!hasAny)
            {
                if (HasVideo(localVideoFileNames, filename))
                {
                    hasAny = true;
                }
                else
                {
                    foreach (MatchVideo matchVideo in matchVideos)
                    {
                        // hasAny is overwritten on each pass, so the break is what keeps a true
                        // result.
                        hasAny = HasVideo(localVideoFileNames, matchVideo.Filename);
                        if (hasAny)
                            break;
                    }
                }
            }
            return hasAny;
        }

        /// <summary>
        /// Tries every angle in FileHelper.AllAngles, in that order, and keeps those
        /// RowSupportsAngle accepts for this quality level.
        /// </summary>
        public static IList<string> GetAnglesForRowNoMatchVideos(int qualityLevelId, Dictionary<string, IList<FileHelper.VideoStreamingPath>> angleToPathsDictionary, IList<string> available, string angle, string fileName)
        {
            List<string> returnValue = new List<string>();

            foreach (string selectedAngle in FileHelper.AllAngles)
                if (RowSupportsAngle(qualityLevelId, selectedAngle, angleToPathsDictionary, available, angle, fileName))
                    returnValue.Add(selectedAngle);

            return returnValue;
        }

        /// <summary>
        /// Compares names without directory or extension and ignoring case, so "Clip.MP4" matches
        /// an asset "videos/clip.mov".
        /// </summary>
        public static bool HasVideo(IList<string> assets, string fileName)
        {
            string name = System.IO.Path.GetFileNameWithoutExtension(fileName);
            List<string> matching = assets.Where(x => System.IO.Path.GetFileNameWithoutExtension(x).Equals(name, StringComparison.OrdinalIgnoreCase)).ToList();
            return matching.Count > 0;
        }

        /// <summary>
        /// Resolves the file that should play for currentAngle first, so the streaming-or-local
        /// check uses that file rather than the row's raw filename. It then adds the angle of every
        /// match video whose file is available; these match videos are not filtered by periodId.
        /// The HashSet drops an angle found both ways.
        /// </summary>
        public static IList<string> GetAnglesForRow(int qualityLevelId, Dictionary<string, IList<FileHelper.VideoStreamingPath>> angleToPathsDictionary,
                                                    IList<string> available, string videoAngle, IList<MatchVideo> matchVideos,
                                                    string currentAngle, string filename, int periodId)
        {
            string fileName = GetFileName(currentAngle, videoAngle, filename, matchVideos, periodId);
            HashSet<string> returnValue = new HashSet<string>(GetAnglesForRowNoMatchVideos(qualityLevelId, angleToPathsDictionary, available, videoAngle, fileName));
            foreach(MatchVideo matchVideo in matchVideos)
                if (HasVideo(available, matchVideo.Filename))
                {
                    // Match video angles are 1-based and the angle table is 0-based, so Angle 1
                    // maps to index 0.
                    string angle = FileHelper.GetAngleTextByIndex(matchVideo.Angle - 1);
                    returnValue.Add(angle);
                }

            return returnValue.ToList();
        }

        public static string FormatTime(double seconds)
        {
            // Seconds outside the Int32 range give an empty string, and so does NaN, because both
            // comparisons are false for it. In range, the fraction is cut off: 75.9 becomes 75 s,
            // which shows as "01:15".
            if (seconds < Int32.MaxValue
                && seconds > Int32.MinValue)
                return FormatCurrentTime(new TimeSpan(0, 0, (int)seconds));
            return  String.Empty;
        }

        public static string FormatCurrentTime(TimeSpan ts)
        {
            // Hours appear only from one hour up. For example, 3725 s shows as "1:02:05" and 125 s
            // as "02:05".
            return string.Format(ts.TotalHours >= 1 ? @"{0:h\:mm\:ss}" : @"{0:mm\:ss}", ts);
        }

        internal static string FormatTimeFromMilliseconds(int value)
        {
            TimeSpan ts = TimeSpan.FromMilliseconds(value);
            // Hours are folded into the minutes, so minutes can pass 59: 3,725,000 ms gives
            // "62:05". Milliseconds are dropped.
            return String.Format("{0:00}:{1:00}", ts.Hours * 60 + ts.Minutes, ts.Seconds);
        }

        public static bool AnglesAreEqual(string a, string b)
        {
            // Angles are equal when FileHelper gives them the same index, even if their text
            // differs.
            return FileHelper.GetAngleIndex(a) == FileHelper.GetAngleIndex(b);
        }

        /// <summary>
        /// Resolves the file for currentAngle and checks it by name through the four-argument
        /// overload. If that fails, it looks for the period's match video for currentAngle and
        /// checks its Filename by exact list membership, which is case-sensitive and includes the
        /// extension, unlike HasVideo.
        /// </summary>
        public static bool HasLocalVideo(IList<string> localVideoFileNames, string currentAngle,
            string videoAngle, string filename, IList<MatchVideo> matchVideos, int periodId)
        {
            bool hasLocalVideo = false;
            string fileName = GetFileName(currentAngle, videoAngle, filename, matchVideos, periodId);

            if (HasLocalVideo(currentAngle, localVideoFileNames, videoAngle, fileName))
            {
                hasLocalVideo = true;
            }
            else
            {
                MatchVideo matchVideo = GetMatchVideoByAngle(currentAngle, matchVideos, periodId);
                if (matchVideo != null)
                    hasLocalVideo = localVideoFileNames.Contains(matchVideo.Filename);
            }

            return hasLocalVideo;
        }

        public static bool HasLocalVideo(string currentAngle, IList<string> localVideoFileNames,
            string videoAngle, string fileName)
        {
            bool hasLocalVideo = false;
            // A videoAngle of "-" counts as matching every angle, so the file is checked whatever
            // currentAngle is.
            if (AnglesAreEqual(currentAngle, videoAngle) || videoAngle == '-'.ToString(CultureInfo.InvariantCulture))
                hasLocalVideo = HasVideo(localVideoFileNames, fileName);

            return hasLocalVideo;
        }

        /// <summary>
        /// First adds one local file option per match video whose file is available, skipping any
        /// whose angle is already represented according to
        /// GameAnalysisVideoViewerViewModel.IsMatch. These options carry Quality -1 instead of a
        /// streaming quality level. Then, for each angle still without an option, it adds one URI
        /// option per path with an absolute, well-formed URL, so one angle can get several
        /// qualities. Match videos are not filtered by period here.
        /// </summary>
        public static IList<AppPlaylistRow.VideoSourceOption> GetVideoSourcesForRow(IList<string> available, IList<MatchVideo> matchVideos, Dictionary<string, IList<FileHelper.VideoStreamingPath>> angleToPathsDictionary)
        {
            List<AppPlaylistRow.VideoSourceOption> returnValue = new List<AppPlaylistRow.VideoSourceOption>();
            foreach (MatchVideo matchVideo in matchVideos)
                if (HasVideo(available, matchVideo.Filename))
                {
                    string angle = FileHelper.GetAngleTextByIndex(matchVideo.Angle - 1);
                    if (!returnValue.Any(x => GameAnalysisVideoViewerViewModel.IsMatch(matchVideo, x.Angle)))
                    {
                        AppPlaylistRow.VideoSourceOption videoSourceOption = new AppPlaylistRow.VideoSourceOption()
                        {
                            Source = new FileVideoSource(matchVideo.Filename),
                            Angle = angle,
                            Quality = -1
                        };
                        returnValue.Add(videoSourceOption);
                    }
                }

            // An angle that already has a local file option gets no streaming options at all.
            foreach (string angle in FileHelper.AllAngles)
                if (!returnValue.Any(x => x.Angle == angle))
                    if (angleToPathsDictionary.TryGetValue(angle, out IList<FileHelper.VideoStreamingPath> paths))
                    {
                        foreach (FileHelper.VideoStreamingPath selectedPath in paths)
                        {
                            if (!string.IsNullOrEmpty(selectedPath.Url))
                            {
                                // Relative or malformed URLs are skipped, so the Uri constructor
                                // below only ever sees absolute, well-formed strings.
                                if (Uri.IsWellFormedUriString(selectedPath.Url, UriKind.Absolute))
                                {
                                    AppPlaylistRow.VideoSourceOption videoSourceOption = new AppPlaylistRow.VideoSourceOption()
                                    {
                                        Source = new UriVideoSource(new Uri(selectedPath.Url)),
                                        Angle = angle,
                                        Quality = selectedPath.VideoQualityLevelId
                                    };
                                    returnValue.Add(videoSourceOption);
                                }
                            }
                        }
                    }

            return returnValue;
        }

        public static double GetMarkInByAngle(string angleText, IList<MatchVideo> matchVideos,
            Dictionary<string, double> periodOffsetDictionary, IPlaylistRow row)
        {
            // The row's mark is divided by 1000 before mapping, and the row's PeriodOffset is used
            // as the source offset.
            return GetMarkByAngle(angleText, matchVideos, periodOffsetDictionary, row.PeriodOffset,
                                  row.MarkInMillisecs / 1000, row.PeriodId);
        }

        public static double GetMarkOutByAngle(string angleText, IList<MatchVideo> matchVideos,
            Dictionary<string, double> periodOffsetDictionary, IPlaylistRow row)
        {
            return GetMarkByAngle(angleText, matchVideos, periodOffsetDictionary, row.PeriodOffset,
                                  row.MarkOutMillisecs / 1000, row.PeriodId);
        }

        public static double GetOffsetByAngle(string angleText, Dictionary<string, double> periodOffsetDictionary,
            IList<MatchVideo> matchVideos, IPlaylistRow row)
        {
            // If angleText is not in the dictionary, TryGetValue leaves 0. A match video for the
            // angle and period then overrides the result with its Offset converted from
            // milliseconds.
            _ = periodOffsetDictionary.TryGetValue(angleText, out double returnValue);

            MatchVideo matchVideo = GetMatchVideoByAngle(angleText, matchVideos, row.PeriodId);
            if (matchVideo != null)
                returnValue = matchVideo.Offset / 1000d;

            return returnValue;
        }

        /// <summary>
        /// The target offset follows the same precedence as GetOffsetByAngle: first the match
        /// video's Offset / 1000, then the dictionary entry, then 0. For example, a mark of 130
        /// with a source offset of 10 and a match video Offset of 4000 gives 130 - 10 + 4 = 124.
        /// </summary>
        public static double GetMarkByAngle(string targetAngle, IList<MatchVideo> matchVideos,
            Dictionary<string, double> periodOffsetDictionary, double sourceOffsetSecs, double markInSecs, int periodId)
        {
            double returnValue;
            MatchVideo toMatchVideo = GetMatchVideoByAngle(targetAngle, matchVideos, periodId);
            if (toMatchVideo == null)
            {
                if (periodOffsetDictionary.TryGetValue(targetAngle, out double angleOffset))
                {
                    returnValue = GetTimeByAngle(markInSecs, sourceOffsetSecs, angleOffset);
                }
                else
                {
                    returnValue = GetTimeByAngle(markInSecs, sourceOffsetSecs, 0);
                }
            }
            else
            {
                returnValue = GetTimeByAngle(markInSecs, sourceOffsetSecs, toMatchVideo.Offset / 1000d);
            }

            return returnValue;
        }

        public static double GetTimeByAngle(double time, double oldTimeOffset, double newTimeOffset)
        {
            // Subtracting the old offset gives the time from a shared origin, and adding the new
            // one places it on the target video.
            return time - oldTimeOffset + newTimeOffset;
        }

        public static string GetUri(IPlaylistRow row, int qualityLevelId, string angleText, Dictionary<string, IList<FileHelper.VideoStreamingPath>> angleToPathsDictionary)
        {
            // Returns an empty string when row is null, when the angle has no paths, or when the
            // first path at this quality level is missing or has an empty Url. The row itself is
            // only null-checked.
            string returnValue = String.Empty;
            if (row != null)
            {
                IList<FileHelper.VideoStreamingPath> paths = GetVideoStreamingPathsByAngle(angleText, angleToPathsDictionary);
                if (paths != null)
                {
                    FileHelper.VideoStreamingPath videoStreamingPath = paths.Where(x => x.VideoQualityLevelId == qualityLevelId).FirstOrDefault();
                    if (videoStreamingPath != null)
                        if (!string.IsNullOrEmpty(videoStreamingPath.Url))
                            returnValue = videoStreamingPath.Url;
                }
            }
            return returnValue;
        }

        public static MatchVideo GetMatchVideoByAngle(string currentAngle, IList<MatchVideo> matchVideos, int periodId)
        {
            // Returns null when no match video passes ConversationThreadPlaylistRow.IsMatch for
            // this angle and period. If several pass, the first in list order wins.
            return matchVideos
                    .Where(x => ConversationThreadPlaylistRow.IsMatch(x, currentAngle, periodId))
                    .FirstOrDefault();
        }

        public static int GetBackgroundColor(PlaylistRow row)
        {
            int returnValue = 0;
            // The Color column is used only for highlighted rows; other rows get 0.
            if (row.GetBoolean(PlaylistColumnId.Highlight))
                returnValue = row.GetInt32(PlaylistColumnId.Color);

            return returnValue;
        }

        public static IList<FileHelper.VideoStreamingPath> GetVideoStreamingPathsByAngle(string angleText, Dictionary<string, IList<FileHelper.VideoStreamingPath>> angleToPathsDictionary)
        {
            // Never returns null: a null dictionary or an absent angle gives a new empty list,
            // unlike GetPathsByAngle.
            if (angleToPathsDictionary == null || !angleToPathsDictionary.TryGetValue(angleText, out IList<FileHelper.VideoStreamingPath> returnValue))
                returnValue = new List<FileHelper.VideoStreamingPath>();

            return returnValue;
        }

        public static IList<FileHelper.VideoStreamingPath> GetPathsByAngle(Dictionary<string, IList<FileHelper.VideoStreamingPath>> angleToPathsDictionary, string selectedAngle)
        {
            // Returns null when the dictionary is null or the angle is absent, so callers must
            // null-check.
            IList<FileHelper.VideoStreamingPath> returnValue = null;
            if (angleToPathsDictionary != null)
                angleToPathsDictionary.TryGetValue(selectedAngle, out returnValue);

            return returnValue;
        }

        public static int GetPeriodOffset(string currentAngle, Dictionary<string, double> periodOffsetDictionary)
        {
            int returnValue = 0;
            if (periodOffsetDictionary.TryGetValue(currentAngle, out double offset))
                returnValue = (int)Math.Round(offset * 1000d);

            return returnValue;
        }

        private static bool HasAnyRemoteVideo(Dictionary<string, IList<FileHelper.VideoStreamingPath>> angleToPathsDictionary)
        {
            bool returnValue = false;
            if (angleToPathsDictionary != null)
            {
                foreach (KeyValuePair<string, IList<FileHelper.VideoStreamingPath>> pathByAngle in angleToPathsDictionary)
                {
                    foreach (FileHelper.VideoStreamingPath path in pathByAngle.Value)
                    {
                        // Null path entries are skipped, and the first non-empty Url ends both
                        // loops.
                        if (path != null)
                            if (!string.IsNullOrEmpty(path.Url))
                            {
                                returnValue = true;
                                break;
                            }
                    }

                    if (returnValue)
                        break;
                }
            }

            return returnValue;
        }

        public static string GetFileName(string currentAngle, string videoAngle, string fileName, IList<MatchVideo> matchVideos, int periodId)
        {
            string returnValue = string.Empty;
            // Uses exact string equality here, not AnglesAreEqual. A match video for currentAngle
            // in this period then replaces whatever was chosen. The result is an empty string when
            // neither applies.
            if (currentAngle == videoAngle || videoAngle == '-'.ToString(CultureInfo.InvariantCulture))
            {
                returnValue = fileName;
            }

            MatchVideo matchVideo = GetMatchVideoByAngle(currentAngle, matchVideos, periodId);
            if (matchVideo != null)
                returnValue = matchVideo.Filename;

            return returnValue;
        }
    }
}
