/*
 * Refreshes the session-detail view model from a data-access object and keeps its exercise list in
 * step with later edits. Reload rebuilds the calendar list, lookup lists, permission flags,
 * recurrence defaults and colours for the current session, then raises ReloadCompleted. The
 * options action sheet offers add/remove and add-exercise according to those permission flags.
 * Adding an exercise opens an exercise page whose save event comes back through
 * page_OnSaveComplete into UpdateEntitySessionExercise. UpdatePersonSessionFromDal re-reads
 * changed sessions and merges their exercises and fields into the maps given to
 * UpdateInternalExercisesAndAttachments.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using AMSApp.Helpers;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.App.generic;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
    public partial class SCPersonSessionDetailViewModel : ObservableCollection<SCEntitySessionExerciseListItem>, INotifyPropertyChanged, ISupportBackNavigation, ISupportNavigationManager
    {
        private void Reload(IDataAccess dal, UserContext userContext, SCPersonSession current, AMSApp.Helpers.RangeObservableCollection<SCEntitySessionExerciseListItem> thisExercises, AMSApp.Helpers.RangeObservableCollection<StoredFileListItem> thisAttachments)
        {
            // GetCalendarItems returns groups of sessions; SelectMany flattens them into one list.
            var newPersonSessions = GetCalendarItems(dal, userContext.ToRoleMember(), SessionPerPerson, Store, AMSStrings, DALContainer.Preferences.GetStoredSiteId()).SelectMany(x => x).ToList();
            // Calendars itself is not reassigned here; the fresh list is matched against it by
            // GetKey, and UpdateItem is the step applied per item.
            new AMSApp.Helpers.RangeObservableCollection<SCPersonSessionListItem>(newPersonSessions).UpdateItems(Calendars, x => GetKey(x), UpdateItem);
            // Lists that are the same for every session are built once: a picker keeps the list it
            // is bound to, and a new list on a later reload resets it, so it pushes null or its
            // first item back.
            RPECodeItems = RPECodeItems ?? new List<IListItem>() { new ListControlValue("--", FP.UnknownId) }.Concat(dal.FindCodesByCodeTypeId(null, 199).OrderBy(x => x.SortOrder).Select(x => new CodeListItem(x))).ToList();
            DateTimeModel.Store = Store;
            Item = current;
            // DateTimeModel also gets the user's default session length in minutes, read from the
            // user's preferences.
            DateTimeModel.PersonSessionDefaultDurationMinutes = new PersonPreferenceHelper(dal, userContext).GetInt32(PreferenceInt32Ids.PersonSessionDefaultDurationMinutes);
            _creator = new Person();
            // Each lookup fills a fresh Person and sets the field to null when the id is not
            // found, so creator, updater and person may each be null afterwards.
            if (!PersonOrm.Find(_creator, dal.Orm, Item.CreatedById, false)) _creator = null;
            _updator = new Person();
            if (!PersonOrm.Find(_updator, dal.Orm, Item.UpdatedById, false)) _updator = null;
            _person = new Person();
            if (!PersonOrm.Find(_person, dal.Orm, Item.PersonId, false)) _person = null;
            DateTimeModel.AllDay = IsAllDay(Item);
            var calendarItemPropertiesManager = new CalendarItemPropertiesManager(dal, Store);
            // The manager has to load the session before GetPropertiesForSCPersonSession is asked
            // for its image URL.
            calendarItemPropertiesManager.LoadSessions(new[] { Item });
            TypeImageUrl = calendarItemPropertiesManager.GetPropertiesForSCPersonSession(Item).ImageUrl;
            // The helper is chosen by the session's entity type, and every permission flag below
            // is asked of it, so it must be set first.
            _helper = PersonScheduleItemViewModel.GetCalendarItemHelper((SCPersonSessionEntityType)current.EntityType, DALContainer.UserContext, Store);
            // Add/remove needs a calendar selection and more than one item across all groups; a
            // single item gives false.
            CanAddAndRemove = _calendarSelection != null && GetAddRemoveItems(dal).SelectMany(x => x).ToList().Count > 1;
            CanEnterActuals = _helper.CanEnterActuals(dal);
            CanEditSessionDate = _helper.CanEditSessionDate(dal, Item.PersonId, Item.CreatedById);
            CanEdit = _helper.CanEdit(dal, Item.PersonId, Item.CreatedById);
            // A session that still has FP.UnknownId as its id cannot be deleted, whatever the
            // helper allows.
            CanDelete = _helper.CanDelete(dal, Item.PersonId, Item.CreatedById) && Item.PersonSessionId != FP.UnknownId;
            // Save-all is offered only when CanEditAny holds and at least two sessions may be
            // saved.
            CanSaveAll = CanEditAny && GetPersonSessionsAllowedToSave(SessionPerPerson, dal, DALContainer.UserContext, Store).Count > 1;
            ImageUrl = _helper.GetImageUrl(dal, Item.PersonId, DALContainer.Preferences.GetStoredSiteId());
            // When adding with several sessions the title is a count, e.g. 3 sessions gives "3 "
            // plus the Calendar and Items strings; otherwise it is the person's name from the
            // helper.
            Title = PageAction == PageAction.Add && SessionPerPerson.Count > 1 ? SessionPerPerson.Count.ToString() + " " + AMSStrings.Calendar + " " + AMSStrings.Items : _helper.GetName(dal, Item.PersonId);
            // As the RPE codes: a selection from a new list is not in the picker's list.
            CalendarItemTypes = CalendarItemTypes ?? SCTypeOrm.FindAll(dal.Orm).OrderBy(x => x.SortOrder).Select(x => new SCTypeListItem(x)).ToList();
            // Null when no type matches the session's ProgramType.
            SelectedCalendarItemType = CalendarItemTypes.Where(x => x.Value == Item.ProgramType).FirstOrDefault();
            // Inactive locations are hidden unless one is the session's current location, so an
            // old value still shows as selected. The list depends on the session, so its change is
            // raised; the picker then drops its selection and pushes null (location 28), so the
            // session's location is read first.
            var locationId = Item.LocationId;
            LocationItems = new List<CodeListItem>()
                            {
                                new CodeListItem(new Code() { Text = "--", CodeId = FP.UnknownId })
                            }
                            .Concat(
                                dal.FindCodesByCodeTypeId(null, 194)
                                    .Where(x => x.IsActive || x.CodeId == Item.LocationId)
                                    .OrderBy(x => x.SortOrder)
                                    .Select(x => new CodeListItem(x)).ToList()
                            ).ToList();
            OnPropertyChanged(nameof(LocationItems));
            // Null when the stored location is not in the list.
            LocationItem = LocationItems.FirstOrDefault(x => x.Value == locationId);
            SurfaceItems = SurfaceItems ?? new List<CodeListItem>()
                            {
                                new CodeListItem(new Code() { Text = "--", CodeId = FP.UnknownId })
                            }
                            .Concat(
                                dal.FindCodesByCodeTypeId(null, 195)
                                    .OrderBy(x => x.SortOrder)
                                    .Select(x => new CodeListItem(x)).ToList()
                            ).ToList();
            // Null when no surface matches the session's SurfaceId.
            SurfaceItem = SurfaceItems.FirstOrDefault(x => x.Value == Item.SurfaceId);
            SCSessionRecurrenceTypes = SCSessionRecurrenceTypes ?? RecurrenceHelper.GetSCSessionRecurrenceTypes();
            // Recurrence settings are reset on every reload: the type whose Value is 4, the first
            // end type, and an end date seven days from today.
            SelectedSCSessionRecurrenceType = SCSessionRecurrenceTypes.FirstOrDefault(x => x.Value == 4);
            EndTypes = EndTypes ?? RecurrenceHelper.GetEndTypes();
            SelectedEndType = EndTypes.First();
            RecurrenceEndByDate = DateTime.Today.AddDays(7);
            // The day list is rebuilt each reload with today's weekday checked, e.g. on a
            // Wednesday the entry with Value 3.
            RecurrenceDays = DaysHelper.GetDays();
            var currentDay = DateTime.Today.DayOfWeek;
            RecurrenceDays.Where(x => x.Value == (int)currentDay).First().Checked = true;
            var navColor = CalendarViewModel.GetNavColor(dal, Store, Item);
            NavBackgroundColor = navColor.BackColor;
            NavTextColor = navColor.TextColor;
            StatusBarStyle = navColor.StatusBarStyle;
            // Items and Attachments are replaced with the collections the caller passed in.
            Items = thisExercises;
            Attachments = thisAttachments;
            // IsBusy is cleared and ReloadCompleted raised only after every property is set, with
            // the session as the event payload.
            IsBusy = false;
            if (ReloadCompleted != null) ReloadCompleted(this, new TypedEventArgs<SCPersonSession>(Item));
        }

        /// <summary>
        /// Options come in a fixed order, add/remove before add-exercise, and the list is empty
        /// when neither permission holds; HasOptions and the options sheet both read it.
        /// </summary>
        private List<string> GetOptions()
        {
            var options = new List<string>();
            if (CanAddAndRemove)
            {
                options.Add(AddRemoveText);
            }
            if (CanEdit)
            {
                options.Add(AddExerciseText);
            }
            return options;
        }

        public bool HasOptions
        {
            get
            {
                return GetOptions().Count > 0;
            }
        }

        public ICommand UpdateCommand { get; set; }

        public ICommand OptionsCommand
        {
            get
            {
                // Created on first access and cached, so bindings always get the same command.
                _optionsCommand = _optionsCommand ?? _commandFactory.Create(async s =>
                {
                    var options = GetOptions();
                    // The chosen text is compared with the same strings that built the list;
                    // Cancel or dismissing matches neither, so nothing runs.
                    var option = await NavigationManager.GetDialog().DisplayActionSheet(AMSStrings.Options, AMSStrings.Cancel, null, options.ToArray());
                    if (option == AddRemoveText)
                    {
                        AddRemoveCommand.Execute(null);
                    }
                    else if (option == AddExerciseText)
                    {
                        AddExercisesCommand.Execute(null);
                    }
                });
                return _optionsCommand;
            }
        }

        public ICommand AddExercisesCommand
        {
            get
            {
                // Created once and cached like the options command.
                _addExercisesCommand = _addExercisesCommand ?? _commandFactory.Create(async s =>
                {
                    using (var dal = DALContainer.OpenDAL())
                    {
                        // The new exercise's id comes from the data layer's counter for session
                        // exercises.
                        _entitySessionExerciseNextNumber = dal.GetNextNumber(AutoNumberType.SCEntitySessionExercise, 1);

                        var nextSortOrder = 0;
                        // The new exercise goes last: with sort orders 0, 2 and 5 it gets 6, and
                        // with no exercises it gets 0.
                        if (Items.Count > 0)
                        {
                            nextSortOrder = Items.Max(x => x.Element.SortOrder) + 1;
                        }

                        var newExerciseEntitySession = new SCEntitySessionExercise()
                        {
                            EntitySessionExerciseId = _entitySessionExerciseNextNumber,
                            PersonSessionId = Item.PersonSessionId,
                            SortOrder = nextSortOrder,
                        };
                        // A new exercise starts with no field values.
                        var exerciseFields = new Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>();

                        var page = new SCEntitySessionExerciseViewModel(DALContainer, Item, newExerciseEntitySession, exerciseFields, true, PageAction.Add, SelectedCalendarItemType?.Item);

                        // Both handlers are detached again in page_OnSaveComplete, so a closed
                        // page does not keep calling back.
                        page.OnSaveComplete += page_OnSaveComplete;
                        page.OnDelete += page_OnDelete;

                        // The push is awaited inside the using block, so the data-access object
                        // stays open until the push completes.
                        await NavigationManager.GetNavigation().PushAsync(page);
                    }
                });
                return _addExercisesCommand;
            }
        }

        void page_OnSaveComplete(object sender, TypedEventArgs<Tuple<SCEntitySessionExercise, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>>> e)
        {
            // The sender is the exercise page that raised the event, and it is cast to that type.
            var page = (SCEntitySessionExerciseViewModel)sender;

            page.OnSaveComplete -= page_OnSaveComplete;
            page.OnDelete -= page_OnDelete;

            var updatedExercise = e.Item.Item1;
            var updatedExerciseFields = e.Item.Item2;

            // The saved exercise and its fields are handed on to the same update path that other
            // callers use.
            UpdateEntitySessionExercise(updatedExercise, updatedExerciseFields);
        }

        /// <summary>
        /// Only ids already present in SessionPerPerson are refreshed. Their records are copied in
        /// place, their old exercises and fields are dropped, and fresh ones from the data layer
        /// take their place.
        /// </summary>
        public void UpdatePersonSessionFromDal(IEnumerable<int> personSessionIds)
        {
            var personSessionIdToExistingPersonSession = SessionPerPerson.ToDictionary(x => x.PersonSessionId);

            IEnumerable<SCPersonSession> updatedPersonSessions;
            Dictionary<int, IList<SCEntitySessionExercise>> updatedPersonSessionIdToExercises;
            Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> updatedExerciseIdToExerciseFields;
            // Ids not among the loaded sessions are ignored.
            var updatedPersonSessionIds = personSessionIds.Where(x => personSessionIdToExistingPersonSession.ContainsKey(x)).ToList();

            Dictionary<int, IList<SCEntitySessionExercise>> personSessionIdToExercises;
            Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> exerciseIdToFields;

            using (var dal = DALContainer.OpenDAL())
            {
                updatedPersonSessions = dal.GetSCPersonSessions(updatedPersonSessionIds);
                // Exercises are grouped by session and sorted by SortOrder; fields are keyed first
                // by exercise id, then by ExerciseFieldId.
                updatedPersonSessionIdToExercises = dal.GetSCEntitySessionExercisesByPersonSessionIds(updatedPersonSessionIds).GroupBy(x => x.PersonSessionId).ToDictionary(x => x.Key, x => (IList<SCEntitySessionExercise>)x.OrderBy(y => y.SortOrder).ToList());
                updatedExerciseIdToExerciseFields = dal.GetSCEntitySessionExerciseFieldsByPersonSessionIds(updatedPersonSessionIds).GroupBy(x => x.EntitySessionExerciseId).ToDictionary(x => x.Key, x => x.ToDictionary(y => y.ExerciseFieldId));
            }

            // The maps returned by these two methods are the ones edited from here on.
            personSessionIdToExercises = GetClonedAllExercisesForAllSessions();
            exerciseIdToFields = GetClonedEntitySessionExerciseFields();

            foreach (var ps in updatedPersonSessions)
            {
                SCPersonSession existingPersonSession;
                if (personSessionIdToExistingPersonSession.TryGetValue(ps.PersonSessionId, out existingPersonSession))
                {
                    // Values are copied into the existing session object, so anything already
                    // holding that object sees the new data.
                    existingPersonSession.RecordData.CopyValuesFrom(ps.RecordData);

                    // remove so there are no stale exercises
                    IList<SCEntitySessionExercise> existingExercises;
                    if (personSessionIdToExercises.TryGetValue(ps.PersonSessionId, out existingExercises))
                    {
                        // Fields are keyed by exercise id, not by session, so each old exercise's
                        // fields are removed one by one before its session's list goes.
                        foreach (var exercise in existingExercises)
                        {
                            if (exerciseIdToFields.ContainsKey(exercise.EntitySessionExerciseId))
                            {
                                exerciseIdToFields.Remove(exercise.EntitySessionExerciseId);
                            }
                        }
                        personSessionIdToExercises.Remove(ps.PersonSessionId);
                    }
                }
            }

            // now fill in updated records
            foreach (var ps in updatedPersonSessionIdToExercises)
            {
                // Dictionary.Add needs the key to be absent; the loop above cleared the old entry
                // of each matched session that had one.
                personSessionIdToExercises.Add(ps.Key, ps.Value);
            }
            foreach (var er in updatedExerciseIdToExerciseFields)
            {
                exerciseIdToFields.Add(er.Key, er.Value);
            }

            // The merged maps are applied together with the current session.
            UpdateInternalExercisesAndAttachments(Item, personSessionIdToExercises, exerciseIdToFields);
        }

        public void UpdateEntitySessionExercise(SCEntitySessionExercise updatedExercise, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> updatedExerciseFields)
        {
            // Exercises are matched by id. When none matches, only RefreshElement runs.
            var existingExercise = Items.FirstOrDefault(x => x.Element.EntitySessionExerciseId == updatedExercise.EntitySessionExerciseId);
            if (existingExercise != null)
            {
                existingExercise.Element.RecordData.CopyValuesFrom(updatedExercise.RecordData);
                // The fields are cleared and refilled, so a field missing from the update does not
                // linger.
                existingExercise.Fields.Clear();
                foreach (var field in updatedExerciseFields)
                {
                    existingExercise.Fields.Add(field.Key, field.Value);
                }
            }

            RefreshElement(updatedExercise, updatedExerciseFields);
        }
    }
}
