/*
 * Builds the data and bindable state for a person-session detail view whose exercise list is the
 * view model itself, since the class is an ObservableCollection of exercise list items. It turns a
 * person session and its child rows into numbered delete-queue records. It builds grouped,
 * checkable lists of individual and group calendars that a session can be added to or removed
 * from. It exposes display properties that read and write the shared Item, and it decides whether
 * sessions in SessionPerPerson were edited by comparing them with their stored copies.
 */
using DevExpress.XamarinForms.Charts;
using DalneTor;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.Metadata;
using DalneTor.Playlist;
using DalneTor.Utilities;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;

using UserContext = FenlaNor.AMS.App.UserContext;
using Person = FenlaNor.AMS.Metadata.Person;
using SCPersonSession = FenlaNor.AMS.Metadata.SCPersonSession;
using AMSApp.Helpers;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using AMSApp.Helpers.Calendar;
using AMSApp.ViewModels;
using Newtonsoft.Json.Linq;
using DalneTor.Metadata.Serialization;
using AMSApp.Views;
using FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.ViewModels
{
    public partial class SCPersonSessionDetailViewModel : ObservableCollection<SCEntitySessionExerciseListItem>, INotifyPropertyChanged, ISupportBackNavigation, ISupportNavigationManager
    {
        #region Public methods..

        /// <summary>
        /// Produces one delete-queue entry for the session row, then one per session field, per
        /// exercise and per exercise field, in that order. Ids come from a single GetNextNumber
        /// call and count up from the returned number, so with 2 session fields, 3 exercises and 5
        /// exercise fields it asks for 11 and uses n through n+10.
        /// </summary>
        public static IList<DeleteQueue> GetDeleteQueueItems(IDataAccess dal, UserContext userContext, FenlaNor.AMS.Metadata.SCPersonSession personSession, IList<SCEntitySessionField> sessionFields, IList<SCEntitySessionExercise> elements, IList<SCEntitySessionExerciseField> fields)
        {
            List<DeleteQueue> items = new List<DeleteQueue>();

            // The 1 covers the session entry. This count must match the number of entries created
            // below, or ids run past the requested block.
            int queueItemCount = 1 +        // SCPersonSession
                                 sessionFields.Count +
                                 elements.Count +
                                 fields.Count;
            int nextNumber = dal.GetNextNumber(FenlaNor.AMS.Metadata.AutoNumberType.DeleteQueue, queueItemCount);
            // One timestamp is shared by every entry, so the whole batch carries the same creation
            // time.
            DateTime dateTimeNow = DateTime.UtcNow;

            // Person session entry
            List<KeyValuePair<string, int>> keyValues = new List<KeyValuePair<string, int>>();
            // Primary keys are stored as field-index enum names mapped to integer values. The
            // session is keyed on PersonSessionId alone.
            keyValues.Add(new KeyValuePair<string, int>(SCPersonSessionFieldIndex.fldPersonSessionId.ToString(), personSession.PersonSessionId));
            DeleteQueue personSessionItem = new DeleteQueue() { DateCreatedUTC = dateTimeNow, DeleteQueueId = nextNumber++, RoleMembershipId = userContext.RoleMembership, Table = "tblSCPersonSession" };
            personSessionItem.SetPKFieldList(keyValues);
            items.Add(personSessionItem);

            foreach (SCEntitySessionField item in sessionFields)
            {
                keyValues = new List<KeyValuePair<string, int>>();
                // Session field rows use a composite key of PersonSessionId and Id.
                keyValues.Add(new KeyValuePair<string, int>(SCEntitySessionFieldFieldIndex.fldPersonSessionId.ToString(), item.PersonSessionId));
                keyValues.Add(new KeyValuePair<string, int>(SCEntitySessionFieldFieldIndex.fldId.ToString(), item.Id));
                DeleteQueue queueItem = new DeleteQueue() { DateCreatedUTC = dateTimeNow, DeleteQueueId = nextNumber++, RoleMembershipId = userContext.RoleMembership, Table = "tblSCEntitySessionField" };
                queueItem.SetPKFieldList(keyValues);
                items.Add(queueItem);
            }

            foreach (SCEntitySessionExercise item in elements)
            {
                keyValues = new List<KeyValuePair<string, int>>();
                keyValues.Add(new KeyValuePair<string, int>(SCEntitySessionExerciseFieldIndex.fldEntitySessionExerciseId.ToString(), item.EntitySessionExerciseId));
                DeleteQueue queueItem = new DeleteQueue() { DateCreatedUTC = dateTimeNow, DeleteQueueId = nextNumber++, RoleMembershipId = userContext.RoleMembership, Table = "tblSCEntitySessionExercise" };
                queueItem.SetPKFieldList(keyValues);
                items.Add(queueItem);
            }

            foreach (SCEntitySessionExerciseField item in fields)
            {
                keyValues = new List<KeyValuePair<string, int>>();
                // Exercise field rows use a composite key of EntitySessionExerciseId and
                // ExerciseFieldId, which is cast to int to fit the key list.
                keyValues.Add(new KeyValuePair<string, int>(SCEntitySessionExerciseFieldFieldIndex.fldEntitySessionExerciseId.ToString(), item.EntitySessionExerciseId));
                keyValues.Add(new KeyValuePair<string, int>(SCEntitySessionExerciseFieldFieldIndex.fldExerciseFieldId.ToString(), (int)item.ExerciseFieldId));
                DeleteQueue queueItem = new DeleteQueue() { DateCreatedUTC = dateTimeNow, DeleteQueueId = nextNumber++, RoleMembershipId = userContext.RoleMembership, Table = "tblSCEntitySessionExerciseField" };
                queueItem.SetPKFieldList(keyValues);
                items.Add(queueItem);
            }
            return items;
        }

        #endregion

        #region Public bindable properties..

        public ICommand CalendarChangedCommand
        {
            get
            {
                // The command is created on first access and reused afterwards. A null item, or a
                // value that matches no session in SessionPerPerson, does nothing. Otherwise the
                // session gets its exercise and attachment collections, created once per session
                // id, so Reload always receives non-null collections. Later selections of the same
                // session refill those same instances.
                _calendarChangedCommand ??= _commandFactory.Create<IListItem>(item =>
                {
                    if (item != null)
                    {
                        SCPersonSession changedSession = SessionPerPerson.FirstOrDefault(w => w.PersonSessionId == item.Value);
                        if (changedSession != null)
                        {
                            // The data access is opened only for this reload and disposed when it
                            // finishes.
                            using (IAppDataAccess dal = DALContainer.OpenDAL())
                            {
                                if (!_personSessionIdToExercises.ContainsKey(changedSession.PersonSessionId))
                                {
                                    _personSessionIdToExercises[changedSession.PersonSessionId] = new RangeObservableCollection<SCEntitySessionExerciseListItem>();
                                }

                                if (!_personSessionIdToAttachments.ContainsKey(changedSession.PersonSessionId))
                                {
                                    _personSessionIdToAttachments[changedSession.PersonSessionId] = new RangeObservableCollection<StoredFileListItem>();
                                }

                                Reload(dal, DALContainer.UserContext, changedSession, _personSessionIdToExercises[changedSession.PersonSessionId], _personSessionIdToAttachments[changedSession.PersonSessionId]);
                            }
                        }
                    }
                });
                return _calendarChangedCommand;
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            // Raises the change notification on every set, even when the value is unchanged.
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public bool IsSaving
        {
            get { return _isSaving; }
            set
            {
                _isSaving = value;
                OnPropertyChanged("IsSaving");
            }
        }

        /// <summary>
        /// The getter returns the view model itself, because it is the exercise collection. The
        /// setter replaces the whole contents and then refreshes the dependent notifications.
        /// </summary>
        private ObservableCollection<SCEntitySessionExerciseListItem> Items
        {
            get
            {
                return this;
            }
            set
            {
                Clear();
                this.AddRange(value);

                OnPropertyChanged("HasElements");
                OnPropertyChanged("HasSuperSets");
                OnPropertyChanged("CanEnterActuals");
                // These refreshes run after AddRange so the newly added items also receive the
                // session-level flags.
                UpdateAllExercisesForPersonSession();
                UpdateExerciseSessionProperties();
                OnPropertyChanged("Items");
            }
        }

        /// <summary>
        /// Exercise_OnExerciseAdded is invoked with null sender and arguments. The flag refresh
        /// afterwards gives the new item the same session flags as the existing ones.
        /// </summary>
        public void AddExercise(SCEntitySessionExerciseListItem x)
        {
            Add(x);
            Exercise_OnExerciseAdded(null, null);

            UpdateAllExercisesForPersonSession();
            UpdateExerciseSessionProperties();
        }

        /// <summary>
        /// Copies three session-level values, HasSuperSets, CanDelete and CanEnterActuals, onto
        /// every exercise item, because the items hold their own copies. Each pass reads its
        /// property once per item.
        /// </summary>
        private void UpdateExerciseSessionProperties()
        {
            Items.ForEach(x =>
            {
                x.SessionHasSuperSets = HasSuperSets;
            });

            Items.ForEach(x =>
            {
                x.CanDeleteSession = CanDelete;
            });

            Items.ForEach(x =>
            {
                x.SessionCanEnterActuals = CanEnterActuals;
            });
        }

        /// <summary>
        /// Instance overload that supplies the current user, strings, calendar selection, sessions,
        /// store and stored site id to the static version.
        /// </summary>
        private RangeObservableCollection<Grouping<string, ICheckableItem>> GetAddRemoveItems(IDataAccess dal)
        {
            return GetAddRemoveItems(dal, DALContainer.UserContext, AMSStrings, _calendarSelection.PersonIds, _calendarSelection.GroupCalendarIds, SessionPerPerson, Store, DALContainer.Preferences.GetStoredSiteId());
        }

        /// <summary>
        /// Starts from the visible calendar items and unchecks them all. An item is checked when a
        /// session already exists for it, and it stays in the list only if the user may act on it:
        /// a checked item must be deletable and an unchecked one editable. Empty groups are
        /// dropped, and a select-all entry is added when more than one item remains.
        /// </summary>
        public static RangeObservableCollection<Grouping<string, ICheckableItem>> GetAddRemoveItems(IDataAccess dal, UserContext userContext, IAMSStrings amsStrings, List<int> personIds, List<int> groupCalendarIds, List<SCPersonSession> currentPersonSessions, SiteParametersContext store, int siteId)
        {
            PersonCalendarItemHelper personItemHelper = new PersonCalendarItemHelper(userContext, store);
            GroupCalendarItemHelper groupHelper = new GroupCalendarItemHelper(userContext);

            RangeObservableCollection<Grouping<string, ICheckableItem>> items = GetCalendarCheckableItemsForAddEditDelete(dal, userContext, siteId, amsStrings, personIds, groupCalendarIds);

            // Removals are collected and applied after the loops, because removing from a
            // collection while enumerating it throws.
            List<Grouping<string, ICheckableItem>> removeGroups = new List<Grouping<string, ICheckableItem>>();

            // Determine existing...
            foreach (Grouping<string, ICheckableItem> grouping in items)
            {
                List<ICheckableItem> removeItems = new List<ICheckableItem>();

                foreach (ICheckableItem item in grouping)
                {
                    // Every item is reset first, so items of any other type end up unchecked and
                    // are kept.
                    item.Checked = false;

                    if (item is PersonCheckableItem)
                    {
                        PersonCheckableItem typedItem = (PersonCheckableItem)item;
                        // Person items match sessions with EntityType 1 on PersonId. Group items
                        // below match EntityType 3, using the same PersonId field against the
                        // group calendar id.
                        SCPersonSession session = currentPersonSessions.FirstOrDefault(x => x.EntityType == 1 && x.PersonId == typedItem.Value);

                        item.Checked = (session != null);
                        if (item.Checked)
                        {
                            // A checked person item whose session the user cannot delete is
                            // hidden, because unchecking it could not be carried out.
                            if (!personItemHelper.CanDelete(dal, session.PersonId, session.CreatedById))
                            {
                                // This can't be deleted... Exclude it from the list shown...
                                removeItems.Add(item);
                            }
                            // otherwise this can be deleted... 
                        }
                        else if (!personItemHelper.CanEdit(dal, typedItem.Value, FP.UnknownId))
                        {
                            // This can't be added (can not edit)... Exclude it from the list shown...
                            removeItems.Add(item);
                        }
                    }
                    else if (item is SCGroupCalendarCheckableItem)
                    {
                        SCGroupCalendarCheckableItem typedItem = (SCGroupCalendarCheckableItem)item;

                        // Group calendar items outside groupCalendarIds are always removed,
                        // whatever their session state.
                        if (groupCalendarIds.Contains(typedItem.Value))
                        {
                            SCPersonSession session = currentPersonSessions.FirstOrDefault(x => x.EntityType == 3 && x.PersonId == typedItem.Value);

                            item.Checked = (session != null);
                            if (item.Checked)
                            {
                                if (!groupHelper.CanDelete(dal, session.PersonId, session.CreatedById))
                                {
                                    // This can't be deleted... Exclude it from the list shown...
                                    removeItems.Add(item);
                                }
                                // otherwise this can be deleted... 
                            }
                            else if (!groupHelper.CanEdit(dal, typedItem.Value, FP.UnknownId))
                            {
                                // This can't be added (can not edit)... Exclude it from the list shown...
                                removeItems.Add(item);
                            }
                        }
                        else
                        {
                            // This can't be added (not shown)... Exclude it from the list shown...
                            removeItems.Add(item);
                        }
                    }
                }

                foreach (ICheckableItem item in removeItems)
                {
                    grouping.Remove(item);
                }

                // A group left empty after its removals is queued for removal, so no header is
                // shown without items.
                if (grouping.Count == 0)
                {
                    removeGroups.Add(grouping);
                }

            }

            foreach (Grouping<string, ICheckableItem> group in removeGroups)
            {
                items.Remove(group);
            }

            // Counts items across all groups. For example, one person item and one group item give
            // 2, so the select-all entry is added in an untitled group at index 0. A single
            // remaining item gets no select-all entry.
            if (items.SelectMany(x => x).ToList().Count > 1)
            {
                Grouping<string, ICheckableItem> oneItemGrouping = new Grouping<string, ICheckableItem>(string.Empty);
                oneItemGrouping.Add(new SelectAllCheckableItem(amsStrings.SelectAll, amsStrings.Select + " " + amsStrings.None));
                items.Insert(0, oneItemGrouping);
            }

            return items;
        }

        /// <summary>
        /// Builds at most two groups, individual calendars first and then group calendars, and
        /// leaves out any group that would be empty. The individual group is also omitted when the
        /// hidden-calendar preference contains -2. Group calendars are kept only if they are not
        /// hidden and are listed in groupCalendarIds.
        /// </summary>
        internal static RangeObservableCollection<Grouping<string, ICheckableItem>> GetCalendarCheckableItemsForAddEditDelete(IDataAccess dal, UserContext userContext, int siteId, IAMSStrings amsStrings, IList<int> selectedPersonIds, IList<int> groupCalendarIds)
        {
            var personPrefs = new PersonPreferenceHelper(dal, userContext);
            var hiddenCalendars = CalendarViewModel.ParseCalendarPreference(personPrefs.GetString(PreferenceStringIds.HiddenCalendars));

            RangeObservableCollection<Grouping<string, ICheckableItem>> temp = new RangeObservableCollection<Grouping<string, ICheckableItem>>();

            // Add Individual Calendars.
            List<IntCheckableItem> individualCalendarItems = CalendarViewModel.GetPersonCheckableItems(dal, siteId, userContext.User, selectedPersonIds).ToList();
            if (individualCalendarItems.Count > 0 &&
                !hiddenCalendars.Contains(-2))
            {
                Grouping<string, ICheckableItem> iCal = new Grouping<string, ICheckableItem>(CalendarViewModel.IndividualCalendars(amsStrings));
                temp.Add(iCal);

                iCal.AddRange(individualCalendarItems);
            }

            List<IntCheckableItem> groupCalendarItems = CalendarViewModel.GetGroupCalendarItems(dal, siteId).Where(x => !hiddenCalendars.Contains(x.Value) && groupCalendarIds.Contains(x.Value)).ToList();
            if (groupCalendarItems.Count > 0)
            {
                Grouping<string, ICheckableItem> gCal = new Grouping<string, ICheckableItem>(CalendarViewModel.GroupCalendars(amsStrings));

                gCal.AddRange(groupCalendarItems);
                temp.Add(gCal);
            }

            return temp;
        }

        public string ImageUrl
        {
            get
            {
                return _imageUrl;
            }

            set
            {
                _imageUrl = value;
                OnPropertyChanged("ImageUrl");
            }
        }
        /// <summary>
        /// True when Item.Description is neither null nor empty. This checks the raw text, not the
        /// formatted Description.
        /// </summary>
        public bool HasDescription
        {
            get
            {
                return !string.IsNullOrEmpty(Item.Description);
            }
        }
        public string ItemName
        {
            get
            {
                return Item.Name;
            }
            set
            {
                Item.Name = value;
                OnPropertyChanged("ItemName");
            }
        }

        /// <summary>
        /// Returns a new list on each call, so callers can change it without affecting later calls.
        /// </summary>
        public static List<string> GetKnownHtmlTags()
        {
            return new List<string>()
            {
                "<table>",
                "<p>",
                "<div>",
                "<span>",
                "<ul>",
                "<li>",
                "<br/>"
            };
        }
        /// <summary>
        /// Uses a plain, case-sensitive substring match on exact tag text. "&lt;P&gt;", "&lt;p
        /// class=x&gt;" and "&lt;br&gt;" are not matched, while "&lt;br/&gt;" is.
        /// </summary>
        private static bool ContainsHtml(string text)
        {
            bool state = false;

            foreach (string tag in GetKnownHtmlTags())
            {
                if (text.Contains(tag))
                {
                    state = true;
                    break;
                }
            }

            return state;
        }
        /// <summary>
        /// Text without a known tag has its newlines turned into "&lt;br/&gt;". Then every trailing
        /// "&lt;br/&gt;" is stripped and the result is trimmed. For example, "a\nb\n\n" on a
        /// platform whose newline is "\n" becomes "a&lt;br/&gt;b&lt;br/&gt;&lt;br/&gt;" and then
        /// "a&lt;br/&gt;b".
        /// </summary>
        public static string GetDescription(string text)
        {
            string s = string.Empty;

            if (ContainsHtml(text))
            {
                s = text;
            }
            else
            {
                // Only System.Environment.NewLine is replaced, so line breaks in another
                // convention stay in the text as they are.
                s = text.Replace(System.Environment.NewLine, "<br/>");
            }

            // Stripping runs before Trim, so "x<br/> " keeps its tag: it does not end with "<br/>"
            // and comes back as "x<br/>".
            while (s.EndsWith("<br/>"))
            {
                s = s.Substring(0, s.Length - "<br/>".Length);
            }

            return s.Trim();
        }
        /// <summary>
        /// The getter returns the formatted text while the setter stores the raw value, so reading
        /// back a value just set may not return the same string.
        /// </summary>
        public string Description
        {
            get
            {
                return GetDescription(Item.Description);
            }
            set
            {
                Item.Description = value;
                OnPropertyChanged("Description");
            }
        }
        /// <summary>
        /// Lets callers refresh the binding after changing Item.Description directly, without going
        /// through the setter.
        /// </summary>
        public void DescriptionPropertyChanged()
        {
            OnPropertyChanged("Description");
        }

        /// <summary>
        /// Drops seconds and sub-second ticks but keeps Kind. For example, 10:15:59.8 becomes
        /// 10:15:00.
        /// </summary>
        public static DateTime RoundToMinute(DateTime time)
        {
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0, time.Kind);
        }

        /// <summary>
        /// True only when an update date is known and differs from the creation date at minute
        /// precision. Created 10:15:05 and updated 10:15:50 gives false, while an update at
        /// 10:16:01 gives true.
        /// </summary>
        public bool HasDateUpdated
        {
            get
            {
                bool state = false;

                if ((Item.DateUpdated != FP.UnknownDate) &&
                    (RoundToMinute(Item.DateCreated) != RoundToMinute(Item.DateUpdated)))
                {
                    state = true;
                }

                return state;
            }
        }

        public bool HasDateCreated
        {
            get
            {
                bool state = false;

                if (Item.DateCreated != FP.UnknownDate)
                {
                    state = true;
                }

                return state;
            }
        }

        public string TypeImageUrl
        {
            get
            {
                return _typeImageUrl;
            }

            set
            {
                _typeImageUrl = value;
                OnPropertyChanged("TypeImageUrl");
            }
        }

        /// <summary>
        /// Reads and writes the same Item.Name as ItemName, but each setter raises only its own
        /// property name.
        /// </summary>
        public string ItemTitleText
        {
            get
            {
                return Item.Name;
            }
            set
            {
                Item.Name = value;
                OnPropertyChanged("ItemTitleText");
            }
        }
        public string DateTimeText
        {
            get
            {
                return DateTimeFormatter.FormatDateRange(Item.DateSession, Item.DateSessionEnd, Item.TimeMinutes);
            }
        }
        /// <summary>
        /// ToLocalTime converts a value whose Kind is Unspecified as if it were UTC.
        /// </summary>
        public string DateCreated
        {
            get
            {
                return DateTimeFormatter.FormatDateTime(Item.DateCreated.ToLocalTime());
            }
        }

        public string DateUpdated
        {
            get
            {
                return DateTimeFormatter.FormatDateTime(Item.DateUpdated.ToLocalTime());
            }
        }

        public string Location
        {
            get
            {
                return Item.Location;
            }
            set
            {
                Item.Location = value;
                OnPropertyChanged("Location");
            }
        }

        public List<IListItem> RPECodeItems
        {
            get { return _rpeCodeItems; }
            set
            {
                _rpeCodeItems = value;
                OnPropertyChanged("RPECodeItems");
            }
        }

        /// <summary>
        /// The getter finds the code item whose Value equals Item.PredictedRPE and returns null if
        /// none matches. A null assignment leaves PredictedRPE unchanged but still raises the
        /// notification.
        /// </summary>
        public IListItem SelectedRPECodeItem
        {
            get
            {
                return RPECodeItems.Where(x => x.Value == Item.PredictedRPE).FirstOrDefault();
            }
            set
            {
                if (value != null)
                {
                    Item.PredictedRPE = value.Value;
                }

                OnPropertyChanged("SelectedRPECodeItem");
            }
        }

        /// <summary>
        /// Returns empty text when no code item matches or the match carries FP.UnknownId.
        /// </summary>
        public string PredictedRPE
        {
            get
            {
                string s = string.Empty;

                if ((SelectedRPECodeItem != null) &&
                    (SelectedRPECodeItem.Value != FP.UnknownId))
                {
                    s = SelectedRPECodeItem.Text;
                }

                // Otherwise no RPE selected (not available)

                return s;
            }
        }

        /// <summary>
        /// Zero or a negative distance is shown as empty text. The setter accepts only text that
        /// parses as an int. Invalid input leaves Item.Distance unchanged and raises no
        /// notification.
        /// </summary>
        public string Distance
        {
            get
            {
                if (Item.Distance <= 0)
                {
                    return string.Empty;
                }
                else
                {
                    return Item.Distance.ToString(System.Globalization.CultureInfo.CurrentUICulture);
                }
            }
            set
            {
                int x;
                if (int.TryParse(value, out x))
                {
                    Item.Distance = x;
                    OnPropertyChanged("Distance");
                }
            }
        }
        /// <summary>
        /// Exercises for all sessions are loaded once, up front. The returned sequence is a
        /// deferred Where, so the per-session checks run again each time it is enumerated. With
        /// includeExercises, a session counts as edited only through its exercise sync or delete
        /// lists. Without it, only the session's own fields are compared, using
        /// DateTimeModel.AllDay.
        /// </summary>
        public IEnumerable<SCPersonSession> GetEditedPeronSessions(IDataAccess dal, bool includeExercises)
        {
            List<int> allPersonSessionIds = SessionPerPerson.Select(x => x.PersonSessionId).ToList();
            Dictionary<int, IList<SCEntitySessionExercise>> exercisesLookup = GetEntitySessionExercises(allPersonSessionIds);

            IEnumerable<SCPersonSession> editedSessions = SessionPerPerson.Where(session =>
            {
                bool returnValue = false;

                if (includeExercises)
                {
                    // The field dictionary is fetched separately for each session as that session
                    // is evaluated.
                    Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> fieldsDictionary = GetEntitySessionFields(new int[] { session.PersonSessionId });

                    IList<SCEntitySessionExercise> allEntitySessionExercises;
                    // A session with no loaded exercises is checked against an empty list rather
                    // than skipped.
                    if (!exercisesLookup.TryGetValue(session.PersonSessionId, out allEntitySessionExercises))
                    {
                        allEntitySessionExercises = new List<SCEntitySessionExercise>();
                    }

                    IList<SCEntitySessionExercise> sessionExerciseEdits = GetSCEntitySessionExercisesForSync(dal, allEntitySessionExercises, fieldsDictionary, session.PersonSessionId);
                    IList<SCEntitySessionExercise> scEntitySessionExercisesForDelete = GetSCEntitySessionExercisesForDelete(dal, allEntitySessionExercises, session.PersonSessionId);

                    if (sessionExerciseEdits.Count > 0)
                    {
                        returnValue = true;
                    }
                    if (scEntitySessionExercisesForDelete.Count > 0)
                    {
                        returnValue = true;
                    }
                }
                else
                {
                    if (PersonSessionHasChanged(dal, session, DateTimeModel.AllDay))
                    {
                        returnValue = true;
                    }
                }

                return returnValue;
            });

            return editedSessions;
        }

        public bool IsAnyPersonSessionEdited(IDataAccess dal, bool includeExercises)
        {
            // Count() enumerates the whole deferred sequence, so every session is evaluated on
            // each call.
            return GetEditedPeronSessions(dal, includeExercises).Count() > 0;
        }

        /// <summary>
        /// Static check that reports a session as modified if its own fields differ from the stored
        /// copy, or if any of its exercises need syncing or deleting.
        /// </summary>
        public static bool IsPersonSessionModified(IDataAccess dal, SCPersonSession session, IList<SCEntitySessionExercise> allEntitySessionExercises, Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> fieldsDictionary, bool allDay)
        {
            IList<SCEntitySessionExercise> sessionExercisesForDelete = GetSCEntitySessionExercisesForDelete(dal, allEntitySessionExercises, session.PersonSessionId);
            IList<SCEntitySessionExercise> sessionExerciseEdits = GetSCEntitySessionExercisesForSync(dal, allEntitySessionExercises, fieldsDictionary, session.PersonSessionId);
            return (PersonSessionHasChanged(dal, session, allDay) || (sessionExerciseEdits.Count > 0 || (sessionExercisesForDelete.Count > 0)));
        }

        /// <summary>
        /// Loads the stored copy by PersonSessionId. If no stored row is found, the method returns
        /// false, so a session that is not stored yet is reported as unchanged.
        /// </summary>
        public static bool PersonSessionHasChanged(IDataAccess amsDal, SCPersonSession newSession, bool allDay)
        {
            SCPersonSession originalSession = new SCPersonSession();

            if (SCPersonSessionOrm.Find(originalSession, amsDal.Orm, newSession.PersonSessionId, false))
            {
                return PersonSessionHasChanged(originalSession, newSession, allDay);
            }
            return false;
        }

        /// <summary>
        /// The result is the negation of PersonSessionsAreTheSame, which is called with the new
        /// session first and the old one second.
        /// </summary>
        public static bool PersonSessionHasChanged(SCPersonSession oldSession, SCPersonSession newSession, bool allDay)
        {
            bool returnValue = false;
            if (!PersonSessionsAreTheSame(newSession, oldSession, allDay))
            {
                returnValue = true;
            }

            return returnValue;
        }
        #endregion
    }
}
