/*
 * Edits a single reminder tied to an assessment layout. The page is in Add mode when created with
 * FP.UnknownId; otherwise it is in Edit mode, and the given layout id identifies the existing
 * reminder. The constructor points the notification store at the stored site and role membership,
 * loads layouts sorted by name, and either creates or loads the reminder; the Selected properties
 * then write straight into that reminder. Save and Delete change reminders through the
 * notification store, mark the reminder preference for upload, start a save and leave the page.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DalneTor.Core;
using FenlaNor.AMS.App;
using AMSApp.Helpers;
using System.Linq;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using System.Collections.Generic;
using FenlaNor.AMS.AMSData;
using System;
using System.Windows.Input;

namespace AMSApp.ViewModels
{
    public class ReminderViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        private DbAccessLayerContainer _dalContainer;
        private Reminder _reminder;
        private IList<IListItem> _layouts;
        private ICommand _saveCommand;
        private ICommand _cancelCommand;
        private ICommand _deleteCommand;
        /// <summary>
        /// Site parameters from the user context, read for the button colours.
        /// </summary>
        private SiteParametersContext _store;

        public INavigationManager NavigationManager { get; set; }
        public string OccursText { get { return _amsStrings.Occurs; } }
        public string TimeText { get { return _amsStrings.Time; } }
        public string DateText { get { return _amsStrings.Date; } }
        public string AssessmentLayoutText { get { return _amsStrings.AssessmentLayout; } }
        public string CancelText { get { return _amsStrings.Cancel; } }
        public string DeleteText { get { return _amsStrings.Delete; } }
        public string SaveText { get { return _amsStrings.Save; } }
        /// <summary>
        /// Initialised before the constructor body runs, so the constructor can set its SiteId and
        /// RoleMembershipId.
        /// </summary>
        private IFPNotificationStore _notificationStore = Resolver.Resolve<IFPNotificationStore>();
        /// <summary>
        /// Items whose Value is the integer form of a RepeatOption; SelectedRepeatOption converts
        /// between the two.
        /// </summary>
        public IEnumerable<IListItem> RepeatOptions { get; set; } = Reminder.GetRepeatOptionListItems();
        public DbAccessLayerContainer DALContainer
        {
            get
            {
                return _dalContainer;
            }
            set
            {
                _dalContainer = value;
                OnPropertyChanged("DALContainer");
            }
        }
        private IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        /// <summary>
        /// Joins the New or Edit string with the Reminder string, separated by a space; it is
        /// static, so it can be used without an instance.
        /// </summary>
        public static string GetTitle(IAMSStrings amsStrings, PageAction pageAction)
        {
            return (pageAction == PageAction.Add ? amsStrings.New : amsStrings.Edit) + " " + amsStrings.Reminder;
        }
        public string Title
        {
            get
            {
                return GetTitle(_amsStrings, this.PageAction);
            }
        }
        /// <summary>
        /// Deleting is offered only for an existing reminder.
        /// </summary>
        public bool IsDeleteEnabled
        {
            get
            {
                return this.PageAction == PageAction.Edit;
            }
        }
        /// <summary>
        /// The layout id the page was opened with. It never changes after construction, so it fixes
        /// Add or Edit mode and names the reminder to replace or delete even if the user picks
        /// another layout.
        /// </summary>
        private int _originalLayoutId = FP.UnknownId;
        /// <summary>
        /// Setting stores only the item's Value as the reminder's layout id; the getter maps it
        /// back through the loaded layouts.
        /// </summary>
        public IListItem SelectedLayout
        {
            get
            {
                return Reminder.GetReminderOrDefault(_reminder.LayoutId, _layouts);
            }
            set
            {
                _reminder.LayoutId = value.Value;
            }
        }
        /// <summary>
        /// Replaces only the date part and keeps the time of day, so a reminder at 09:30 moved to
        /// another day stays at 09:30.
        /// </summary>
        public DateTime SelectedDate
        {
            get
            {
                return _reminder.DateTime.Date;
            }
            set
            {
                TimeSpan timeSpan = _reminder.DateTime.TimeOfDay;
                _reminder.DateTime = value.Date;
                _reminder.DateTime += timeSpan;
            }
        }
        /// <summary>
        /// Replaces only the time of day on the current date, as the counterpart of SelectedDate.
        /// </summary>
        public TimeSpan SelectedTime
        {
            get
            {
                return _reminder.DateTime.TimeOfDay;
            }
            set
            {
                _reminder.DateTime = _reminder.DateTime.Date + value;
            }
        }
        /// <summary>
        /// Returns null when the reminder's option matches no item.
        /// </summary>
        public IListItem SelectedRepeatOption
        {
            get
            {
                return RepeatOptions.Where(x => x.Value == (int)_reminder.RepeatOption).FirstOrDefault();
            }
            set
            {
                _reminder.RepeatOption = (RepeatOption)value.Value;
            }
        }
        public IList<IListItem> Layouts
        {
            get
            {
                return _layouts;
            }
            set
            {
                _layouts = value;
                OnPropertyChanged("Layouts");
            }
        }

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Derived from the original layout id, not from the current selection.
        /// </summary>
        private PageAction PageAction
        {
            get
            {
                if (_originalLayoutId != FP.UnknownId)
                {
                    return PageAction.Edit;
                }
                return PageAction.Add;
            }
        }

        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        /// <summary>
        /// dalContainer must carry preferences and a user context; an existing reminder is loaded
        /// only when reminderLayoutId is not FP.UnknownId.
        /// </summary>
        public ReminderViewModel(DbAccessLayerContainer dalContainer, int reminderLayoutId)
        {
            _originalLayoutId = reminderLayoutId;
            this.DALContainer = dalContainer;
            _notificationStore.SiteId = dalContainer.Preferences.GetStoredSiteId();
            _notificationStore.RoleMembershipId = dalContainer.UserContext.RoleMembership;
            using (IAppDataAccess dal = dalContainer.OpenDAL())
            {
                _store = DALContainer.UserContext.GetStore();
                // Only layouts that have wizards are listed, sorted by their display name.
                this.Layouts = LayoutHelper.ToListItems(dal.GetAssessmentLayoutsWithWizards().OrderBy(x => LayoutHelper.GetName(x)).ToList());
                if (reminderLayoutId == FP.UnknownId)
                {
                    _reminder = new Reminder();
                }
                else
                {
                    _reminder = Reminder.Get(dal, dalContainer.UserContext, _notificationStore, reminderLayoutId);
                }
            }
        }
        /// <summary>
        /// Each command is built once on first access and can always execute; the work itself is in
        /// Save, Cancel and Delete.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = _commandFactory.Create(async nothing =>
                {
                    await Save();
                }, nothing => true));
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = _commandFactory.Create(async nothing =>
                {
                    await Cancel();
                }, nothing => true));
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return _deleteCommand ?? (_deleteCommand = _commandFactory.Create(async nothing =>
                {
                    await Delete();
                }, nothing => true));
            }
        }
        /// <summary>
        /// The colours come from the site parameters as ints for the view to convert.
        /// </summary>
        public int ButtonBackgroundColor { get { return _store.IOSAssessmentEntryAppNavBarBackgroundColor; } }
        public int ButtonTextColor { get { return _store.IOSAssessmentEntryAppNavBarForeColor; } }
        /// <summary>
        /// Does nothing in Add mode. After confirmation it removes the reminder for the original
        /// layout, marks the preference for upload if one is found, starts a save without waiting
        /// and leaves the page. Declining the confirmation leaves everything unchanged.
        /// </summary>
        public async Task Delete()
        {
            if (this.PageAction == PageAction.Edit)
            {
                var confirmationAnswer = await this.NavigationManager.GetDialog().DisplayAlert(_amsStrings.Confirm, _amsStrings.AreYouSureYouWantToDeleteThisItem, _amsStrings.Yes, _amsStrings.No);
                if (confirmationAnswer)
                {
                    // delete the current reminder
                    using (IAppDataAccess dal = DALContainer.OpenDAL())
                    {
                        Reminder.Delete(dal, DALContainer.UserContext, _notificationStore, _originalLayoutId); // delete just this one
                                                                                                                // set pending upload
                        var preference = PersonPreferenceDataAccess.FindPersonPreferenceOrDefault(dal, DALContainer.UserContext.User, DALContainer.UserContext.Role, DALContainer.UserContext.RoleMembership, DALContainer.UserContext.Region, FenlaNor.AMS.Metadata.PreferenceStringIds.IOSAssessmentEntryReminder);
                        // The reminder preference is looked up for the user's role, membership and
                        // region; without one there is nothing to mark for upload.
                        if (preference != null)
                        {
                            SyncParams.WritePendingUpload(dal, preference.RecordData);
                        }
                    }
                    this.DALContainer.Manager.SaveWithoutWaitingToComplete();
                    await this.NavigationManager.GetNavigation().PopAsync();
                }
            }
        }

        /// <summary>
        /// Leaves without writing anything; changes made through the Selected properties stay only
        /// on this page's reminder object.
        /// </summary>
        public async Task Cancel()
        {
            await this.NavigationManager.GetNavigation().PopAsync();
        }

        /// <summary>
        /// doSave becomes true only when a reminder was written. It controls both the
        /// pending-upload marking inside the data access scope and the save and navigation after
        /// that scope is disposed.
        /// </summary>
        public async Task Save()
        {
            bool doSave = false;
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                if (_reminder.LayoutId == FP.UnknownId)
                {
                    // no layout selected; notify the user and do not save
                    var dialog = this.NavigationManager.GetDialog();
                    // The page stays open so the user can pick a layout.
                    await dialog.DisplayAlert(_amsStrings.Error, _amsStrings.PleaseSelectALayout, _amsStrings.OK);
                }
                else if (this.PageAction == PageAction.Add)
                {
                    // don't support more than one reminder for the same layout
                    var existing = Reminder.Get(dal, DALContainer.UserContext, _notificationStore, _reminder.LayoutId);
                    // In Add mode, a second reminder for the same layout is refused.
                    if (existing == null)
                    {
                        Reminder.Set(dal, DALContainer.UserContext, _reminder, _notificationStore);
                        doSave = true;
                    }
                    else
                    {
                        // error - show notification
                        var dialog = this.NavigationManager.GetDialog();
                        await dialog.DisplayAlert(_amsStrings.Error, _amsStrings.AReminderAlreadyExistsForThisAssessmentLayout, _amsStrings.OK);
                    }
                }
                else
                {
                    // remove the original reminder, if it still exists, before saving the edited one
                    if (Reminder.Get(dal, DALContainer.UserContext, _notificationStore, _originalLayoutId) != null)
                    {
                        // Deleting by the original id first means an edit that changes the layout
                        // moves the reminder instead of leaving a copy under the old layout.
                        Reminder.Delete(dal, DALContainer.UserContext, _notificationStore, _originalLayoutId); // delete just this one
                    }
                    Reminder.Set(dal, DALContainer.UserContext, _reminder, _notificationStore);
                    doSave = true;
                }
                if(doSave)
                {
                    // set pending upload
                    var preference = PersonPreferenceDataAccess.FindPersonPreferenceOrDefault(dal, DALContainer.UserContext.User, DALContainer.UserContext.Role, DALContainer.UserContext.RoleMembership, DALContainer.UserContext.Region, FenlaNor.AMS.Metadata.PreferenceStringIds.IOSAssessmentEntryReminder);
                    // Marks the preference for upload in the same way as Delete.
                    if (preference != null)
                    {
                        SyncParams.WritePendingUpload(dal, preference.RecordData);
                    }
                }
            }
            if (doSave)
            {
                // Runs only after the data access scope above has been closed.
                await this.SaveInternal(this.DALContainer);
            }
        }

        /// <summary>
        /// Starts a save without waiting for it to finish and leaves the page; this is the final
        /// step of a successful save.
        /// </summary>
        private async Task SaveInternal(DbAccessLayerContainer dalContainer)
        {
            dalContainer.Manager.SaveWithoutWaitingToComplete();
            await this.NavigationManager.GetNavigation().PopAsync();
        }
    }
}
