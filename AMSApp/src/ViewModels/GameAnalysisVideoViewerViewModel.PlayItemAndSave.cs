/*
 * Handles the playlist and conversation side of the game-analysis video viewer: posting comments
 * to threads, playing a chosen playlist row, switching the page into add or edit modes for threads
 * and comments, moving mark-in points, and saving the playlist to its stored file. Each command is
 * built on the first read of its property and cached in its backing field, so later reads return
 * the same instance. The flows share CurrentPlaylistRow, EditingRow, SelectedThread,
 * SelectedComment, Title and _oldTitle. The add and edit mode methods all follow one order:
 * DisableAll, set the mode flag, save Title into _oldTitle and replace it, wait 500 ms, run a
 * focus command, then raise ShowPlaylistRows. Playlist changes reach storage through Save, which
 * writes only when the playlist has a stored file id.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using DalneTor.Core;
using DalneTor.Drawing;
using DalneTor.Drawing.Generic;
using DalneTor.GameAnalysis.Core;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using DalneTor.Playlist;
using DalneTor.Utilities;
using DalneTor.Video;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.Central.Sync;
using Xamarin.Forms;
using AMSApp.Helpers;
using static AMSApp.Helpers.FileHelper;
using AMSApp.Helpers.ListItems;
using AMSApp.ViewModels;

namespace AMSApp.ViewModels
{
    public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation, ISupportAppearing, ISupportOnParentSet
    {
        /// <summary>
        /// Cached command behind CreateThreadCommentCommand; null until the property is first read.
        /// </summary>
        private ICommand _createThreadCommentCommand;
        /// <summary>
        /// Posts the text typed into a CommentItem entry row as a new comment on that row's parent
        /// thread, then starts a sync. It does not write while a sync is already running, and it
        /// writes only after the thread, its conversation and match access have all been confirmed.
        /// </summary>
        public ICommand CreateThreadCommentCommand => _createThreadCommentCommand = _createThreadCommentCommand ?? _commandFactory.Create(async s =>
                                                          {
                                                              // A running sync blocks the write entirely; the user
                                                              // only gets an alert and nothing is stored.
                                                              if (DALContainer.IsSyncInProgress)
                                                              {
                                                                  await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);
                                                              }
                                                              else
                                                              {
                                                                  // Set only on the success path. It is declared
                                                                  // outside the data-access blocks so the sync below
                                                                  // runs after the game-analysis access is disposed
                                                                  // but while the DAL is still open.
                                                                  SyncParams syncParams = null;
                                                                  using (var dal = DALContainer.OpenDAL())
                                                                  {
                                                                      using (var gaDataAccess = DALContainer.OpenGADataAccess())
                                                                      {
                                                                          // A direct cast, so a command parameter that is not
                                                                          // a CommentItem throws InvalidCastException.
                                                                          var sender = (CommentItem)s;
                                                                          var thread = new ConversationThread();
                                                                          // Find fills the passed thread and returns whether
                                                                          // the id matched; the thread's ConversationId is
                                                                          // then used to load the conversation.
                                                                          if (ConversationThreadOrm.Find(thread, dal.Orm, sender.Comment.ParentThreadId))
                                                                          {
                                                                              var conversation = new Conversation();
                                                                              if (ConversationOrm.Find(conversation, dal.Orm, thread.ConversationId, false))
                                                                              {
                                                                                  // Access is granted either by a conversation layout
                                                                                  // that allows comments without match access or by
                                                                                  // the conversation being among the matches this user
                                                                                  // can reach.
                                                                                  var hasMatchAccess = false;
                                                                                  var conversationLayout = new ConversationLayout();
                                                                                  if (ConversationLayoutOrm.Find(conversationLayout, dal.Orm, conversation.SubEntityId, false))
                                                                                  {
                                                                                      hasMatchAccess = conversationLayout.AllowCommentsWithoutMatchAccess;
                                                                                  }

                                                                                  // The match check runs only when the layout did not
                                                                                  // already grant access, so a permissive layout skips
                                                                                  // the query of accessible matches.
                                                                                  if (!hasMatchAccess)
                                                                                  {
                                                                                      hasMatchAccess = GetHasMatchAccess(conversation, _store, GetAccessibleMatchIds(dal, gaDataAccess));
                                                                                  }

                                                                                  if (hasMatchAccess)
                                                                                  {
                                                                                      var text = sender.Text;

                                                                                      if (string.IsNullOrEmpty(text))
                                                                                      {
                                                                                          await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, "Please enter a comment", AMSStrings.OK);
                                                                                      }
                                                                                      else
                                                                                      {
                                                                                          // The new comment takes the next
                                                                                          // ConversationThreadComment number from the DAL (one
                                                                                          // number is reserved) and belongs to the sender's
                                                                                          // parent thread.
                                                                                          var comment = ConversationsViewModel.GetComment(_userContext, dal.GetNextNumber(AutoNumberType.ConversationThreadComment, 1), sender.Comment.ParentThreadId, text);
                                                                                          ConversationThreadCommentOrm.AddNew(comment, dal.Orm);
                                                                                          // Queues the stored record as a pending upload, so
                                                                                          // the sync below has something to send.
                                                                                          SyncParams.WritePendingUpload(dal, comment.RecordData);

                                                                                          // Collects the comments already shown in the
                                                                                          // playlist plus the new one, which is not yet in the
                                                                                          // playlist rows.
                                                                                          var comments = Playlist.PlaylistRows.Where(x => x is CommentItem).Select(x => ((CommentItem)x).Comment).ToList();
                                                                                          comments.Add(comment);

                                                                                          // Called with every thread row and comment before
                                                                                          // the insert below, which reads the creator from
                                                                                          // _personDictionary by indexer.
                                                                                          GetAuthorIds(Playlist.PlaylistRows.Where(x => x is ConversationThreadPlaylistRow).Select(x => ((ConversationThreadPlaylistRow)x).Thread).ToList(), comments);

                                                                                          // Inserts at the entry row's own index, which pushes
                                                                                          // the entry row down. For example, if the entry row
                                                                                          // is at index 5, the new comment takes index 5 and
                                                                                          // the entry row moves to 6, so the comment appears
                                                                                          // just above where the user typed.
                                                                                          Playlist.PlaylistRows.Insert(Playlist.PlaylistRows.IndexOf(sender), new CommentItem(comment, _personDictionary[comment.Creator], _userContext.User));

                                                                                          // Clears the entry box only after the comment is
                                                                                          // stored and shown.
                                                                                          sender.Text = string.Empty;

                                                                                          // Built here while the DAL is open; its being
                                                                                          // non-null is what triggers the sync after the inner
                                                                                          // block closes.
                                                                                          syncParams = ConversationsViewModel.GetSyncParams(dal);

                                                                                          DisableAll();
                                                                                      }
                                                                                  }
                                                                                  else
                                                                                  {
                                                                                      await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.AccessDenied, AMSStrings.OK);
                                                                                  }
                                                                              }
                                                                              else
                                                                              {
                                                                                  await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.Conversation + " " + AMSStrings.Not.ToLower() + " " + AMSStrings.Found.ToLower(), AMSStrings.OK);
                                                                              }
                                                                          }
                                                                          else
                                                                          {
                                                                              await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.Thread + " " + AMSStrings.Not.ToLower() + " " + AMSStrings.Found.ToLower(), AMSStrings.OK);
                                                                          }
                                                                      }

                                                                      // Skipped on every failure and alert path, so a sync
                                                                      // runs only when a comment was actually added.
                                                                      if (syncParams != null)
                                                                      {
                                                                          // The sync result is applied back onto the playlist
                                                                          // rows so the shown rows reflect what the sync
                                                                          // returned.
                                                                          ConversationsViewModel.ApplySyncResults(await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, syncParams, false), Playlist.PlaylistRows);
                                                                      }
                                                                  }
                                                              }
                                                          });

        /// <summary>
        /// Cached command behind PlayItem; nullable because it stays empty until first read.
        /// </summary>
        private ICommand? _playItem;
        /// <summary>
        /// Plays the row passed as parameter, ignoring any parameter that is not an IPlaylistRow.
        /// </summary>
        public ICommand PlayItem => _playItem = _playItem ?? _commandFactory.Create(async s =>
                                        {
                                            if (s is IPlaylistRow playlistRow)
                                            {
                                                // Set before any video check, so it is true even
                                                // when the row turns out to have no video.
                                                _isPlayingFromPlaylist = true;

                                                // For a row whose mark-in is shown as "-", the row
                                                // played is whatever GetPreviousRow returns for it.
                                                // GetNextRow is still called first, but its result
                                                // is discarded.
                                                if (playlistRow.DisplayMarkIn == "-")
                                                {
                                                    GetNextRow(playlistRow);
                                                    playlistRow = GetPreviousRow(playlistRow);
                                                }

                                                await PlayItemInternal(playlistRow);
                                            }
                                        });

        /// <summary>
        /// Public entry point that ignores a null row, which covers GetPreviousRow returning
        /// nothing.
        /// </summary>
        public async Task PlayItemInternal(IPlaylistRow selectedRow)
        {
            if (selectedRow != null)
            {
                await DoPlayItem(selectedRow);
            }
        }

        /// <summary>
        /// Plays the row and disables the add/edit UI first by default.
        /// </summary>
        private Task DoPlayItem(IPlaylistRow selectedRow)
        {
            return DoPlayItem(selectedRow, true);
        }

        /// <summary>
        /// Plays the row only when it reports an existing video and HasVideo finds one among the
        /// local files, match videos or streaming paths. Otherwise it shows the no-video alert and
        /// leaves CurrentPlaylistRow unchanged.
        /// </summary>
        private async Task DoPlayItem(IPlaylistRow selectedRow, bool disableAddEditUI)
        {
            if (selectedRow != null)
            {
                if (disableAddEditUI)
                {
                    DisableAll(selectedRow);
                }

                // Match videos and streaming paths are looked up for the row's own key, so each
                // row is checked against its own match and period.
                var matchVideos = GetMatchVideos(selectedRow);
                var streamingPaths = _streamingInfo.GetPaths(GetKey(selectedRow));

                // When no local file names have been loaded, an empty list is passed, so the check
                // then rests on match videos and streaming paths.
                if (selectedRow.VideoExists && selectedRow.HasVideo(_localVideoFileNames ?? new List<string>(), matchVideos, streamingPaths))
                {
                    // CurrentPlaylistRow is set before IsPlaying and Update, so Update receives
                    // the newly selected row.
                    CurrentPlaylistRow = selectedRow;
                    VideoPlayerViewModel.IsPlaying = true;
                    await Update(CurrentPlaylistRow);
                }
                else
                {
                    NoVideoAvailable();
                }
            }
        }

        /// <summary>
        /// Reports whether the current row has a local file for the main angle; it is false when no
        /// row is current.
        /// </summary>
        private bool GetLocalVideoExistsForRow()
        {
            if (CurrentPlaylistRow != null)
            {
                var matchVideos = GetMatchVideos(CurrentPlaylistRow);

                // The file name is resolved for the main angle from the row's match videos and
                // passed with the row's angle and period to the helper.
                return PlaylistRowHelper.HasLocalVideo(_localVideoFileNames, VideoPlayerViewModel.Angle.Main, CurrentPlaylistRow.Angle, CurrentPlaylistRow.GetFileName(VideoPlayerViewModel.Angle.Main, matchVideos), matchVideos, CurrentPlaylistRow.PeriodId);
            }

            return false;
        }

        /// <summary>
        /// Declared async void, so DoPlayItem does not wait for the user to dismiss the alert, and
        /// callers cannot await it.
        /// </summary>
        private async void NoVideoAvailable()
        {
            await NavigationManager.GetDialog().DisplayAlert(AMSStrings.VideoNotFound, AMSStrings.PleaseSelectAVideoSource, AMSStrings.OK);
        }

        /// <summary>
        /// Returns the dialog task directly, so the caller decides whether to wait for the alert to
        /// be dismissed.
        /// </summary>
        public Task AlertSyncInProgress()
        {
            return NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSaveIsCompleted, AMSStrings.OK);
        }

        /// <summary>
        /// Runs when the data settings page confirms. It saves the preferences, detaches itself so
        /// the handler runs once per subscription, closes the page, then reapplies overlay text and
        /// playlist collapse settings from a fresh DAL.
        /// </summary>
        private async void DataSettingsModel_OnSave(object sender, TypedEventArgs<List<ISettingItem>> e)
        {
            // Every item is cast to PreferenceSetting, so any other ISettingItem in the list
            // throws InvalidCastException before anything is saved.
            PreferenceHelper.Save(DALContainer, e.Item.Select(x => ((PreferenceSetting)x).Item).ToList());

            ((DataSettingsViewModel)sender).OnOK -= DataSettingsModel_OnSave;

            // The settings page is popped before the settings are reapplied, so the reapply
            // happens on this page after it is visible again.
            await NavigationManager.GetNavigation().PopAsync();

            // A new DAL is opened after the save, so the reapplied settings read what was just
            // written.
            using (var dal = DALContainer.OpenDAL())
            {
                ApplyOverlayTextSettings(dal);
                UpdateCollapsePlaylist(dal);
            }
        }

        /// <summary>
        /// Row times are shown for every product except cricket.
        /// </summary>
        public bool ShowTimesOnPlaylistRows => !MenuHelper.IsCricket(_productParams, Resolver.Resolve<IPlatformApp>());

        /// <summary>
        /// Label for the mark-in button: the plain "Mark In" caption when no row is being edited,
        /// otherwise "In: " followed by the editing row's DisplayMarkIn.
        /// </summary>
        public string? MarkInText
        {
            get
            {
                var text = string.Empty;

                if (EditingRow == null)
                {
                    text = AMSStrings.Mark + " " + AMSStrings.In;
                }
                else
                {
                    text = AMSStrings.In + ": " + EditingRow?.DisplayMarkIn;
                }

                return text;
            }
        }

        /// <summary>
        /// Same pattern as MarkInText, using "Mark Out" and the editing row's DisplayMarkOut.
        /// </summary>
        public string? MarkOutText
        {
            get
            {
                var text = string.Empty;

                if (EditingRow == null)
                {
                    text = AMSStrings.Mark + " " + AMSStrings.Out;
                }
                else
                {
                    text = AMSStrings.Out + ": " + EditingRow?.DisplayMarkOut;
                }

                return text;
            }
        }

        private ICommand? _changeThreadToAddModeCommand;
        /// <summary>
        /// Starts a new thread at the current video time in the selected conversation layout. It
        /// does nothing when no layout is selected.
        /// </summary>
        public ICommand? ChangeThreadToAddModeCommand => _changeThreadToAddModeCommand = _changeThreadToAddModeCommand ?? _commandFactory.Create(async s =>
                                                              {
                                                                  // With no current row, the thread is created with an
                                                                  // unknown match id, period 1 and an empty file name.
                                                                  if (ConversationsViewModel.SelectedConversationLayout != null)
                                                                  {
                                                                      var selectedRow = CurrentPlaylistRow;

                                                                      // Defaults used when CurrentPlaylistRow is null;
                                                                      // otherwise all three are taken from the current
                                                                      // row.
                                                                      var matchId = FP.UnknownId;
                                                                      var periodId = 1;
                                                                      var filename = string.Empty;

                                                                      if (selectedRow != null)
                                                                      {
                                                                          matchId = selectedRow.MatchId;
                                                                          periodId = selectedRow.PeriodId;
                                                                          filename = selectedRow.Filename;
                                                                      }

                                                                      using (var dal = DALContainer.OpenDAL())
                                                                      {
                                                                          var conversations = dal.GetConversations(null, new[] {ConversationsViewModel.SelectedConversationLayout.Id}, _parameters.EntityIds);

                                                                          // Resolves which conversation gets the thread. No
                                                                          // conversation gives an alert, exactly one is used
                                                                          // directly, and several are resolved only when the
                                                                          // current row is a thread row, using that row's
                                                                          // conversation.
                                                                          if (conversations.Length == 0)
                                                                          {
                                                                              await ShowNoConversationSelectedAlert();
                                                                          }
                                                                          else if (conversations.Length == 1)
                                                                          {
                                                                              var conversation = conversations[0];

                                                                              await ToAddMode(matchId, periodId, filename, conversation);
                                                                          }
                                                                          else
                                                                          {
                                                                              // With more than one conversation and a current row
                                                                              // that is not a thread, there is no way to choose,
                                                                              // so the alert is shown instead.
                                                                              if (selectedRow is ConversationThreadPlaylistRow row)
                                                                              {
                                                                                  await ToAddMode(matchId, periodId, filename, row.Conversation);
                                                                              }
                                                                              else
                                                                              {
                                                                                  await ShowNoConversationSelectedAlert();
                                                                              }
                                                                          }
                                                                      }
                                                                  }
                                                              });



        private CommentItem? _selectedComment;
        /// <summary>
        /// Raises a change on every set, even when the same item is assigned again.
        /// </summary>
        public CommentItem? SelectedComment
        {
            get => _selectedComment;
            set
            {
                _selectedComment = value;
                OnPropertyChanged(nameof(SelectedComment));
            }
        }

        private ICommand? _changeCommentToAddModeCommand;
        /// <summary>
        /// Enters add-comment mode for the CommentItem passed in, keeping the current title in
        /// _oldTitle. A parameter that is not a CommentItem throws on the cast.
        /// </summary>
        public ICommand? ChangeCommentToAddModeCommand => _changeCommentToAddModeCommand = _changeCommentToAddModeCommand ?? _commandFactory.Create(async s =>
                                                               {
                                                                   DisableAll();

                                                                   SelectedComment = (CommentItem)s;
                                                                   IsInAddCommentMode = true;
                                                                   _oldTitle = Title;
                                                                   Title = AMSStrings.New + " " + AMSStrings.Comment;

                                                                   // Focus is requested only after a 500 ms pause
                                                                   // following the mode change; the null-conditional
                                                                   // call skips focusing when no focus command is set.
                                                                   await Task.Delay(500);
                                                                   FocusAddCommentCommand?.Execute(null);

                                                                   OnPropertyChanged(nameof(ShowPlaylistRows));
                                                               });

        /// <summary>
        /// Enters comment edit mode. The user edits a clone while the original row is kept, so the
        /// shown comment changes only when UpdateCommentTextCommand copies the text back.
        /// </summary>
        private async Task ToEditMode(CommentItem row)
        {
            DisableAll();

            IsInEditCommentMode = true;
            _oldTitle = Title;
            Title = AMSStrings.Edit ?? string.Empty;

            await Task.Delay(500);
            FocusAddCommentCommand.Execute(null);

            // The original is remembered so UpdateCommentTextCommand can copy the edited text onto
            // it.
            _originalCommentItem = row;

            // The clone becomes SelectedComment; edits go to it, not to the row in the playlist.
            SelectedComment = row.Clone();

            OnPropertyChanged(nameof(ShowPlaylistRows));
        }

        /// <summary>
        /// Enters thread edit mode on a clone of the row and fills the trigger area texts for the
        /// clone before raising ShowPlaylistRows.
        /// </summary>
        private async Task ToEditMode(ConversationThreadPlaylistRow row)
        {
            DisableAll();

            IsInEditThreadMode = true;
            _oldTitle = Title;
            Title = AMSStrings.Edit ?? string.Empty;

            await Task.Delay(500);
            FocusAddThreadCommand.Execute(null);

            // Editing a clone leaves the playlist row untouched until the edit is saved.
            SelectedThread = (ConversationThreadPlaylistRow)row.Clone();

            // The text is found by matching TriggerAreaId against the code list for
            // TriggerCodeTypeId; it becomes empty when that code type has no list or no entry
            // matches.
            if (SelectedThread.Thread.TriggerAreaId == FP.UnknownId)
            {
                SelectedThread.TriggerAreaText = (ConversationsViewModel.TriggerAreaItems.TryGetValue(SelectedThread.Thread.TriggerCodeTypeId, out var codeList) ? codeList : new List<CodeListItem>())?.FirstOrDefault(x => x.Value == SelectedThread.Thread.TriggerAreaId)?.Text ?? string.Empty;
            }

            if (SelectedThread.Thread.TriggerAreaId2 == FP.UnknownId)
            {
                SelectedThread.TriggerArea2Text = (ConversationsViewModel.TriggerArea2Items.TryGetValue(SelectedThread.Thread.TriggerCodeTypeId2, out var codeList) ? codeList : new List<CodeListItem>())?.FirstOrDefault(x => x.Value == SelectedThread.Thread.TriggerAreaId2)?.Text ?? string.Empty;
            }

            OnPropertyChanged(nameof(ShowPlaylistRows));
        }

        /// <summary>
        /// Builds a new thread spanning the mark-in to mark-out window around the current video
        /// time, validates the window, and enters add-thread mode. When validation fails, it shows
        /// the errors and leaves the mode unchanged.
        /// </summary>
        private async Task ToAddMode(int matchId, int periodId, string filename, Conversation conversation)
        {
            var startSecs = GetMarkInSecs(VideoPlayerViewModel.CurrentTime);
            var endSecs = GetMarkOutSecs(VideoPlayerViewModel.CurrentTime);
            // Seconds become whole milliseconds with Math.Round; for example, 12.3456 s gives
            // 12345.6 and then 12346 ms.
            var startMilliSecs = (int)Math.Round(1000 * startSecs);
            var currentTime = VideoPlayerViewModel.CurrentTime;
            var endMilliSecs = (int)Math.Round(1000 * endSecs);
            // Every validation message is collected; the count decides between creating the thread
            // and showing all the messages at once.
            var allErrors = ConversationsViewModel.ValidateTimes(startMilliSecs, endMilliSecs);

            if (allErrors.Count == 0)
            {
                // Default roles are the entries in the layout's role code list whose value equals
                // the layout's default role id. The list is empty when the code type has no list.
                var roles = (ConversationsViewModel.RoleItems.TryGetValue(ConversationsViewModel.SelectedConversationLayout.ThreadRoleCodeTypeId, out var r) ? r : new List<CodeListItem>()).Where(x => x.Value == ConversationsViewModel.SelectedConversationLayout.ThreadRoleDefaultValueId).ToList();

                var streamingPaths = _streamingInfo.GetPaths(new PersonNotificationsViewModel.StreamingInfoKey(matchId, periodId, filename));

                // The first rating falls back to the unknown id. The second falls back first to
                // the layout's default second rating and then to the unknown id.
                var newThread = CreateInitialThread(matchId, periodId, ConversationsViewModel.SelectedConversationLayout, conversation, (SelectedRating as IGenericListItem<int>)?.Value ?? FP.UnknownId, (SelectedRating2 as IGenericListItem<int>)?.Value ?? ConversationsViewModel?.SelectedConversationLayout?.RatingDefaultValueId2 ?? FP.UnknownId, roles.Select(x => x.Value).ToList(), streamingPaths, filename, startSecs, currentTime, endSecs);

                DisableAll();

                IsInAddThreadMode = true;
                _oldTitle = Title;
                Title = ConversationsViewModel.SelectedConversationLayout?.NewClipText ?? string.Empty;

                await Task.Delay(500);
                FocusAddThreadCommand.Execute(null);

                // The new thread is assigned after the delay and the focus call, just before the
                // ShowPlaylistRows change is raised.
                SelectedThread = newThread;

                OnPropertyChanged(nameof(ShowPlaylistRows));
            }
            else
            {
                // Each validation message is shown on its own line.
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, string.Join(Environment.NewLine, allErrors), AMSStrings.OK);
            }
        }

        /// <summary>
        /// Shared alert for when no single conversation can be chosen for a new thread.
        /// </summary>
        private async Task ShowNoConversationSelectedAlert()
        {
            await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.No + " " + AMSStrings.Conversation + " " + AMSStrings.Selected, AMSStrings.OK);
        }

        private ICommand? _updateMarkInCommand;
        /// <summary>
        /// Moves the mark-in point to the current video time, either on a conversation thread row
        /// or on the row being edited.
        /// </summary>
        public ICommand? UpdateMarkInCommand => _updateMarkInCommand = _updateMarkInCommand ?? _commandFactory.Create(s =>
                                                     {
                                                         // In conversation view, the parameter must be a
                                                         // ConversationThreadPlaylistRow. The new mark-in is
                                                         // adjusted by the row's offset for its angle, which
                                                         // is worked out from period start offsets and the
                                                         // match's videos (an empty list if the match has
                                                         // none).
                                                         if (IsConversationView)
                                                         {
                                                             var row = (ConversationThreadPlaylistRow)s;
                                                             var matchVideos = _matchVideoDictionary.TryGetValue(row.MatchId, out var mv) ? mv : new List<MatchVideo>();

                                                             var periodStartOffsetSecs = ConversationsViewModel.GetPeriodOffsetSecsDictionary(_streamingInfo, GetKey(row));

                                                             ConversationsViewModel.UpdateMarkIn(row.Thread, VideoPlayerViewModel.CurrentTime, VideoPlayerViewModel.Angle.Main, matchVideos, row.GetOffsetByAngle(row.Angle, periodStartOffsetSecs, matchVideos), DALContainer.UserContext, _streamingInfo);
                                                         }
                                                         else
                                                         {
                                                             MarkIn(EditingRow, VideoPlayerViewModel.CurrentTime);
                                                         }
                                                     });

        /// <summary>
        /// Writes the playlist rows back to the stored file and then saves the data container to
        /// disk. Playlists without a stored file id are not written.
        /// </summary>
        private async Task Save()
        {
            // Set before any work and cleared only after the save path completes, so a playlist
            // without a stored file, or a save that throws, stays marked as changed.
            _hasChanged = true;

            // A playlist with an unknown stored file id is never written, and _hasChanged stays
            // true.
            if (Playlist.StoredFileId != FP.UnknownId)
            {
                // Every row must be an AppPlaylistRow, or Cast throws while the array is being
                // built.
                var playlistRows = Playlist.PlaylistRows.Cast<AppPlaylistRow>().Select(x => x.ToPlaylistRow()).ToArray();

                using (var dal = DALContainer.OpenDAL())
                {
                    var storedFile = new StoredFile();
                    if (StoredFileOrm.Find(storedFile, dal.Orm, Playlist.StoredFileId))
                    {
                        await SavePlaylist(dal, DALContainer, storedFile, playlistRows, _reachability, new Version(_app.AppVersion));
                    }
                }

                // Cleared even when the stored file record was not found and nothing was written.
                _hasChanged = false;

                // Runs after the DAL is disposed.
                await DALContainer.Manager.SaveToDiskAsync();
            }
        }

        private ICommand? _dragItemsCompletedCommand;
        /// <summary>
        /// Saves the playlist after a drag reorder completes, so the new row order is stored.
        /// </summary>
        public ICommand? DragItemsCompletedCommand => _dragItemsCompletedCommand = _dragItemsCompletedCommand ?? _commandFactory.Create(async s =>
                                                          {
                                                              await Save();
                                                          });


        private bool _showToast;
        /// <summary>
        /// Shows or hides the toast; UpdateRowAsync sets it true for five seconds after a save.
        /// </summary>
        public bool ShowToast
        {
            get => _showToast;
            set
            {
                _showToast = value;
                OnPropertyChanged(nameof(ShowToast));
            }
        }

        private string? _toastText;
        /// <summary>
        /// Text shown in the toast; cleared together with hiding it.
        /// </summary>
        public string? ToastText
        {
            get => _toastText;
            set
            {
                _toastText = value;
                OnPropertyChanged(nameof(ToastText));
            }
        }

        private ICommand? _updateRowCommand;
        /// <summary>
        /// Command wrapper that awaits UpdateRowAsync.
        /// </summary>
        public ICommand? UpdateRowCommand => _updateRowCommand = _updateRowCommand ?? _commandFactory.Create(async s =>
                                                 {
                                                     await UpdateRowAsync();
                                                 });

        /// <summary>
        /// Commits the row being edited and then resets the page to add a fresh row. It does
        /// nothing with no editing row and shows an alert when IsValid returns an error.
        /// </summary>
        private async Task UpdateRowAsync()
        {
            if (EditingRow != null)
            {
                var error = IsValid(EditingRow);

                if (string.IsNullOrEmpty(error))
                {
                    // In edit mode, the mark points and text are copied onto _copy, which becomes
                    // the editing row. In add mode, the editing row itself is appended to the
                    // playlist.
                    if (_pageAction == PageAction.Edit)
                    {
                        _copy.SetRowMarkPoints(EditingRow.MarkRawMillisecs, EditingRow.LeadInMillisecs, EditingRow.LeadOutMillisecs, EditingRow.MarkInMillisecs, EditingRow.MarkMillisecs, EditingRow.MarkOutMillisecs);
                        _copy.Text = EditingRow.Text;

                        EditingRow = _copy;
                    }

                    else if (_pageAction == PageAction.Add)
                    {
                        // A new row goes to the end of the playlist.
                        Playlist.PlaylistRows.Add(EditingRow);
                    }

                    // The clone keeps the committed row's RowHasVideo value for building the next
                    // blank row.
                    var playlistRow = EditingRow.Clone();
                    var matchVideos = GetMatchVideos(playlistRow);
                    var periodStartOffsetSecs = ConversationsViewModel.GetPeriodOffsetSecsDictionary(_streamingInfo, GetKey(playlistRow));

                    var newPlaylistRow = new PlaylistRow(new PlaylistRowStoreArray());
                    var streamingPathss = _streamingInfo.GetPaths(GetKey(playlistRow));
                    // The next row starts from an empty PlaylistRow and inherits only RowHasVideo
                    // from the row just committed.
                    var newRow = AppPlaylistRow.Create(newPlaylistRow, playlistRow.RowHasVideo);

                    EditingRow = newRow;

                    Title = AMSStrings.Add + " " + AMSStrings.Row;
                    // After any commit, the page is in add mode with both marks at 0, so the next
                    // press adds a new row.
                    _pageAction = PageAction.Add;
                    MarkIn(EditingRow, 0);
                    MarkOut(EditingRow, 0);
                    // Saved after the blank row is set up; the blank row is not in the playlist
                    // rows yet, so it is not written.
                    await Save();
                    ShowToast = true;
                    ToastText = "Success";
                    // The toast stays visible for five seconds, and the command's task does not
                    // complete until it is hidden.
                    await Task.Delay(5000);
                    ShowToast = false;
                    ToastText = string.Empty;
                }
                else
                {
                    await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, error, AMSStrings.OK);
                }
            }
        }

        private ICommand? _updateCommentTextCommand;
        /// <summary>
        /// Commits an edited comment's text. It acts only in comment edit mode, on a CommentItem
        /// whose text is not empty; otherwise nothing happens and the mode stays as it is.
        /// </summary>
        public ICommand? UpdateCommentTextCommand => _updateCommentTextCommand = _updateCommentTextCommand ?? _commandFactory.Create(s =>
                                                              {
                                                                  if (s is CommentItem row)
                                                                  {
                                                                      // Outside edit mode, the command does nothing.
                                                                      if (IsInEditCommentMode)
                                                                      {
                                                                          // Empty text is ignored instead of stored.
                                                                          if (!string.IsNullOrEmpty(row.Text))
                                                                          {
                                                                              row.ModifiedBy = DALContainer.UserContext.User;
                                                                              row.DateModifiedUtc = DateTime.UtcNow;
                                                                              // The edited text is copied onto the original row in
                                                                              // the playlist. The edited clone, now stamped with
                                                                              // the modifier and the UTC time, is the one passed
                                                                              // on for storage.
                                                                              _originalCommentItem.Text = row.Text;
                                                                              UpdateComments(new[] { row.Comment });
                                                                              DisableAll();
                                                                          }
                                                                      }
                                                                  }
                                                              });

        private ICommand? _updateNewThreadMarkInCommand;
        /// <summary>
        /// Moves the mark-in of the thread being added to the current video time. It always works
        /// on SelectedThread, whatever parameter is passed.
        /// </summary>
        public ICommand? UpdateNewThreadMarkInCommand => _updateNewThreadMarkInCommand = _updateNewThreadMarkInCommand ?? _commandFactory.Create(s =>
                                                               {
                                                                   // Depends on SelectedThread having been set by
                                                                   // ToAddMode or thread edit mode.
                                                                   var row = SelectedThread;
                                                                   var matchVideos = _matchVideoDictionary.TryGetValue(row.MatchId, out var mv) ? mv : new List<MatchVideo>();

                                                                   var currentTime = VideoPlayerViewModel.CurrentTime;
                                                                   var angle = VideoPlayerViewModel.Angle.Main;

                                                                   var matchIdToPeriodIdToMatchVideosDictionary = ToMatchIdToPeriodIdToMatchVideosDictionary(matchVideos);
                                                                   var periodStartOffsetSecs = ConversationsViewModel.GetPeriodOffsetSecsDictionary(_streamingInfo, GetKey(row));

                                                                   // The offset for the thread's angle comes from the
                                                                   // period start offsets for its key and its match's
                                                                   // videos (an empty list if the match has none).
                                                                   var offsetSecs = row.GetOffsetByAngle(row.Angle, periodStartOffsetSecs, matchVideos);

                                                                   ConversationsViewModel.UpdateMarkIn(row.Thread, currentTime, angle, matchVideos, offsetSecs, DALContainer.UserContext, _streamingInfo);

                                                                   // Raises the row's change notification after the
                                                                   // mark-in update.
                                                                   row.RaisePropertyChanged();
                                                               });
    }
}
