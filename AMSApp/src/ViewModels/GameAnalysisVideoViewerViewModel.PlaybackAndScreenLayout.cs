/*
 * Drives the video viewer's playback flow: what happens when an item reaches its end, when the
 * camera angle changes, and when the user moves to the next playlist row. For those cases it
 * recomputes per-angle seek times and mark-out end times from the current row's match videos and
 * period offsets. Lazily built commands set a conversation thread's mark-out at the player's
 * current time, or validate and commit an edited thread. The quality, stop-after-mark-out and
 * continuous-play toggles are written back to person preferences, and a save is started only when
 * the stored value differs. An action sheet maps four screen-layout choices onto the fullscreen,
 * navigation bar, playlist and timeline flags.
 */
namespace AMSApp.ViewModels
{
	using AMSApp.Helpers;
	using static AMSApp.Helpers.FileHelper;
	using AMSApp.Helpers.ListItems;
	using AMSApp.Renderers;
	using DevExpress.XamarinForms.Editors;
	using DalneTor;
	using DalneTor.Core;
	using DalneTor.GameAnalysis;
	using DalneTor.GameAnalysis.EventRef;
	using DalneTor.GameAnalysis.Metadata;
	using FenlaNor.AMS.AMSData;
	using FenlaNor.AMS.App;
	using FenlaNor.AMS.Core;
	using FenlaNor.AMS.Metadata;
	using FenlaNor.AMS.Reporting;
	using FenlaNor.AMS.Xamarin;
	using FenlaNor.AMS.Xamarin.Core;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.IO;
	using System.Linq;
	using System.Net.Http;
	using System.Threading.Tasks;
	using System.Windows.Input;
	using Xamarin.Forms;
	using XApp = Xamarin.Forms.Application;

	public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation, ISupportAppearing, ISupportOnParentSet
	{
		#region Conversations
		/// <summary>
		/// Builds a settings page limited to the video preference ids taken from _productParams. It
		/// subscribes DataSettingsModel_OnSave to the page's OnOK before pushing it, so confirmed
		/// changes flow back into this view model.
		/// </summary>
		private async Task OnShowOverlayOptions()
		{
			List<int> preferenceIds = GetVideoPreferenceIds(_productParams);
			DataSettingsViewModel dataSettingsViewModel = PreferenceHelper.GetDataSettingsViewModel(DALContainer, "", AMSStrings.Video + " " + AMSStrings.Settings, preferenceIds);
			dataSettingsViewModel.OnOK += DataSettingsModel_OnSave;
			await NavigationManager.GetNavigation(). PushAsync(dataSettingsViewModel);
		}

		/// <summary>
		/// Decides what follows the end of a clip. A conversation thread row stays paused while its
		/// own clip is playing or the selected comment belongs to that thread, even in continuous
		/// mode. Otherwise the continuous flag chooses between advancing while playing and pausing
		/// before advancing.
		/// </summary>
		private void ReachedEnd()
		{
			IPlaylistRow currentPlaylistRow = this.CurrentPlaylistRow;
			var row = currentPlaylistRow as ConversationThreadPlaylistRow;
			if (row != null)
			{
				// First check if media player is playing a clip of the selected thread or one of its comments.
				// In this case, do not proceed to next item even if it is on.
				if (ReferenceEquals(SelectedThread, row) || Playlist.PlaylistRows.Select(x => x as CommentItem).Any(x => x != null && ReferenceEquals(x, SelectedComment) && x.Comment.ParentThreadId == row.Thread.Id))
				{
					this.VideoPlayerViewModel.PauseCommand?.Execute(null);
					return;
				}
			}
			// Check for continuous mode
			if (this.VideoPlayerViewModel.IsContinuous)
			{
				this.VideoPlayerViewModel.OnGoToNextItemCommand?.Execute(true);
			}
			else
			{
				// Non-continuous mode pauses first and then passes false to the next-item command,
				// whereas continuous mode passes true without pausing.
				this.VideoPlayerViewModel.PauseCommand?.Execute(null);
				this.VideoPlayerViewModel.OnGoToNextItemCommand?.Execute(false);
			}
		}

		/// <summary>
		/// Keeps the viewing position when the angle switches. The current time was read against
		/// the old main angle's offset, and it is converted into each supported angle's own offset.
		/// The mark-out for each angle becomes that angle's forward playback end time, and both
		/// dictionaries are handed to Update together.
		/// </summary>
		private void OnAngleChanged(AngleCombination oldAngle)
		{
			if (CurrentPlaylistRow!=null)
			{
				IList<MatchVideo> matchVideos = GetMatchVideos(CurrentPlaylistRow);
				// Called before the period offsets are read, the same order used everywhere else
				// in this file that computes offsets. Its return value is not used.
				ToMatchIdToPeriodIdToMatchVideosDictionary(matchVideos);
				var periodOffsetDictionary = ConversationsViewModel.GetPeriodOffsetSecsDictionary(_streamingInfo, GetKey(CurrentPlaylistRow));
				double currentTime = VideoPlayerViewModel.CurrentTime;
				// The offset must come from oldAngle.Main, because currentTime is still measured
				// in that angle's timeline.
				double offsetByAngle = PlaylistRowHelper.GetOffsetByAngle(oldAngle.Main, periodOffsetDictionary, matchVideos, CurrentPlaylistRow);
				Dictionary<string, SeekParams> mainSeekTimes = new Dictionary<string, SeekParams>();
				var supportedAngles = GetSupportedAngles(CurrentPlaylistRow, VideoPlayerViewModel.SelectedQualityLevelId);
				foreach (var angle in supportedAngles)
				{
					var offset = PlaylistRowHelper.GetOffsetByAngle(angle, periodOffsetDictionary, matchVideos, CurrentPlaylistRow);
					mainSeekTimes[angle] = new SeekParams
					{
						Time = PlaylistRowHelper.GetTimeByAngle(currentTime, offsetByAngle, offset),
						IgnoreIfSeeking = false
					};
				}
				var forwardPlaybackEndTimes = supportedAngles.ToDictionary(x => x, x => PlaylistRowHelper.GetMarkOutByAngle(x, matchVideos, periodOffsetDictionary, CurrentPlaylistRow));
				Update(CurrentPlaylistRow, mainSeekTimes, forwardPlaybackEndTimes);
				// Refreshed after Update because the set of supported angles and files may differ
				// for the new angle.
				VideoPlayerViewModel.LocalVideoExistsForRow = GetLocalVideoExistsForRow();
			}
		}
		/// <summary>
		/// Does nothing when GetNextRow finds no successor, so the current row and player state
		/// stay as they were.
		/// </summary>
		private async Task GoToNextItem()
		{
			var currentRow = this.CurrentPlaylistRow;
			var newRow = GetNextRow(currentRow);
			if (newRow != null)
			{
				CurrentPlaylistRow = newRow;
				await Update(CurrentPlaylistRow);
			}

		}

		/// <summary>
		/// Picks the list to walk: the playlist rows that are IPlaylistRow while
		/// _isPlayingFromPlaylist is set, otherwise VideoPlayerRows. The last index wraps to 0, and
		/// any other index asks GetNextIndex starting one further on. Example: with 3 rows and the
		/// current one at index 2, the next index is 0; at index 0, GetNextIndex(1, rows) decides.
		/// Returns null when CurrentIndex gives a negative value.
		/// </summary>
		public IPlaylistRow GetNextRow(IPlaylistRow row)
		{
			var typedRows = Playlist.PlaylistRows.Where(x => x is IPlaylistRow).Select(x => (IPlaylistRow)x).ToList();
			var allVideoRows = this.VideoPlayerRows;
			IList<IPlaylistRow> currentRows;
			if (_isPlayingFromPlaylist)
			{
				currentRows = typedRows;
			}
			else
			{
				currentRows = allVideoRows;
			}

			IPlaylistRow nextRow = null;
			int currentIndex = CurrentIndex(currentRows, row);
			if (currentIndex >= 0)
			{
				int nextIndex;
				if (currentIndex == currentRows.Count - 1)
				{
					nextIndex = 0;
				}
				else
				{
					nextIndex = GetNextIndex(currentIndex + 1, currentRows);
				}
				nextRow = GetRowByIndex(nextIndex, currentRows);
			}

			return nextRow;
		}

		/// <summary>
		/// Built once and cached. It sets the selected thread's mark-out from the player's current
		/// time and main angle, while the offset comes from the row's own angle. A match id absent
		/// from _matchVideoDictionary falls back to an empty video list.
		/// </summary>
		public ICommand UpdateNewThreadMarkOutCommand
		{
			get
			{
				_updateNewThreadMarkOutCommand = _updateNewThreadMarkOutCommand ?? _commandFactory.Create(
						(s) =>
						{
							var row = SelectedThread;
							var matchVideos = _matchVideoDictionary.TryGetValue(row.MatchId, out List<MatchVideo> value) ? value : new List<MatchVideo>();
							var currentTime = VideoPlayerViewModel.CurrentTime;
							var angle = VideoPlayerViewModel.Angle.Main;

							ToMatchIdToPeriodIdToMatchVideosDictionary(matchVideos);
							var periodOffsetDictionary = ConversationsViewModel.GetPeriodOffsetSecsDictionary(_streamingInfo, GetKey(row));
							var offset = row.GetOffsetByAngle(row.Angle, periodOffsetDictionary, matchVideos);
							ConversationsViewModel.UpdateMarkOut(row.Thread, currentTime, angle, matchVideos, offset, DALContainer.UserContext, _streamingInfo);
							// Raised so bindings on the row pick up the changed mark-out.
							row.RaisePropertyChanged();
						});
				return _updateNewThreadMarkOutCommand;
			}
		}

		/// <summary>
		/// Built once and cached. On a valid thread it copies the edited values onto
		/// _originalEditThread, blanks the trigger-area texts whose id is FP.UnknownId, and stamps
		/// the modifying user and UTC time. It then notifies, updates the timeline and disables all
		/// before awaiting UpdateThreads. Validation errors are shown in one alert, joined by new
		/// lines.
		/// </summary>
		public ICommand UpdateThreadCommand
		{
			get
			{
				_updateThreadCommand = _updateThreadCommand ?? _commandFactory.Create(
					new Action<object>(
						async (s) =>
						{
							var row = SelectedThread;
							var errors = ConversationsViewModel.ValidateRow(row.Thread, row.ConversationLayout);
							if (errors.Count == 0)
							{
								_originalEditThread.Thread = row.Thread;
								_originalEditThread.Rating2Image = row.Rating2Image;
								_originalEditThread.RatingImage = row.RatingImage;
								_originalEditThread.TriggerAreaText = row.Thread.TriggerAreaId == FP.UnknownId ? string.Empty : row.TriggerAreaText;
								_originalEditThread.TriggerArea2Text = row.Thread.TriggerAreaId2 == FP.UnknownId ? string.Empty : row.TriggerArea2Text;
								_originalEditThread.Thread.ModifiedBy = DALContainer.UserContext.User;
								_originalEditThread.Thread.DateModifiedUtc = DateTime.UtcNow;
								// ToList gives the committed thread its own list, separate from
								// row.Roles.
								_originalEditThread.Roles = row.Roles.ToList();

								_originalEditThread.RaisePropertyChanged();

								UpdateTimelineByThread(_originalEditThread);
								DisableAll();

								// Role values and the role code type are passed from the committed
								// copy, not from the editing row.
								await UpdateThreads(_originalEditThread.Thread, _originalEditThread.Roles.Select(x => x.Value).ToList(), _originalEditThread.Thread.RoleCodeTypeId);
							}
							else
							{
								await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, string.Join(Environment.NewLine, errors), AMSStrings.OK);
							}
						}));
				return _updateThreadCommand;
			}
		}

		/// <summary>
		/// Built once and cached. In conversation view the command parameter must be a
		/// ConversationThreadPlaylistRow, because it is cast directly. Outside conversation view
		/// the parameter is ignored, and EditingRow is marked out at the current player time.
		/// </summary>
		public ICommand UpdateMarkOutCommand
		{
			get
			{
				_updateMarkOutCommand = _updateMarkOutCommand ?? _commandFactory.Create(
						(s) =>
						{
							if (this.IsConversationView)
							{
								var row = (ConversationThreadPlaylistRow)s;
								var matchVideos = GetMatchVideos(row);

								var periodOffsetDictionary = ConversationsViewModel.GetPeriodOffsetSecsDictionary(_streamingInfo, GetKey(row));
								ConversationsViewModel.UpdateMarkOut(row.Thread, VideoPlayerViewModel.CurrentTime, this.VideoPlayerViewModel.Angle.Main, matchVideos, row.GetOffsetByAngle(row.Angle, periodOffsetDictionary, matchVideos), DALContainer.UserContext, _streamingInfo);
							}
							else
							{
								MarkOut(this.EditingRow, VideoPlayerViewModel.CurrentTime);
							}
						});
				return _updateMarkOutCommand;
			}
		}

		public ConversationsViewModel ConversationsViewModel
		{
			get => _conversationsViewModel;
			set
			{
				_conversationsViewModel = value;
				OnPropertyChanged(nameof(ConversationsViewModel));
			}
		}


		/// <summary>
		/// Returns an empty list for a null row. Otherwise it combines the row's streaming paths,
		/// the locally known file names, the row's angle and file name, its match videos, the
		/// player's main angle and the period, and lets PlaylistRowHelper choose the angles for the
		/// given quality level.
		/// </summary>
		public IList<string> GetSupportedAngles(IPlaylistRow row, int qualityLevelId)
		{
			IList<string> result = new List<string>();
			if (row != null)
			{
				var streamingVideoPathByAngle = _streamingInfo.GetPaths(GetKey(row));
				var matchVideos = this.GetMatchVideos(row);
				var fileName = row.GetFileName(row.Angle, matchVideos);
				result = PlaylistRowHelper.GetAnglesForRow(qualityLevelId, streamingVideoPathByAngle, _localVideoFileNames, row.Angle, this.GetMatchVideos(row), this.VideoPlayerViewModel.Angle.Main, fileName, row.PeriodId);
			}
			return result;
		}

		public string Title
		{
			get { return _title; }
			set
			{
				_title = value;
				OnPropertyChanged(nameof(Title));
			}
		}

		/// <summary>
		/// In conversation view the button reads Cancel while any add or edit mode for threads or
		/// comments is active. Outside conversation view it reads Close while editing. Every other
		/// case falls back to Back.
		/// </summary>
		public string BackButtonText
		{
			get
			{
				var result = AMSStrings.Back;
				if (this.IsConversationView)
				{
					if (this.IsInAddThreadMode || this.IsInEditThreadMode || this.IsInAddCommentMode || this.IsInEditCommentMode)
					{
						result = AMSStrings.Cancel;
					}
				}
				else if (this.IsEditing)
				{
					result = AMSStrings.Close;
				}
				return result;
			}
		}

		#endregion Conversations

		#region Private

		/// <summary>
		/// Compares the player's quality level with the stored preference and writes it only on a
		/// difference. The save is started after the DAL is disposed and is not awaited, so an
		/// unchanged value triggers no save.
		/// </summary>
		private void OnQualityChanged()
		{
			var valueChanged = false;
			using (var dal = this.DALContainer.OpenDAL())
			{
				var prefHelper = new PersonPreferenceHelper(dal, this._userContext);
				var currentQualityLevelFromPref = prefHelper.GetInt32(PreferenceInt32Ids.TacticalVideoQualityLevel);
				if (this.VideoPlayerViewModel.SelectedQualityLevelId != currentQualityLevelFromPref)
				{
					valueChanged = true;
					prefHelper.SetInt32(PreferenceInt32Ids.TacticalVideoQualityLevel, this.VideoPlayerViewModel.SelectedQualityLevelId);
				}
			}
			if (valueChanged)
			{
				this.DALContainer.Manager.SaveWithoutWaitingToComplete();
			}
		}

		/// <summary>
		/// Same compare-then-save pattern as OnQualityChanged, applied to the stop-after-mark-out
		/// flag.
		/// </summary>
		private void OnStopAfterMarkOut()
		{
			var valueChanged = false;
			using (var dal = this.DALContainer.OpenDAL())
			{
				var prefHelper = new PersonPreferenceHelper(dal, this._userContext);
				var currentQualityLevelFromPref = prefHelper.GetBoolean(PreferenceBooleanIds.StopAfterMarkOut);
				if (this.VideoPlayerViewModel.StopAfterMarkOut != currentQualityLevelFromPref)
				{
					valueChanged = true;
					prefHelper.SetBoolean(PreferenceBooleanIds.StopAfterMarkOut, this.VideoPlayerViewModel.StopAfterMarkOut);
				}
			}
			if (valueChanged)
			{
				this.DALContainer.Manager.SaveWithoutWaitingToComplete();
			}
		}

		/// <summary>
		/// Same compare-then-save pattern, applied to the continuous-play flag that ReachedEnd
		/// reads.
		/// </summary>
		private void IsContinuousChanged()
		{
			var valueChanged = false;
			using (var dal = this.DALContainer.OpenDAL())
			{
				var prefHelper = new PersonPreferenceHelper(dal, this._userContext);
				var isContinuousFromPref = prefHelper.GetBoolean(PreferenceBooleanIds.TacticalVideoPlayContinuous);
				if (this.VideoPlayerViewModel.IsContinuous != isContinuousFromPref)
				{
					valueChanged = true;
					prefHelper.SetBoolean(PreferenceBooleanIds.TacticalVideoPlayContinuous, this.VideoPlayerViewModel.IsContinuous);
				}
			}
			if (valueChanged)
			{
				this.DALContainer.Manager.SaveWithoutWaitingToComplete();
			}
		}

		#endregion Private

		#region INotifyPropertyChanged

		public FenlaNor.AMS.App.DbAccessLayerContainer DALContainer
		{
			get { return _dalContainer; }
			set
			{
				_dalContainer = value;
				OnPropertyChanged(nameof(DALContainer));
			}
		}

		public bool ShowPlaylist
		{
			get { return _showPlaylist; }
			set
			{
				_showPlaylist = value;
				OnPropertyChanged(nameof(ShowPlaylist));
			}
		}

		/// <summary>
		/// All four conditions must hold: there are rows, the playlist is shown, the store grants
		/// playlist export, and the app supports output to file.
		/// </summary>
		public bool CanExport()
		{
			return this.Playlist.PlaylistRows.Count > 0 && _showPlaylist && _store.AssetId_App_CanExportPlaylist && _app.SupportsOutputToFile;
		}

		/// <summary>
		/// Reads the send-to permission through the caller's DAL and does not open one itself. It
		/// also requires rows and a visible playlist.
		/// </summary>
		public bool CanSendTo(IDataAccess dal)
		{
			var prefHelper = new PersonPreferenceHelper(dal, this._userContext);
			var sendToEmail = prefHelper.GetBoolean(PreferenceBooleanIds.MatchCenterAllowSendTo);

			return this.Playlist.PlaylistRows.Count > 0 && _showPlaylist && sendToEmail;
		}
		/// <summary>
		/// Counts playlist rows, not VideoPlayerRows.
		/// </summary>
		public bool HasMultipleItems => this.Playlist.PlaylistRows.Count > 1;

		public ObservableCollection<IPlaylistRow> VideoPlayerRows
		{
			get { return _videoPlayerRows; }
			set
			{
				_videoPlayerRows = value;
				OnPropertyChanged(nameof(VideoPlayerRows));
			}
		}

		public bool CanCreateConversation => this.IsConversationView && _store.AppCanAddConversations;
		
		/// <summary>
		/// Derived from the navigation parameters' mode, so it does not raise change notifications.
		/// </summary>
		public bool IsConversationView => this._parameters.Mode == VideoPlayerMode.Conversation;
		public bool IsConversationPickerVisible => this.IsConversationView && this.ShowPicker;

		public bool IsTimelineVisible
		{
			get => this._isTimelineVisible;
			set
			{
				this._isTimelineVisible = value;
				this.OnPropertyChanged(nameof(IsTimelineVisible));
			}
		}

		public string ToText => AMSStrings.To.ToLower();

		#region Commands

		public ICommand FocusCommand
		{
			get => _focusCommand;
			set
			{
				_focusCommand = value;
				OnPropertyChanged(nameof(FocusCommand));
			}
		}

		public ICommand FocusAddThreadCommand
		{
			get => _focusAddThreadCommand;
			set
			{
				_focusAddThreadCommand = value;
				OnPropertyChanged(nameof(FocusAddThreadCommand));
			}
		}

		public ICommand FocusAddCommentCommand
		{
			get => _focusAddCommentCommand;
			set
			{
				_focusAddCommentCommand = value;
				OnPropertyChanged(nameof(FocusAddCommentCommand));
			}
		}

		public ICommand UnfocusAddCommentCommand
		{
			get => _unfocusAddCommentCommand;
			set
			{
				_unfocusAddCommentCommand = value;
				OnPropertyChanged(nameof(UnfocusAddCommentCommand));
			}
		}

		public ICommand UnfocusAddThreadCommand
		{
			get => _unfocusAddThreadCommand;
			set
			{
				_unfocusAddThreadCommand = value;
				OnPropertyChanged(nameof(UnfocusAddThreadCommand));
			}
		}
		public ICommand UnfocusCommand
		{
			get => _unfocusCommand;
			set
			{
				_unfocusCommand = value;
				OnPropertyChanged(nameof(UnfocusCommand));
			}
		}

		/// <summary>
		/// Offers the four layout choices and hands the chosen text to SetScreenLayout. Being async
		/// void, any exception from the dialog is not returned to a caller.
		/// </summary>
		private async void ToggleFullscreen()
		{
			List<string> stringList = new List<string>
			{
				GetVideoOnlyText(),
				GetVideoAndConversationText(),
				GetVideoAndTimelineText(),
				GetVideoTimelineAndConversationText()
			};
			string opt = await this.NavigationManager.GetDialog().DisplayActionSheet(null, AMSStrings.Cancel, null, stringList.ToArray());
			this.SetScreenLayout(opt);
		}

		/// <summary>
		/// SetScreenLayout recognises a choice by rebuilding these same strings, so the label texts
		/// and the comparisons must stay identical.
		/// </summary>
		private string GetVideoTimelineAndConversationText()
		{
			return AMSStrings.Video + ", " + AMSStrings.Timeline + " " + AMSStrings.And.ToLower() + " " + AMSStrings.Conversation;
		}
		private string GetVideoAndTimelineText()
		{
			return AMSStrings.Video + " " + AMSStrings.And.ToLower() + " " + AMSStrings.Timeline;
		}
		private string GetVideoAndConversationText()
		{
			return AMSStrings.Video + " " + AMSStrings.And.ToLower() + " " + AMSStrings.Conversation;
		}
		private string GetVideoOnlyText()
		{
			return AMSStrings.Video + " " + AMSStrings.Only.ToLower();
		}

		/// <summary>
		/// Matches the chosen label against the four layout texts. Any other string, such as a
		/// cancel result, leaves every flag unchanged. Video-only sets IsFullScreen last after
		/// hiding the other panes, while the other layouts clear IsFullScreen first.
		/// </summary>
		private void SetScreenLayout(string x)
		{
			if(x == this.GetVideoOnlyText())
			{
				this.VideoPlayerViewModel.ShowNavigationBarInFullScreen = false;
				this.ShowPlaylist = false;
				this.IsTimelineVisible = false;
				this.VideoPlayerViewModel.IsFullScreen = true;
			}
			else if(x == this.GetVideoAndConversationText())
			{
				this.VideoPlayerViewModel.IsFullScreen = false;
				this.VideoPlayerViewModel.ShowNavigationBarInFullScreen = true;
				this.ShowPlaylist = true;
				this.IsTimelineVisible = false;
			}
			else if(x == this.GetVideoAndTimelineText())
			{
				this.VideoPlayerViewModel.IsFullScreen = false;
				this.VideoPlayerViewModel.ShowNavigationBarInFullScreen = true;
				this.ShowPlaylist = false;
				this.IsTimelineVisible = true;
			}
			else if(x == this.GetVideoTimelineAndConversationText())
			{
				this.VideoPlayerViewModel.IsFullScreen = false;
				this.VideoPlayerViewModel.ShowNavigationBarInFullScreen = true;
				this.ShowPlaylist = true;
				this.IsTimelineVisible = true;
			}
		}

		/// <summary>
		/// Sets where forward playback stops for each angle. With no current row, only the player's
		/// main angle is used; otherwise the row's supported angles are used. Only in row context
		/// with stop-after-mark-out enabled does each angle stop at its mark-out. Example: for two
		/// angles without that setting, both map to positive infinity, meaning no stop.
		/// </summary>
		private void UpdateForwardPlaybackEndTime()
		{
			IList<string> angles = new List<string>();
			if (CurrentPlaylistRow == null)
			{
				angles.Add(this.VideoPlayerViewModel.Angle.Main);
			}
			else
			{
				angles = GetSupportedAngles(this.CurrentPlaylistRow, this.VideoPlayerViewModel.SelectedQualityLevelId);
			}

			if (this.VideoPlayerViewModel.IsInRowContext)
			{
				if (this.VideoPlayerViewModel.StopAfterMarkOut)
				{
					var matchVideos = GetMatchVideos(CurrentPlaylistRow);
					ToMatchIdToPeriodIdToMatchVideosDictionary(matchVideos);
					var periodOffsetDictionary = ConversationsViewModel.GetPeriodOffsetSecsDictionary(_streamingInfo, GetKey(CurrentPlaylistRow));
					var markOutByAngle = angles.ToDictionary(x => x, x => PlaylistRowHelper.GetMarkOutByAngle(x, matchVideos, periodOffsetDictionary, CurrentPlaylistRow));
					this.VideoPlayerViewModel.SetForwardPlaybackEndTimesCommand?.Execute(markOutByAngle);
				}
				else
				{
					var markOutByAngle = angles.ToDictionary(x => x, x => Double.PositiveInfinity);
					this.VideoPlayerViewModel.SetForwardPlaybackEndTimesCommand?.Execute(markOutByAngle);
				}
			}
			else
			{
				var markOutByAngle = angles.ToDictionary(x => x, x => Double.PositiveInfinity);
				this.VideoPlayerViewModel.SetForwardPlaybackEndTimesCommand?.Execute(markOutByAngle);
			}
		}

		/// <summary>
		/// Logs only while the network is reachable; otherwise the error is dropped.
		/// </summary>
		private void HandleError(VideoError videoError)
		{
			if(this._reachability.IsNetworkAvailable)
				this._app.LogError(new Exception(videoError.Message));
		}

		#endregion Commands
		#endregion
	}
}
