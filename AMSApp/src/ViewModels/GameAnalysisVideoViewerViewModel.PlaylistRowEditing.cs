/*
 * Runs the editing side of a video viewer screen: back navigation, arrow-key nudging of mark-out
 * times, adding, editing, cancelling and deleting playlist rows, and picking ratings and trigger
 * areas for conversation threads. Mode flags (IsEditing plus the add/edit thread and comment
 * flags) are shared state that decides what back navigation, arrow keys and visibility properties
 * do, and each flag setter raises change events for the properties derived from it. Row edits work
 * on a clone held in EditingRow, while MarkIn and MarkOut copy match, period, angle and file data
 * from CurrentPlaylistRow onto that clone. Deleting a row or changing a rating on an existing
 * thread persists through the data access layer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using DalneTor;
using DalneTor.Core;
using DalneTor.Drawing.Generic;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using DalneTor.Playlist;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.SC;
using FenlaNor.AMS.Xamarin;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
    public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation, ISupportAppearing, ISupportOnParentSet
    {

        /// <summary>
        /// Decides whether leaving the page is allowed by setting args.Cancel; the checks run in
        /// priority order, so a running sync blocks everything and an open row editor is closed
        /// before any conversation or playlist logic is looked at.
        /// </summary>
        public async Task OnGoBack(OnBackEventArgs args)
        {
            // While a sync is running, navigation is always blocked and the user is told why;
            // nothing else in this method runs.
            if (DALContainer.IsSyncInProgress)
            {
                args.Cancel = true;
                await AlertSyncInProgress();
                return;
            }
            // Back while editing a row acts as Cancel: the page stays and the clone in EditingRow
            // is discarded.
            if (IsEditing)
            {
                args.Cancel = true;
                CancelEditPlaylistRowCommand?.Execute(null);
            }
            else if (_parameters.Mode == VideoPlayerMode.Conversation)
            {
                // Back first closes an open add or edit thread panel, and only when there is a
                // selected thread; the page itself stays open in that case.
                if (ConversationsViewModel != null && SelectedThread != null && (IsInAddThreadMode || IsInEditThreadMode))
                {
                    args.Cancel = true;
                    CloseAddEditThreadUI();
                    if (IsInEditThreadMode)
                    {
                        SelectedThread = null;
                    }
                }
                else if (ConversationsViewModel != null && SelectedComment != null && (IsInAddCommentMode || IsInEditCommentMode))
                {
                    // Closing the comment panel also drops the selected comment, so the next
                    // comment edit starts from a fresh selection.
                    args.Cancel = true;
                    CloseAddEditCommentUI();
                    SelectedComment = null;
                }
                // In conversation mode the video is paused on every back press, whether or not
                // navigation was cancelled above.
                VideoPlayerViewModel?.PauseCommand.Execute(null);
            }
            else if (_parameters.Mode == VideoPlayerMode.Playlist)
            {
                // The exit prompt is shown only for a playlist that has unsaved changes and has
                // already been stored (its StoredFileId is known); new unsaved playlists leave
                // without asking.
                if (_hasChanged && (Playlist?.StoredFileId ?? FP.UnknownId) != FP.UnknownId)
                {
                    VideoPlayerViewModel?.PauseCommand.Execute(null);
                    bool r = await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToExit, AMSStrings.Yes, AMSStrings.No);
                    // Answering No keeps the user on the page; Yes lets navigation continue.
                    args.Cancel = !r;
                }
            }
        }
        /// <summary>
        /// Each flag setter raises change events for every derived property (back button text,
        /// options, picker, thread button) because those getters read the flags and are not
        /// notified any other way.
        /// </summary>
        public bool IsInEditCommentMode
        {
            get { return _isInEditCommentMode; }
            set
            {
                _isInEditCommentMode = value;
                OnPropertyChanged(nameof(IsInEditCommentMode));
                OnPropertyChanged(nameof(BackButtonText));
                OnPropertyChanged(nameof(ShowOptions));
                OnPropertyChanged(nameof(ShowNewThreadButton));
                OnPropertyChanged(nameof(IsInAddOrEditCommentMode));
                OnPropertyChanged(nameof(ShowPicker));
                OnPropertyChanged(nameof(IsConversationPickerVisible));
            }
        }
        /// <summary>
        /// True while either comment panel is open; it has no setter and is refreshed only by the
        /// two comment flag setters.
        /// </summary>
        public bool IsInAddOrEditCommentMode
        {
            get { return IsInAddCommentMode || IsInEditCommentMode; }
        }
        public bool IsInAddCommentMode
        {
            get { return _isInAddCommentMode; }
            set
            {
                _isInAddCommentMode = value;
                OnPropertyChanged(nameof(IsInAddCommentMode));
                OnPropertyChanged(nameof(BackButtonText));
                OnPropertyChanged(nameof(ShowOptions));
                OnPropertyChanged(nameof(ShowNewThreadButton));
                OnPropertyChanged(nameof(IsInAddOrEditCommentMode));
                OnPropertyChanged(nameof(ShowPicker));
                OnPropertyChanged(nameof(IsConversationPickerVisible));
            }
        }

        /// <summary>
        /// Leaves both comment modes and puts back the page title saved when the panel opened; the
        /// title is only restored when one was saved, and the saved value is cleared so a later
        /// close cannot restore a stale title.
        /// </summary>
        private void CloseAddEditCommentUI()
        {
            IsInAddCommentMode = false;
            IsInEditCommentMode = false;
            if (!string.IsNullOrEmpty(_oldTitle))
            {
                Title = _oldTitle;
            }
            _oldTitle = string.Empty;
            // ShowPlaylistRows depends on the mode flags but has no setter of its own, so it is
            // refreshed here explicitly.
            OnPropertyChanged(nameof(ShowPlaylistRows));
            UnfocusAddCommentCommand?.Execute(null);
        }

        /// <summary>
        /// Same steps as CloseAddEditCommentUI but for the thread panel; both share _oldTitle, so
        /// only one panel should hold a saved title at a time.
        /// </summary>
        private void CloseAddEditThreadUI()
        {
            IsInAddThreadMode = false;
            IsInEditThreadMode = false;
            if (!string.IsNullOrEmpty(_oldTitle))
            {
                Title = _oldTitle;
            }
            _oldTitle = string.Empty;
            OnPropertyChanged(nameof(ShowPlaylistRows));
            UnfocusAddThreadCommand?.Execute(null);
        }

        /// <summary>
        /// Built once on first access and cached, so bindings always receive the same command
        /// instance.
        /// </summary>
        public ICommand KeyPressCommand
        {
            get
            {
                _keyPressCommand = _keyPressCommand ?? _commandFactory.Create(async s =>
                  {
                      var k = (string)s;
                      // Arrow keys move the mark-out point by 40 ms; the first active mode in the
                      // order edit comment, edit thread, add comment, add thread, row editing is
                      // the one that gets the change.
                      switch (k)
                      {
                          case KeyCommand.RightArrow:
                              if (IsInEditCommentMode)
                              {
                                  // Comment and thread marks are set directly in milliseconds
                                  // through SetMarkOut after GetCappedValue limits the new value.
                                  SetMarkOut(EditingPlaylistRowComment, GetCappedValue(EditingPlaylistRowComment.MarkOutMillisecs + 40));
                                  break;
                              }
                              if (IsInEditThreadMode)
                              {
                                  SetMarkOut(EditingPlaylistRowThread, GetCappedValue(EditingPlaylistRowThread.MarkOutMillisecs + 40));
                                  break;
                              }
                              if (IsInAddCommentMode)
                              {
                                  SetMarkOut(NewComment, GetCappedValue(NewComment.MarkOutMillisecs + 40));
                                  break;
                              }
                              if (IsInAddThreadMode)
                              {
                                  SetMarkOut(NewThread, GetCappedValue(NewThread.MarkOutMillisecs + 40));
                                  break;
                              }
                              if (IsEditing)
                              {
                                  // MarkOut expects seconds, so the capped millisecond value is
                                  // divided by 1000.0; for example 12000 + 40 = 12040 ms becomes
                                  // 12.04 s and is turned back into 12040 ms inside MarkOut.
                                  MarkOut(EditingRow, GetCappedValue(EditingRow.MarkOutMillisecs + 40) / 1000.0);
                              }
                              break;
                          case KeyCommand.LeftArrow:
                              if (IsInEditCommentMode)
                              {
                                  // The decreasing path passes true as the second GetCappedValue
                                  // argument, unlike the increasing path.
                                  SetMarkOut(EditingPlaylistRowComment, GetCappedValue(EditingPlaylistRowComment.MarkOutMillisecs - 40, true));
                                  break;
                              }
                              if (IsInEditThreadMode)
                              {
                                  SetMarkOut(EditingPlaylistRowThread, GetCappedValue(EditingPlaylistRowThread.MarkOutMillisecs - 40, true));
                                  break;
                              }
                              if (IsInAddCommentMode)
                              {
                                  SetMarkOut(NewComment, GetCappedValue(NewComment.MarkOutMillisecs - 40, true));
                                  break;
                              }
                              if (IsInAddThreadMode)
                              {
                                  SetMarkOut(NewThread, GetCappedValue(NewThread.MarkOutMillisecs - 40, true));
                                  break;
                              }
                              if (IsEditing)
                              {
                                  MarkOut(EditingRow, GetCappedValue(EditingRow.MarkOutMillisecs - 40, true) / 1000.0);
                              }
                              break;
                      }
                      // Runs for any key string, matched or not, so the player re-evaluates its
                      // position after every key press.
                      VideoPlayerViewModel?.ValueChangedCommand.Execute(VideoPlayerViewModel.CurrentTime);
                  });
                return _keyPressCommand;
            }
        }
        /// <summary>
        /// Sets a new mark-out on row from a time in seconds, keeping the row's existing mark-in;
        /// CurrentPlaylistRow, ConversationsViewModel and VideoPlayerViewModel must be non-null
        /// because all three are dereferenced.
        /// </summary>
        void MarkOut(IPlaylistRow row, double currentTime)
        {
            IList<MatchVideo> matchVideos = GetMatchVideos(CurrentPlaylistRow);
            var periodOffsetSecs = ConversationsViewModel.GetPeriodOffsetSecsDictionary(_streamingInfo, GetKey(CurrentPlaylistRow));

            // The checked cast throws OverflowException instead of wrapping when the time in
            // milliseconds does not fit an int, i.e. above about 2,147,483 seconds.
            int newMarkOut = checked((int)(currentTime * 1000));

            // The row takes its match, period, main angle, period offset and file name from
            // CurrentPlaylistRow so the marks refer to the video currently shown.
            row.MatchId = CurrentPlaylistRow.MatchId;
            row.PeriodId = CurrentPlaylistRow.PeriodId;
            row.Angle = VideoPlayerViewModel.Angle.Main;
            row.PeriodOffset = PlaylistRowHelper.GetOffsetByAngle(VideoPlayerViewModel.Angle.Main, periodOffsetSecs, matchVideos, CurrentPlaylistRow);
            row.Filename = CurrentPlaylistRow.Filename;

            // These fields must be copied before this call, because the offset passed here is
            // computed from row itself and depends on its match, period and angle; the offset is
            // converted from seconds to milliseconds with the same checked cast.
            UpdateMarkTimesBySrcInOut(row, row.MarkInMillisecs, newMarkOut, checked((int)(PlaylistRowHelper.GetOffsetByAngle(VideoPlayerViewModel.Angle.Main, periodOffsetSecs, matchVideos, row) * 1000)));

            OnPropertyChanged(nameof(MarkOutText));
        }

        /// <summary>
        /// Mirror of MarkOut: sets a new mark-in from a time in seconds and keeps the row's
        /// existing mark-out, with the same preconditions and overflow behaviour.
        /// </summary>
        void MarkIn(IPlaylistRow row, double currentTime)
        {
            // Writes the incoming time to the standard error stream.
            Console.Error.WriteLine($"DEBUGPRINT[9]: GameAnalysisVideoViewerViewModel.cs:1346: currentTime={currentTime}");
            IList<MatchVideo> matchVideos = GetMatchVideos(CurrentPlaylistRow);
            var periodOffsetSecs = ConversationsViewModel.GetPeriodOffsetSecsDictionary(_streamingInfo, GetKey(CurrentPlaylistRow));

            int newMarkIn = checked((int)(currentTime * 1000));

            row.MatchId = CurrentPlaylistRow.MatchId;
            row.PeriodId = CurrentPlaylistRow.PeriodId;
            row.Angle = VideoPlayerViewModel.Angle.Main;
            row.PeriodOffset = PlaylistRowHelper.GetOffsetByAngle(VideoPlayerViewModel.Angle.Main, periodOffsetSecs, matchVideos, CurrentPlaylistRow);
            row.Filename = CurrentPlaylistRow.Filename;

            // The new mark-in goes first and the row's current mark-out second, the reverse of
            // MarkOut's use of the same helper.
            UpdateMarkTimesBySrcInOut(row, newMarkIn, row.MarkOutMillisecs, checked((int)(PlaylistRowHelper.GetOffsetByAngle(VideoPlayerViewModel.Angle.Main, periodOffsetSecs, matchVideos, row) * 1000)));

            OnPropertyChanged(nameof(MarkInText));
        }

        /// <summary>
        /// On tablets the editor height is -1; on other idioms it is null and the height is limited
        /// by EditorMaximumHeight instead.
        /// </summary>
        public double? EditorHeight
        {
            get { return _app.AppTargetIdiom == AppTargetIdiom.Tablet ? -1 : null; }
        }

        /// <summary>
        /// Caps the editor at 200 on non-tablet idioms only; tablets get null and no cap.
        /// </summary>
        public double? EditorMaximumHeight
        {
            get { return _app.AppTargetIdiom != AppTargetIdiom.Tablet ? 200 : null; }
        }

        /// <summary>
        /// Raises change events for the back button, marks, tabs, row list, options and new-row
        /// button, since all of those getters read this flag.
        /// </summary>
        public bool IsEditing
        {
            get { return _isEditing; }
            set
            {
                _isEditing = value;
                OnPropertyChanged(nameof(IsEditing));
                OnPropertyChanged(nameof(BackButtonText));
                OnPropertyChanged(nameof(NavBarBackgroundColor));
                OnPropertyChanged(nameof(MarkInText));
                OnPropertyChanged(nameof(MarkOutText));
                OnPropertyChanged(nameof(ShowNewPlaylistRowButton));
                OnPropertyChanged(nameof(ShowPlaylistRows));
                OnPropertyChanged(nameof(ShowTabs));
                OnPropertyChanged(nameof(ShowOptions));
            }
        }

        /// <summary>
        /// Options are shown only when no row, thread or comment editing is active.
        /// </summary>
        public bool ShowOptions
        {
            get { return !IsEditing && !IsInAddThreadMode && !IsInEditThreadMode && !IsInAddCommentMode && !IsInEditCommentMode; }
        }

        /// <summary>
        /// On tablets the row list hides while any editor is open; on every other idiom the rows
        /// stay visible regardless of mode.
        /// </summary>
        public bool ShowPlaylistRows
        {
            get { return (!IsEditing && !IsInAddThreadMode && !IsInEditThreadMode && !IsInAddCommentMode && !IsInEditCommentMode) || _app.AppTargetIdiom != AppTargetIdiom.Tablet; }
        }

        public int NavBarBackgroundColor
        {
            get { return _store.IOSAssessmentEntryAppNavBarBackgroundColor; }
        }

        /// <summary>
        /// Tabs appear only when there is more than one playlist to switch between and no row is
        /// being edited.
        /// </summary>
        public bool ShowTabs
        {
            get { return Playlists.Count > 1 && !IsEditing; }
        }

        /// <summary>
        /// Indexes Playlists directly, so an index outside the list throws instead of returning
        /// null.
        /// </summary>
        public Playlist Playlist
        {
            get { return Playlists[_selectedPlaylistIndex]; }
        }

        public int SelectedPlaylistIndex
        {
            get { return _selectedPlaylistIndex; }
            // The title follows the newly selected playlist; Playlist is read after the index is
            // stored, so it already returns the new entry.
            set
            {
                _selectedPlaylistIndex = value;
                OnPropertyChanged(nameof(SelectedPlaylistIndex));
                OnPropertyChanged(nameof(Playlist));
                Title = Playlist.Name;
            }
        }

        /// <summary>
        /// Asks for confirmation, removes the row from the in-memory list, and for a stored
        /// playlist rewrites the stored file with the remaining rows and flushes it to disk.
        /// </summary>
        private async Task DeletePlaylistRow(IPlaylistRow row)
        {
            var confirm = await _navigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No);
            if (confirm)
            {
                Playlist.PlaylistRows.Remove(row);
                // Playlists that were never stored only lose the row in memory; _hasChanged is
                // left as it was for them.
                if (Playlist.StoredFileId != FP.UnknownId)
                {
                    // Every remaining row is cast to AppPlaylistRow to be converted; a row of any
                    // other type throws InvalidCastException here.
                    PlaylistRow[] rows = Playlist.PlaylistRows.Cast<AppPlaylistRow>().Select(x => x.ToPlaylistRow()).ToArray();

                    using (IAppDataAccess dal = DALContainer.OpenDAL())
                    {
                        StoredFile storedFile = new StoredFile();
                        // The save is attempted only when the stored file record is found;
                        // _hasChanged is reset after this block whether or not the record was
                        // found.
                        if (StoredFileOrm.Find(storedFile, dal.Orm, Playlist.StoredFileId, false))
                        {
                            await SavePlaylist(dal, DALContainer, storedFile, rows, _reachability, new Version(_app.AppVersion));
                        }
                    }
                    _hasChanged = false;
                    await DALContainer.Manager.SaveToDiskAsync();
                }
            }
        }

        /// <summary>
        /// Leaves row editing without saving: edits were made on the clone in EditingRow, so
        /// dropping it leaves CurrentPlaylistRow as it was.
        /// </summary>
        public ICommand CancelEditPlaylistRowCommand
        {
            get
            {
                _cancelEditPlaylistRowCommand = _cancelEditPlaylistRowCommand ?? _commandFactory.Create(s =>
                {
                    // Unlike the thread and comment close methods, the title is restored even when
                    // no title was saved.
                    Title = _oldTitle;
                    _oldTitle = string.Empty;
                    EditingRow = null;
                    IsEditing = false;
                    UnfocusCommand?.Execute(null);
                });

                return _cancelEditPlaylistRowCommand;
            }
        }

        public IPlaylistRow EditingRow
        {
            get { return _editingRow; }
            set
            {
                _editingRow = value;
                OnPropertyChanged(nameof(EditingRow));
            }
        }

        /// <summary>
        /// Starts editing the row passed as the command parameter; it must be an IPlaylistRow or
        /// the cast throws.
        /// </summary>
        public ICommand EditPlaylistRowCommand
        {
            get
            {
                _editPlaylistRowCommand = _editPlaylistRowCommand ?? _commandFactory.Create(s =>
                {
                    // The current title is saved before the edit title is set so Cancel can put it
                    // back.
                    _oldTitle = Title;
                    Title = AMSStrings.Edit + " " + AMSStrings.Row;
                    CurrentPlaylistRow = (IPlaylistRow)s;
                    // Edits go to a clone; _copy keeps a reference to the original row, and
                    // _pageAction records Edit so saving can tell an edit from an add.
                    EditingRow = CurrentPlaylistRow.Clone();
                    _copy = CurrentPlaylistRow;
                    IsEditing = true;
                    _pageAction = PageAction.Edit;
                    FocusCommand?.Execute(null);
                });

                return _editPlaylistRowCommand;
            }
        }

        public ICommand DeletePlaylistRowCommand
        {
            get
            {
                _deletePlaylistRowCommand = _deletePlaylistRowCommand ?? _commandFactory.Create(async s =>
                {
                    await DeletePlaylistRow((IPlaylistRow)s);
                });

                return _deletePlaylistRowCommand;
            }
        }

        /// <summary>
        /// Creates a new row at the current playback position; without a current row there is no
        /// video to take the match and file from, so an error alert is shown instead.
        /// </summary>
        private async Task AddRow()
        {
            if (CurrentPlaylistRow == null)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.PleaseSelectAVideoSource, AMSStrings.OK);
            }
            else
            {
                IPlaylistRow copy = CurrentPlaylistRow.Clone();

                // create a new playlist row.. going off of the current row basically gives us the video.
                AppPlaylistRow newRow = AppPlaylistRow.Create(new PlaylistRow(new PlaylistRowStoreArray()), copy.RowHasVideo);
                EditingRow = newRow;

                _oldTitle = Title;
                Title = AMSStrings.Add + " " + AMSStrings.Row;

                _pageAction = PageAction.Add;
                IsEditing = true;
                // MarkIn must run before MarkOut because MarkOut keeps the row's existing mark-in;
                // with CurrentTime 125.5 s the row is marked from 125500 ms to 185500 ms, a
                // 60-second clip.
                MarkIn(EditingRow, VideoPlayerViewModel.CurrentTime);
                MarkOut(EditingRow, VideoPlayerViewModel.CurrentTime + 60);

                FocusCommand?.Execute(null);
            }
        }

        /// <summary>
        /// Changing the thread raises events for every rating and trigger-area property that is
        /// shown for the selected thread.
        /// </summary>
        public ConversationThreadPlaylistRow SelectedThread
        {
            get { return _selectedThread; }
            set
            {
                _selectedThread = value;
                OnPropertyChanged(nameof(SelectedThread));
                OnPropertyChanged(nameof(EditSupportsUpdateRating));
                OnPropertyChanged(nameof(EditSupportsUpdateRating2));
                OnPropertyChanged(nameof(SelectedRating));
                OnPropertyChanged(nameof(SelectedRating));
                OnPropertyChanged(nameof(SelectedRating2));
                OnPropertyChanged(nameof(SelectedTriggerAreaItem));
                OnPropertyChanged(nameof(SelectedTriggerArea2Item));
            }
        }
        public IListItem SelectedTriggerAreaItem
        {
            get { return _selectedTriggerAreaItem; }
            set
            {
                _selectedTriggerAreaItem = value;
                OnPropertyChanged(nameof(SelectedTriggerAreaItem));
            }
        }
        public IListItem SelectedTriggerArea2Item
        {
            get { return _selectedTriggerArea2Item; }
            set
            {
                _selectedTriggerArea2Item = value;
                OnPropertyChanged(nameof(SelectedTriggerArea2Item));
            }
        }
        /// <summary>
        /// Change events are raised only when a different item instance is assigned.
        /// </summary>
        public IListItem SelectedRating
        {
            get { return _selectedRating; }
            set
            {
                if (_selectedRating != value)
                {
                    _selectedRating = value;
                    OnPropertyChanged(nameof(SelectedRating));
                }
            }
        }
        public IListItem SelectedRating2
        {
            get { return _selectedRating2; }
            set
            {
                if (_selectedRating2 != value)
                {
                    _selectedRating2 = value;
                    OnPropertyChanged(nameof(SelectedRating2));
                }
            }
        }
        public bool IsSelectRatingOpen
        {
            get { return _isSelectRatingOpen; }
            set
            {
                _isSelectRatingOpen = value;
                OnPropertyChanged(nameof(IsSelectRatingOpen));
            }
        }


        public ICommand AddRowCommand
        {
            get
            {
                _addRowCommand = _addRowCommand ?? _commandFactory.Create(async s =>
                {
                    await AddRow();
                });

                return _addRowCommand;
            }
        }

        /// <summary>
        /// Resets the first rating to the unknown id and restores the layout's rating code type;
        /// SelectedThread must be non-null. The selection becomes the item whose value is the
        /// unknown id, or null if the list has none.
        /// </summary>
        public ICommand ClearRatingCommand
        {
            get
            {
                _clearRatingCommand = _clearRatingCommand ?? _commandFactory.Create(s =>
                {
                    SelectedThread.Thread.Rating = FP.UnknownId;
                    SelectedRating = ConversationsViewModel.CurrentRatingItems.FirstOrDefault(x => x.Value == SelectedThread.Thread.Rating);
                    SelectedThread.Thread.RatingCodeTypeId = SelectedThread.ConversationLayout.RatingCodeTypeId;
                });

                return _clearRatingCommand;
            }
        }

        /// <summary>
        /// Unlike ClearRatingCommand, the second rating goes back to the layout's default value
        /// rather than to the unknown id.
        /// </summary>
        public ICommand ClearRating2Command
        {
            get
            {
                _clearRating2Command = _clearRating2Command ?? _commandFactory.Create(s =>
                {
                    SelectedThread.Thread.Rating2 = SelectedThread.ConversationLayout.RatingDefaultValueId2;
                    SelectedRating2 = ConversationsViewModel.CurrentRating2Items.FirstOrDefault(x => x.Value == SelectedThread.Thread.Rating2);
                    SelectedThread.Thread.RatingCodeTypeId2 = SelectedThread.ConversationLayout.RatingCodeTypeId2;
                });

                return _clearRating2Command;
            }
        }

        public ICommand CloseSelectRatingCommand
        {
            get
            {
                _closeSelectRatingCommand = _closeSelectRatingCommand ?? _commandFactory.Create(s =>
                {
                    IsSelectRatingOpen = false;
                });

                return _closeSelectRatingCommand;
            }
        }

        /// <summary>
        /// Opens the rating picker only when the user may update thread ratings and the parameter
        /// is a ConversationThreadPlaylistRow; while a thread is being edited only that same
        /// instance may open it, otherwise any thread can.
        /// </summary>
        public ICommand OpenSelectRatingCommand
        {
            get
            {
                _openSelectRatingCommand = _openSelectRatingCommand ?? _commandFactory.Create(s =>
                {
                    if (_store.AllowAccessUpdateConversationThreadRating)
                    {
                        if (s is ConversationThreadPlaylistRow thread)
                        {
                            if (IsInEditThreadMode)
                            {
                                if (ReferenceEquals(thread, SelectedThread))
                                {
                                    OpenRatingPicker(thread);
                                }
                            }
                            else
                            {
                                OpenRatingPicker(thread);
                            }
                        }
                    }
                });

                return _openSelectRatingCommand;
            }
        }

        /// <summary>
        /// Selects the thread, builds the four choice lists from the layout's code types and the
        /// thread's current values, then preselects the matching item in each.
        /// </summary>
        private void OpenRatingPicker(ConversationThreadPlaylistRow thread)
        {

            IsSelectRatingOpen = true;
            SelectedThread = thread;

            ConversationsViewModel.CurrentRatingItems = ConversationsViewModel.GetCodeItems(ConversationsViewModel.RatingItems, thread.ConversationLayout.RatingCodeTypeId, thread.Thread.Rating, thread.Thread.RatingCodeTypeId);
            ConversationsViewModel.CurrentRating2Items = ConversationsViewModel.GetCodeItems(ConversationsViewModel.Rating2Items, thread.ConversationLayout.RatingCodeTypeId2, thread.Thread.Rating2, thread.Thread.RatingCodeTypeId2);
            ConversationsViewModel.CurrentTriggerAreaItems = ConversationsViewModel.GetCodeItems(ConversationsViewModel.TriggerAreaItems, thread.ConversationLayout.TriggerCodeTypeId, thread.Thread.TriggerAreaId, thread.Thread.TriggerCodeTypeId);
            ConversationsViewModel.CurrentTriggerArea2Items = ConversationsViewModel.GetCodeItems(ConversationsViewModel.TriggerArea2Items, thread.ConversationLayout.TriggerCodeTypeId2, thread.Thread.TriggerAreaId2, thread.Thread.TriggerCodeTypeId2);

            // The lists must be built before these lookups, which read them; a value with no
            // matching item leaves that selection null.
            SelectedRating = ConversationsViewModel.CurrentRatingItems.FirstOrDefault(x => x.Value == thread.Thread.Rating);
            SelectedRating2 = ConversationsViewModel.CurrentRating2Items.FirstOrDefault(x => x.Value == thread.Thread.Rating2);
            SelectedTriggerAreaItem = ConversationsViewModel.CurrentTriggerAreaItems.FirstOrDefault(x => x.Value == thread.Thread.TriggerAreaId);
            SelectedTriggerArea2Item = ConversationsViewModel.CurrentTriggerArea2Items.FirstOrDefault(x => x.Value == thread.Thread.TriggerAreaId2);
        }
        public ICommand SelectRatingCommand
        {
            get
            {
                // Applies the picker's choices to SelectedThread only if they pass validation, and
                // persists them immediately for threads that are neither being added nor edited.
                _selectRatingCommand = _selectRatingCommand ?? _commandFactory.Create(async s =>
                {
                    ConversationThreadPlaylistRow thread = SelectedThread;
                    if (thread != null)
                    {
                        // Choices are first written to a clone and validated, so a failing
                        // selection never touches the real thread.
                        var newCopy = thread.Thread.Clone();
                        // An empty selection, or one that is not an IGenericListItem<int>, is
                        // stored as the unknown id.
                        newCopy.Rating = (SelectedRating as IGenericListItem<int>)?.Value ?? FP.UnknownId;

                        newCopy.Rating2 = (SelectedRating2 as IGenericListItem<int>)?.Value ?? FP.UnknownId;
                        // Trigger areas are only set when the layout supports them; the code type
                        // id is taken only when the selected item is a CodeListItem, otherwise the
                        // previous code type id stays.
                        if (SupportsTriggerArea)
                        {
                            newCopy.TriggerAreaId = (SelectedTriggerAreaItem as IGenericListItem<int>)?.Value ?? FP.UnknownId;
                            if (SelectedTriggerAreaItem is CodeListItem cli)
                            {
                                newCopy.TriggerCodeTypeId = cli.Code.CodeTypeId;
                            }
                        }
                        if (SupportsTriggerArea2)
                        {
                            newCopy.TriggerAreaId2 = (SelectedTriggerArea2Item as IGenericListItem<int>)?.Value ?? FP.UnknownId;
                            if (SelectedTriggerArea2Item is CodeListItem cli2)
                            {
                                newCopy.TriggerCodeTypeId2 = cli2.Code.CodeTypeId;
                            }
                        }
                        IList<string> errors = ConversationsViewModel.ValidateRatingAndTriggerArea(newCopy, ConversationsViewModel.SelectedConversationLayout);
                        if (errors.Count == 0)
                        {
                            // Values are copied again from the selections onto the real thread,
                            // following the same rules used for the clone.
                            IsSelectRatingOpen = false;
                            thread.Thread.Rating = (SelectedRating as IGenericListItem<int>)?.Value ?? FP.UnknownId;
                            thread.Thread.Rating2 = (SelectedRating2 as IGenericListItem<int>)?.Value ?? FP.UnknownId;
                            if (SupportsTriggerArea)
                            {
                                thread.Thread.TriggerAreaId = (SelectedTriggerAreaItem as IGenericListItem<int>)?.Value ?? FP.UnknownId;
                                if (SelectedTriggerAreaItem is CodeListItem cli)
                                {
                                    thread.Thread.TriggerCodeTypeId = cli.Code.CodeTypeId;
                                }
                            }
                            if (SupportsTriggerArea2)
                            {
                                thread.Thread.TriggerAreaId2 = (SelectedTriggerArea2Item as IGenericListItem<int>)?.Value ?? FP.UnknownId;
                                if (SelectedTriggerArea2Item is CodeListItem cli2)
                                {
                                    thread.Thread.TriggerCodeTypeId2 = cli2.Code.CodeTypeId;
                                }
                            }

                            // Missing images become empty strings rather than null.
                            thread.RatingImage = (SelectedRating as IListItemBase)?.ImageUrl ?? string.Empty;
                            thread.Rating2Image = (SelectedRating2 as IListItemBase)?.ImageUrl ?? string.Empty;

                            // Threads being added or edited only get their display text refreshed
                            // here; they are persisted when the thread panel is saved.
                            if (IsInAddThreadMode) // creating a thread not saved yet
                            {
                                thread.TriggerAreaText = (SelectedTriggerAreaItem as IListItemBase)?.Text ?? string.Empty;
                                thread.TriggerArea2Text = (SelectedTriggerArea2Item as IListItemBase)?.Text ?? string.Empty;
                                thread.RaisePropertyChanged();
                            }
                            else if (IsInEditThreadMode)
                            {
                                thread.TriggerAreaText = (SelectedTriggerAreaItem as IListItemBase)?.Text ?? string.Empty;
                                thread.TriggerArea2Text = (SelectedTriggerArea2Item as IListItemBase)?.Text ?? string.Empty;
                                thread.RaisePropertyChanged();
                            }
                            else // existing conversation comment.. need to update by calling syncservice
                            {
                                // For an already saved thread, trigger text is shown only when a
                                // real value was chosen; an unknown id clears the text.
                                thread.TriggerAreaText = ((SelectedTriggerAreaItem as IGenericListItem<int>)?.Value ?? FP.UnknownId) != FP.UnknownId ? (SelectedTriggerAreaItem as IListItemBase)?.Text ?? string.Empty : string.Empty;
                                thread.TriggerArea2Text = ((SelectedTriggerArea2Item as IGenericListItem<int>)?.Value ?? FP.UnknownId) != FP.UnknownId ? (SelectedTriggerArea2Item as IListItemBase)?.Text ?? string.Empty : string.Empty;
                                // The modifier and UTC modification time are stamped before the
                                // timeline update and the thread update are sent.
                                thread.Thread.ModifiedBy = DALContainer.UserContext.User;
                                thread.Thread.DateModifiedUtc = DateTime.UtcNow;
                                thread.RaisePropertyChanged();
                                UpdateTimelineByThread(thread);
                                await UpdateThreads(new[] { thread.Thread } );
                            }
                        }
                        else
                        {
                            // All validation messages are shown together, one per line, and the
                            // picker stays open so the user can correct the choices.
                            await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, string.Join(Environment.NewLine, errors), AMSStrings.OK);
                        }
                    }

                });

                return _selectRatingCommand;
            }
        }
        //This is done to wire Done button on Keyboard
        public ICommand DoneCommand
        {
            get
            {
                _doneCommand = _doneCommand ?? _commandFactory.Create(s =>
                {
                    // Only a CommentItem with non-empty text is submitted; anything else leaves
                    // the keyboard Done press without effect.
                    if (s is IListItem listItem && !string.IsNullOrEmpty(listItem.Text) && s is CommentItem)
                    {
                        CreateThreadCommentCommand.Execute(s);
                    }
                });

                return _doneCommand;
            }
        }

        public ICommand CreateThreadDoneCommand
        {
            get
            {
                // SelectedThread must be non-null; an empty thread text closes the panel without
                // creating anything, otherwise the thread is created.
                _createThreadDoneCommand = _createThreadDoneCommand ?? _commandFactory.Create(s =>
                {
                    if (string.IsNullOrEmpty(SelectedThread.Text))
                    {
                        CloseAddEditThreadUI();
                    }
                    else
                    {
                        CreateThreadCommand.Execute(null);
                    }
                });

                return _createThreadDoneCommand;
            }
        }

        public string SendToText
        {
            get { return AMSStrings.Send + " " + AMSStrings.To; }
        }

        /// <summary>
        /// The navigation manager is passed on to the child view models that already exist; a child
        /// assigned later does not receive it from this setter.
        /// </summary>
        public INavigationManager NavigationManager
        {
            get => _navigationManager;
            set
            {
                _navigationManager = value;
                if (ConversationsViewModel != null)
                {
                    ConversationsViewModel.NavigationManager = value;
                }
                if (VideoPlayerViewModel != null)
                {
                    VideoPlayerViewModel.NavigationManager = value;
                }
            }
        }
    }
}
