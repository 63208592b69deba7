/*
 * Shows the current user's notifications as a list of conversation rows and lets the user open a
 * row, start a new message, or, in edit mode, mark or delete the rows they select. Notifications
 * are read from the local data layer, grouped by a thread/person/type key, and wrapped one group
 * per NotificationItem row. Selection is held in two places that mirror each other: each row's
 * IsSelected flag and the SelectedItems collection, kept in step by two event handlers. Event
 * subscriptions are attached in the constructor and whenever a parent is set, and detached when
 * the parent is cleared. The rows are reloaded on appearing (except the first time), when a push
 * notification arrives, and after a sync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using NotificationItem = AMSApp.Helpers.NotificationItem;

namespace AMSApp.ViewModels
{
	public class AllNotificationsListViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing, ISupportOnParentSet
	{
		#region Properties

		DbAccessLayerContainer _dalContainer;

		/// <summary>
		/// Field initializers run before the constructor body, so every resolved service, including
		/// _amsStrings, is ready by the time the constructor sets Title.
		/// </summary>
		ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();

		IReachability _reachability = Resolver.Resolve<IReachability>();

		IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();

		IFPDevice _device = Resolver.Resolve<IFPDevice>();

		IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();

		public INavigationManager NavigationManager { get; set; }

		public DbAccessLayerContainer DALContainer
		{
			get { return _dalContainer; }
			set
			{
				_dalContainer = value;
				OnPropertyChanged ("DALContainer");
			}
		}

		/// <summary>
		/// Stays true until the first OnAppearing, so that first call skips a reload that would
		/// only repeat the constructor's load.
		/// </summary>
		bool _isInitial = true;

		public AllNotificationsListViewModel(DbAccessLayerContainer dalContainer)
		{
			// Must exist before ApplyOnSyncHandlers subscribes to it and before anything sets
			// IsInEditMode, whose setter clears it.
			SelectedItems = new RangeObservableCollection<object>();
			Title = _amsStrings.Notifications;
			DALContainer = dalContainer;
			// The initial load runs synchronously on the constructing thread and opens its own
			// data layer.
			Items = new ObservableCollection<NotificationItem>(GetItems(DALContainer));

			ApplyOnSyncHandlers();
		}

		/// <summary>
		/// Exactly one of CanMarkAll and CanMark is true in edit mode, depending on whether
		/// anything is selected; outside edit mode every Can property is false.
		/// </summary>
		public bool CanMarkAll
		{
			get
			{
				return IsInEditMode && SelectedItems.Count == 0;
			}
		}

		public bool CanMark
		{
			get
			{
				return IsInEditMode && SelectedItems.Count > 0;
			}
		}

		public bool CanDeleteMulti
		{
			get
			{
				return IsInEditMode && SelectedItems.Count > 0;
			}
		}

		public bool ShowEdit
		{
			get
			{
				return !IsInEditMode && HasItems;
			}
		}

		ObservableCollection<NotificationItem> _items;
		public ObservableCollection<NotificationItem> Items
		{ 
			get { return _items; }
			set
			{ 
				_items = value;
				OnPropertyChanged("Items");
			}
		}

		/// <summary>
		/// Pushes collection changes back onto the rows. A row is written only when its flag
		/// differs, so any IsSelected notification that comes back through X_PropertyChanged finds
		/// the collection already matching and changes nothing.
		/// </summary>
		void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			OnPropertyChanged("CanMark");
			OnPropertyChanged("CanMarkAll");
			OnPropertyChanged("CanDeleteMulti");
			foreach (var item in Items)
			{
				if (SelectedItems.Contains(item))
				{
					if (!item.IsSelected)
						item.IsSelected = true;
				}
				else
				{
					if (item.IsSelected)
						item.IsSelected = false;
				}
			}
		}


		bool _isInEditMode;

		public bool IsInEditMode
		{
			get { return _isInEditMode; }
			// Every set, entering or leaving edit mode, empties the selection first, which in turn
			// clears the rows' IsSelected flags through SelectedItems_CollectionChanged.
			set
			{
				_isInEditMode = value;
				SelectedItems.Clear();
				OnPropertyChanged("IsInEditMode");
				OnPropertyChanged("CanMark");
				OnPropertyChanged("CanMarkAll");
				OnPropertyChanged("ShowEdit");
			}
		}

		public string DeleteText
		{
			get
			{
				return _amsStrings.Delete;
			}
		}

		public string EditText
		{
			get
			{
				return _amsStrings.Edit;
			}
		}

		public string CancelText
		{
			get
			{
				return _amsStrings.Cancel;
			}
		}

		/// <summary>
		/// Null-safe, so it can be read before Items is assigned.
		/// </summary>
		public bool HasItems
		{
			get
			{
				return Items != null && Items.Count > 0;
			}
		}

		public string Title { get; set; }

		bool _isBusy;

		public bool IsBusy
		{ 
			get { return _isBusy; }
			set
			{ 
				_isBusy = value;
				OnPropertyChanged("IsBusy");
			}
		}

		NotificationItem _selectedItem;

		RangeObservableCollection<object> _selectedItems;

		public NotificationItem SelectedItem
		{ 
			get { return _selectedItem; }
			set
			{ 
				_selectedItem = value;
				OnPropertyChanged("SelectedItem");
			}
		}

		public RangeObservableCollection<object> SelectedItems
		{
			get { return _selectedItems; }
			set
			{
				_selectedItems = value;
				OnPropertyChanged ("SelectedItems");
			}
		}

		public string NewText
		{
			get { return _amsStrings.New; }
		}

		public string MarkText
		{
			get
			{
				return _amsStrings.Mark;
			}
		}

		public string MarkAllText
		{
			get
			{
				return _amsStrings.MarkAll;
			}
		}

		#endregion

		ICommand _selectItemCommand;

		public ICommand SelectItemCommand
		{
			get
			{
				// Built once on first read and then reused.
				return _selectItemCommand ?? (_selectItemCommand = _commandFactory.Create((object item) =>
				{
					if (!IsInEditMode)
					{
						// The list's tap behaviour runs this with no parameter: the tapped row is the
						// list's selected item.
						var p = (item ?? SelectedItem) as NotificationItem;
						if (p != null)
						{

							// Uses the same key function the rows were grouped by, taken from the
							// row's first notification, to tell the person view which conversation
							// to open.
							var key = GetThreadIdPersonIdKey(DALContainer.UserContext.User, p.Items.First());

							var svm = new PersonNotificationsViewModel(DALContainer, key.Item1, key.Item2, key.Item3);

							NavigationManager.GetNavigation().PushAsync(svm);

							// Cleared right after the push, so the list no longer shows the tapped
							// row as selected.
							SelectedItem = null;

						}
					}
				}, (object nothing) => 
				{
					// The execute body checks edit mode again as well, so a tap in edit mode does
					// nothing.
					return !IsInEditMode;
				}));
			}
		}

		ICommand _newCommand;

		public ICommand NewCommand
		{
			get
			{
				return _newCommand ?? (_newCommand = _commandFactory.Create(async (object nothing) =>
				{
					// The NewThread value is passed as both the thread and the person id, with the
					// NewMessage type.
					var n = new PersonNotificationsViewModel(DALContainer, (int)UnlistedThreads.NewThread, (int)UnlistedThreads.NewThread, UnlistedNotificationTypes.NewMessage);

					await NavigationManager.GetNavigation().PushAsync(n);
				}, (object nothing) => 
				{
					return true;
				}));
			}
		}

		ICommand _markCommand;

		public ICommand MarkCommand
		{
			get
			{
				return _markCommand ?? (_markCommand = _commandFactory.Create(async (object nothing) =>
				{
					// The data layer stays open for the whole call, including while the
					// confirmation sheet waits for the user.
					using (var dal = DALContainer.OpenDAL())
					{
						await MarkAsRead(dal, SelectedItems.Select(x => x as NotificationItem).ToList());
					}
				}, (object nothing) => 
				{
					return true;
				}));
			}
		}

		ICommand _deleteCommand;

		public ICommand DeleteCommand
		{
			get
			{
				return _deleteCommand ?? (_deleteCommand = _commandFactory.Create(async (object z) =>
				{
					using (var dal = DALContainer.OpenDAL())
					{
						var selected = SelectedItems.Select(x => x as NotificationItem).ToList();
						// With nothing selected, an alert is shown and nothing is written.
						if (selected.Count == 0)
						{
							await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.PleaseSelectMessagesToDelete, _amsStrings.OK);
							return;
						}

						// Groups are re-read from the database. Any current group that shares at
						// least one notification id with a selected row is deleted in full.
						// Example: a row holding ids 5 and 7, whose thread now holds 5, 7 and 9,
						// has all three marked deleted.
						var notifs = GetNotificationsGroupedByThreads(DALContainer.UserContext.User, dal);
						
						foreach (var item in selected)
						{
							var notifIds = item.Items.Select(x => x.NotificationId).ToList();
							foreach (var notif in notifs)
							{
								var foundIds = false;
								foreach (var n in notif)
								{
									if (notifIds.Contains(n.NotificationId))
										foundIds = true;
								}
								if (foundIds)
								{
									foreach (var n in notif)
									{
										Delete(dal, DALContainer.UserContext, n);
									}
								}
							}
							// Removing the row fires Items_CollectionChanged, which re-attaches
							// the row handlers.
							Items.Remove(item);
						}
						await PersonNotificationsViewModel.SyncNotificationsToAMS(DALContainer, _reachability, _platformApp);

						IsInEditMode = false;
					}
				}, (object nothing) => 
				{
					return true;
				}));
			}
		}

		/// <summary>
		/// Soft delete: it sets the deleted flag for whichever side the current user is on and
		/// keeps any flag already true. Example: user 3 sending to 8 sets only IsDeletedBySender; a
		/// note from 3 to 3 sets both flags. The change is queued for upload.
		/// </summary>
		public static void Delete (IDataAccess dal, UserContext userContext, Notification notification)
		{
			notification.IsDeletedBySender = notification.SenderId == userContext.User || notification.IsDeletedBySender;
			notification.IsDeletedByRecipient = notification.RecipientId == userContext.User || notification.IsDeletedByRecipient;
			notification.DateModifiedUTC = DateTime.UtcNow;
			notification.ModifiedById = userContext.User;
			NotificationOrm.Update(notification, dal.Orm);
			SyncParams.WritePendingUpload(dal, notification.RecordData);
		}

		/// <summary>
		/// Acts only if the user picks the mark-as-read option; cancelling leaves everything,
		/// including edit mode, as it was. Only notifications received by the user are written, yet
		/// every given row is shown as read afterwards. A sync runs only if something was written.
		/// </summary>
		async Task MarkAsRead(IDataAccess dal, IList<NotificationItem> items)
		{
			if (await NavigationManager.GetDialog().DisplayActionSheet(null, _amsStrings.Cancel, null, new string[] { _amsStrings.MarkAsRead }) == _amsStrings.MarkAsRead)
			{
				var notifications = new List<Notification>();
				foreach (var item in items)
				{
					foreach (var n in item.Items)
					{
						if (n.RecipientId == DALContainer.UserContext.User)
							notifications.Add(n);
					}
				}
				if (MarkAsRead(dal, DALContainer.UserContext, notifications))
				{
					await PersonNotificationsViewModel.SyncNotificationsToAMS(DALContainer, _reachability, _platformApp);
				}

				SelectedItem = null;
				IsInEditMode = false;
				foreach (var item in items)
				{
					item.IsRead = true;
				}
			}
		}


		ICommand _markAllCommand;

		public ICommand MarkAllCommand
		{
			get
			{
				return _markAllCommand ?? (_markAllCommand = _commandFactory.Create(async (object nothing) =>
				{
					using (var dal = DALContainer.OpenDAL())
					{
						// Passes every row, so all of the user's received notifications are
						// candidates.
						await MarkAsRead(dal, Items);
					}
				}, (object nothing) => 
				{
					return true;
				}));
			}
		}

		/// <summary>
		/// Returns true only when at least one unread notification was changed. Notifications
		/// already read are skipped, so they are not queued for upload again, and every changed one
		/// gets the same timestamp.
		/// </summary>
		public static bool MarkAsRead(IDataAccess dal, UserContext userContext, IList<Notification> items)
		{
			var r = false;
			var now = DateTime.UtcNow;
			foreach (var item in items)
			{
				if (item.IsRead == false)
				{
					item.IsRead = true;
					item.DateModifiedUTC = now;
					item.ModifiedById = userContext.User;
					NotificationOrm.Update(item, dal.Orm);
					SyncParams.WritePendingUpload(dal, item.RecordData);
					r = true;
				}
			}
			return r;
		}

		ICommand _editCommand;

		public ICommand EditCommand
		{
			get
			{
				return _editCommand ?? (_editCommand = _commandFactory.Create((object nothing) =>
				{
					SelectedItems.Clear();
					SelectedItem = null;
					IsInEditMode = true;
				}, (object nothing) => 
				{
					return true;
				}));
			}
		}

		ICommand _cancelCommand;

		public ICommand CancelCommand
		{
			get
			{
				return _cancelCommand ?? (_cancelCommand = _commandFactory.Create((object nothing) =>
				{
					SelectedItems.Clear();
					SelectedItem = null;
					IsInEditMode = false;
				}, (object nothing) => 
				{
					return true;
				}));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The handler is copied to a local first, so a subscriber removed between the null check
		/// and the call cannot cause a null invocation.
		/// </summary>
		void OnPropertyChanged ([CallerMemberName] string propertyName = null)
		{
			var changed = PropertyChanged;
			if (changed != null)
			{
				changed (this, new PropertyChangedEventArgs (propertyName));
			}
		}

		public string NoItemsFoundText
		{
			get
			{
				return _amsStrings.No + " " + _amsStrings.Notifications + " " + _amsStrings.Found;
			}
		}

		/// <summary>
		/// Reads the data on the calling thread and merges it into Items on the main thread. Rows
		/// are matched by their thread key, and a matched row gets only its notification list
		/// replaced. HasItems and ShowEdit are raised afterwards because the merge can change the
		/// rows.
		/// </summary>
		public void Load()
		{
			var newItems = GetItems(DALContainer);
			_device.BeginInvokeOnMainThread(() => 
			{
				// update existing items
				newItems.UpdateItems(Items, x => 
				{
					return GetThreadIdPersonIdKey(DALContainer.UserContext.User, x.Items.First());
				}, (existing, updated) => 
				{
					existing.Items = updated.Items;
				});
				OnPropertyChanged("HasItems");
				OnPropertyChanged("ShowEdit");
			});
		}

		bool _isLoading;
		public bool IsLoading
		{ 
			get { return _isLoading; }
			set
			{ 
				_isLoading = value;
				OnPropertyChanged("IsLoading");
			}
		}

		private ICommand _sync;
		public ICommand Sync
		{
			get
			{
				// Sets IsLoading only; DALContainer_SyncSucceeded clears it again. The sync covers
				// the Notification table alone.
				_sync = _sync ?? _commandFactory.Create(async (object s) => 
				{
					IsLoading = true;
					await SyncHelper.Sync(_dalContainer, _reachability, NavigationManager.GetDialog(), _amsStrings, new DbTable[] {DbTable.Notification});
				});

				return _sync;
			}
		}

		public string SyncLabel
		{
			get
			{
				return _amsStrings.Sync;
			}
		}

		public string SyncHelpText
		{
			get
			{
				return _amsStrings.SyncHelpText;
			}
		}

		/// <summary>
		/// Each subscription is removed before it is added, so calling this again, as OnParentSet
		/// does, never leaves two copies of a handler attached.
		/// </summary>
		public void ApplyOnSyncHandlers()
		{
			_platformApp.ReceivedNotification -= _platformApp_ReceivedNotification;
			_platformApp.ReceivedNotification += _platformApp_ReceivedNotification;
			DALContainer.SyncSucceeded -= DALContainer_SyncSucceeded;
			DALContainer.SyncSucceeded += DALContainer_SyncSucceeded;
			SelectedItems.CollectionChanged -= SelectedItems_CollectionChanged;
			SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
			Items.CollectionChanged -= Items_CollectionChanged;
			Items.CollectionChanged += Items_CollectionChanged;
			UpdateItemEventHandlers();
		}

		void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			UpdateItemEventHandlers();
		}

		/// <summary>
		/// Removes and then re-adds the handler on every current row, so each row ends up with
		/// exactly one.
		/// </summary>
		void UpdateItemEventHandlers()
		{
			Items.ForEach((x) => 
			{
				x.PropertyChanged -= X_PropertyChanged;
			});
			Items.ForEach((x) => 
			{
				x.PropertyChanged += X_PropertyChanged;
			});
		}

		/// <summary>
		/// Mirrors a row's IsSelected into SelectedItems. The Contains checks keep duplicates out
		/// and stop the two handlers from feeding each other.
		/// </summary>
		void X_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsSelected")
			{
				var item = (NotificationItem)sender;
				if (item.IsSelected)
				{
					if (!SelectedItems.Contains(item))
				       SelectedItems.Add(item);
				}
				else
				{
					if (SelectedItems.Contains(item))
						SelectedItems.Remove(item);
				}
			}
		}

		void _platformApp_ReceivedNotification(object sender, EventArgs e)
		{
			Load();
		}

		/// <summary>
		/// Undoes ApplyOnSyncHandlers, so a detached page stops reloading on notification and sync
		/// events.
		/// </summary>
		public void RemoveOnSyncHandlers()
		{
			Items.CollectionChanged -= Items_CollectionChanged;

			_platformApp.ReceivedNotification -= _platformApp_ReceivedNotification;

			DALContainer.SyncSucceeded -= DALContainer_SyncSucceeded;


			SelectedItems.CollectionChanged -= SelectedItems_CollectionChanged;
		}

		/// <summary>
		/// Loading ends on any result, but a reload happens only when the result's item is null.
		/// </summary>
		void DALContainer_SyncSucceeded(object sender, TypedEventArgs<DbSyncResults> e)
		{
			IsLoading = false;
			if (e.Item == null)
				Load();
		}

		/// <summary>
		/// Sender and recipient ids from every group are collected so the persons can be fetched in
		/// one query and looked up by PersonId. One row is built per group, in group order.
		/// </summary>
		public static IList<NotificationItem> GetItems(DbAccessLayerContainer dalContainer)
		{
			var items = new List<NotificationItem>();

			using (var dal = dalContainer.OpenDAL())
			{
				var store = dalContainer.UserContext.GetStore();

				var notifs = GetNotificationsGroupedByThreads(dalContainer.UserContext.User, dal);

				var ids = new List<int>();
				var senderIds = notifs.SelectMany(x => x.ToList()).Select(x => x.SenderId).Distinct().ToList();
				var recipIds = notifs.SelectMany(x => x.ToList()).Select(x => x.RecipientId).Distinct().ToList();
				ids.AddRange(senderIds);
				ids.AddRange(recipIds);
				var persons = dal.GetPersonsByPersonIds(null, ids).ToDictionary(x => x.PersonId);

				var siteId = dalContainer.Preferences.GetStoredSiteId();
				foreach (var v in notifs)
				{
					items.Add(new NotificationItem(v.ToList(), siteId, dalContainer.UserContext.User, persons, store));
				}

			}
			return items;
		}

		/// <summary>
		/// Takes two sources: new-thread push notifications the user sent to someone else that the
		/// sender has not deleted, and every push notification the user received that the recipient
		/// has not deleted. A note to oneself fails the first filter, so it is not counted twice.
		/// Sorting newest first before GroupBy leaves both the groups and the notifications within
		/// each group ordered newest first.
		/// </summary>
		public static IEnumerable<IGrouping<Tuple<int, int, NotificationType>, Notification>> GetNotificationsGroupedByThreads (int userId, IDataAccess dal)
		{
			var notifs = NotificationOrm.FindAll(dal.Orm).Where(x => x.SenderId == userId && !x.IsDeletedBySender && x.RecipientId != userId 
				&& x.Mechanism == NotificationMechanism.PushNotification && x.Type == (int)UnlistedThreads.NewThread).ToList();

			var notifs2 = dal.GetNotificationsByRecipientId(userId).Where(x => !x.IsDeletedByRecipient && x.Mechanism == NotificationMechanism.PushNotification).ToList();
			
			var combined = new List<Notification>();
			combined.AddRange(notifs);
			combined.AddRange(notifs2);

			return combined.OrderByDescending(x => x.DateSentUtc).GroupBy(x => GetThreadIdPersonIdKey(userId, x)).ToList();
		}

		/// <summary>
		/// Example with user 3: a notification whose ThreadId is not NewThread keys as (ThreadId,
		/// NewThread, Type). For ThreadId and Type both NewThread, 3→8 and 8→3 both give person 8,
		/// so both directions group together. Any other type with ThreadId NewThread gets person
		/// -1.
		/// </summary>
		public static Tuple<int, int, NotificationType> GetThreadIdPersonIdKey(int userId, Notification x)
		{
			var personId = (int)UnlistedThreads.NewThread;
			if (x.ThreadId == (int)UnlistedThreads.NewThread)
			{
				if (x.Type == (int)UnlistedThreads.NewThread)
				{
					if (x.SenderId == userId)
						personId = x.RecipientId;
					else
						personId = x.SenderId;
				}
				else
				{
					personId = -1;
				}
			}

			return Tuple.Create(x.ThreadId, personId, (NotificationType)x.Type);
		}

		public Task OnAppearing()
		{
			if (!_isInitial)
				Load();
			_isInitial = false;
			return Task.CompletedTask;
		}

		/// <summary>
		/// Ties the event subscriptions to whether the page is attached.
		/// </summary>
		public void OnParentSet(bool parentIsNull)
		{
			if (parentIsNull)
				RemoveOnSyncHandlers();
			else
				ApplyOnSyncHandlers();
		}
	}
}
