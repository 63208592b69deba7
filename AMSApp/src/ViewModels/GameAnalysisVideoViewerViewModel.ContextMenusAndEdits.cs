/*
 * Handles the context menus and edit actions for conversation threads, comments and their attached
 * files in the game analysis video viewer, and plays scheduler selections. Each command is created
 * once through _commandFactory and cached in its backing field. Edits follow one pattern: open a
 * DAL, update the ORM record, mark it with WritePendingUpload, gather SyncParams, then call
 * AssessmentOptionsViewModel.Sync after the DAL is disposed. Entering an edit first calls
 * DisableAll, which closes any open add/edit UI, and then ToEditMode. Sync results are applied
 * back to Playlist.PlaylistRows, so rows shown in the playlist reflect server-side changes.
 */
using DevExpress.XamarinForms.Scheduler;

using DalneTor;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Video;

using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Xamarin.Forms;

using System;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using DevExpress.XamarinForms.Charts;

using System.Collections.Generic;
using Xamarin.Essentials;

using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using FenlaNor.Central.Sync;
using Microsoft.Identity.Client;
using AMSApp.DataAccess;
using System.Net.Http;
using FFImageLoading;
using AMSApp.Renderers;
using AMSApp.Helpers.ListItems;
using FenlaNor.AMS.ReportEngine;
using System.Text.Json;
using DalneTor.GameAnalysis.Expressions;

using Azure.Storage.Blobs;
using FenlaNor.AMS.Reporting;
using Xamarin.CommunityToolkit.UI.Views;
using System.Threading;

using Plugin.Fingerprint;
using SchedulerElement = AMSApp.Helpers.SchedulerElement;
using Plugin.Fingerprint.Abstractions;

using Newtonsoft.Json;
using Microsoft.Identity.Client.Extensions.Msal;

using AMSApp.Helpers;

namespace AMSApp.ViewModels
{
	public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation, ISupportAppearing, ISupportOnParentSet
	{
		/// <summary>
		/// Replaces the player queue with the scheduler source's rows and starts playback from the
		/// first one. If the source holds no SchedulerElement items, nothing changes. The row flag
		/// is cleared, so this playback is not marked as coming from the playlist.
		/// </summary>
		public ICommand SchedulerDataSourceSelectedCommand => _schedulerDataSourceSelectedCommand = _schedulerDataSourceSelectedCommand ?? _commandFactory.Create(async s =>
		{
			// The `as` cast turns other item types into null, and the Where drops them. For
			// example, three items with one non-SchedulerElement give two rows.
			var items = ((SchedulerViewDataSource)s).ItemsSource.Select(x => x as SchedulerElement)
			  .Where(x => x != null).ToList();

			if (items.Count > 0)
			{
				_isPlayingFromPlaylist = false;
				// Clearing before AddRange makes the selection replace the queue instead of
				// appending to it.
				VideoPlayerRows.Clear();
				VideoPlayerRows.AddRange(items.Select(x => x.Row).ToList());
				// IsPlaying is set before Update runs, so the first row starts playing as soon as
				// it loads.
				CurrentPlaylistRow = items[0].Row;
				VideoPlayerViewModel.IsPlaying = true;
				await Update(CurrentPlaylistRow);
			}
		});


		/// <summary>
		/// Offers Delete and Edit for a comment. Cancel, or any other answer, matches neither
		/// branch and does nothing.
		/// </summary>
		public ICommand ShowCommentContextMenu => _showCommentContextMenu = _showCommentContextMenu ?? _commandFactory.Create(
			async (s) =>
			{
				var row = (CommentItem)s;
				var clicked = await NavigationManager.GetDialog().DisplayActionSheet(AMSStrings.Options, AMSStrings.Cancel,
					AMSStrings.Delete, AMSStrings.Edit);
				if (clicked == AMSStrings.Delete)
				{
					await ConversationsViewModel.DeleteComment(row);
				}
				else if (clicked == AMSStrings.Edit)
				{
					// Finds the playlist thread that owns the comment by ParentThreadId. The
					// result is null when that thread is not in the playlist, and EditComment
					// accepts null.
					var thread = Playlist.PlaylistRows.Select(x => x as ConversationThreadPlaylistRow).Where(x => x != null && x.Thread.Id == row.Comment.ParentThreadId).FirstOrDefault();
					await EditComment(row, thread);
				}
			});

		/// <summary>
		/// Same menu for a whole conversation. Edit closes any open comment or thread editor before
		/// handing the conversation to ConversationsViewModel.
		/// </summary>
		public ICommand ShowConversationContextMenu => _showConversationContextMenu = _showConversationContextMenu ?? _commandFactory.Create(async (s) =>
			{
				var row = (ConversationItem)s;
				var clicked = await NavigationManager.GetDialog().DisplayActionSheet(AMSStrings.Options, AMSStrings.Cancel,
					AMSStrings.Delete, AMSStrings.Edit);
				if (clicked == AMSStrings.Delete)
				{
					await DeleteConversation(row);
				}
				else if (clicked == AMSStrings.Edit)
				{
					DisableAll();
					await ConversationsViewModel.EditConversation(row);
				}
			});

		/// <summary>
		/// Closes both add/edit panels.
		/// </summary>
		public void DisableAll()
		{
			DisableAll(null);
		}

		/// <summary>
		/// Closes the comment editor and then the thread editor.
		/// </summary>
		public void DisableAll(IListItem selected)
		{
			CloseAddEditCommentUI();
			CloseAddEditThreadUI();
		}
		public ICommand EditConversationCommand => _editConversationCommand = _editConversationCommand ?? _commandFactory.Create(async (s) =>
		  {
			  DisableAll();
			  var conversation = (ConversationItem)s;
			  await ConversationsViewModel.EditConversation(conversation);
		  });

		/// <summary>
		/// Uses the same thread lookup as the comment context menu, so both entry points reach
		/// EditComment the same way.
		/// </summary>
		public ICommand EditCommentCommand => _editCommentCommand = _editCommentCommand ?? _commandFactory.Create(async (s) =>
		  {

			  var commentitem = (CommentItem)s;
			  var thread = Playlist.PlaylistRows.Select(x => x as ConversationThreadPlaylistRow).Where(x => x != null && x.Thread.Id == commentitem.Comment.ParentThreadId).FirstOrDefault();

			  await EditComment(commentitem, thread);
		  });

		/// <summary>
		/// Marks playback as coming from the playlist. It plays the thread's media only when the
		/// thread was found and has a match or filename, then closes the editors and opens the
		/// comment in edit mode. Playback therefore starts before the editor appears.
		/// </summary>
		public async Task EditComment(CommentItem commentRow, ConversationThreadPlaylistRow thread)
		{
			_isPlayingFromPlaylist = true;
			if (thread != null && thread.HasMatchOrFilename)
			{
				await DoPlayItem(thread);
			}

			DisableAll();
			await ToEditMode(commentRow);
		}
		/// <summary>
		/// Delete and Edit are offered only when the row's CanDelete or CanEdit allows them. A null
		/// is passed for any button that is not allowed.
		/// </summary>
		public ICommand ShowThreadContextMenu => _showThreadContextMenu = _showThreadContextMenu ?? _commandFactory.Create(
			async (s) =>
			{
				var threadRow = (ConversationThreadPlaylistRow)s;
				var clicked = await NavigationManager.GetDialog().DisplayActionSheet(AMSStrings.Options, AMSStrings.Cancel,
					threadRow.CanDelete ? AMSStrings.Delete : null, threadRow.CanEdit ? AMSStrings.Edit : null);
				if (clicked == AMSStrings.Delete)
				{
					await DeleteThread(threadRow);
				}
				else if (clicked == AMSStrings.Edit)
				{
					await EditThread(threadRow);
				}

			});

		/// <summary>
		/// Removes a thread's attachment. It stops with an error if there is none, blocks while a
		/// sync is running, and needs the user's confirmation.
		/// </summary>
		public ICommand DeleteAttachedFileCommand => _deleteAttachedFileCommand = _deleteAttachedFileCommand ?? _commandFactory.Create(async (s) =>
			{
				var threadRow = (ConversationThreadPlaylistRow)s;
				if (threadRow.AttachedFile == null)
				{
					await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, string.Concat(AMSStrings.Error, " ", AMSStrings.Deleting.ToLower(), " ", AMSStrings.File.ToLower()), AMSStrings.OK);
					return;
				}
				// The upload task list is fetched before the sync check and is later passed to
				// DeleteFile.
				var tasks = await _fileHandler.FileUpload.GetTasks();
				if (DALContainer.IsSyncInProgress)
				{
					await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);
				}
				else
				{
					if (await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No))
					{
						using (var dal = DALContainer.OpenDAL())
						{
							// The thread is stamped as modified and its AttachedFileId reset to
							// FP.UnknownId. The thread is then saved and queued for upload before
							// the file itself is deleted.
							threadRow.Thread.DateModifiedUtc = DateTime.UtcNow;
							threadRow.Thread.ModifiedBy = DALContainer.UserContext.User;

							threadRow.Thread.AttachedFileId = FP.UnknownId;
							ConversationThreadOrm.Update(threadRow.Thread, dal.Orm);
							SyncParams.WritePendingUpload(dal, threadRow.Thread.RecordData);

							await FileUploadProgressViewModel.DeleteFile(tasks, dal, threadRow.AttachedFile, _fileHandler, IFPFileStorageFactory.Get(), DALContainer.UserContext, DALContainer.Preferences.GetStoredSiteId());
							// The sync sends the delete-queue entries in the new id range together
							// with the updated thread.
							var syncParams = new SyncParams
							{
								DeleteQueueItems = dal.GetDeleteQueuesWithinNewDeleteQueueIdRange(),
								ConversationThreads = new[] { threadRow.Thread },
							};
							var result = await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, syncParams, false);
							// When Sync returns null, the local manager is saved without waiting
							// for completion.
							if (result == null)
							{
								DALContainer.Manager.SaveWithoutWaitingToComplete();
							}
							// The row's AttachedFile is cleared only after the database work and
							// sync have run.
							threadRow.AttachedFile = null;
						}
					}
				}
			});

		/// <summary>
		/// Opens a thread's attachment. The DAL is held only long enough to read the person's sync
		/// preference. FileHelper then fetches the file, syncing only when AllowSync is returned,
		/// and the result is passed to HandleOpenFileResult for display.
		/// </summary>
		public ICommand OpenFileCommand => _openFileCommand = _openFileCommand ?? _commandFactory.Create(async (s) =>
		  {
			  var threadRow = (ConversationThreadPlaylistRow)s;
			  if (threadRow.AttachedFile == null)
			  {
				  await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, string.Concat(AMSStrings.Error, " ", AMSStrings.Opening.ToLower(), " ", AMSStrings.File.ToLower()), AMSStrings.OK);
				  return;
			  }

			  AllowSyncResult result;
			  using (var dal = DALContainer.OpenDAL())
			  {
				  result = SyncHelper.GetAllowSync(_reachability, new PersonPreferenceHelper(dal, DALContainer.UserContext));
			  }
			  var allowSync = result == AllowSyncResult.Allow;
			  var getFileResult = await FileHelper.GetOpenFileResponse(DALContainer, IFPFileStorageFactory.Get(), allowSync, threadRow.AttachedFile, null, _store, _videoStore, _app);
			  await FileHelper.HandleOpenFileResult(DALContainer, _fileViewer, NavigationManager.GetNavigation(), NavigationManager.GetDialog(), AMSStrings, getFileResult, _app);
		  });

		/// <summary>
		/// Attaches a picked file to a thread. Nothing happens unless the row's CanUpload is true,
		/// it is refused during a sync, and a null or zero-length pick is ignored.
		/// </summary>
		public ICommand UploadCommand => _uploadCommand = _uploadCommand ?? _commandFactory.Create(async (s) =>
		  {
			  var threadRow = (ConversationThreadPlaylistRow)s;
			  if (threadRow.CanUpload)
			  {
				  if (DALContainer.IsSyncInProgress)
				  {
					  await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted,
						  AMSStrings.OK);
					  return;
				  }
				  var mediaFile = await FPMediaPickerView.GetMediaFile(_mediaPicker, AMSStrings, NavigationManager.GetDialog(), _filePicker);
				  if (mediaFile != null && mediaFile.Source.Length > 0)
				  {
					  using (var stream = mediaFile.Source)
					  {
						  var canUpload = true;

						  // The server size limit is checked only when the network is available
						  // and the extension is not a streaming-video type. A negative maximum
						  // skips the comparison. For example, a 12 MB file against a 10 MB
						  // maximum shows the size alert and sets canUpload to false.
						  if (_reachability.IsNetworkAvailable && !AppFileHandler.IsStreamingVideoFileByFilename(_store, Path.GetExtension(mediaFile.Path)))
						  {
							  var authParams = AppFileHandler.GetAuthParams(DALContainer.UserContext, DALContainer.Preferences.GetStoredSiteUrl(), DALContainer.Preferences.GetExternalAuthParams());
							  var tokens = await Tokens.GetTokens(authParams);
							  if (tokens.HasTokens)
							  {
								  using (var client = ServiceHelper.GetClient())
								  {
									  Tokens.SetTokens(authParams.Data.SiteUrl, tokens, client);
									  var maxFileLength = await StoredFileServiceClient.GetMaxRequestLengthBytes(authParams, client, Path.GetFileName(mediaFile.Path));
									  if (maxFileLength >= 0 && mediaFile.Source.Length > maxFileLength)
									  {
										  await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, "File is too large, file size is " + CommonAMSHelpers.GetFileSizeString(mediaFile.Source.Length) + " maximum supported upload size is " + CommonAMSHelpers.GetFileSizeString(maxFileLength), AMSStrings.OK);
										  canUpload = false;
									  }
								  }
							  }
							  else
							  {
								  // With no tokens but an access token present, the token status
								  // is translated and handed to the authentication-failure
								  // handler. canUpload is left unchanged here.
								  if (tokens.AccessToken != null)
								  {
									  await SyncHelper.HandleAuthenticationFailed(UpdatePasswordHelper.Translate(WebApiAssessmentEntryService.GetStatus(tokens.AccessToken)),
										  AMSStrings, NavigationManager.GetDialog(), NavigationManager.GetNavigation(), _dalContainer, _app);
								  }
							  }
						  }
						  if (canUpload)
						  {
							  var storage = IFPFileStorageFactory.Get();
							  StoredFile sf = null;
							  SyncParams syncParams = null;
							  using (var dal = DALContainer.OpenDAL())
							  {
								  // The file is stored in the person's first MatchCenterAttachment
								  // folder. If none exists, the user is alerted and syncParams
								  // stays null, so no sync runs.
								  var folder = dal.GetPersonFolders(FPFolderType.MatchCenterAttachment).FirstOrDefault();
								  if (folder == null)
								  {
									  await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, "Failed to find the required folder", AMSStrings.OK);
									  syncParams = null;
								  }
								  else
								  {
									  // A new StoredFile takes the next File auto-number and is
									  // queued for upload. Its content is saved encrypted under a
									  // path built from the stored site id and the file name
									  // derived from its id.
									  sf = LayoutHelper.CreateStoredFile(dal.GetNextNumber(AutoNumberType.File, 1), DALContainer.UserContext, Path.GetFileName(mediaFile.Path), stream.Length);
									  sf.Folder = folder.PersonFolderId;
									  StoredFileOrm.AddNew(sf, dal.Orm);
									  SyncParams.WritePendingUpload(dal, sf.RecordData);

									  var fileName = StoredFileHelper.GetStoredFileName(sf.StoredFileId);
									  var fullPath = StoredFileHelper.GetStoredFileFullPath(DALContainer.Preferences.GetStoredSiteId(), fileName);
									  EncryptedFileManager.SaveStoredFile(storage, DALContainer.Preferences, stream, fullPath);

									  // The thread is pointed at the new file, stamped as modified
									  // and queued, all in the same DAL scope as the file record.
									  threadRow.Thread.AttachedFileId = sf.StoredFileId;
									  threadRow.Thread.ModifiedBy = _userContext.User;
									  threadRow.Thread.DateModifiedUtc = DateTime.UtcNow;
									  ConversationThreadOrm.Update(threadRow.Thread, dal.Orm);
									  SyncParams.WritePendingUpload(dal, threadRow.Thread.RecordData);

									  threadRow.AttachedFile = sf;
									  var lastSyncDate = DALContainer.Preferences.GetLastSyncDate(DALContainer.UserContext.RoleMembership);

									  syncParams = new SyncParams
									  {
										  StoredFiles = new[] { sf },
										  ConversationThreads = new[] { threadRow.Thread }
									  };
								  }
							  }
							  // Sync runs after the DAL is disposed. When it returns results, they
							  // are processed for sf and AttachedFileId is set again from
							  // sf.StoredFileId.
							  if (syncParams != null)
							  {
								  var syncResult = await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, syncParams, false);
								  if (syncResult != null)
								  {
									  FileExplorerViewModel.ProcessSyncResults(syncResult, sf);
									  threadRow.Thread.AttachedFileId = sf.StoredFileId;
								  }
							  }

						  }
					  }
				  }
			  }
		  });

		public ICommand EditThreadCommand => _editThreadCommand = _editThreadCommand ?? _commandFactory.Create(async (s) =>
		  {
			  var threadRow = (ConversationThreadPlaylistRow)s;
			  await EditThread(threadRow);
		  });
		/// <summary>
		/// Marks playlist playback, closes the editors and keeps the row in _originalEditThread
		/// before entering edit mode. Media is played with the false option, and only after edit
		/// mode is open, the reverse of EditComment's order.
		/// </summary>
		public async Task EditThread(ConversationThreadPlaylistRow thread)
		{
			_isPlayingFromPlaylist = true;
			DisableAll();
			_originalEditThread = thread;
			await ToEditMode(thread);
			if (thread.HasMatchOrFilename)
			{
				await DoPlayItem(thread, false);
			}
		}

		/// <summary>
		/// Saves and queues each thread, then collects SyncParams from the same DAL before
		/// disposing it. The sync result is applied to the playlist rows.
		/// </summary>
		private async Task UpdateThreads(IList<ConversationThread> threads)
		{
			SyncParams syncParams;
			using (var dal = DALContainer.OpenDAL())
			{
				foreach (var thread in threads)
				{
					ConversationThreadOrm.Update(thread, dal.Orm);
					SyncParams.WritePendingUpload(dal, thread.RecordData);
				}
				syncParams = ConversationsViewModel.GetSyncParams(dal);
			}
			ConversationsViewModel.ApplySyncResults(await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, syncParams, false), Playlist.PlaylistRows);
		}
		/// <summary>
		/// Saves a thread and reconciles its roles with the given role type ids. The match is set
		/// to null if not found, and codes of codeTypeId are keyed by CodeId for
		/// MatchViewCentreHelper.GetPersonId.
		/// </summary>
		private async Task UpdateThreads(ConversationThread thread, IList<int> roles, int codeTypeId)
		{
			SyncParams syncParams;
			using (var dal = DALContainer.OpenDAL())
			{
				Match match = new Match();
				if (!MatchOrm.Find(match, dal.Orm, thread.MatchId, false))
				{
					match = null;
				}
				var dict = dal.FindCodesByCodeTypeId(null, codeTypeId).ToDictionary(x => x.CodeId);
				ConversationThreadOrm.Update(thread, dal.Orm);
				SyncParams.WritePendingUpload(dal, thread.RecordData);

				var currentThreadRoles = dal.GetConversationThreadRoles(new[] { thread.Id });
				// A role kept in the list gets a new PersonId only when the resolved id is known
				// and differs. A role missing from the list is deleted locally.
				foreach (var currentRole in currentThreadRoles)
				{
					if (roles.Contains(currentRole.RoleTypeId))
					{
						int threadRolePersonId = MatchViewCentreHelper.GetPersonId(currentRole.RoleTypeId, dict, match);
						if (threadRolePersonId != FP.UnknownId && threadRolePersonId != currentRole.PersonId)
						{
							currentRole.PersonId = threadRolePersonId;
							ConversationThreadRoleOrm.Update(currentRole, dal.Orm);
							SyncParams.WritePendingUpload(dal, currentRole.RecordData);
						}
					}
					else
					{

						//must be removed
						ConversationThreadRoleOrm.Delete(currentRole, dal.Orm, false);
						// A DeleteQueue entry is written only when the role's thread id is not a
						// pending-upload id.
						if (!DbAccessLayer.IsIdAPendingUploadId(currentRole.ThreadId))
						{
							var updatedDate = DateTime.UtcNow;
							// The queued delete identifies the row by its composite key of
							// ThreadId and RoleTypeId.
							List<KeyValuePair<string, int>> pkFieldList = new List<KeyValuePair<string, int>> {
							new KeyValuePair<string, int>(ConversationThreadRoleFieldIndex.fldThreadId.ToString(), currentRole.ThreadId),
							new KeyValuePair<string, int>(ConversationThreadRoleFieldIndex.fldRoleTypeId.ToString(), currentRole.RoleTypeId)
						};
							var deleteQueue = new DeleteQueue
							{
								DateCreatedUTC = updatedDate,
								DeleteQueueId = dal.GetNextNumber(AutoNumberType.DeleteQueue, 1),
								RoleMembershipId = DALContainer.UserContext.RoleMembership,
								Table = "tblConversationThreadRole"
							};
							deleteQueue.SetPKFieldList(pkFieldList);
							DeleteQueueOrm.AddNew(deleteQueue, dal.Orm);
							SyncParams.WritePendingUpload(dal, deleteQueue.RecordData);
						}
					}
				}
				//add missing thread roles
				var existingRoles = currentThreadRoles.Select(x => x.RoleTypeId).ToList();
				// Adds the requested roles that did not exist. For example, roles [1,2,3] against
				// existing [2,4] delete 4, may update 2, and add 1 and 3. New roles take
				// GetPersonId's result even when it is FP.UnknownId.
				foreach (var newRoleTypeId in roles)
				{
					if (!existingRoles.Contains(newRoleTypeId))
					{
						ConversationThreadRole newThreadRole = new ConversationThreadRole();
						newThreadRole.RoleTypeId = newRoleTypeId;
						newThreadRole.ThreadId = thread.Id;
						newThreadRole.PersonId = MatchViewCentreHelper.GetPersonId(newRoleTypeId, dict, match);
						ConversationThreadRoleOrm.AddNew(newThreadRole, dal.Orm);
						SyncParams.WritePendingUpload(dal, newThreadRole.RecordData);
					}
				}
				syncParams = ConversationsViewModel.GetSyncParams(dal);
			}
			ConversationsViewModel.ApplySyncResults(await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, syncParams, false), Playlist.PlaylistRows);
		}
		/// <summary>
		/// Saves and syncs comments the same way as UpdateThreads. Because it is async void,
		/// callers cannot await the sync or observe its exceptions.
		/// </summary>
		private async void UpdateComments(IList<ConversationThreadComment> comments)
		{
			SyncParams syncParams;
			using (var dal = DALContainer.OpenDAL())
			{
				foreach (var thread in comments)
				{
					ConversationThreadCommentOrm.Update(thread, dal.Orm);
					SyncParams.WritePendingUpload(dal, thread.RecordData);
				}
				syncParams = ConversationsViewModel.GetSyncParams(dal);
			}
			ConversationsViewModel.ApplySyncResults(await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, syncParams, false), Playlist.PlaylistRows);
		}
		/// <summary>
		/// Loads the thread's match and the match's videos through the game analysis data access,
		/// then passes them to the timeline overload with PageAction.Edit.
		/// </summary>
		private void UpdateTimelineByThread(ConversationThreadPlaylistRow threadRow)
		{
			var thread = threadRow.Thread;
			Match match;
			IList<MatchVideo> matchVideos;
			using (var dal = DALContainer.OpenGADataAccess())
			{
				match = new Match();
				MatchOrm.Find(match, dal.Orm, thread.MatchId, false);
				matchVideos = dal.GetMatchVideos(null, new[] { thread.MatchId });
			}
			UpdateTimelineByThread(match, matchVideos, thread, PageAction.Edit, threadRow.Conversation);
		}
		/// <summary>
		/// Toggles the timeline panel's visibility on each invocation.
		/// </summary>
		public ICommand ShowHideTimelineCommand => _showHideTimelineCommand = _showHideTimelineCommand ?? _commandFactory.Create(s =>
		{
			IsTimelineVisible = !IsTimelineVisible;
		});
	}

}
