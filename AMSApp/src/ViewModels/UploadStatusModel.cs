/*
 * Keeps one bindable status string in line with the progress of stored-file uploads. The
 * constructor subscribes to upload started and completed events, and each event reads the current
 * upload tasks, opens a data access layer and works out which local files are paused. It then
 * groups the items by task state and turns them into one line of text. Completion also stamps the
 * matching stored file record as uploaded before recounting. The error handler is attached only
 * through BindErrorHandler, and Dispose detaches all three handlers.
 */
using AMSApp.DataAccess;
using AMSApp.Helpers;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
	public class UploadStatusModel : INotifyPropertyChanged, IDisposable
	{
		public DbAccessLayerContainer DALContainer { get; set; }
		public IFileHandler FileHandler { get; set; }

		public INavigationManager NavigationManager { get; set; }


		/// <summary>
		/// These field initializers run before the constructor body, so each instance resolves its
		/// own services once, at creation.
		/// </summary>
		IFPDevice _device = Resolver.Resolve<IFPDevice>();
		IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
		IPlatformApp _app = Resolver.Resolve<IPlatformApp>();
		public UploadStatusModel(DbAccessLayerContainer dalContainer, IFileHandler fileHandler)
		{
			FileHandler = fileHandler;
			DALContainer = dalContainer;
			// These two subscriptions last until Dispose; upload errors are not handled until
			// BindErrorHandler is called.
			FileHandler.UploadStoredFileCompleted += _fileHandler_UploadStoredFileCompleted;
			FileHandler.UploadStoredFileStarted += _fileHandler_UploadStoredFileStarted;
		}
		void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		public void BindErrorHandler()
		{
			// Removing before adding stops repeated binds from registering the handler twice, so
			// each error raises only one alert.
			FileHandler.UploadError -= _fileHandler_UploadError;
			FileHandler.UploadError += _fileHandler_UploadError;
		}
		public void UnbindErrorHandler()
		{
			FileHandler.UploadError -= _fileHandler_UploadError;
		}
		string _uploadStatus = null;
		public string UploadStatus
		{
			get
			{
				return _uploadStatus;
			}
			set
			{
				_uploadStatus = value;
				OnPropertyChanged();
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;

		public async Task UpdateStatusText()
		{
			var tasks = await FileHandler.FileUpload.GetTasks();
			using (var dal = DALContainer.OpenDAL())
			{
				var paused = GetPaused(dal, this.DALContainer.UserContext, DALContainer.Preferences.GetStoredSiteId());
				UpdateUploadStatus(dal, tasks, paused);
			}
		}
		/// <summary>
		/// Parses stored-file ids from the names in the site's storage folder and drops any that
		/// equal FP.UnknownId. It keeps records still holding FP.UnknownDate as their upload date
		/// and created by the current user. It returns only those names that are still on disk.
		/// </summary>
		public static HashSet<string> GetPaused(IDataAccess dal, UserContext userContext, int siteId)
		{
			var dir = StoredFileHelper.GetStoredFileRootPath(siteId);
			var existing = IFPFileStorageFactory.Get().GetFiles(dir).Select(x => Path.GetFileName(x)).ToList();
			var ids = existing.Select(x => FileUploadProgressViewModel.GetStoredFileIdFromFilename(x)).Where(x => x != FP.UnknownId).ToList();
			return new HashSet<string>(dal.GetStoredFiles(ids)
				.Where(x => x.DateUploadedUTC == FP.UnknownDate && x.CreatorId == userContext.User)
				.ToList()
				.Select(x => StoredFileHelper.GetStoredFileName(x.StoredFileId))
				.Where(x=> existing.Contains(x))
				.ToList());
		}
		public void UpdateUploadStatus(IDataAccess dal, IList<UploadDownloadTask> tasks, HashSet<string> paused)
		{
			var items = FileUploadProgressViewModel.GetItems(dal, tasks, paused);
			UploadStatus = GetUploadingDescription(items, _amsStrings);
		}
		/// <summary>
		/// States are checked in a fixed order: running, then suspended or unknown, then canceling,
		/// then completed, and the first nonzero count wins. With 2 running and 3 suspended, the
		/// running count is 2 and the total over all groups is 5, giving "Uploading 2 of 5". An
		/// empty list, or all counts at zero, yields an empty string.
		/// </summary>
		public static string GetUploadingDescription(List<IGrouping<UploadDownloadTaskState, StoredFile>> x, IAMSStrings amsStrings)
		{
			string text = string.Empty;
			if (x.Count > 0)
			{
				// Only the first group keyed Running is counted, and a missing group counts as 0.
				int count = x.FirstOrDefault(z => z.Key == UploadDownloadTaskState.Running)?.Count() ?? 0;

				if (count > 0)
					text = amsStrings.Uploading + " " + count.ToString() + " " + amsStrings.Of + " " + x.SelectMany(z => z).Count().ToString();
				else
				{
					count = x.Where(z => z.Key == UploadDownloadTaskState.Suspended || z.Key == UploadDownloadTaskState.Unknown).SelectMany(z => z).Count();
					if (count > 0)
						text = count.ToString() + " " + amsStrings.PendingUploads;
					else
					{
						count = x.Where(z => z.Key == UploadDownloadTaskState.Canceling).SelectMany(z => z).Count();
						if (count > 0)
							text = count.ToString() + " " + amsStrings.Cancelled.ToLower() + " uploads";
						else
						{
							count = x.Where(z => z.Key == UploadDownloadTaskState.Completed).SelectMany(z => z).Count();
							if (count > 0)
								text = count.ToString() + " " + amsStrings.Completed + " uploads";
						}
					}
				}
			}
			return text;
		}

		async void _fileHandler_UploadError(object sender, FenlaNor.AMS.App.TypedEventArgs<FenlaNor.AMS.App.UploadError> e)
		{
			// The dialog is queued onto the main thread, so the status refresh below does not wait
			// for the user to close it.
			_device.BeginInvokeOnMainThread(async () =>
			{
				var ex = e.Item.Exception as AuthenticationException;
				// Authentication failures take the sign-in handling path with a translated status;
				// any other failure shows the file name and the exception message.
				if (ex != null)
					await SyncHelper.HandleAuthenticationFailed(UpdatePasswordHelper.Translate(((AuthenticationException)e.Item.Exception).Status), _amsStrings, NavigationManager.GetDialog(), NavigationManager.GetNavigation(), DALContainer, _app);
				else
					await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, "An error has occurred uploading '" + e.Item.Filename + "'" + Environment.NewLine + "Description: " + e.Item.Exception.Message, _amsStrings.OK);
			});

			await UpdateStatusText();
		}

		async void _fileHandler_UploadStoredFileStarted(object sender, FenlaNor.AMS.App.TypedEventArgs<string> e)
		{
			await UpdateStatusText();
		}

		async void _fileHandler_UploadStoredFileCompleted(object sender, FenlaNor.AMS.App.TypedEventArgs<string> e)
		{
			var tasks = await FileHandler.FileUpload.GetTasks();
			List<IGrouping<UploadDownloadTaskState, StoredFile>> sorted;
			using (var dal = DALContainer.OpenDAL())
			{
				// Every stored file record is loaded, and the event's file name is compared with
				// the name generated from each record's id.
				var temp = StoredFileOrm.FindAll(dal.Orm, null);
				var edit = temp.FirstOrDefault(x => StoredFileHelper.GetStoredFileName(x.StoredFileId) == e.Item);
				if (edit != null)
				{
					// Setting the upload time drops this file from the paused set that GetPaused
					// computes below, and the record is queued for sync.
					edit.DateUploadedUTC = DateTime.UtcNow;
					StoredFileOrm.Update(edit, dal.Orm);
					SyncParams.WritePendingUpload(dal, edit.RecordData);
				}

				var paused = GetPaused(dal, this.DALContainer.UserContext, DALContainer.Preferences.GetStoredSiteId());
				sorted = FileUploadProgressViewModel.GetItems(dal, tasks, paused);
			}
			// The text is assigned after the data access layer has been disposed; only the grouped
			// items are needed here.
			UploadStatus = GetUploadingDescription(sorted, _amsStrings);
		}

		public void Dispose()
		{
			// Handlers are removed whether or not BindErrorHandler was ever called, because
			// removing an unsubscribed handler has no effect.
			if (FileHandler != null)
			{
				FileHandler.UploadStoredFileCompleted -= _fileHandler_UploadStoredFileCompleted;
				FileHandler.UploadStoredFileStarted -= _fileHandler_UploadStoredFileStarted;
				FileHandler.UploadError -= _fileHandler_UploadError;
			}
		}
	}

}
