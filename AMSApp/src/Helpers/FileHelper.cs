using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AMSApp.DataAccess;
using AMSApp.Helpers.Interfaces;
using AMSApp.ViewModels;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Playlist;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Camera angles, the streaming paths of playlist rows, and opening stored files and playlists.
    /// Angle texts follow the playlist files: index 0 is the main angle "=", index 1 "A", 2 "B", ...;
    /// a match video's angle id is its index plus one, and "-" (no angle) has index -1.
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// The main angle and the additional angles that the video player walks through.
        /// </summary>
        public const int AngleCount = 10;

        public static IList<string> AllAngles { get; } = Enumerable.Range(0, AngleCount).Select(GetAngleTextByIndex).ToList();

        /// <summary>
        /// 0 gives "=", 1 "A", 2 "B"; a negative index gives "-".
        /// </summary>
        public static string GetAngleTextByIndex(int index)
        {
            if (index < 0)
                return PlaylistConstants.CameraAngleCharUnspecified.ToString();
            if (index == 0)
                return PlaylistConstants.CameraAngleCharMain.ToString();
            return ((char)(PlaylistConstants.CameraAngleCharAdditionalBase + index - 1)).ToString();
        }

        /// <summary>
        /// "=" gives 0, "A" 1, "B" 2; "-", an empty text or an unknown one gives -1.
        /// </summary>
        public static int GetAngleIndex(string angle)
        {
            return PlaylistUtilities.GetAngleIndexFromCameraAngle(angle, AngleCount - 1);
        }

        /// <summary>
        /// The angle as a thread stores it: the match video numbering ("=" is 1, "A" 2), with 0 for
        /// "-".
        /// </summary>
        public static int GetAngleId(string angle)
        {
            return GetAngleIndex(angle) + 1;
        }

        /// <summary>
        /// The MatchVideo.Angle of an angle text. A row without an angle ("-") plays the main
        /// angle's video, so it gives the main angle's id.
        /// </summary>
        public static int GetAngleIdForMatchVideo(string angle)
        {
            return Math.Max(GetAngleIndex(angle), 0) + 1;
        }

        public static string GetAngleDescriptionByIndex(int index)
        {
            return AngleItem.GetAngleLongName(GetAngleTextByIndex(index), null);
        }

        /// <summary>
        /// One request item per row, in row order, so answer i belongs to row i.
        /// </summary>
        public static List<VideoUrlRequestItem> GetVideoRequestItems(IEnumerable<PlaylistRow> rows)
        {
            return rows.Select(x => new VideoUrlRequestItem
            {
                MatchId = x.GetInt32(PlaylistColumnId.MatchId),
                PeriodId = x.GetInt32(PlaylistColumnId.Period),
                CameraAngle = x.GetString(PlaylistColumnId.CameraAngle),
                FileName = x.GetString(PlaylistColumnId.FileName),
                TeamBattingId = x.GetInt32(PlaylistColumnId.TeamBattingId),
                InningId = x.GetInt32(PlaylistColumnId.Innings),
                TrxId = x.GetInt32(PlaylistColumnId.TrxId)
            }).ToList();
        }

        public static List<VideoUrlRequestItem> GetVideoRequestItems(IEnumerable<IPlaylistRow> rows)
        {
            return rows.Select(x => new VideoUrlRequestItem
            {
                MatchId = x.MatchId,
                PeriodId = x.PeriodId,
                CameraAngle = x.Angle,
                FileName = x.Filename,
                TeamBattingId = x.TeamBattingId,
                InningId = x.InningId,
                TrxId = x.TrxId
            }).ToList();
        }

        /// <summary>
        /// One streaming source of an angle: its quality level and address.
        /// </summary>
        public class VideoStreamingPath
        {
            public int VideoQualityLevelId { get; set; }
            public string Name { get; set; }
            public string Url { get; set; }

            public VideoStreamingPath()
            {
                Name = string.Empty;
                Url = string.Empty;
            }

            public VideoStreamingPath(StreamingPath path)
            {
                VideoQualityLevelId = path.VideoQualityLevelId;
                Name = path.Name ?? string.Empty;
                Url = path.Url ?? string.Empty;
            }
        }

        /// <summary>
        /// The streaming paths and period start offsets (seconds) of one video, keyed by angle text.
        /// </summary>
        public class VideoStreamingInfo
        {
            public Dictionary<string, IList<VideoStreamingPath>> Paths { get; set; } = new Dictionary<string, IList<VideoStreamingPath>>();
            public Dictionary<string, double> OffsetSecs { get; set; } = new Dictionary<string, double>();
        }

        public struct MatchStreamingInfoKey : IEquatable<MatchStreamingInfoKey>
        {
            public MatchStreamingInfoKey(int matchId, int periodId)
            {
                MatchId = matchId;
                PeriodId = periodId;
            }

            public int MatchId { get; }
            public int PeriodId { get; }

            public bool Equals(MatchStreamingInfoKey other) => MatchId == other.MatchId && PeriodId == other.PeriodId;
            public override bool Equals(object obj) => obj is MatchStreamingInfoKey other && Equals(other);
            public override int GetHashCode() => HashCode.Combine(MatchId, PeriodId);
        }

        public struct RowStreamingInfoKey : IEquatable<RowStreamingInfoKey>
        {
            public RowStreamingInfoKey(int matchId, int periodId, string filename)
            {
                MatchId = matchId;
                PeriodId = periodId;
                Filename = filename ?? string.Empty;
            }

            public int MatchId { get; }
            public int PeriodId { get; }
            public string Filename { get; }

            public bool Equals(RowStreamingInfoKey other) => MatchId == other.MatchId && PeriodId == other.PeriodId && Filename == other.Filename;
            public override bool Equals(object obj) => obj is RowStreamingInfoKey other && Equals(other);
            public override int GetHashCode() => HashCode.Combine(MatchId, PeriodId, Filename);
        }

        /// <summary>
        /// What the server answered for the rows asked so far: by match, file and period (a row),
        /// by match and period alone, or by file alone.
        /// </summary>
        public class StreamingInfoSource
        {
            public Dictionary<RowStreamingInfoKey, VideoStreamingInfo> RowStreamingInfo { get; set; } = new Dictionary<RowStreamingInfoKey, VideoStreamingInfo>();
            public Dictionary<MatchStreamingInfoKey, VideoStreamingInfo> MatchStreamingInfo { get; set; } = new Dictionary<MatchStreamingInfoKey, VideoStreamingInfo>();
            public Dictionary<string, VideoStreamingInfo> FilenameStreamingInfo { get; set; } = new Dictionary<string, VideoStreamingInfo>();

            /// <summary>
            /// The row's own entry first, then its match and period, then its file; null when none
            /// is known.
            /// </summary>
            public VideoStreamingInfo GetInfo(PersonNotificationsViewModel.StreamingInfoKey key)
            {
                if (RowStreamingInfo.TryGetValue(new RowStreamingInfoKey(key.MatchId, key.PeriodId, key.Filename), out VideoStreamingInfo info))
                    return info;
                if (MatchStreamingInfo.TryGetValue(new MatchStreamingInfoKey(key.MatchId, key.PeriodId), out info))
                    return info;
                if (!string.IsNullOrEmpty(key.Filename) && FilenameStreamingInfo.TryGetValue(key.Filename, out info))
                    return info;
                return null;
            }

            /// <summary>
            /// Never null: an unknown video gives an empty dictionary.
            /// </summary>
            public Dictionary<string, IList<VideoStreamingPath>> GetPaths(PersonNotificationsViewModel.StreamingInfoKey key)
            {
                return GetInfo(key)?.Paths ?? new Dictionary<string, IList<VideoStreamingPath>>();
            }
        }

        public enum OpenFileResult
        {
            Success,
            AuthenticationError,
            UnknownError,
            DownloadCancelled,
            NotFound,
            NotInLocalCache,
            EmptyPlaylist,
            InvalidFile
        }

        /// <summary>
        /// The outcome of opening a file: a stored file's bytes, or a playlist's rows with the
        /// video paths known for them, or why it failed.
        /// </summary>
        public class OpenFileResponse
        {
            public OpenFileResponse(OpenFileResult result)
            {
                Result = result;
            }

            public OpenFileResult Result { get; set; }
            public AppAuthenticationStatusCode Reason { get; set; } = AppAuthenticationStatusCode.Unknown;
            public string Message { get; set; } = string.Empty;
            public string FileName { get; set; } = string.Empty;
            public byte[] Bytes { get; set; }
            public IList<IPlaylistRow> PlaylistRows { get; set; }
            public StreamingInfoSource StreamingInfo { get; set; } = new StreamingInfoSource();
            public IList<string> LocalVideoFilenames { get; set; } = new List<string>();
        }

        /// <summary>
        /// Fetches the stored file from the server into the local cache (unless it is there) and
        /// reads it.
        /// </summary>
        public static async Task<OpenFileResponse> Download(DbAccessLayerContainer dalContainer, IFPFileStorage fileStorage, int storedFileId, string fileName, IProgress progress,
            SiteParametersContext store, CancellationToken cancellationToken, IPlatformApp platformApp)
        {
            int siteId = dalContainer.Preferences.GetStoredSiteId();
            if (!StoredFileHelper.StoredFileExistsInLocalCache(fileStorage, siteId, storedFileId))
            {
                bool downloaded = await dalContainer.GetFileHandler().DownloadFileNow(storedFileId, progress, cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                    return new OpenFileResponse(OpenFileResult.DownloadCancelled) { FileName = fileName };
                if (!downloaded)
                    return new OpenFileResponse(OpenFileResult.NotFound) { FileName = fileName };
            }

            return ReadStoredFile(dalContainer, fileStorage, siteId, storedFileId, fileName);
        }

        /// <summary>
        /// A file already in the local cache opens from there; otherwise it is fetched when syncing
        /// is allowed.
        /// </summary>
        public static async Task<OpenFileResponse> GetOpenFileResponse(DbAccessLayerContainer dalContainer, IFPFileStorage fileStorage, bool allowSync, StoredFile storedFile, IProgress progress,
            SiteParametersContext store, IVideoStore videoStore, IPlatformApp platformApp)
        {
            if (storedFile == null)
                return new OpenFileResponse(OpenFileResult.NotFound);

            int siteId = dalContainer.Preferences.GetStoredSiteId();
            if (StoredFileHelper.StoredFileExistsInLocalCache(fileStorage, siteId, storedFile.StoredFileId))
                return ReadStoredFile(dalContainer, fileStorage, siteId, storedFile.StoredFileId, storedFile.FileName);

            if (!allowSync)
                return new OpenFileResponse(OpenFileResult.NotInLocalCache) { FileName = storedFile.FileName };

            return await Download(dalContainer, fileStorage, storedFile.StoredFileId, storedFile.FileName, progress, store, CancellationToken.None, platformApp);
        }

        private static OpenFileResponse ReadStoredFile(DbAccessLayerContainer dalContainer, IFPFileStorage fileStorage, int siteId, int storedFileId, string fileName)
        {
            byte[] bytes = EncryptedFileManager.GetBytes(fileStorage, dalContainer.Preferences, StoredFileHelper.GetStoredFilePath(siteId, storedFileId));
            if (bytes == null)
                return new OpenFileResponse(OpenFileResult.InvalidFile) { FileName = fileName };
            return new OpenFileResponse(OpenFileResult.Success) { FileName = fileName, Bytes = bytes };
        }

        /// <summary>
        /// Reads a playlist file and marks each row with whether it has video: with a network the
        /// server's streaming paths count too, else only the local files and match videos.
        /// </summary>
        public static async Task<OpenFileResponse> OpenPlaylist(IAppDataAccess dal, IGADataAccess gaDataAccess, UserContext userContext, string siteUrl, ProductParams productParams,
            byte[] bytes, string fileName, bool isNetworkAvailable, AuditType auditType, ExternalAuthParams externalAuthParams, SiteParametersContext store, IPlatformApp platformApp)
        {
            if (bytes == null || bytes.Length == 0)
                return new OpenFileResponse(OpenFileResult.EmptyPlaylist) { FileName = fileName };

            var loader = new PlaylistLoaderDB(gaDataAccess, productParams.ProductNumber);
            PlaylistRow[] rows;
            string errorMessage;
            using (var reader = new StreamReader(new MemoryStream(bytes)))
            {
                rows = PlaylistIO.LoadPlaylist(reader, productParams.ProductNumber, productParams.DisplayName, new[] { "*" }, productParams.PeriodChar, 0d,
                    loader.FindMatchIds, loader.FindMatchVideos, loader.FindTrxCrickets, null, out _, out _, out errorMessage);
            }

            if (rows == null)
                return new OpenFileResponse(OpenFileResult.InvalidFile) { FileName = fileName, Message = errorMessage ?? string.Empty };
            if (rows.Length == 0)
                return new OpenFileResponse(OpenFileResult.EmptyPlaylist) { FileName = fileName };

            IVideoStore videoStore = Resolver.Resolve<IVideoStore>();
            IList<string> localVideoFilenames = videoStore != null ? await videoStore.GetLocalVideoFileNames() : new List<string>();
            IList<MatchVideo> matchVideos = gaDataAccess.GetMatchVideos(null, rows.Select(x => x.GetInt32(PlaylistColumnId.MatchId)).Distinct().ToList());

            var response = new OpenFileResponse(OpenFileResult.Success) { FileName = fileName, LocalVideoFilenames = localVideoFilenames };
            GameAnalysisServiceClient.GetPlaylistResponse playlistResponse = null;
            if (isNetworkAvailable)
            {
                var authParams = AppFileHandler.GetAuthParams(userContext, siteUrl, externalAuthParams);
                Tokens tokens = await Tokens.GetTokens(authParams);
                if (tokens.HasTokens)
                {
                    using (System.Net.Http.HttpClient client = ServiceHelper.GetClient())
                    {
                        Tokens.SetTokens(authParams.Data.SiteUrl, tokens, client);
                        playlistResponse = await GameAnalysisServiceClient.GetPlaylist(authParams, client, rows, localVideoFilenames, matchVideos);
                    }
                }
            }

            if (playlistResponse != null)
            {
                response.PlaylistRows = playlistResponse.Rows;
                response.StreamingInfo = playlistResponse.StreamingInfo;
            }
            else
            {
                response.PlaylistRows = rows.Select(x =>
                {
                    var rowVideos = matchVideos.Where(z => z.MatchId == x.GetInt32(PlaylistColumnId.MatchId) && z.VideoSeqNo == x.GetInt32(PlaylistColumnId.VideoSeqNo)).ToList();
                    string filename = AppPlaylistRow.GetFilename(x.GetString(PlaylistColumnId.CanvasConfigs), x, rowVideos);
                    return (IPlaylistRow)AppPlaylistRow.Create(x, PlaylistRowHelper.HasAnyVideo(localVideoFilenames, filename, null, rowVideos));
                }).ToList();
            }

            if (auditType != AuditType.Unknown)
            {
                var audit = AuditHelper.GetAuditPlaylist(dal, userContext.User, userContext.Region, userContext.Role, new StoredFile { FileName = fileName },
                    auditType, AuditAction.View, response.PlaylistRows.Count, string.Empty);
                DbAccessLayer.AddNewAudit(dal, audit);
            }

            return response;
        }

        /// <summary>
        /// Shows what was opened (a playlist in the video viewer, a file in the device's viewer) or
        /// tells the user why it could not be opened. A cancelled download shows nothing.
        /// </summary>
        public static async Task HandleOpenFileResult(DbAccessLayerContainer dalContainer, IFileViewer fileViewer, INavigationHelper navigation, IDialog dialog, IAMSStrings amsStrings,
            OpenFileResponse response, IPlatformApp platformApp)
        {
            switch (response.Result)
            {
                case OpenFileResult.Success:
                    if (response.PlaylistRows != null)
                    {
                        var parameters = new GameAnalysisVideoViewerViewModelParams
                        {
                            DALContainer = dalContainer,
                            Mode = GameAnalysisVideoViewerViewModel.VideoPlayerMode.Playlist,
                            Title = response.FileName,
                            ShowPlaylist = true,
                            PlaylistRows = response.PlaylistRows,
                            StreamingInfo = response.StreamingInfo,
                            LocalVideoFilenames = response.LocalVideoFilenames,
                            VideoStore = Resolver.Resolve<ILocalVideoStore>()
                        };
                        await navigation.PushAsync(new GameAnalysisVideoViewerViewModel(parameters));
                    }
                    else
                    {
                        fileViewer.Open(response.FileName, Path.GetExtension(response.FileName), response.Bytes);
                    }
                    break;
                case OpenFileResult.AuthenticationError:
                    await SyncHelper.HandleAuthenticationFailed(response.Reason, amsStrings, dialog, navigation, dalContainer, platformApp);
                    break;
                case OpenFileResult.DownloadCancelled:
                    break;
                case OpenFileResult.NotFound:
                    await dialog.DisplayAlert(amsStrings.Error, amsStrings.TheRequestedFileWasNotFoundOnTheServer, amsStrings.OK);
                    break;
                case OpenFileResult.NotInLocalCache:
                    await dialog.DisplayAlert(amsStrings.Error, amsStrings.ThisFileDoesNotExistInYourLocalCache, amsStrings.OK);
                    break;
                case OpenFileResult.EmptyPlaylist:
                    await dialog.DisplayAlert(amsStrings.Error, amsStrings.NoPlaylistRowsFound, amsStrings.OK);
                    break;
                default:
                    await dialog.DisplayAlert(amsStrings.Error, string.IsNullOrEmpty(response.Message) ? amsStrings.UnableToOpenFile : response.Message, amsStrings.OK);
                    break;
            }
        }
    }
}
