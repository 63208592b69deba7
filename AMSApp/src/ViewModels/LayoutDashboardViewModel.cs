/*
 * View model for a dashboard of layout tiles over a store-specific background image, loaded
 * through the data access container and the list item loader. OnAppearing subscribes to
 * SyncSucceeded and loads, so each later successful sync reloads the dashboard on the main thread
 * until OnDisappearing unsubscribes. Load reads the current store from the user context, rebuilds
 * the background path only when the store's background stored-file id changed, caches stored files
 * by id, and then merges the loader's layout items into the existing Layouts collection.
 * RefreshCommand syncs and then loads, and ClickCommand raises ItemSelected for the selected item.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using AMSApp.Helpers;
using System.Threading.Tasks;

namespace AMSApp.ViewModels
{
    public class LayoutDashboardViewModel : INotifyPropertyChanged, ISupportNavigationManager, IDisposable, ISupportAppearing, ISupportDisappearing
    {
        /// <summary>
        /// Keyed by StoredFileId and replaced on every Load; ToDictionary throws if two stored
        /// files share an id.
        /// </summary>
        Dictionary<int, StoredFile> _storedFiles = new Dictionary<int, StoredFile>();
        ICommandFactory _commandFactory = AMSApp.Helpers.Resolver.Resolve<ICommandFactory>();
        ICommand _refreshCommand;
        bool _isRefreshing;
        ICommand _sync;
        DbAccessLayerContainer _dalContainer;
        ObservableCollection<ITileListItem> _layouts;
        string _backgroundImagePath;
        string _title;
        IFPDevice _device;

        public AMSApp.Helpers.INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer
        {
            get { return _dalContainer; }
            set
            {
                _dalContainer = value;
                OnPropertyChanged(nameof(DALContainer));
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                // Created once and cached, so every binding gets the same command. IsRefreshing is
                // raised around the sync so a bound busy indicator follows it, and Load afterwards
                // shows the synced data.
                _refreshCommand = _refreshCommand ?? _commandFactory.Create(async x =>
                {
                    this.IsRefreshing = true;
                    SyncResult syncResult = await this.DALContainer.Sync();
                    this.IsRefreshing = false;
                    await this.Load();
                });

                return _refreshCommand;
            }
        }

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        /// <summary>
        /// Cached the same way as RefreshCommand; NavigationManager must be set before this runs,
        /// because it supplies the dialog passed to SyncHelper.
        /// </summary>
        public ICommand Sync => _sync = _sync ?? _commandFactory.Create(async s =>
                {
                    await SyncHelper.Sync(_dalContainer, Reachability, NavigationManager.GetDialog(), AMSStrings);
                });

        public string SyncLabel => AMSStrings.Sync;

        public string SyncHelpText => AMSStrings.SyncHelpText;

        public ObservableCollection<ITileListItem> Layouts
        {
            get { return _layouts; }
            set
            {
                _layouts = value;
                OnPropertyChanged(nameof(Layouts));
            }
        }

        public string BackgroundImagePath
        {
            get { return _backgroundImagePath; }
            set
            {
                _backgroundImagePath = value;
                OnPropertyChanged(nameof(BackgroundImagePath));
            }
        }

        public IListItem SelectedItem { get; set; }

        public ICommand ClickCommand { get; set; }
        public IReachability Reachability { get; set; }

        public event ItemSelectedEventHandler ItemSelected;

        public delegate void ItemSelectedEventHandler(object sender, TypedEventArgs<IListItem> e);

        public SiteParametersContext Store { get; set; }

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
        /// Resolved when the object is built and shared by the sync command and the sync label and
        /// help text.
        /// </summary>
        public IAMSStrings AMSStrings = AMSApp.Helpers.Resolver.Resolve<IAMSStrings>();

        void OnLayoutChanged(IListItem layoutItem)
        {
            if (ItemSelected != null)
            {
                this.ItemSelected(this, new TypedEventArgs<IListItem>(layoutItem));
            }
        }

        void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // Copying the handler to a local first means an unsubscribe between the null check and
            // the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public IListItemLoader ItemLoader { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Layouts is created here so ReloadTiles always has a collection to merge into. Store
        /// starts null, so the first Load always counts the background image as changed.
        /// </summary>
        public LayoutDashboardViewModel(DbAccessLayerContainer dalContainer, IFPDevice device, IListItemLoader listItemLoader, string title)
        {
            this.ItemLoader = listItemLoader;
            _device = device;
            Reachability = Helpers.Resolver.Resolve<IReachability>();
            this.BackgroundImagePath = string.Empty;
            this.Title = title;
            this.Layouts = new ObservableCollection<ITileListItem>();
            this.DALContainer = dalContainer;
            // The execute delegate raises ItemSelected only when SelectedItem is set. The
            // can-execute delegate always returns true.
            this.ClickCommand = _commandFactory.Create(delegate (object nothing)
            {
                if (this.SelectedItem != null)
                    this.OnLayoutChanged(this.SelectedItem);
            }, delegate (object nothing)
            {
                return true;
            });
        }

        public async Task OnAppearing()
        {
            // Removing before adding keeps exactly one subscription, even when OnAppearing runs
            // several times without OnDisappearing.
            this.DALContainer.SyncSucceeded -= HandleSyncSucceeded;
            this.DALContainer.SyncSucceeded += HandleSyncSucceeded;

            await this.Load();
        }

        public void OnDisappearing()
        {
            this.DALContainer.SyncSucceeded -= HandleSyncSucceeded;
        }

        void HandleSyncSucceeded(object sender, EventArgs e)
        {
            // The reload is posted to the main thread through the device because Load changes
            // bound properties and the Layouts collection.
            _device.BeginInvokeOnMainThread(async () => await this.Load());
        }

        static bool HasBackgroundImageChanged(SiteParametersContext oldStore, SiteParametersContext newStore)
        {
            // With no previous store the result stays true, so the first load sets the image. For
            // example, old id 5 and new id 5 give false, while old 5 and new 7 give true.
            bool result = true;
            if (oldStore != null)
            {
                result = oldStore.IOSAssessmentEntryAppBackgroundImageStoredFileId != newStore.IOSAssessmentEntryAppBackgroundImageStoredFileId;
            }

            return result;
        }

        public static bool IsStoredFileForBackgroundImage(SiteParametersContext store, int storedFileId)
        {
            if (store.IOSAssessmentEntryAppBackgroundImageStoredFileId == storedFileId)
            {
                return true;
            }

            return false;
        }

        public void ForceReloadBackgroundImage(IDataAccess dal)
        {
            // The path is only set when a store is loaded and its id is not FP.UnknownId;
            // otherwise BackgroundImagePath keeps its old value, which starts empty. The path is
            // built from the stored site id and the file name derived from the id.
            if (this.Store != null && this.Store.IOSAssessmentEntryAppBackgroundImageStoredFileId != FP.UnknownId)
            {
                this.BackgroundImagePath = StoredFileHelper.GetStoredFileFullPath(DALContainer.Preferences.GetStoredSiteId(), StoredFileHelper.GetStoredFileName(Store.IOSAssessmentEntryAppBackgroundImageStoredFileId));
            }
        }

        public async Task Load()
        {
            // The old store is captured before Store is overwritten, so change detection compares
            // the previous store with the new one.
            SiteParametersContext previousStore = Store;
            using (IAppDataAccess dataAccess = this.DALContainer.OpenDAL())
            {
                Store = DALContainer.UserContext.GetStore();

                if (HasBackgroundImageChanged(previousStore, Store))
                    ForceReloadBackgroundImage(dataAccess);

                _storedFiles = ItemLoader.GetStoredFiles(dataAccess).ToDictionary(x => x.StoredFileId);
            }
            // Runs after the using block has disposed its data access, so ReloadTiles opens its
            // own.
            await ReloadTiles();
        }

        async Task ReloadTiles()
        {
            // The loader's items are merged into the existing Layouts instance with x.Value as the
            // selector and an empty per-pair callback, so views bound to Layouts keep the same
            // collection.
            using (IAppDataAccess dal = this.DALContainer.OpenDAL())
            {
                (await this.ItemLoader.GetLayoutItems(dal)).UpdateItems(Layouts, x => x.Value, delegate (ITileListItem x, ITileListItem y)
                {
                });
            }
        }

        public void Dispose()
        {
            // Only tiles that implement IDisposable are disposed; the others are skipped and the
            // collection is not cleared.
            foreach(ITileListItem tileListItem in Layouts)
            {
                (tileListItem as IDisposable)?.Dispose();
            }
        }
    }
}
