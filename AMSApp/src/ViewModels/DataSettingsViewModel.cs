/*
 * Backs a settings page whose items arrive already grouped from the caller. The OK command
 * flattens the groups and refuses to go on while a sync runs or while any item reports a
 * validation message; otherwise it raises OnOK with every item. Cancel pops the page. The
 * container and items setters raise PropertyChanged so a bound view refreshes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.App;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// A page of settings in groups (preferences, debug switches). OK checks every item and hands
    /// them all to OnOK, whose handler stores them; the page itself stores nothing.
    /// </summary>
    public class DataSettingsViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        DbAccessLayerContainer _dalContainer;
        IList<Grouping<string, ISettingItem>> _items;
        ICommand _okCommand;
        ICommand _cancelCommand;

        /// <summary>
        /// Raised only from OKCommand, once the sync and validation checks pass, with the flattened
        /// list of every item in group order.
        /// </summary>
        public event EventHandler<TypedEventArgs<List<ISettingItem>>> OnOK;

        /// <summary>
        /// Title has no change notification, so a later change to it is not pushed to a bound view.
        /// </summary>
        public DataSettingsViewModel(DbAccessLayerContainer dalContainer, IList<Grouping<string, ISettingItem>> items, string title)
        {
            _dalContainer = dalContainer;
            _items = items;
            Title = title;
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

        public string Title { get; set; }

        public IList<Grouping<string, ISettingItem>> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged();
            }
        }

        public string OKText => _amsStrings.OK;

        public string CancelText => _amsStrings.Cancel;

        /// <summary>
        /// Items whose IsValid holds a message stop the save and show their messages; otherwise
        /// every item goes to OnOK. Nothing is saved while a sync runs.
        /// </summary>
        public ICommand OKCommand => _okCommand ?? (_okCommand = _commandFactory.Create(async (object nothing) =>
        {
            // A null container skips the sync check, so a page built without one goes straight to
            // validation.
            if (DALContainer != null && DALContainer.IsSyncInProgress)
            {
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.SyncInProgress, _amsStrings.PleaseWaitUntilTheSyncProcessHasCompleted, _amsStrings.OK);
                return;
            }
            // Flattens every group into one list in group order; an item placed in two groups
            // appears twice.
            var all = Items.SelectMany(x => x).ToList();
            // IsValid holds a message rather than a flag, and null or empty means valid. For
            // example, two items reporting "Required" and "Too long" give one alert whose text is
            // those two lines.
            var errors = all.Select(x => x.IsValid).Where(x => !string.IsNullOrEmpty(x)).ToList();
            if (errors.Count > 0)
            {
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, string.Join("\n", errors), _amsStrings.OK);
                return;
            }
            // With no subscriber, nothing is stored and the page stays open.
            OnOK?.Invoke(this, new TypedEventArgs<List<ISettingItem>>(all));
        }));

        /// <summary>
        /// Leaves the page without raising OnOK.
        /// </summary>
        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = _commandFactory.Create(async (object nothing) =>
        {
            await NavigationManager.GetNavigation().PopAsync();
        }));

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
