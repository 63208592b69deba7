/*
 * Lets the user change a conversation thread row's roles and video source, and builds a video
 * conversation for a picked person folder. The role command turns the layout's role codes into a
 * checkable picker page, and its Done handler writes the choice back to the row. The video command
 * offers three choices: file, match or none. The file and match choices open modal pickers whose
 * handlers set the row's filename, match and period, fetch tokens and merge fresh streaming info
 * into the shared _streamingInfo dictionaries before calling DoPlayItem. The folder handlers keep
 * one SyncSucceeded subscription. The folder-selected handler also creates a conversation with one
 * thread per tactical .mp4 file, syncs it and reloads through Init.
 */
using AMSApp.DataAccess;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.GameAnalysis.MatchView;
using DalneTor.Metadata;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using Plugin.Fingerprint.Abstractions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using AMSApp.Helpers;
using AMSApp.Helpers.GameAnalysis;
using AMSApp.Helpers.ListItems;
using FenlaNor.AMS.DataAccess;
using System.Runtime.CompilerServices;
using DevExpress.XamarinForms.Scheduler;
using DalneTor.Core;
using SkiaSharp;

namespace AMSApp.ViewModels
{
	public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation, ISupportAppearing, ISupportOnParentSet
	{
		public ICommand OpenSelectRoleCommand
		{
			get
			{
				// Built on first access and cached in _openSelectRoleCommand, so every get returns
				// the same command and the closure below is created once.
				_openSelectRoleCommand = _openSelectRoleCommand ??
										 _commandFactory.Create(async parameter =>
										 {
											 // Only runs in add-thread mode or when the store
											 // allows rating updates; otherwise invoking the
											 // command does nothing.
											 if (IsInAddThreadMode || _store.AllowAccessUpdateConversationThreadRating)
											 {
												 using (var dal = DALContainer.OpenDAL())
												 {
													 // The parameter is cast directly, so any other
													 // parameter type throws InvalidCastException.
													 var threadRow = (ConversationThreadPlaylistRow)parameter;
													 var match = new Match();
													 // When the row's match id is not found, match
													 // becomes null and GetText receives null.
													 if (!MatchOrm.Find(match, dal.Orm, threadRow.MatchId, false))
													 {
														 match = null;
													 }
													 // Maps each known game analysis official id to a
													 // person; GroupBy then First keeps only the first
													 // person per id, so ToDictionary never sees a
													 // duplicate key.
													 var gaIdToPerson = PersonOrm.FindAll(dal.Orm)
														 .Where(x => x.GameAnalysisOfficialId != FP.UnknownId)
														 .GroupBy(x => x.GameAnalysisOfficialId).ToDictionary(x => x.Key, x => x.First());
													 // Values of the roles already on the row, used to
													 // pre-check the picker entries.
													 var selected = threadRow.Roles.Select(x => x.Value).ToList();
													 // With no thread role code type on the selected
													 // layout, no picker opens.
													 if (this.ConversationsViewModel.SelectedConversationLayout.ThreadRoleCodeTypeId != FP.UnknownId)
													 {
														 // A code type missing from RoleItems gives an empty
														 // list, so the picker opens with no entries.
														 var codes = ConversationsViewModel.RoleItems.TryGetValue(this.ConversationsViewModel.SelectedConversationLayout.ThreadRoleCodeTypeId, out var foundCodes)
															 ? foundCodes
															 : new List<CodeListItem>();
														 // Inactive codes are still listed and pre-checked if
														 // already on the row, but disabled so they cannot be
														 // toggled.
														 var data = codes.Select(x => new IntCheckableItem(GetText(x.Code, match, gaIdToPerson), x.Value)
														 { Checked = selected.Contains(x.Value), IsEnabled = x.Code.IsActive }).ToList<ICheckableItem>();
														 // The picker takes a grouped collection, so all
														 // items go into one group with an empty key.
														 var group = new Grouping<string, ICheckableItem>(string.Empty);
														 group.AddRange(data);
														 var model = new RangeObservableCollection<Grouping<string, ICheckableItem>> { group };
														 var multiPicker = new SelectableItemViewModel(model, string.Empty, DALContainer.UserContext.GetStore());
														 // Declared as null first so the lambda can refer to
														 // itself when unsubscribing.
														 SelectableItemViewModel.DoneEventHandler handler = null;
														 handler = async (s, eventArgs) =>
														 {
															 // Pops the picker before applying the result, and
															 // unsubscribes so a later Done from the same
															 // instance does not apply it twice.
															 await NavigationManager.GetNavigation().PopAsync();
															 multiPicker.OnDone -= handler;
															 // Flattens the groups and keeps the checked values;
															 // if codes 3 and 7 are checked the result is [3, 7].
															 var selected2 = eventArgs.Item.SelectMany(x => x).Select(x => (IntCheckableItem)x).Where(x => x.Checked).Select(x => x.Value).ToList();
															 // Rebuilds Roles in the order of codes, not the
															 // order of checking; values not present in codes are
															 // dropped.
															 threadRow.Roles = codes.Where(x => selected2.Contains(x.Value)).ToList();
															 // In add and edit modes the new roles stay on the
															 // row and only PropertyChanged is raised; nothing is
															 // persisted here.
															 if (IsInAddThreadMode)
															 {
																 threadRow.RaisePropertyChanged();
															 }
															 else if (IsInEditThreadMode)
															 {
																 threadRow.RaisePropertyChanged();
															 }
															 else
															 {
																 // Otherwise the thread is stamped with the current
																 // user and UTC time, the timeline is refreshed, and
																 // UpdateThreads stores the role values with the
																 // thread's role code type.
																 threadRow.Thread.ModifiedBy = DALContainer.UserContext.User;
																 threadRow.Thread.DateModifiedUtc = DateTime.UtcNow;
																 threadRow.RaisePropertyChanged();
																 UpdateTimelineByThread(threadRow);
																 await UpdateThreads(threadRow.Thread, threadRow.Roles.Select(x => x.Value).ToList(), threadRow.Thread.RoleCodeTypeId);
															 }
														 };
														 multiPicker.OnDone += handler;
														 await NavigationManager.GetNavigation().PushAsync(multiPicker, "SelectableItemPage");
													 }
												 }
											 }
										 });
				return _openSelectRoleCommand;
			}
		}

		public ICommand SelectVideoCommand
		{
			get
			{
				// Built once and cached, like the role command.
				_selectVideoCommand = _selectVideoCommand ?? _commandFactory.Create(async s =>
													{
														// Parameters that are not a thread row are ignored.
														if (s is ConversationThreadPlaylistRow thread)
														{
															var actions = new List<string> { AMSStrings.File, AMSStrings.Match, AMSStrings.None };
															// Cancel or dismissing the sheet returns a value
															// that matches none of the three branches, so the
															// row stays unchanged.
															var result = await NavigationManager.GetDialog().DisplayActionSheet($"{AMSStrings.Select} {AMSStrings.Video}", AMSStrings.Cancel, null, actions.ToArray());
															if (result == AMSStrings.File)
															{
																await OpenSelectVideoSourceFile(thread);
															}
															else if (result == AMSStrings.Match)
															{
																await OpenSelectVideoSourceMatch(thread);
															}
															else if (result == AMSStrings.None)
															{
																// Clears the row's video: empty filename, unknown
																// match and period, zero offset and no video flag.
																// No streaming info is fetched and nothing is
																// played.
																thread.Filename = string.Empty;
																thread.MatchId = FP.UnknownId;
																thread.PeriodId = FP.UnknownId;
																thread.PeriodOffset = 0.0;
																thread.RowHasVideo = false;
															}
														}

													});
				return _selectVideoCommand;
			}
		}

		async Task OpenSelectVideoSourceFile(ConversationThreadPlaylistRow threadPlaylistRow)
		{
			// Opens the tactical video folder in open-file mode for .mp4 files, with upload and
			// sync off. CustomHandleOpenFile leaves the action on OK to the handler below.
			var fileExplorer = new FileExplorerViewModel(DALContainer, FPFolderType.TacticalVideo, FP.UnknownId, FP.UnknownId, $"{AMSStrings.Select} {AMSStrings.Video}")
			{
				Mode = FileExplorerMode.OpenFile,
				ShowCanUpload = false,
				CustomHandleOpenFile = true,
				CancelButtonText = AMSStrings.Cancel,
				FileExtension = ".mp4",
				CanSync = false
			};
			fileExplorer.OnOKEventHandler += async (s, e) =>
			{
				// The modal explorer is closed before the row is changed.
				await NavigationManager.GetNavigation().PopModalAsync();
				// The update runs unless the row's filename is empty and the picked file's name
				// equals it.
				if (e.Item.StoredFile.FileName != threadPlaylistRow.Filename || !string.IsNullOrEmpty(threadPlaylistRow.Filename))
				{
					threadPlaylistRow.Filename = e.Item.StoredFile.FileName;
					// A file source has no match, so the row takes period 1 with zero offset.
					threadPlaylistRow.MatchId = FP.UnknownId;
					threadPlaylistRow.PeriodId = 1;
					threadPlaylistRow.PeriodOffset = 0.0;
					threadPlaylistRow.RowHasVideo = true;
					SetDefaultMarkPoints(threadPlaylistRow);
					// Tokens must be fetched before streaming paths can be requested with an
					// authorized client.
					var authParams = AppFileHandler.GetAuthParams(DALContainer.UserContext, DALContainer.Preferences.GetStoredSiteUrl(), DALContainer.Preferences.GetExternalAuthParams());
					var tokens = await Tokens.GetTokens(authParams);
					// With tokens, streaming info for this single row is requested and merged key
					// by key into _streamingInfo. Matching keys are overwritten and all other
					// entries are kept.
					if (tokens.HasTokens)
					{
						using (var client = ServiceHelper.GetClient())
						{
							Tokens.SetTokens(authParams.Data.SiteUrl, tokens, client);
							var requestItems = FileHelper.GetVideoRequestItems(new[] { threadPlaylistRow });
							var streamingInfoSource = await GetPaths(_reachability, DALContainer.Preferences.GetStoredSiteUrl(), DALContainer.UserContext, requestItems, DALContainer.Preferences.GetExternalAuthParams(), client);
							foreach (var pair in streamingInfoSource.RowStreamingInfo)
							{
								_streamingInfo.RowStreamingInfo[pair.Key] = pair.Value;
							}
							foreach (var pair in streamingInfoSource.MatchStreamingInfo)
							{
								_streamingInfo.MatchStreamingInfo[pair.Key] = pair.Value;
							}
							foreach (var pair in streamingInfoSource.FilenameStreamingInfo)
							{
								_streamingInfo.FilenameStreamingInfo[pair.Key] = pair.Value;
							}
						}
					}
					else if (tokens.AccessToken != null)
					{
						await SyncHelper.HandleAuthenticationFailed(UpdatePasswordHelper.Translate(WebApiAssessmentEntryService.GetStatus(tokens.AccessToken)), AMSStrings, NavigationManager.GetDialog(), NavigationManager.GetNavigation(), _dalContainer, _app);
					}
					await DoPlayItem(threadPlaylistRow);
				}
			};
			// Cancel uses the shared CancelEventHandler, while OK uses the handler above.
			fileExplorer.OnCancelEventHandler += CancelEventHandler;
			await NavigationManager.GetNavigation().PushModalAsync(fileExplorer);
		}

		async Task OpenSelectVideoSourceMatch(ConversationThreadPlaylistRow threadPlaylistRow)
		{
			// Opens a modal match picker with no preselected ids and an unknown date.
			var selectMatchViewModel = new SelectMatchViewModel(_dalContainer, $"{AMSStrings.Select} {AMSStrings.Match}", false,
				new int[0], FP.UnknownDate, null, false, false, false, null)
			{
				IsModal = true
			};
			// Each selection opens its own game analysis data access, disposed once
			// HandleSetMatchVideoSource finishes, and passes the match's Zuluview grouping as the
			// video source.
			selectMatchViewModel.ItemSelected += async (s, e2) =>
			{
				using (var gaDataAccess = DALContainer.OpenGADataAccess())
				{
					await HandleSetMatchVideoSource(threadPlaylistRow, e2, gaDataAccess, e2.Item.Zuluview);
				}
			};
			await NavigationManager.GetNavigation().PushModalAsync(selectMatchViewModel);
		}

		/// <summary>
		/// Pops the match picker, then points the row at the chosen match video. The grouping key
		/// becomes the filename, and its first video supplies the offset and period. Tokens and
		/// streaming info are then refreshed as in the file path, the match's videos are cached,
		/// and the row is played.
		/// </summary>
		async Task HandleSetMatchVideoSource(ConversationThreadPlaylistRow threadPlaylistRow, TypedEventArgs<MatchItem> e2, IGADataAccess gaDataAccess, IGrouping<string, MatchVideo> first)
		{
			await NavigationManager.GetNavigation().PopModalAsync();
			// The row is left alone, though the modal is already closed, when both the match and
			// the filename are unchanged.
			if (threadPlaylistRow.MatchId != e2.Item.Match.MatchId || threadPlaylistRow.Filename != first.Key)
			{
				var video = first.First();
				threadPlaylistRow.MatchId = e2.Item.Match.MatchId;
				threadPlaylistRow.Filename = first.Key;
				// The video's Offset is divided by 1000, so 90500 becomes 90.5.
				threadPlaylistRow.PeriodOffset = video.Offset / 1000.0;
				// The period comes from the video's sequence number.
				threadPlaylistRow.PeriodId = video.VideoSeqNo;
				threadPlaylistRow.RowHasVideo = true;
				SetDefaultMarkPoints(threadPlaylistRow);
				var authParams = AppFileHandler.GetAuthParams(DALContainer.UserContext, DALContainer.Preferences.GetStoredSiteUrl(), DALContainer.Preferences.GetExternalAuthParams());
				var tokens = await Tokens.GetTokens(authParams);
				if (tokens.HasTokens)
				{
					using (var client = ServiceHelper.GetClient())
					{
						Tokens.SetTokens(authParams.Data.SiteUrl, tokens, client);
						var requestItems = FileHelper.GetVideoRequestItems(new[] { threadPlaylistRow });
						var streamingInfoSource = await GetPaths(_reachability, DALContainer.Preferences.GetStoredSiteUrl(), DALContainer.UserContext, requestItems, DALContainer.Preferences.GetExternalAuthParams(), client);
						foreach (var pair in streamingInfoSource.RowStreamingInfo)
						{
							_streamingInfo.RowStreamingInfo[pair.Key] = pair.Value;
						}
						foreach (var pair in streamingInfoSource.MatchStreamingInfo)
						{
							_streamingInfo.MatchStreamingInfo[pair.Key] = pair.Value;
						}
						foreach (var pair in streamingInfoSource.FilenameStreamingInfo)
						{
							_streamingInfo.FilenameStreamingInfo[pair.Key] = pair.Value;
						}
					}
				}
				else if (tokens.AccessToken != null)
				{
					await SyncHelper.HandleAuthenticationFailed(UpdatePasswordHelper.Translate(WebApiAssessmentEntryService.GetStatus(tokens.AccessToken)), AMSStrings, NavigationManager.GetDialog(), NavigationManager.GetNavigation(), _dalContainer, _app);
				}
				// Match videos are loaded at most once per key into _matchVideoDictionary and
				// reused later.
				if (!_matchVideoDictionary.ContainsKey(threadPlaylistRow.Thread.MatchId))
				{
					_matchVideoDictionary[threadPlaylistRow.Thread.MatchId] = gaDataAccess.GetMatchVideos(null, new[] { threadPlaylistRow.MatchId }).ToList();
				}
				await DoPlayItem(threadPlaylistRow);
			}
		}

		/// <summary>
		/// Removing before adding leaves exactly one SyncSucceeded subscription, so repeated
		/// cancels never stack handlers.
		/// </summary>
		async void SelectFolder_OnCancelEventHandler(object sender, EventArgs e)
		{
			DALContainer.SyncSucceeded -= DalContainer_SyncSucceeded;
			DALContainer.SyncSucceeded += DalContainer_SyncSucceeded;
			await NavigationManager.GetNavigation().PopModalAsync();
		}

		async void SelectFolder_OnFolderSelectedEvenHandler(object sender, TypedEventArgs<PersonFolder> e)
		{
			// During a sync the alert is shown and the folder picker stays open, so the user can
			// retry or cancel.
			if (DALContainer.IsSyncInProgress)
			{
				await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);
				return;
			}
			await NavigationManager.GetNavigation().PopModalAsync();
			// Same remove-then-add, so only one subscription remains after a selection.
			DALContainer.SyncSucceeded -= DalContainer_SyncSucceeded;
			DALContainer.SyncSucceeded += DalContainer_SyncSucceeded;
			var personFolder = e.Item;
			using (var dal = DALContainer.OpenDAL())
			using (var gaDataAccess = DALContainer.OpenGADataAccess())
			{
				// Reuses the folder's conversation whose SubEntityId matches the store's video
				// folder layout id; the same 400 value is used for this lookup and for EntityType
				// below.
				var conversation = dal.GetConversations(personFolder.PersonFolderId, 400).FirstOrDefault(x => x.SubEntityId == _store.MatchCenterVideoFolderConversationLayoutId);
				if (conversation == null)
				{
					// One timestamp shared by the conversation and all of its threads.
					var now = DateTime.UtcNow;
					conversation = new Conversation
					{
						Creator = DALContainer.UserContext.User,
						DateCreatedUtc = now,
						DateModifiedUtc = now,
						EntityType = 400,
						SubEntityId = DALContainer.UserContext.GetStore().MatchCenterVideoFolderConversationLayoutId,
						ModifiedBy = DALContainer.UserContext.User,
						Region = DALContainer.UserContext.Region,
						Text = personFolder.Name,
						Id = dal.GetNextNumber(AutoNumberType.Conversation, 1),
						EntityId = personFolder.PersonFolderId
					};
					// Saved locally and queued for upload before the sync attempt, so it stays
					// pending if the sync fails.
					ConversationOrm.AddNew(conversation, dal.Orm);
					SyncParams.WritePendingUpload(dal, conversation.RecordData);
					// Only tactical files whose extension is exactly ".mp4" qualify; the
					// comparison is case-sensitive, so ".MP4" is skipped.
					var storedFiles = dal.GetStoredFiles(personFolder.PersonFolderId).Where(x => x.IsTactical && Path.GetExtension(x.FileName) == ".mp4");
					// One thread per file, titled with the file name, each with its own id from
					// GetNextNumber.
					var threads = storedFiles.Select(x => new ConversationThread
					{
						Angle = FileHelper.GetAngleId('='.ToString(CultureInfo.InvariantCulture)),
						Filename = x.FileName,
						AttachedFileId = FP.UnknownId,
						TriggerAreaId = FP.UnknownId,
						TriggerAreaId2 = FP.UnknownId,
						CallNumber = 0,
						ConversationId = conversation.Id,
						Creator = DALContainer.UserContext.User,
						DateCreatedUtc = now,
						DateModifiedUtc = now,
						Id = dal.GetNextNumber(AutoNumberType.ConversationThread, 1),
						Inning = 0,
						MatchId = FP.UnknownId,
						ModifiedBy = DALContainer.UserContext.User,
						Period = 0,
						Rating = FP.UnknownId,
						SourceThreadId = FP.UnknownId,
						TeamBatting = 0,
						Text = x.FileName,
						TrxId = 0
					}).ToList();
					// Each thread gets default mark points before it is saved and queued for
					// upload.
					foreach (var ct in threads)
					{
						SetDefaultMarkPoints(ct);
						ConversationThreadOrm.AddNew(ct, dal.Orm);
						SyncParams.WritePendingUpload(dal, ct.RecordData);
					}
					var syncParams = new SyncParams { Conversations = new[] { conversation }, ConversationThreads = threads };
					// Syncs the new conversation and threads right away.
					var result = await AssessmentOptionsViewModel.Sync(_dalContainer, _reachability, syncParams, false);
					if (result.Status == SyncResultStatus.Succeeded)
					{
						// On success, Process gets an Id getter and setter for the conversation
						// and for each thread, so it can update their ids from the sync result.
						SCPersonSessionDetailViewModel.Process(result, "tblConversation", x => new Conversation(x), x => x.Id, (x, y) => x.Id = y, conversation);
						foreach (var ct in threads)
						{
							SCPersonSessionDetailViewModel.Process(result, "tblConversationThread", x => new ConversationThread(x), x => x.Id, (x, y) => x.Id = y, ct);
						}
						// Reloads with the current dropdown conversations plus the new one, and
						// selects the new conversation.
						var conversationIds = this.ConversationsViewModel.DropdownListItems.Select(x => x.Value).ToList();
						conversationIds.Add(conversation.Id);
						await Init(dal, gaDataAccess, conversationIds, new[] { conversation.EntityId }, conversation.Id);
					}
					else
					{
						// On sync failure the same reload runs with the locally numbered
						// conversation, which is still queued for upload.
						var conversationIds = this.ConversationsViewModel.DropdownListItems.Select(x => x.Value).ToList();
						conversationIds.Add(conversation.Id);
						await Init(dal, gaDataAccess, conversationIds, new[] { conversation.EntityId }, conversation.Id);
					}
				}
				else
				{
					// An existing conversation is added to the dropdown ids and selected, with
					// nothing created or synced.
					var conversationIds = this.ConversationsViewModel.DropdownListItems.Select(x => x.Value).ToList();
					conversationIds.Add(conversation.Id);
					await Init(dal, gaDataAccess, conversationIds, new[] { conversation.EntityId }, conversation.Id);
				}
			}
		}
	}
}
