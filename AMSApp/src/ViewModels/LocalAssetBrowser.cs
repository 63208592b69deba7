/*
 * A view model that lists locally stored video files in a grid and offers per-item actions through
 * an action sheet. The constructor starts LoadAsync at once, and that method replaces Items with a
 * fresh collection from the video store. Both item commands lead to OnItemSelected, which asks the
 * store which actions are allowed, shows a dialog through NavigationManager and then runs rename,
 * delete or copy. NavigationManager is used without a null check, so it must be set before any
 * item action runs. Column layout comes from the display width and is re-announced whenever the
 * display raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Core;
using Xamarin.Essentials;
using Keyboard = FenlaNor.AMS.Xamarin.Core.Keyboard;

namespace AMSApp.ViewModels
{
    public class LocalAssetBrowser : INotifyPropertyChanged, ISupportNavigationManager
    {
        private IVideoStore _videoStore = Resolver.Resolve<IVideoStore>();

        public INavigationManager NavigationManager { get; set; }
        public DbAccessLayerContainer DALContainer { get; set; }

        private string _busyText;
        public string BusyText
        {
            get => _busyText;
            set
            {
                _busyText = value;
                OnPropertyChanged("BusyText");
            }
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        private IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IPlatformApp _app = Resolver.Resolve<IPlatformApp>();
        private RangeObservableCollection<LocalVideoFile> _items = new RangeObservableCollection<LocalVideoFile>();

        /// <summary>
        /// The setter swaps the whole collection and raises a change so bound views rebind.
        /// LoadAsync assigns a new instance, while Delete removes from the current one.
        /// </summary>
        public RangeObservableCollection<LocalVideoFile> Items
        {
            get => _items;
            set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }

        private ICommand _selectItemCommand;

        private LocalVideoFile _selectedItem;

        public LocalVideoFile SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Created once and cached. The parameter is cast to LocalVideoFile, so a non-null value of
        /// any other type throws InvalidCastException, and null is ignored by OnItemSelected.
        /// </summary>
        public ICommand SelectItemCommand =>
            _selectItemCommand ?? (_selectItemCommand = _commandFactory.Create(async s =>
            {
                await OnItemSelected((LocalVideoFile) s);
            }, nothing => true));

        private ICommand _clickItemCommand;

        /// <summary>
        /// Ignores its parameter and acts on SelectedItem instead.
        /// </summary>
        public ICommand ClickItemCommand =>
            _clickItemCommand ?? (_clickItemCommand = _commandFactory.Create(async nothing =>
            {
                await OnItemSelected(SelectedItem);
            }, nothing => true));

        private IDevice _device = Resolver.Resolve<IDevice>();

        /// <summary>
        /// Keeps each column at least 125 units wide. For example, a width of 400 gives Floor(3.2)
        /// = 3 columns, and ItemWidth is then 400 / 3 ≈ 133.3.
        /// </summary>
        public double ColumnCount => Math.Floor(_device.Display.ScaledWidth / 125);
        public double ItemWidth => _device.Display.ScaledWidth / ColumnCount;

        private async Task OnItemSelected(LocalVideoFile selectedItem)
        {
            if (selectedItem != null)
            {
                // Both permissions are checked before the sheet is shown, so only allowed choices
                // appear. When delete is not allowed, null is passed in place of the Delete
                // button.
                var canDelete = await _videoStore.CanDelete(selectedItem.FileName);
                var canRename = await _videoStore.CanRename(selectedItem.FileName);
                // Copy is offered only when the app runs in debug mode.
                bool showCopyCommand = _app.Debug;
                List<string> additionalButtons = new List<string>();
                if (canRename) additionalButtons.Add(_amsStrings.Rename);
                if (showCopyCommand) additionalButtons.Add(_amsStrings.CreateCopy);
                var action = await NavigationManager.GetDialog().DisplayActionSheet(_amsStrings.Options,
                    _amsStrings.Cancel,
                    canDelete ? _amsStrings.Delete : null,
                    additionalButtons.ToArray());
                // The result is compared with the same localized strings used as button labels.
                // Any other result, such as Cancel, matches no branch and does nothing.
                if (action == _amsStrings.Rename)
                {
                    await RenameAsync(selectedItem);
                }
                else if (action == _amsStrings.Delete)
                {
                    await Delete(selectedItem);
                }
                else if (action == _amsStrings.CreateCopy)
                {
                    BusyText = "Copying file";
                    var error = await _videoStore.Copy(selectedItem.FileName);
                    // Copy returns an error message, and null or empty means success. The list is
                    // reloaded in either case.
                    if (!String.IsNullOrEmpty(error))
                    {
                        await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, error, _amsStrings.OK);
                    }

                    await LoadAsync();
                }
            }
        }

        /// <summary>
        /// Checks CanDelete again because this public method can be called without going through
        /// the action sheet.
        /// </summary>
        public async Task Delete(LocalVideoFile selectedItem)
        {
            if (selectedItem != null)
            {
                if (await _videoStore.CanDelete(selectedItem.FileName))
                {
                    // The accept button is No and the cancel button is Yes, so a false result
                    // means the user chose Yes. Deletion goes ahead only then.
                    if (!await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Confirm, _amsStrings.AreYouSureYouWantToDeleteThisVideo, _amsStrings.No, _amsStrings.Yes))
                    {
                        if (await _videoStore.Delete(selectedItem.FileName))
                        {
                            // The item leaves the list only after the store reports success.
                            Items.Remove(selectedItem);
                        }
                        else
                        {
                            await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.UnableToDeleteTheSelectedVideo, _amsStrings.OK);
                        }
                    }
                }
            }
        }

        private async Task RenameAsync(LocalVideoFile selectedItem)
        {
            if (selectedItem != null)
            {
                // The prompt starts filled with the current name. A null result or the same name
                // leaves everything unchanged.
                var filename = await NavigationManager.GetDialog().DisplayPromptAsync(_amsStrings.Rename, _amsStrings.EnterNewFilename, "OK", "Cancel", null, -1, Keyboard.Chat, selectedItem.FileName);
                if (filename != null && !selectedItem.FileName.Equals(filename))
                {
                    _videoStore.Rename(selectedItem.FileName, filename);
                    // The in-memory name is set right after the store call, so the view shows the
                    // new name without a reload.
                    selectedItem.FileName = filename;
                }
            }
        }

        public LocalAssetBrowser(DbAccessLayerContainer dalContainer)
        {
            this.DALContainer = dalContainer;
            // The load starts without being awaited, and its task is kept in _initialLoad.
            _initialLoad = LoadAsync();
            _device.Display.PropertyChanged += Display_PropertyChanged;
        }

        /// <summary>
        /// Any display property change re-raises both derived layout properties.
        /// </summary>
        private void Display_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("ColumnCount");
            OnPropertyChanged("ItemWidth");
        }

        public async Task LoadAsync()
        {
            IsBusy = true;
            BusyText = _amsStrings.Loading;
            // The fetch runs through Task.Factory.StartNew. Unwrap makes the await wait for the
            // inner async lambda to finish, not just to start, so IsBusy is cleared only after
            // Items has been replaced.
            await Task.Factory.StartNew(async () =>
            {
                var files = await _videoStore.GetLocalVideoFiles(null);
                Items = new RangeObservableCollection<LocalVideoFile>(files);
            }).Unwrap();

            IsBusy = false;
            BusyText = string.Empty;
        }

        public string NoFilesOrFoldersFoundText => _amsStrings.NoFilesOrFoldersFound;

        private Task _initialLoad;
        public event PropertyChangedEventHandler PropertyChanged;

        public string Title => _amsStrings.LocalVideo;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
