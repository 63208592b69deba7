/*
 * Shows one notification thread, lets the user answer it or start a new one, and deletes chosen
 * messages. The constructor fixes the thread key and seeds recipients with the thread's person
 * unless the thread is new. It then loads and subscribes to received notifications and finished
 * syncs, both of which reload. Load reads the thread through AllNotificationsListViewModel, marks
 * received messages read, and publishes the title and bubbles on the main thread. Send and delete
 * change the local store, then call SyncNotificationsToAMS, which updates the badge and queues a
 * sync. The static match centre and video helpers use no instance state.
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
using AMSApp.Helpers.ListItems;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using static AMSApp.Helpers.FileHelper;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// One conversation of the notifications list: its messages as bubbles, oldest first, marked
    /// read when shown. Person-to-person threads can be answered; a new thread first asks for its
    /// recipients. In edit mode messages are picked and deleted.
    /// </summary>
    public class PersonNotificationsViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing, ISupportOnParentSet
    {
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IReachability _reachability = Resolver.Resolve<IReachability>();
        IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        IFPDevice _device = Resolver.Resolve<IFPDevice>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();

        DbAccessLayerContainer _dalContainer;
        /// <summary>
        /// With _personId and _type this is the key Load matches against; SendCommand may change
        /// _personId, which turns a new thread into an existing one.
        /// </summary>
        int _threadId;
        int _personId;
        readonly NotificationType _type;
        /// <summary>
        /// Empty for a new thread until recipients are picked; for an existing thread, the thread's
        /// one person.
        /// </summary>
        IList<int> _recipientIds = new List<int>();
        ObservableCollection<MultiNotificationListItem> _items = new ObservableCollection<MultiNotificationListItem>();
        /// <summary>
        /// Holds whatever objects the list reports as picked; DeleteCommand acts only on the
        /// MultiNotificationListItem entries among them.
        /// </summary>
        RangeObservableCollection<object> _selectedItems = new RangeObservableCollection<object>();
        string _title;
        string _message = string.Empty;
        string _recipientsText = string.Empty;
        bool _isBusy;
        bool _isInEditMode;
        /// <summary>
        /// True until the first OnAppearing, so the load the constructor already did isn't repeated
        /// at once.
        /// </summary>
        bool _isInitial = true;
        ICommand _editCommand;
        ICommand _cancelCommand;
        ICommand _deleteCommand;
        ICommand _sendCommand;
        ICommand _selectItemCommand;
        ICommand _selectRecipientsCommand;
        ICommand _messageEditorFocusedCommand;

        /// <summary>
        /// threadId, personId and type are the thread key of AllNotificationsListViewModel; the
        /// NewThread pair opens an empty conversation that asks for its recipients.
        /// </summary>
        public PersonNotificationsViewModel(DbAccessLayerContainer dalContainer, int threadId, int personId, NotificationType type)
        {
            _dalContainer = dalContainer;
            _threadId = threadId;
            _personId = personId;
            _type = type;
            // An existing thread answers its own person, so RecipientsSelected is true from the
            // start.
            if (!IsNewThread)
                _recipientIds = new List<int> { personId };
            _selectedItems.CollectionChanged += SelectedItems_CollectionChanged;
            Load();
            ApplyOnSyncHandlers();
        }

        #region Properties

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer
        {
            get { return _dalContainer; }
            set
            {
                _dalContainer = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Both parts must carry the NewThread value; once SendCommand changes _personId, this is
        /// false even though _threadId is unchanged.
        /// </summary>
        bool IsNewThread => _threadId == (int)UnlistedThreads.NewThread && _personId == (int)UnlistedThreads.NewThread;

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<MultiNotificationListItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged();
            }
        }

        public RangeObservableCollection<object> SelectedItems => _selectedItems;

        public bool HasSelectedItems => SelectedItems.Count > 0;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public bool IsInEditMode
        {
            get { return _isInEditMode; }
            set
            {
                _isInEditMode = value;
                // Entering and leaving edit mode both start with no selection; clearing raises
                // HasSelectedItems through the collection handler.
                SelectedItems.Clear();
                OnPropertyChanged();
                OnPropertyChanged(nameof(CanSend));
            }
        }

        /// <summary>
        /// Only threads between people can be answered (not the app's own notifications), and only
        /// once they have recipients.
        /// </summary>
        public bool CanSend => !IsInEditMode && (_type == (NotificationType)(int)UnlistedThreads.NewThread || IsNewThread);

        public bool RecipientsSelected => _recipientIds.Count > 0;

        public string RecipientsText
        {
            get { return _recipientsText; }
            set
            {
                _recipientsText = value;
                OnPropertyChanged();
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(HasMessage));
            }
        }

        public bool HasMessage => !string.IsNullOrWhiteSpace(Message);

        public bool KeepMessageEditorOpen => HasMessage;

        public bool AndroidSoftInputDoResize => true;

        /// <summary>
        /// Handed in by the list: run with an item, it scrolls to that item.
        /// </summary>
        public ICommand ScrollToItemEndCommand { get; set; }

        /// <summary>
        /// Handed in by the message editor: run, it focuses the editor.
        /// </summary>
        public ICommand FocusCommand { get; set; }

        public string EditText => _amsStrings.Edit;
        public string CancelText => _amsStrings.Cancel;
        public string DeleteText => _amsStrings.Delete;
        public string SendText => _amsStrings.Send;
        public string AddText => _amsStrings.Add;
        public string ToText => _amsStrings.To + ":";
        public string MessagePlaceholder => _amsStrings.Message;

        #endregion

        #region Commands

        public ICommand EditCommand => _editCommand ?? (_editCommand = _commandFactory.Create((object nothing) =>
        {
            IsInEditMode = true;
        }));

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = _commandFactory.Create((object nothing) =>
        {
            IsInEditMode = false;
        }));

        /// <summary>
        /// Deletes the picked messages for this user (sender or recipient side) and syncs once.
        /// </summary>
        public ICommand DeleteCommand => _deleteCommand ?? (_deleteCommand = _commandFactory.Create(async (object nothing) =>
        {
            // A snapshot is taken before the dialogs are awaited, and only list items among the
            // picks count.
            var selected = SelectedItems.OfType<MultiNotificationListItem>().ToList();
            if (selected.Count == 0)
            {
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.PleaseSelectMessagesToDelete, _amsStrings.OK);
                return;
            }
            if (!await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Confirm, _amsStrings.AreYouSureYouWantToDeleteThisItem, _amsStrings.Yes, _amsStrings.No))
                return;
            using (var dal = DALContainer.OpenDAL())
            {
                // Each message is deleted in the store and removed from the bubbles within the
                // same DAL; the sync below runs once for all of them.
                foreach (var item in selected)
                {
                    AllNotificationsListViewModel.Delete(dal, DALContainer.UserContext, item.Notification);
                    Items.Remove(item);
                }
            }
            // Leaving edit mode also clears the selection.
            IsInEditMode = false;
            await SyncNotificationsToAMS(DALContainer, _reachability, _platformApp);
        }));

        /// <summary>
        /// In edit mode a tap picks or unpicks the message.
        /// </summary>
        public ICommand SelectItemCommand => _selectItemCommand ?? (_selectItemCommand = _commandFactory.Create((object item) =>
        {
            // Outside edit mode a tap does nothing here; each change to the selection raises
            // HasSelectedItems.
            if (IsInEditMode && item != null)
            {
                if (SelectedItems.Contains(item))
                    SelectedItems.Remove(item);
                else
                    SelectedItems.Add(item);
            }
        }));

        /// <summary>
        /// Picks the recipients of a new thread from the people the user may see.
        /// </summary>
        public ICommand SelectRecipientsCommand => _selectRecipientsCommand ?? (_selectRecipientsCommand = _commandFactory.Create(async (object nothing) =>
        {
            var selectPersonParams = new SelectPersonParams
            {
                Title = _amsStrings.SelectUser,
                AllowMultiSelect = true,
                AllowSingleSelect = true,
                AllowedShowModes = new List<AssessmentDefaultShowMode> { AssessmentDefaultShowMode.AllEditablePeople, AssessmentDefaultShowMode.CurrentUserTeam },
                FilterOptions = new PersonFilterOptions { ShowMode = AssessmentDefaultShowMode.AllEditablePeople },
                DisallowedPersonIds = new List<int> { DALContainer.UserContext.User },
                SelectedPersonIds = _recipientIds.ToList(),
                SelectText = _amsStrings.Select
            };
            var selectPerson = new SelectPersonViewModel(DALContainer, selectPersonParams);
            // A pick ends the choice: the recipients are taken over and the picker page pops
            // itself off its own navigation.
            selectPerson.SelectedPersonItemChanged += async (s, e) =>
            {
                SetRecipients(e.Item);
                await selectPerson.NavigationManager.GetNavigation().PopAsync();
            };
            await NavigationManager.GetNavigation().PushAsync(selectPerson);
        }));

        public ICommand MessageEditorFocusedCommand => _messageEditorFocusedCommand ?? (_messageEditorFocusedCommand = _commandFactory.Create((object nothing) =>
        {
            ScrollToLast();
        }));

        /// <summary>
        /// Writes one message per recipient to the local store, queues them for upload and syncs.
        /// </summary>
        public ICommand SendCommand => _sendCommand ?? (_sendCommand = _commandFactory.Create(async (object nothing) =>
        {
            if (!HasMessage)
                return;
            if (!RecipientsSelected)
            {
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.PleaseSelectAtLeastOnePerson, _amsStrings.OK);
                return;
            }
            IsBusy = true;
            using (var dal = DALContainer.OpenDAL())
            {
                var userContext = DALContainer.UserContext;
                // The sender is fetched together with the recipients in one call, so each message
                // can carry the sender's first and last name.
                var persons = dal.GetPersonsByPersonIds(null, _recipientIds.Concat(new[] { userContext.User }).Distinct().ToList()).ToDictionary(x => x.PersonId);
                persons.TryGetValue(userContext.User, out Person me);
                var now = DateTime.UtcNow;
                foreach (var recipientId in _recipientIds)
                {
                    // A recipient with no loaded person gets an empty email address instead of
                    // failing.
                    persons.TryGetValue(recipientId, out Person recipient);
                    // Each recipient gets a separate message with its own number from
                    // GetNextNumber, all sharing one timestamp. The subject is the first 50
                    // characters: a 120-character message gives a 50-character subject, while a
                    // 30-character one keeps its whole text.
                    var notification = new Notification
                    {
                        NotificationId = dal.GetNextNumber(AutoNumberType.Notification, 1),
                        Type = (int)UnlistedThreads.NewThread,
                        ThreadId = (int)UnlistedThreads.NewThread,
                        SenderId = userContext.User,
                        RecipientId = recipientId,
                        Email = recipient?.Email ?? string.Empty,
                        FirstName = me?.FirstName ?? string.Empty,
                        LastName = me?.LastName ?? string.Empty,
                        Subject = Message.Length > 50 ? Message.Substring(0, 50) : Message,
                        Content = Message,
                        DateSentUtc = now,
                        Mechanism = NotificationMechanism.PushNotification,
                        IsRead = false,
                        ModifiedById = userContext.User,
                        DateModifiedUTC = now
                    };
                    NotificationOrm.AddNew(notification, dal.Orm);
                    // Queues the message's record so the next sync uploads it.
                    SyncParams.WritePendingUpload(dal, notification.RecordData);
                }
            }
            // Clearing the editor also raises HasMessage.
            Message = string.Empty;
            // A new thread with one recipient is that person's thread from now on.
            if (IsNewThread && _recipientIds.Count == 1)
            {
                // IsNewThread turns false here, so Load below reads the thread keyed by that
                // person. With two or more recipients the view stays a new thread and Load shows
                // no messages.
                _personId = _recipientIds[0];
            }
            Load();
            // IsBusy covers only the local writes and the reload, not the sync.
            IsBusy = false;
            await SyncNotificationsToAMS(DALContainer, _reachability, _platformApp);
        }));

        #endregion

        #region Methods

        void SetRecipients(IList<int> personIds)
        {
            // Copied, so the picker's list and this one don't share later changes.
            _recipientIds = personIds.ToList();
            using (var dal = DALContainer.OpenDAL())
            {
                var persons = dal.GetPersonsByPersonIds(null, _recipientIds).ToDictionary(x => x.PersonId);
                // Ids with no loaded person give empty names, which are dropped before joining;
                // three ids with one unknown show two names.
                RecipientsText = string.Join(", ", _recipientIds.Select(x => persons.TryGetValue(x, out Person p) ? PersonHelper.GetName(p) : string.Empty).Where(x => x.Length > 0));
            }
            OnPropertyChanged(nameof(RecipientsSelected));
            OnPropertyChanged(nameof(CanSend));
            // FocusCommand is set by the editor view and may still be null.
            FocusCommand?.Execute(null);
        }

        /// <summary>
        /// Reads the thread's messages, oldest first, and marks those received as read.
        /// </summary>
        public void Load()
        {
            var userContext = DALContainer.UserContext;
            var me = userContext.User;
            List<Notification> notifications;
            Dictionary<int, Person> persons;
            bool changed;
            using (var dal = DALContainer.OpenDAL())
            {
                // A new thread has nothing stored yet; an existing one takes only the group whose
                // key is exactly this thread, person and type.
                notifications = IsNewThread
                    ? new List<Notification>()
                    : AllNotificationsListViewModel.GetNotificationsGroupedByThreads(me, dal)
                        .Where(x => x.Key.Item1 == _threadId && x.Key.Item2 == _personId && x.Key.Item3 == _type)
                        .SelectMany(x => x).OrderBy(x => x.DateSentUtc).ToList();
                // Names are needed for every sender and recipient, for the chosen recipients and
                // for the user.
                var ids = notifications.Select(x => x.SenderId).Concat(notifications.Select(x => x.RecipientId)).Concat(_recipientIds).Concat(new[] { me }).Distinct().ToList();
                persons = dal.GetPersonsByPersonIds(null, ids).ToDictionary(x => x.PersonId);
                // Only messages the user received are marked; changed reports whether any read
                // flag was written.
                changed = AllNotificationsListViewModel.MarkAsRead(dal, userContext, notifications.Where(x => x.RecipientId == me).ToList());
            }
            var names = AMSApp.Helpers.NotificationItem.GetNamesDictionaryFromNotifications(notifications);
            var items = notifications.Select(x => new MultiNotificationListItem(x, me, persons, names, _amsStrings)).ToList();
            // An app notification's thread key carries person -1, no person: it names no participant.
            var participants = notifications.SelectMany(x => new[] { x.SenderId, x.RecipientId }).Concat(_recipientIds).Where(x => x != me && x != -1).Distinct().ToList();
            // A new thread without participants is titled with the New and Message strings;
            // otherwise the title lists the other participants.
            var title = IsNewThread && participants.Count == 0
                ? _amsStrings.New + " " + _amsStrings.Message
                : AMSApp.Helpers.NotificationItem.GetParticipantsText(persons, me, participants, names);
            // For an existing thread, the To line names every other participant, using
            // GetPersonNameOrUknown's fallback for a person not loaded.
            if (!IsNewThread && _recipientIds.Count > 0)
                RecipientsText = string.Join(", ", participants.Select(x => AMSApp.Helpers.NotificationItem.GetPersonNameOrUknown(persons, x, names)));

            // Load is also called from event handlers, so all bound state is set on the main
            // thread, and the scroll runs only after the new bubbles are in place.
            _device.BeginInvokeOnMainThread(() =>
            {
                Title = title;
                Items = new ObservableCollection<MultiNotificationListItem>(items);
                ScrollToLast();
            });
            if (changed)
            {
                // The read flags are synced in the background without being awaited, so Load
                // returns at once.
                Task.Run(async () => await SyncNotificationsToAMS(DALContainer, _reachability, _platformApp));
            }
        }

        void ScrollToLast()
        {
            var last = Items.LastOrDefault();
            // Scrolls only when the view has handed in a command that accepts the item.
            if (last != null && ScrollToItemEndCommand != null && ScrollToItemEndCommand.CanExecute(last))
                ScrollToItemEndCommand.Execute(last);
        }

        void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(HasSelectedItems));
        }

        public Task OnAppearing()
        {
            if (!_isInitial)
                Load();
            _isInitial = false;
            return Task.CompletedTask;
        }

        public void OnParentSet(bool parentIsNull)
        {
            // Detaching from the page stops the reloads; attaching it again restores them.
            if (parentIsNull)
            {
                _platformApp.ReceivedNotification -= PlatformApp_ReceivedNotification;
                DALContainer.SyncSucceeded -= DALContainer_SyncSucceeded;
            }
            else
                ApplyOnSyncHandlers();
        }

        void ApplyOnSyncHandlers()
        {
            // Removing before adding keeps each handler attached once, even when both the
            // constructor and OnParentSet call this.
            _platformApp.ReceivedNotification -= PlatformApp_ReceivedNotification;
            _platformApp.ReceivedNotification += PlatformApp_ReceivedNotification;
            DALContainer.SyncSucceeded -= DALContainer_SyncSucceeded;
            DALContainer.SyncSucceeded += DALContainer_SyncSucceeded;
        }

        void PlatformApp_ReceivedNotification(object sender, EventArgs e)
        {
            Load();
        }

        void DALContainer_SyncSucceeded(object sender, TypedEventArgs<DbSyncResults> e)
        {
            // The page's busy state reads DALContainer.IsSyncInProgress, which raises no change itself.
            OnPropertyChanged(nameof(DALContainer));
            // Also after an upload: the sync stores a message sent from here under the server's id.
            Load();
        }

        /// <summary>
        /// Uploads the pending notification changes and fetches new ones, then sets the app badge
        /// to the unread count. Offline, only the badge is updated; the changes stay queued.
        /// </summary>
        public static async Task SyncNotificationsToAMS(DbAccessLayerContainer dalContainer, IReachability reachability, IPlatformApp platformApp)
        {
            SyncParams syncParams;
            using (var dal = dalContainer.OpenDAL())
            {
                // The badge is refreshed from the local store first, so it is updated even when no
                // sync follows.
                platformApp.ApplicationBadgeNumber = MenuViewModel.GetBadgeCount(dal, dalContainer.UserContext.GetStore(), dalContainer.UserContext);
                syncParams = SyncParams.GetSyncAllSyncParams(dal);
            }
            // With no network, or with a sync already running, the pending changes wait for a
            // later sync.
            if (reachability.IsNetworkAvailable && !dalContainer.IsSyncInProgress)
            {
                // The params keep every pending row read above; only FetchTables is narrowed to
                // the notification table.
                syncParams.FetchTables = new[] { DbTable.Notification };
                await SyncQueue.EnqueueMessage(syncParams, false, dalContainer);
            }
        }

        /// <summary>
        /// Opens the match centre: the conversations of the given matches in the video viewer.
        /// activeTabIndex 28 opens it at its first tab.
        /// </summary>
        public static async Task OpenMatchCenter(DbAccessLayerContainer dalContainer, IList<Match> matches, INavigationManager navigationManager, int activeTabIndex, IPlatformApp platformApp)
        {
            string title;
            using (var dal = dalContainer.OpenDAL())
            using (var gaDataAccess = dalContainer.OpenGADataAccess())
            {
                var productParams = AppProductParams.GetProductParams(dal, dalContainer.UserContext.Region);
                // Whether the product is cricket changes how each match is described.
                var isCricket = MenuHelper.IsCricket(productParams, platformApp);
                var clubIdToName = CommonAMSData.LoadClubIdToName(gaDataAccess, matches);
                // The title joins the descriptions of the matches with commas; both data accesses
                // are closed before navigating.
                title = string.Join(", ", CommonAMSData.LoadMatchIdToDescriptionAMS(matches, isCricket, clubIdToName).Values);
            }
            // The viewer opens in conversation mode on the given match ids, with the playlist
            // shown; the local video file names are read before the page is built.
            var parameters = new GameAnalysisVideoViewerViewModelParams
            {
                DALContainer = dalContainer,
                Mode = GameAnalysisVideoViewerViewModel.VideoPlayerMode.Conversation,
                Title = title,
                ShowPlaylist = true,
                EntityIds = matches.Select(x => x.MatchId).ToList(),
                ConversationEntityType = ConversationEntityType.Match,
                LocalVideoFilenames = await GameAnalysisVideoViewerViewModelParams.GetLocalVideoFilenames(),
                ActiveTabIndex = activeTabIndex
            };
            await navigationManager.GetNavigation().PushAsync(new GameAnalysisVideoViewerViewModel(parameters));
        }

        /// <summary>
        /// Turns the server's answer to a video request into the streaming paths and offsets of
        /// each requested row: answer i belongs to request item i, and within it each angle is
        /// keyed by its angle text. A request for a match and a file is stored by row, one for a
        /// match alone by match and period, one for a file alone by file name.
        /// </summary>
        public static StreamingInfoSource GetStreamingInfo(VideoUrlResponseItem result, IList<VideoUrlRequestItem> items)
        {
            var source = new StreamingInfoSource();
            // A missing answer or angle list gives an empty source rather than an error.
            if (result == null || result.Angles == null)
                return source;
            // Request and answer are paired by position, and the loop stops at the shorter of the
            // two, so extra entries on either side are ignored.
            for (int i = 0; i < items.Count && i < result.Angles.Count; i++)
            {
                var item = items[i];
                var paths = new Dictionary<string, IList<VideoStreamingPath>>();
                var offsetSecs = new Dictionary<string, double>();
                var angles = result.Angles[i];
                for (int index = 0; index < angles.Count; index++)
                {
                    var angle = angles[index];
                    // The angle text comes from the angle's position in the answer, so the order
                    // of the angles decides their keys.
                    var angleText = GetAngleTextByIndex(index);
                    if (angle.StreamingPaths != null)
                        paths[angleText] = angle.StreamingPaths.Select(z => new VideoStreamingPath(z)).ToList();
                    offsetSecs[angleText] = angle.VideoOffsetSecs;
                }
                var info = new VideoStreamingInfo { Paths = paths, OffsetSecs = offsetSecs };
                // Zero, negative ids and FP.UnknownId all count as no match.
                var hasMatch = item.MatchId > 0 && item.MatchId != FP.UnknownId;
                var hasFile = !string.IsNullOrEmpty(item.FileName);
                // A later request with the same key overwrites an earlier one, and a request with
                // neither a match nor a file is dropped. For example, match 5, period 1 and no
                // file go into MatchStreamingInfo under (5, 1).
                if (hasMatch && hasFile)
                    source.RowStreamingInfo[new RowStreamingInfoKey(item.MatchId, item.PeriodId, item.FileName)] = info;
                else if (hasMatch)
                    source.MatchStreamingInfo[new MatchStreamingInfoKey(item.MatchId, item.PeriodId)] = info;
                else if (hasFile)
                    source.FilenameStreamingInfo[item.FileName] = info;
            }
            return source;
        }

        /// <summary>
        /// Which video a row plays: its match and period, or its file, or both.
        /// </summary>
        public sealed class StreamingInfoKey : IEquatable<StreamingInfoKey>
        {
            public StreamingInfoKey(int matchId, int periodId, string filename)
            {
                MatchId = matchId;
                PeriodId = periodId;
                // A null file name is stored as empty, so null and empty keys compare equal and
                // hash alike.
                Filename = filename ?? string.Empty;
            }

            public int MatchId { get; private set; }
            public int PeriodId { get; private set; }
            public string Filename { get; private set; }

            public bool Equals(StreamingInfoKey other)
            {
                // All three parts must match; file names are compared with case-sensitive ordinal
                // string equality.
                return other != null && MatchId == other.MatchId && PeriodId == other.PeriodId && Filename == other.Filename;
            }

            public override bool Equals(object obj) => Equals(obj as StreamingInfoKey);

            /// <summary>
            /// Hashes the same three parts Equals compares, so equal keys always get equal hash
            /// codes.
            /// </summary>
            public override int GetHashCode() => HashCode.Combine(MatchId, PeriodId, Filename);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
