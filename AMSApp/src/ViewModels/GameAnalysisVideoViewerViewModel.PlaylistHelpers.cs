/*
 * Static helpers for the playlist side of the game analysis video viewer, plus a few instance
 * members that the bound page uses. Access and edit rights are read from comma-separated ID lists
 * in the site parameters. Streaming paths for threads are fetched from the game analysis service
 * only when the network is reachable; otherwise an empty result is returned. A new thread's marks
 * are worked out in seconds, converted to milliseconds on the '=' angle and wrapped in a playlist
 * row. That row's position in the flat list is found among the other saved threads of its
 * conversation. Edited playlists are written to an encrypted stored file and queued for upload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Net.Http;
using AMSApp.ViewModels;
using Xamarin.Forms;
using FenlaNor.AMS.AMSData;
using System.Collections.ObjectModel;
using DevExpress.XamarinForms.Scheduler;
using System.ComponentModel;
using System.Text;
using FenlaNor.AMS.Metadata;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using System.Threading;
using DalneTor.GameAnalysis.MatchView;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using System.Net.NetworkInformation;
using AMSApp.Helpers.GameAnalysis;
using DalneTor.Core;
using FenlaNor.AMS.Layouts;
using DalneTor.Playlist;
using DalneTor.Drawing;

namespace AMSApp.ViewModels
{
    public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation, ISupportAppearing, ISupportOnParentSet
    {
        /// <summary>
        /// Access starts as whether the conversation's SubEntityId appears in the comma-separated
        /// AddAccessConversationSubEntityIds list. Empty entries are dropped, but any non-numeric
        /// entry makes int.Parse throw. For example, with "3,7", a SubEntityId of 7 grants access
        /// and 5 does not.
        /// </summary>
        public static bool GetHasMatchAccess(FenlaNor.AMS.Metadata.Conversation conversation, SiteParametersContext store, ICollection<int> accessibleMatchIds)
        {
            bool hasMatchAccess = store.AddAccessConversationSubEntityIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToList().Contains(conversation.SubEntityId);

            // For EntityType 100 the match ID must also be accessible. The &= can only narrow the
            // result, so this never grants access the list check denied.
            if (conversation.EntityType == 100)
            {
                hasMatchAccess &= accessibleMatchIds.Contains(conversation.EntityId);
            }

            return hasMatchAccess;
        }

        /// <summary>
        /// Builds the scheduler's day view data from today's date. It needs the call type and level
        /// for the user's region, the event reference cache and match view template built from
        /// them, and a club ID to name map.
        /// </summary>
        private static ObservableCollection<SchedulerViewDataSource> GetSchedulerViewDataSources(IAppDataAccess dal, IGADataAccess gaDataAccess, UserContext userContext, ProductParams productParams, IAMSStrings amsStrings, IList<string> availableLocalVideoFileNames, IList<FenlaNor.AMS.Metadata.Conversation> conversations, IList<ConversationThread> threads, IList<MatchVideo> matchVideos, IList<Match> theMatches,  ConversationLayout conversationLayout, SiteParametersContext store, AMSApp.Helpers.FileHelper.StreamingInfoSource streamingInfo)
        {
            var dataSources = new ObservableCollection<SchedulerViewDataSource>();

            // The same call type and level lookup is used in SavePlaylist, so both read the
            // region's settings the same way.
            RegionManager.GetCache(dal.Orm).FindGameAnalysisCallType(userContext.Region, out string callType, out int calllevel, true);

            var cellCache = new EventRefLevelCache(productParams.ProductNumber, callType, (CallLevel)calllevel, gaDataAccess, store.EventRefXML);
            var matchView = MatchViewData.LoadMatchViewXml(gaDataAccess, productParams, store.MatchViewTemplate, callType, cellCache);
            // ToDictionary throws if two clubs share a ClubId.
            var clubsDictionary = ClubOrm.FindAll(gaDataAccess.Orm).ToDictionary(x => x.ClubId, x => x.Name);
            return ConversationsViewModel.GetScheduleViewDataSources(DateTime.Now.Date, availableLocalVideoFileNames, matchVideos, theMatches, clubsDictionary, amsStrings, conversations, threads, store, matchView, dal, gaDataAccess, productParams, userContext, conversationLayout, streamingInfo);
        }

        /// <summary>
        /// IList.IndexOf returns -1 when the row is not in the list.
        /// </summary>
        private static int CurrentIndex(IList<IPlaylistRow> rows, IPlaylistRow currentRow)
        {
            return rows.IndexOf(currentRow);
        }

        public static int GetPreviousIndex(int index, IList<IPlaylistRow> rows)
        { //Check from current position of index in a row , till we find an index where DisplayMarkIn is not '-'
            // Falls back to 0 when no row from index down to 0 has a mark. For example, index 3
            // with rows[3] "-" and rows[2] "0:12" returns 2, while all "-" returns 0. A negative
            // index skips the loop and also gives 0, but an index past the end throws.
            var currentIndex = 0;
            for (var i = index; i >= 0; i--)
            {
                if (rows[i].DisplayMarkIn != "-")
                {
                    currentIndex = i;
                    break;
                }
            }
            return currentIndex;
        }

        /// <summary>
        /// Builds one request item per thread and asks the service for their playlist paths. The
        /// result stays an empty StreamingInfoSource when offline or when the service returns null,
        /// so callers always get a non-null object.
        /// </summary>
        public static async Task<AMSApp.Helpers.FileHelper.StreamingInfoSource> GetPaths(IReachability reachability, string siteUrl, UserContext userContext, IList<FenlaNor.AMS.Metadata.ConversationThread> threads, ExternalAuthParams externalAuthParams, HttpClient client)
        {
            var result = new AMSApp.Helpers.FileHelper.StreamingInfoSource();

            if (reachability.IsNetworkAvailable)
            {
                var items = new List<VideoUrlRequestItem>();

                foreach (var x in threads)
                {
                    // Every request uses the '=' camera angle, the same angle
                    // GetUnspecifiedAnglePlaylistRow puts on new threads.
                    items.Add(new VideoUrlRequestItem()
                    {
                        MatchId = x.MatchId,
                        PeriodId = x.Period,
                        CameraAngle = '='.ToString(),
                        FileName = x.Filename,
                        TeamBattingId = x.TeamBatting,
                        InningId = x.Inning,
                        TrxId = x.TrxId,
                    });
                }
                var serverPath = await GameAnalysisServiceClient.GetPlaylist(AppFileHandler.GetAuthParams(userContext, siteUrl, externalAuthParams), client, items);

                if (serverPath != null)
                {
                    result = PersonNotificationsViewModel.GetStreamingInfo(serverPath, items);
                }
            }
            return result;
        }

        /// <summary>
        /// Mark-in is 10 seconds before the mark, clamped at zero: a mark of 25 gives 15, and a
        /// mark of 4 gives 0 rather than -6.
        /// </summary>
        public static double GetMarkInSecs(double markSecs)
        {
            return markSecs >= 10 ? markSecs - 10 : 0;
        }

        /// <summary>
        /// Mark-out is 60 seconds after the mark with no upper clamp, so a mark of 25 gives 85.
        /// </summary>
        public static double GetMarkOutSecs(double markSecs)
        {
            return markSecs + 60;
        }

        /// <summary>
        /// Serialises the rows into memory, stores the bytes encrypted under the stored file's ID,
        /// then updates the record. The upload is recorded as pending before any network work.
        /// </summary>
        private static async Task SavePlaylist(IDataAccess dal, FenlaNor.AMS.App.DbAccessLayerContainer DALContainer, StoredFile storedFile, DalneTor.Playlist.PlaylistRow[] rows, IReachability reachability, Version appVersion)
        {
            var productParams = AppProductParams.GetProductParams(dal, DALContainer.UserContext.Region);
            RegionManager.GetCache(dal.Orm).FindGameAnalysisCallType(DALContainer.UserContext.Region, out string callType, out int calllevel, true);

            using (var stream = new MemoryStream())
            {
                // UTF8Encoding(false) writes no byte order mark, so FileSize counts only the
                // playlist text.
                using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
                {
                    PlaylistIO.SavePlaylist(writer, productParams.ProductNumber, productParams.DisplayName, "AMS", appVersion, callType, rows);
                    // Flushing first is required, because without it characters still buffered in
                    // the writer would be missing from FileSize and from the saved stream.
                    writer.Flush();
                    storedFile.FileSize = stream.Position;
                    // The stream is rewound so SaveStoredFile reads from the first byte instead of
                    // the end.
                    stream.Position = 0;
                    EncryptedFileManager.SaveStoredFile(DALContainer.FileStorage, DALContainer.Preferences, stream, StoredFileHelper.GetStoredFileFullPath(DALContainer.Preferences.GetStoredSiteId(), StoredFileHelper.GetStoredFileName(storedFile.StoredFileId)));
                }
            }
            storedFile.DateModifiedUTC = DateTime.UtcNow;
            // The uploaded date is reset to FP.UnknownDate on every save.
            storedFile.DateUploadedUTC = FP.UnknownDate;
            storedFile.ModifiedById = DALContainer.UserContext.User;
            StoredFileOrm.Update(storedFile, dal.Orm);
            // The pending upload is written before the network check, so it is recorded even when
            // offline.
            SyncParams.WritePendingUpload(dal, storedFile.RecordData);
            // Only when the network is available is the file enqueued for sync and uploaded
            // straight away.
            if (reachability.IsNetworkAvailable)
            {
                var syncParams = new SyncParams();

                syncParams.StoredFiles = new[] { storedFile };

                await SyncQueue.EnqueueMessage(syncParams, false, DALContainer);
                await DALContainer.GetFileHandler().UploadFile(storedFile, DALContainer.UserContext.GetStore());
            }
        }

        public static IList<int> GetCanEditAllConversationLayoutIds(SiteParametersContext store)
        {
            // Unlike GetHasMatchAccess, parsing here is tolerant: empty or non-numeric entries are
            // skipped, so "4,,x,9" yields 4 and 9.
            var idList = new List<int>();
            foreach (var id in store.AllowEditAnyThreadForConversationSubEntityIds.Split(','))
            {
                int number;
                if (int.TryParse(id, out number))
                {
                    idList.Add(number);
                }
            }

            return idList;
        }

        /// <summary>
        /// The key is the same match, period and filename triple that
        /// GetUnspecifiedAnglePlaylistRow builds for the offset lookup.
        /// </summary>
        public static PersonNotificationsViewModel.StreamingInfoKey GetKey(IPlaylistRow typedRow)
        {
            return new PersonNotificationsViewModel.StreamingInfoKey(typedRow.MatchId, typedRow.PeriodId, typedRow.Filename);
        }

        /// <summary>
        /// Creates a new thread on the '=' angle from marks given in seconds against sourceAngle.
        /// It then builds its playlist row with icons and texts resolved from the layout's code
        /// lists and a flag for whether any video exists for it.
        /// </summary>
        private static ConversationThreadPlaylistRow GetUnspecifiedAnglePlaylistRow(IDataAccess dataAccess, IGADataAccess gaDataAccess, UserContext userContext, int matchId,
            int periodId, ConversationLayout conversationLayout, FenlaNor.AMS.Metadata.Conversation conversation,
            int rating, int rating2,
            List<int> roleTypeIds, int triggerAreaId, int triggerAreaId2, Dictionary<string, IList<AMSApp.Helpers.FileHelper.VideoStreamingPath>> angleToPathsDictionary, double markInSecs, double markSecs, double markOutSecs, string sourceAngle, List<MatchVideo> matchVideos,
            string addThreadText, string tvTime, Dictionary<int, Person> personDictionary, Dictionary<int, List<CodeListItem>> ratingItems, Dictionary<int, List<CodeListItem>> rating2Items, Dictionary<int, List<CodeListItem>> roleItems, Dictionary<int, List<CodeListItem>> triggerAreas,
            Dictionary<int, List<CodeListItem>> triggerAreas2, IList<string> localVideoFilenames, string filename, AMSApp.Helpers.FileHelper.StreamingInfoSource streamingInfo)
        {
            var angle = '='.ToString();
            var threadDescription = addThreadText;
            // When the layout shows TV time on added threads, the description is built from tvTime
            // and the add-thread text.
            if (conversationLayout.ShowTVTimeOnAddThread)
            {
                threadDescription = GetText(tvTime, addThreadText);
            }
            var matchIdToPeriodIdToMatchVideosDictionary = ToMatchIdToPeriodIdToMatchVideosDictionary(matchVideos);
            var streamingInfoKey = new PersonNotificationsViewModel.StreamingInfoKey(matchId, periodId, filename);
            // Period offsets come from the streaming info for this match, period and file, and
            // both angles' offsets are read from that one dictionary.
            var periodOffsetSecsDictionary = ConversationsViewModel.GetPeriodOffsetSecsDictionary(streamingInfo, streamingInfoKey);
            // The source angle offset is in milliseconds and is passed to GetMarkByAngle as
            // seconds by dividing by 1000.0.
            var periodOffsetMillisecsSourceAngle = PlaylistRowHelper.GetPeriodOffset(sourceAngle, periodOffsetSecsDictionary);
            // Each converted mark is rounded to whole milliseconds.
            var markMillisecs = (int)Math.Round(1000 * PlaylistRowHelper.GetMarkByAngle(angle, matchVideos, periodOffsetSecsDictionary, periodOffsetMillisecsSourceAngle / 1000.0, markSecs, periodId));
            var markInMillisecs = (int)Math.Round(1000 * PlaylistRowHelper.GetMarkByAngle(angle, matchVideos, periodOffsetSecsDictionary, periodOffsetMillisecsSourceAngle / 1000.0, markInSecs, periodId));
            var markOutMillisecs = (int)Math.Round(1000 * PlaylistRowHelper.GetMarkByAngle(angle, matchVideos, periodOffsetSecsDictionary, periodOffsetMillisecsSourceAngle / 1000.0, markOutSecs, periodId));
            var periodOffsetMillisecsNewAngle = PlaylistRowHelper.GetPeriodOffset(angle, periodOffsetSecsDictionary);
            // Row tags are relative. The first is the mark from the start of the '=' angle's
            // period, the second (the lead-in) mark minus mark-in, and the third (the lead-out)
            // mark-out minus mark. With mark-in 15000, mark 25000, mark-out 85000 and a zero
            // offset, that gives 25000, 10000 and 60000.
            int rowTagInMillisecs = markMillisecs - periodOffsetMillisecsNewAngle;
            int rowTagOutMillisecs = markMillisecs - markInMillisecs;
            int rowTagOutOutMillisecs = markOutMillisecs - markMillisecs;
            // The thread ID is the next ConversationThread number, and the thread stores both the
            // absolute marks and the relative row tags computed above.
            var thread = ConversationsViewModel.GetThread(userContext, dataAccess.GetNextNumber(AutoNumberType.ConversationThread, 1), matchId, periodId, threadDescription,
                markMillisecs, markInMillisecs, markOutMillisecs, 1, conversation.Id, rating, rating2, triggerAreaId, triggerAreaId2,
                '-'.ToString(), conversationLayout.RatingCodeTypeId, conversationLayout.RatingCodeTypeId2, conversationLayout.TriggerCodeTypeId, conversationLayout.TriggerCodeTypeId2, conversationLayout.ThreadRoleCodeTypeId,
                filename, rowTagInMillisecs, rowTagOutMillisecs, rowTagOutOutMillisecs);

            // The creator stays null when the thread's creator is not in personDictionary.
            personDictionary.TryGetValue(thread.Creator, out Person creator);

            // Each code list lookup falls back to an empty list when the layout is null (key
            // FP.UnknownId) or the type has no items. The FirstOrDefault calls below then yield
            // null and the row gets an empty string.
            if (!ratingItems.TryGetValue(conversationLayout?.RatingCodeTypeId ?? FP.UnknownId, out List<CodeListItem> conversationLayoutRatingCodeTypeIdItems))
            {
                conversationLayoutRatingCodeTypeIdItems = new List<CodeListItem>();
            }

            if (!rating2Items.TryGetValue(conversationLayout?.RatingCodeTypeId2 ?? FP.UnknownId, out List<CodeListItem> conversationLayoutRating2CodeTypeIdItems))
            {
                conversationLayoutRating2CodeTypeIdItems = new List<CodeListItem>();
            }

            if (!roleItems.TryGetValue(conversationLayout?.ThreadRoleCodeTypeId ?? FP.UnknownId, out List<CodeListItem> conversationLayoutRoleCodeTypeIdItems))
            {
                conversationLayoutRoleCodeTypeIdItems = new List<CodeListItem>();
            }

            if (!triggerAreas.TryGetValue(conversationLayout?.TriggerCodeTypeId ?? FP.UnknownId, out List<CodeListItem> conversationLayoutTriggerCodeTypeIdItems))
            {
                conversationLayoutTriggerCodeTypeIdItems = new List<CodeListItem>();
            }

            if (!triggerAreas2.TryGetValue(conversationLayout?.TriggerCodeTypeId2 ?? FP.UnknownId, out List<CodeListItem> conversationLayoutTriggerCode2TypeIdItems))
            {
                conversationLayoutTriggerCode2TypeIdItems = new List<CodeListItem>();
            }

            var conversationEntityRestriction = MatchViewCentreHelper.GetConversationEntityRestriction(dataAccess, gaDataAccess, userContext.ToRoleMember(), userContext.GetStore(), new FenlaNor.AMS.Metadata.Conversation[] { conversation }, FP.UnknownDate);
            // The offset and filename are read back from the created thread's own angle and
            // period, so they match what the row displays.
            var originalPeriodOffsetOffsetSecs = AMSApp.Helpers.ListItems.ConversationThreadPlaylistRow.GetPeriodOffsetSecs(AMSApp.Helpers.ListItems.ConversationThreadPlaylistRow.GetAngleFromThread(thread), matchVideos, thread.Period, periodOffsetSecsDictionary);
            var originalAngle = AMSApp.Helpers.ListItems.ConversationThreadPlaylistRow.GetAngleFromThread(thread);
            var threadFilename = PlaylistRowHelper.GetFileName(originalAngle, originalAngle, thread.Filename, matchVideos, thread.Period);
            // hasAnyVideo checks local filenames, streaming paths and match videos for the
            // thread's resolved filename.
            var hasAnyVideo = PlaylistRowHelper.HasAnyVideo(localVideoFilenames, threadFilename, angleToPathsDictionary, matchVideos);
            return new AMSApp.Helpers.ListItems.ConversationThreadPlaylistRow(thread, conversation, creator, conversationLayout, null,
                conversationLayoutRatingCodeTypeIdItems.FirstOrDefault(x => x.Value == rating)?.ImageUrl ?? string.Empty,
                conversationLayoutRating2CodeTypeIdItems.FirstOrDefault(x => x.Value == rating2)?.ImageUrl ?? string.Empty,
                conversationLayoutRoleCodeTypeIdItems.Where(x => roleTypeIds.Contains(x.Value)).ToList(),
                conversationLayoutTriggerCodeTypeIdItems.FirstOrDefault(x => x.Value == triggerAreaId)?.Text ?? string.Empty,
                conversationLayoutTriggerCode2TypeIdItems.FirstOrDefault(x => x.Value == triggerAreaId2)?.Text ?? string.Empty,
                userContext.GetStore(), userContext.ToRoleMember(), conversationEntityRestriction, originalPeriodOffsetOffsetSecs, hasAnyVideo);
        }

        public static Dictionary<Tuple<int, int>, List<MatchVideo>> ToMatchIdToPeriodIdToMatchVideosDictionary(IList<MatchVideo> matchVideos)
        {
            // Groups by MatchId and VideoSeqNo, whatever the method name says. Tuple keys compare
            // by value, so equal pairs from different videos share one list.
            return matchVideos.GroupBy(x => Tuple.Create(x.MatchId, x.VideoSeqNo)).ToDictionary(x => x.Key, x => x.ToList());
        }

        /// <summary>
        /// Returns the index in the flat list at which row should be inserted. Among its
        /// conversation's saved threads (Id not FP.UnknownId), sorted by MarkMillisecs, it goes
        /// after the thread just before it and after that thread's trailing comments.
        /// </summary>
        public static int GetOverallRowIndex(IList<IListItem> PlaylistRows, ConversationThreadPlaylistRow row)
        {
            var itemList = (from x in PlaylistRows
                            let tempVal = x as ConversationThreadPlaylistRow
                            where tempVal != null && tempVal.Thread.ConversationId == row.Thread.ConversationId && tempVal.Thread.Id != FP.UnknownId
                            select (ConversationThreadPlaylistRow)x).ToList();

            // Row is added last and OrderBy is stable, so on a tied MarkMillisecs it sorts after
            // the existing threads.
            itemList.Add(row);
            List<ConversationThreadPlaylistRow> itemListOrdered = itemList.OrderBy(x => x.MarkMillisecs).ToList();
            var ordinal = itemListOrdered.IndexOf(row);
            var nextIndex = -1;
            // The earliest thread goes straight after its conversation header, or at 0 when no
            // header is in the list.
            if (ordinal == 0)
            {
                var topParentRow = PlaylistRows.FirstOrDefault(x =>
                {
                    var tempVal = x as ConversationItem;
                    return tempVal != null && tempVal.Conversation.Id == row.Thread.ConversationId;
                });
                if (topParentRow != null)
                {
                    nextIndex = PlaylistRows.IndexOf(topParentRow) + 1;
                }
                else
                {
                    nextIndex = 0;
                }
            }
            else
            {
                // Example: with [Conversation, T(5000), Comment, T(20000)] and a new mark of
                // 12000, the ordinal is 1 and the previous thread is at 1. The comment at 2 is
                // skipped, so the result is 3.
                var previousThread = itemListOrdered[ordinal - 1];
                var previousThreadIndex = PlaylistRows.IndexOf(previousThread);
                // If only comments follow the previous thread, the row is appended at the end.
                nextIndex = PlaylistRows.Count;
                for (int i = previousThreadIndex + 1; i < PlaylistRows.Count; i++)
                {
                    if (PlaylistRows[i] is CommentItem)
                    {
                        continue;
                    }
                    else
                    {
                        nextIndex = i;
                        break;
                    }
                }
            }
            return nextIndex;
        }

        /// <summary>
        /// Both overloads set the same six values, so a playlist row and a bare thread get
        /// identical default marks.
        /// </summary>
        private static void SetDefaultMarkPoints(IPlaylistRow thread)
        {
            thread.SetRowMarkPoints(1800000, 1800000, 1800000, 0, 1800000, 3600000);
        }

        private static void SetDefaultMarkPoints(ConversationThread thread)
        {
            thread.SetRowMarkPoints(1800000, 1800000, 1800000, 0, 1800000, 3600000);
        }

        /// <summary>
        /// Same as the thread-based overload but takes prebuilt request items, which are also
        /// passed on to GetStreamingInfo.
        /// </summary>
        public static async Task<AMSApp.Helpers.FileHelper.StreamingInfoSource> GetPaths(IReachability reachability, string siteUrl, UserContext userContext, IList<VideoUrlRequestItem> items, ExternalAuthParams externalAuthParams, HttpClient client)
        {
            var result = new AMSApp.Helpers.FileHelper.StreamingInfoSource();

            if (reachability.IsNetworkAvailable)
            {
                var serverPath = await GameAnalysisServiceClient.GetPlaylist(AppFileHandler.GetAuthParams(userContext, siteUrl, externalAuthParams), client, items);

                if (serverPath != null)
                {
                    result = PersonNotificationsViewModel.GetStreamingInfo(serverPath, items);
                }
            }
            return result;
        }

        public bool IsReorderable
        {
            get
            {
                // Rows can be reordered only in Playlist mode.
                return _parameters.Mode == VideoPlayerMode.Playlist;
            }
        }

        public string SelectVideoText => AMSStrings.Video;

        public bool IsSyncInProgress
        {
            get { return _isSyncInProgress; }
            // The change notification is raised on every set, even if the value is unchanged.
            set
            {
                _isSyncInProgress = value;
                OnPropertyChanged("IsSyncInProgress");
            }
        }

        /// <summary>
        /// The command is created on first access and cached in the field, so every binding shares
        /// one instance.
        /// </summary>
        public ICommand OpenVideoFolderCommand => _openVideoFolderCommand ??=
            _commandFactory.Create(async s =>
            {
                // Opens a system folder picker with upload, sync and default file opening turned
                // off.
                var selectFolderViewModel = new FileExplorerViewModel(DALContainer, FPFolderType.System, FP.UnknownId, FP.UnknownId, $"{AMSStrings.Select} {AMSStrings.Folder}")
                {
                    Mode = FileExplorerMode.SelectFolder,
                    ShowCanUpload = false,
                    CustomHandleOpenFile = true,
                    CancelButtonText = AMSStrings.Cancel,
                    CanSync = false,
                    ShowFilesInFolderMode = true
                };
                selectFolderViewModel.OnFolderSelectedHandler += SelectFolder_OnFolderSelectedEvenHandler;
                selectFolderViewModel.OnCancelEventHandler += SelectFolder_OnCancelEventHandler;
                // The SyncSucceeded handler is detached before the modal opens and is not
                // reattached here.
                DALContainer.SyncSucceeded -= DalContainer_SyncSucceeded;
                await NavigationManager.GetNavigation().PushModalAsync(selectFolderViewModel);
            });

        /// <summary>
        /// Returns the code's text and, when its Description names an official slot of the match,
        /// appends ": " and that person's first and last names.
        /// </summary>
        private static string GetText(Code code, Match match, Dictionary<int, Person> gaIdToPerson)
        {
            string result = code.Text;
            var gaId = FP.UnknownId;

            if (match != null)
            {
                // "Official1Id" through "Official9Id" map to official indexes 0 to 8, and the two
                // video official descriptions map to their own match fields. Any other description
                // leaves gaId as FP.UnknownId.
                switch (code.Description)
                {
                    case "Official1Id":
                        gaId = match.GetOfficialIdByIndex(0);
                        break;
                    case "Official2Id":
                        gaId = match.GetOfficialIdByIndex(1);
                        break;
                    case "Official3Id":
                        gaId = match.GetOfficialIdByIndex(2);
                        break;
                    case "Official4Id":
                        gaId = match.GetOfficialIdByIndex(3);
                        break;
                    case "Official5Id":
                        gaId = match.GetOfficialIdByIndex(4);
                        break;
                    case "Official6Id":
                        gaId = match.GetOfficialIdByIndex(5);
                        break;
                    case "Official7Id":
                        gaId = match.GetOfficialIdByIndex(6);
                        break;
                    case "Official8Id":
                        gaId = match.GetOfficialIdByIndex(7);
                        break;
                    case "Official9Id":
                        gaId = match.GetOfficialIdByIndex(8);
                        break;
                    case "VideoOfficial1Id":
                        gaId = match.VideoOfficialId;
                        break;
                    case "VideoOfficial2Id":
                        gaId = match.VideoOfficial2Id;
                        break;
                }
            }

            // With a null match, an unknown ID or a person not in gaIdToPerson, the code text is
            // returned unchanged.
            if (gaId != FP.UnknownId && gaIdToPerson.TryGetValue(gaId, out Person person))
            {
                result = result + ": " + person.FirstName + " " + person.LastName;
            }

            return result;
        }
    }
}
