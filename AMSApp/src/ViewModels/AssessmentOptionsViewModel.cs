/*
 * Holds the options of one assessment and turns its commands into store changes, sync requests and
 * events. The constructor copies the person ids, splits the given date into day and time, and
 * reads the role's layout permission, the person names and, for a stored assessment, its creator.
 * The Can… properties combine these with the layout's flags to gate each command. Done, copy and
 * delete pop the page before raising their events, so listeners act on the page beneath.
 * Notification and delete both write local records, queue them as pending uploads, start a save
 * and then call Sync, which enqueues the upload only when syncing is allowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// The options of an assessment being entered or viewed: its person(s), date and time, and,
    /// for a stored assessment, copy, notification, delete and report. Done hands the person ids
    /// and date back through AssessmentOptionsChanged; the other actions through their events.
    /// The static Sync and DeleteAsync are the sync-if-allowed and delete-and-queue steps shared
    /// by other pages.
    /// </summary>
    public class AssessmentOptionsViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        /// <summary>
        /// Both services are resolved when the model is built; the static Sync and DeleteAsync take
        /// reachability as a parameter instead.
        /// </summary>
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IReachability _reachability = Resolver.Resolve<IReachability>();
        private ICommand _doneCommand;
        private ICommand _selectAssessmentPersonCommand;
        private ICommand _createCopyCommand;
        private ICommand _sendNotificationCommand;
        private ICommand _deleteAssessmentCommand;
        private ICommand _runReportCommand;
        private Layout _layout;
        private LayoutPermission _permission;
        /// <summary>
        /// Stays FP.UnknownId unless the constructor finds the stored assessment; CanEdit compares
        /// it with the user for the created-by-me rule.
        /// </summary>
        private int _creatorId = FP.UnknownId;
        /// <summary>
        /// The model's own copy of the caller's list; the person selection replaces it, and Done
        /// sends it back.
        /// </summary>
        private IList<int> _personIds;
        /// <summary>
        /// Day and time of day are kept apart so each can be edited on its own; Done joins them
        /// again.
        /// </summary>
        private DateTime _date;
        private TimeSpan _time;
        private string _personName;
        private bool _isBusy;

        public IAMSStrings AMSStrings = Resolver.Resolve<IAMSStrings>();
        public INavigationManager NavigationManager { get; set; }
        public DbAccessLayerContainer DALContainer { get; private set; }
        public int AssessmentId { get; private set; }
        public PageAction PageAction { get; private set; }

        public event EventHandler<AssessmentOptionsChangedEventArgs> AssessmentOptionsChanged;
        public event EventHandler<TypedEventArgs<int>> CopyRequested;
        public event EventHandler<TypedEventArgs<int>> Deleted;
        public event EventHandler<TypedEventArgs<int>> ReportRequested;

        public string Title => AMSStrings.Options;
        public string DoneText => AMSStrings.Done;
        public string PersonText => AMSStrings.Person;
        public string DateText => AMSStrings.Date;
        public string TimeText => AMSStrings.Time;
        public string CreateCopyText => AMSStrings.CreateCopy;
        public string SendNotificationText => AMSStrings.Send + " " + AMSStrings.Notification;
        public string DeleteText => AMSStrings.Delete;
        public string ReportText => AMSStrings.Report;

        public DateTime MinDate => LayoutHelper.GetMinDate(_layout);
        public DateTime MaxDate => LayoutHelper.GetMaxDate(_layout);

        /// <summary>
        /// An AssessmentId of FP.UnknownId means nothing is stored yet; copy, notification, delete,
        /// report and the creator lookup all test this first.
        /// </summary>
        private bool IsStored => AssessmentId != FP.UnknownId;

        /// <summary>
        /// Person, date and time can change while the assessment is entered or edited, not while
        /// it is only viewed.
        /// </summary>
        public bool CanChange => PageAction != PageAction.View;
        /// <summary>
        /// Time is offered only when the layout supports it and the page is not view-only;
        /// otherwise Done drops the time part.
        /// </summary>
        public bool SupportsTime => _layout.SupportsTime && CanChange;
        /// <summary>
        /// The role may edit assessments it created, about its own person, or of the groups of
        /// its own or other regions.
        /// </summary>
        public bool CanEdit => IsStored && _permission != null &&
            ((_permission.CanEditIfCreatedByMe && _creatorId == DALContainer.UserContext.User)
            || (_permission.CanEditIfAboutMe && _personIds.Contains(DALContainer.UserContext.User))
            || _permission.CanEditGroupsMyRegion
            || _permission.CanEditGroupsOtherRegions);
        /// <summary>
        /// A null permission refuses copying, as it refuses editing in CanEdit; copying also needs
        /// the layout to allow it and the role to be able to add.
        /// </summary>
        public bool CanCreateCopy => IsStored && _layout.AllowCopy && _permission != null && _permission.CanAdd;
        public bool CanSendAssessmentNotification => IsStored && _layout.AllowNotification;
        /// <summary>
        /// A report needs both the layout's jump flag and a report id other than FP.UnknownId;
        /// RunReportCommand raises that report id, not the assessment id.
        /// </summary>
        public bool CanReport => IsStored && _layout.ShowJumpToReport && _layout.NotificationReportId != FP.UnknownId;

        public string PersonName
        {
            get { return _personName; }
            private set { _personName = value; OnPropertyChanged(); }
        }

        public DateTime Date
        {
            get { return _date; }
            // Only the day is kept, so a time part in the picked value cannot leak into the date
            // that Done builds.
            set { _date = value.Date; OnPropertyChanged(); }
        }

        public TimeSpan Time
        {
            get { return _time; }
            set { _time = value; OnPropertyChanged(); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        public AssessmentOptionsViewModel(DbAccessLayerContainer dalContainer, Layout layout, IList<int> personIds, DateTime testDate, int assessmentId, PageAction pageAction)
        {
            DALContainer = dalContainer;
            _layout = layout;
            // ToList copies the ids, so choosing other people never changes the caller's list.
            _personIds = personIds.ToList();
            // The fields are set directly, so no PropertyChanged fires before anyone can listen.
            _date = testDate.Date;
            _time = testDate.TimeOfDay;
            AssessmentId = assessmentId;
            PageAction = pageAction;
            // One DAL session serves the permission, name and creator lookups and is disposed at
            // the end of the block.
            using (IAppDataAccess dal = dalContainer.OpenDAL())
            {
                _permission = LayoutPermissionDB.GetPermissionByLayout(dal, layout.LayoutId, dalContainer.UserContext.Role);
                _personName = GetPersonNames(dal, _personIds);
                var assessment = new Assessment();
                // Find is tried only for a stored id; when it fails, the creator stays
                // FP.UnknownId.
                if (IsStored && AssessmentOrm.Find(assessment, dal.Orm, assessmentId, false))
                {
                    _creatorId = assessment.CreatorId;
                }
            }
        }

        public ICommand DoneCommand
        {
            get
            {
                // Each command is made once and cached in its field, so bindings always get the
                // same instance.
                return _doneCommand ?? (_doneCommand = _commandFactory.Create(async nothing =>
                {
                    // For example, a Date on day D with a Time of 14:30 gives D at 14:30 when time
                    // is supported, and D at midnight otherwise.
                    DateTime date = SupportsTime ? Date.Date + Time : Date.Date;
                    // The page is popped before the event is raised, so the listener works on the
                    // page underneath.
                    await NavigationManager.GetNavigation().PopAsync();
                    AssessmentOptionsChanged?.Invoke(this, new AssessmentOptionsChangedEventArgs(_personIds, date));
                }));
            }
        }

        /// <summary>
        /// Changes the person(s) the assessment is for, among the people the layout is for.
        /// </summary>
        public ICommand SelectAssessmentPersonCommand
        {
            get
            {
                return _selectAssessmentPersonCommand ?? (_selectAssessmentPersonCommand = _commandFactory.Create(async nothing =>
                {
                    // A view-only page ignores the command even if the view still invokes it.
                    if (!CanChange)
                        return;

                    // A stored assessment belongs to one person; a new one may be for several.
                    bool multiple = !IsStored;
                    var model = new SelectPersonViewModel(DALContainer, new SelectPersonParams
                    {
                        Title = AMSStrings.Select + " " + AMSStrings.Person,
                        AllowMultiSelect = multiple,
                        IsMultiSelectEnabled = multiple,
                        AllowSingleSelect = !multiple,
                        AllowedShowModes = Layout.GetShowModesForLayout(_layout),
                        FilterOptions = PersonFilterOptions.GetFiltersByLayout(_layout),
                        SelectedPersonIds = _personIds.ToList(),
                        SelectText = AMSStrings.Select
                    });
                    // Declared as null first so the lambda can refer to itself and detach.
                    EventHandler<TypedEventArgs<IList<int>>> handler = null;
                    handler = async (s, e) =>
                    {
                        // An empty selection is ignored: the handler stays attached and the
                        // selection page stays open.
                        if (e.Item.Count == 0)
                            return;
                        // Detached on the first non-empty choice, so later events from the same
                        // selection model do nothing here.
                        model.SelectedPersonItemChanged -= handler;
                        _personIds = e.Item.ToList();
                        using (IAppDataAccess dal = DALContainer.OpenDAL())
                        {
                            // The name is set through the property so the page updates; the new
                            // ids are handed back only when Done runs.
                            PersonName = GetPersonNames(dal, _personIds);
                        }
                        await NavigationManager.GetNavigation().PopAsync();
                    };
                    model.SelectedPersonItemChanged += handler;
                    await NavigationManager.GetNavigation().PushAsync(model);
                }));
            }
        }

        public ICommand CreateCopyCommand
        {
            get
            {
                return _createCopyCommand ?? (_createCopyCommand = _commandFactory.Create(async nothing =>
                {
                    // Checked again at run time, as the command can be invoked whatever the
                    // button's state.
                    if (!CanCreateCopy)
                        return;
                    await NavigationManager.GetNavigation().PopAsync();
                    CopyRequested?.Invoke(this, new TypedEventArgs<int>(AssessmentId));
                }));
            }
        }

        /// <summary>
        /// Notifies the people of the assessment that it was entered for them: one notification
        /// each, stored, queued and sent with the next sync.
        /// </summary>
        public ICommand SendNotificationCommand
        {
            get
            {
                return _sendNotificationCommand ?? (_sendNotificationCommand = _commandFactory.Create(async nothing =>
                {
                    // IsBusy keeps a second tap from making a second set of notifications while
                    // the first is still syncing.
                    if (!CanSendAssessmentNotification || IsBusy)
                        return;

                    IsBusy = true;
                    var notifications = new List<Notification>();
                    using (IAppDataAccess dal = DALContainer.OpenDAL())
                    {
                        // Ids run on from nextNumber, one per person: for three people starting at
                        // n they are n, n + 1 and n + 2.
                        int nextNumber = dal.GetNextNumber(AutoNumberType.Notification, _personIds.Count);
                        DateTime now = DateTime.UtcNow;
                        // The subject is the layout name; the content adds the assessment date in
                        // the current culture's short date pattern.
                        string subject = LayoutHelper.GetName(_layout);
                        foreach (int personId in _personIds)
                        {
                            var notification = new Notification
                            {
                                NotificationId = nextNumber++,
                                Type = (int)NotificationType.AssessmentAddedForMeByAnyone,
                                ItemId = AssessmentId,
                                RecipientId = personId,
                                SenderId = DALContainer.UserContext.User,
                                Subject = subject,
                                Content = subject + " " + Date.ToString("d", CultureInfo.CurrentCulture),
                                DateSentUtc = now,
                                Mechanism = NotificationMechanism.PushNotification,
                                ModifiedById = DALContainer.UserContext.User,
                                DateModifiedUTC = now
                            };
                            NotificationOrm.AddNew(notification, dal.Orm);
                            // Each notification is also queued as a pending upload, so it still
                            // goes with a later sync when Sync below does not run.
                            SyncParams.WritePendingUpload(dal, notification.RecordData);
                            notifications.Add(notification);
                        }
                    }
                    // Saving is started after the DAL session has closed and before the sync is
                    // requested.
                    DALContainer.Manager.SaveWithoutWaitingToComplete();
                    // Sync returns null when syncing is not allowed now; the notifications then
                    // wait in the queue.
                    SyncResult result = await Sync(DALContainer, _reachability, SyncParams.Get(notifications), false);
                    IsBusy = false;

                    // Only a succeeded result counts as sent; null or any other status shows the
                    // local-cache message.
                    string message = result != null && result.Status == SyncResultStatus.Succeeded ? AMSStrings.NotificationsSyncedToAMS : AMSStrings.NotificationsSavedToLocalCache;
                    await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Notification, message, AMSStrings.OK);
                }));
            }
        }

        public ICommand DeleteAssessmentCommand
        {
            get
            {
                return _deleteAssessmentCommand ?? (_deleteAssessmentCommand = _commandFactory.Create(async nothing =>
                {
                    if (!CanEdit || IsBusy)
                        return;

                    // Deleting is refused while a sync runs, with a message, before any
                    // confirmation is asked.
                    if (DALContainer.IsSyncInProgress)
                    {
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);
                        return;
                    }

                    if (await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No))
                    {
                        // Busy stays set while DeleteAsync runs; whatever it returns, the page is
                        // then popped and Deleted raised with the assessment id.
                        IsBusy = true;
                        await DeleteAsync(DALContainer, _reachability, AssessmentId);
                        IsBusy = false;
                        await NavigationManager.GetNavigation().PopAsync();
                        Deleted?.Invoke(this, new TypedEventArgs<int>(AssessmentId));
                    }
                }));
            }
        }

        /// <summary>
        /// Asks for the layout's report of this assessment; whoever shows reports opens it.
        /// </summary>
        public ICommand RunReportCommand
        {
            get
            {
                return _runReportCommand ?? (_runReportCommand = _commandFactory.Create(nothing =>
                {
                    if (CanReport)
                    {
                        // Unlike copy and delete, the page stays open; the event carries the
                        // layout's report id.
                        ReportRequested?.Invoke(this, new TypedEventArgs<int>(_layout.NotificationReportId));
                    }
                }));
            }
        }

        /// <summary>
        /// Sends (and with getData fetches) what syncParams lists, when syncing is allowed now
        /// (network and the user's mobile data setting). Null when it is not: the changes then
        /// stay queued for a later sync.
        /// </summary>
        public static async Task<SyncResult> Sync(DbAccessLayerContainer dalContainer, IReachability reachability, SyncParams syncParams, bool getData)
        {
            // The allow check reads the user's preferences through a short DAL session that is
            // closed before the sync is awaited.
            AllowSyncResult allowSyncResult;
            using (IAppDataAccess dal = dalContainer.OpenDAL())
            {
                allowSyncResult = SyncHelper.GetAllowSync(reachability, new PersonPreferenceHelper(dal, dalContainer.UserContext));
            }

            SyncResult result = null;
            // Only Allow enqueues the message; every other answer returns null without touching
            // the queue.
            if (allowSyncResult == AllowSyncResult.Allow)
            {
                result = await SyncQueue.EnqueueMessage(syncParams, getData, dalContainer);
            }
            return result;
        }

        /// <summary>
        /// Deletes an assessment with its fields and person links from the local store and queues
        /// the deletion for the server. True when the deletion reached the server or waits in the queue.
        /// </summary>
        public static async Task<bool> DeleteAsync(DbAccessLayerContainer dalContainer, IReachability reachability, int testId)
        {
            DeleteQueue deleteQueueItem = null;
            using (IAppDataAccess dal = dalContainer.OpenDAL())
            {
                var assessment = new Assessment();
                // An id that is not in the local store returns false at once and changes nothing.
                if (!AssessmentOrm.Find(assessment, dal.Orm, testId, false))
                    return false;

                // Fields and person links are read before anything is deleted, since they are
                // found through the assessment id.
                AssessmentField[] assessmentFields = dal.FindAssessmentFieldsByAssessmentId(testId);
                IList<AssessmentFieldPerson> assessmentFieldPersons = dal.GetAssessmentFieldPersonsByAssessmentIds(testId);

                // An upload still queued for the assessment is dropped: the deletion replaces it.
                SyncParams.RemovePendingUpload(dal, assessment.RecordData);
                // The queue item names the table, and SetPKFieldList gives it the key field
                // fldTest with testId; its own id is the next DeleteQueue number.
                deleteQueueItem = new DeleteQueue
                {
                    DateCreatedUTC = DateTime.UtcNow,
                    DeleteQueueId = dal.GetNextNumber(AutoNumberType.DeleteQueue, 1),
                    RoleMembershipId = dalContainer.UserContext.RoleMembership,
                    Table = "tblTest"
                };
                deleteQueueItem.SetPKFieldList(new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>(AssessmentFieldIndex.fldTest.ToString(), testId) });
                DeleteQueueOrm.AddNew(deleteQueueItem, dal.Orm);
                // The deletion is written as a pending upload, so it reaches the server with a
                // later sync when this one does not run.
                SyncParams.WritePendingUpload(dal, deleteQueueItem.RecordData);

                // Person links go first, then fields, then the assessment itself: children before
                // their parent.
                foreach (AssessmentFieldPerson assessmentFieldPerson in assessmentFieldPersons)
                {
                    AssessmentFieldPersonOrm.Delete(assessmentFieldPerson, dal.Orm, false);
                }
                foreach (AssessmentField assessmentField in assessmentFields)
                {
                    AssessmentFieldOrm.Delete(assessmentField, dal.Orm, false);
                }
                AssessmentOrm.Delete(assessment, dal.Orm, false);
            }
            dalContainer.Manager.SaveWithoutWaitingToComplete();

            SyncResult result = await Sync(dalContainer, reachability, new SyncParams { DeleteQueueItems = new List<DeleteQueue> { deleteQueueItem } }, false);
            // Null (sync not allowed now) counts as success because the deletion waits in the
            // queue; only a sync that ran without succeeding gives false.
            return result == null || result.Status == SyncResultStatus.Succeeded;
        }

        private static string GetPersonNames(IDataAccess dal, IList<int> personIds)
        {
            // Names are joined with a comma and a space in the order they are returned, for
            // example two people give "A, B".
            return string.Join(", ", dal.GetPersonsByPersonIds(null, personIds.ToArray()).Select(x => PersonHelper.GetName(x)));
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
