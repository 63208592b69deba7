/*
 * Lists the conversations of one entity type. The static GetItems does the reading: it opens the
 * data stores, filters the conversations to those the user may see, and builds one row per
 * conversation. The constructor fills Items straight from GetItems. Load, the method for every
 * later read, runs GetItems on the calling thread and hands the new collection to the main thread.
 * Appearing and parent changes are passed on to a SyncReloadHandlers that was given Load as its
 * callback. The refresh command reads only the local store, while the sync command syncs the
 * conversation tables first.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The conversations of one entity type that the user may see, newest first, each with its
    /// clip count and creator. Opening one shows its clips in the video viewer.
    /// </summary>
    public class ConversationListViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing, ISupportOnParentSet
    {
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IReachability _reachability = Resolver.Resolve<IReachability>();
        IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        IFPDevice _device = Resolver.Resolve<IFPDevice>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        DbAccessLayerContainer _dalContainer;
        /// <summary>
        /// Fixed for the life of the instance, so every reload reads the same entity type.
        /// </summary>
        readonly ConversationEntityType _entityType;
        ObservableCollection<ConversationItem> _items;
        bool _isRefreshing;
        SyncReloadHandlers _syncReload;
        ICommand _refreshCommand;
        ICommand _syncAllCommand;
        ICommand _openCommand;

        public ConversationListViewModel(DbAccessLayerContainer dalContainer, ConversationEntityType entityType)
        {
            _dalContainer = dalContainer;
            _entityType = entityType;
            // Filled directly instead of through Load, so the items are in place before binding
            // and no main-thread dispatch is needed.
            Items = new ObservableCollection<ConversationItem>(GetItems(dalContainer, entityType));
            // Load is passed as the callback, and these handlers decide when it runs after
            // appearing, parent changes and syncs.
            _syncReload = new SyncReloadHandlers(dalContainer, Load);
        }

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

        public string Title => _amsStrings.Conversations;

        public ObservableCollection<ConversationItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged();
                // HasItems is derived from Items, so it must be announced whenever the collection
                // is replaced.
                OnPropertyChanged(nameof(HasItems));
            }
        }

        /// <summary>
        /// The null check covers any time Items has not been assigned.
        /// </summary>
        public bool HasItems => Items != null && Items.Count > 0;

        public string EmptyText => _amsStrings.No + " " + _amsStrings.Conversations + " " + _amsStrings.Found;

        public string SyncLabel => _amsStrings.Sync;

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Pull to refresh reads the list again from the local store.
        /// </summary>
        public ICommand RefreshCommand => _refreshCommand ?? (_refreshCommand = _commandFactory.Create((object nothing) =>
        {
            IsRefreshing = true;
            // Load queues the new items on the main thread, so IsRefreshing can turn false before
            // the new rows appear.
            Load();
            IsRefreshing = false;
        }));

        /// <summary>
        /// Syncs the conversation tables; the list is read again when the sync succeeds.
        /// </summary>
        public ICommand SyncAllCommand => _syncAllCommand ?? (_syncAllCommand = _commandFactory.Create(async (object nothing) =>
        {
            // Only these five conversation tables are synced. The dialog service lets SyncHelper
            // show messages during the sync.
            await SyncHelper.Sync(_dalContainer, _reachability, NavigationManager.GetDialog(), _amsStrings,
                new[] { DbTable.Conversation, DbTable.ConversationThread, DbTable.ConversationThreadComment, DbTable.ConversationThreadRole, DbTable.ConversationLayout });
        }));

        /// <summary>
        /// Opens the conversation's clips in the video viewer.
        /// </summary>
        public ICommand OpenCommand => _openCommand ?? (_openCommand = _commandFactory.Create(async (object item) =>
        {
            var conversationItem = item as ConversationItem;
            // A parameter that is not a ConversationItem is ignored.
            if (conversationItem == null)
                return;
            var parameters = new GameAnalysisVideoViewerViewModelParams
            {
                DALContainer = DALContainer,
                Mode = GameAnalysisVideoViewerViewModel.VideoPlayerMode.Conversation,
                Title = conversationItem.Text,
                ShowPlaylist = true,
                EntityIds = new List<int> { conversationItem.Conversation.EntityId },
                ConversationEntityType = (ConversationEntityType)conversationItem.Conversation.EntityType,
                LocalVideoFilenames = await GameAnalysisVideoViewerViewModelParams.GetLocalVideoFilenames(),
            };
            await NavigationManager.GetNavigation().PushAsync(new GameAnalysisVideoViewerViewModel(parameters));
        }, (object item) => true));

        /// <summary>
        /// Reads the conversations of the type, keeps those whose match, group or folder the user
        /// may see, and counts each one's threads.
        /// </summary>
        public static IList<ConversationItem> GetItems(DbAccessLayerContainer dalContainer, ConversationEntityType entityType)
        {
            var userContext = dalContainer.UserContext;
            using (var dal = dalContainer.OpenDAL())
            using (var gaDataAccess = dalContainer.OpenGADataAccess())
            {
                var store = userContext.GetStore();
                // Restriction happens before sorting and counting, so conversations the user may
                // not see are never counted.
                var conversations = MatchViewCentreHelper.RestrictByEntityIds(dal, gaDataAccess, userContext.ToRoleMember(), store, dal.GetConversations(entityType).ToList(), FP.UnknownDate);
                // Each creator is looked up once, however many conversations share that creator.
                var creatorIds = conversations.Select(x => x.Creator).Distinct().ToList();
                var persons = dal.GetPersonsByPersonIds(null, creatorIds).ToDictionary(x => x.PersonId);
                // The Select runs lazily and calls dal inside its lambda, so the ToList must run
                // here, before the using blocks close the data stores. Each row makes its own
                // query to count threads.
                return conversations
                    .OrderByDescending(x => x.DateCreatedUtc)
                    .Select(x => new ConversationItem(x, userContext.User, x.Text)
                    {
                        ClipCount = dal.GetConversationThreads(x.Id).Count,
                        CreatorName = persons.TryGetValue(x.Creator, out Person person) ? PersonHelper.GetName(person) : string.Empty
                    })
                    .ToList();
            }
        }

        /// <summary>
        /// Reads the list on the calling thread and applies it on the main thread.
        /// </summary>
        public void Load()
        {
            var newItems = GetItems(_dalContainer, _entityType);
            // The whole collection is swapped on the main thread so bound views change only there.
            _device.BeginInvokeOnMainThread(() =>
            {
                Items = new ObservableCollection<ConversationItem>(newItems);
            });
        }

        public Task OnAppearing()
        {
            // SyncReloadHandlers handles appearing, and it may call Load.
            return _syncReload.OnAppearing();
        }

        public void OnParentSet(bool parentIsNull)
        {
            // parentIsNull is true when the page has been taken off its parent, and the handlers
            // use it to react.
            _syncReload.OnParentSet(parentIsNull);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
