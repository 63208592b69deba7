/*
 * Shows the user's reminders on the stored site and role, and opens a reminder page for a tapped
 * row or for a new reminder. The constructor points the resolved notification store at the stored
 * site id and the user's role membership, then loads. Load opens a data-access layer, reads the
 * layouts that have wizards and the reminders, and builds the rows. Assigning those rows through
 * the Items setter keeps the list and the empty state in step.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The user's reminders, one per assessment layout. A reminder opens for editing; the add
    /// button opens a new one. The list is read again each time the page appears, so edits show.
    /// </summary>
    public class SelectRemindersViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing
    {
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IFPNotificationStore _notificationStore = Resolver.Resolve<IFPNotificationStore>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        IList<IListItem> _items = new List<IListItem>();
        ICommand _selectReminderCommand;
        ICommand _showNewReminderCommand;

        public SelectRemindersViewModel(DbAccessLayerContainer dalContainer)
        {
            DALContainer = dalContainer;
            // These are set before Load runs, because Load hands this store to
            // Reminder.GetReminders.
            _notificationStore.SiteId = dalContainer.Preferences.GetStoredSiteId();
            _notificationStore.RoleMembershipId = dalContainer.UserContext.RoleMembership;
            Load();
        }

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer { get; set; }

        public IList<IListItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged();
                // HasItems is derived from Items, so it is raised with it. Otherwise a view bound
                // to HasItems would keep showing the old empty state.
                OnPropertyChanged(nameof(HasItems));
            }
        }

        public bool HasItems => Items.Count > 0;

        public string RemindersText => _amsStrings.Reminders;

        public string AddText => _amsStrings.Add;

        /// <summary>
        /// The three strings are joined with single spaces, in that order.
        /// </summary>
        public string EmptyText => _amsStrings.No + " " + _amsStrings.Reminders + " " + _amsStrings.Found;

        /// <summary>
        /// The row's value is the reminder's layout id, which is how reminders are looked up.
        /// </summary>
        public ICommand SelectReminderCommand => _selectReminderCommand ?? (_selectReminderCommand = _commandFactory.Create(async (object item) =>
        {
            var listItem = item as IListItem;
            // A parameter that is not a list item, including null, does nothing.
            if (listItem == null)
                return;
            await NavigationManager.GetNavigation().PushAsync(new ReminderViewModel(DALContainer, listItem.Value));
        }));

        public ICommand ShowNewReminderCommand => _showNewReminderCommand ?? (_showNewReminderCommand = _commandFactory.Create(async (object nothing) =>
        {
            // FP.UnknownId is passed where a selected row passes its layout id.
            await NavigationManager.GetNavigation().PushAsync(new ReminderViewModel(DALContainer, FP.UnknownId));
        }));

        public void Load()
        {
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                var layouts = dal.GetAssessmentLayoutsWithWizards().ToList();
                var reminders = Reminder.GetReminders(dal, DALContainer.UserContext, _notificationStore);
                // Assigning through the setter replaces the whole list and raises both Items and
                // HasItems, so bindings refresh after every load.
                Items = Reminder.GetReminderListItems(_amsStrings, layouts, reminders);
            }
        }

        public Task OnAppearing()
        {
            Load();
            return Task.CompletedTask;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no argument the caller's member name is used; for example, the Items setter raises
        /// "Items".
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
