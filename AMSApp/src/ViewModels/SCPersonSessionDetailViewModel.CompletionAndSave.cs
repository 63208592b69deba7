/*
 * Backs the completion flags, editable text fields and save command of a session detail screen,
 * and works out which exercises need syncing. Bound properties read and write straight through to
 * Item, and setters raise change notifications for the screen. SaveCommand runs on the main
 * thread: it checks CanSaveSession, saves through SaveCurrentPersonCalendarSession, and shows an
 * alert when the result is refused or has errors. The clone helpers copy the exercises and field
 * dictionaries held in _personSessionIdToExercises. GetSCEntitySessionExercisesForSync compares
 * current against stored data and returns the exercises that changed or are new.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;

namespace AMSApp.ViewModels
{
    public partial class SCPersonSessionDetailViewModel : ObservableCollection<SCEntitySessionExerciseListItem>, INotifyPropertyChanged, ISupportBackNavigation, ISupportNavigationManager
    {
        /// <summary>
        /// True only when a calendar item type is selected and its HideExercises is false; a null
        /// type gives null, which is not equal to false, so the result is false.
        /// </summary>
        public bool HasIsComplete => SelectedCalendarItemType?.Item.HideExercises == false;

        public bool IsComplete
        {
            get
            {
                return Item.IsComplete;
            }
            set
            {
                // Writes through to the underlying session with no equality check, so every
                // assignment raises PropertyChanged even when the value is unchanged.
                Item.IsComplete = value;
                OnPropertyChanged();
            }
        }
        public bool ExercisesComplete
        {
            get
            {
                // All returns true for an empty list, so a session with no exercises reports its
                // exercises as complete.
                return Items.All(x => x.Checked);
            }
            set
            {
                // Setting the value ticks or unticks every exercise, then raises a single
                // notification for this property.
                foreach (var x1 in Items)
                {
                    x1.Checked = value;
                }
                OnPropertyChanged();
            }
        }

        public bool CanEnterActuals
        {
            get
            {
                return _canEnterActuals;
            }
            set
            {
                // The field is stored before UpdateExerciseSessionProperties runs so that the
                // refresh sees the new value.
                _canEnterActuals = value;
                UpdateExerciseSessionProperties();
                OnPropertyChanged(nameof(CanEnterActuals));
                // Raised as well so that anything bound to CanEditOrEnterActuals reads it again
                // after this flag changes.
                OnPropertyChanged(nameof(CanEditOrEnterActuals));
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }
        public string AboutText
        {
            get
            {
                // The localized About label is returned only when at least one of the created or
                // updated dates is present; otherwise the text is empty.
                if (!HasDateCreated && !HasDateUpdated)
                    return string.Empty;

                return AMSStrings.About;
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                // The command is built once on first access and then reused from _saveCommand; its
                // parameter s is ignored.
                _saveCommand = _saveCommand ?? _commandFactory.Create(s =>
                {
                    // The work is queued with BeginInvokeOnMainThread, so the command returns
                    // before the save has finished.
                    _device.BeginInvokeOnMainThread(async () =>
                    {
                        // When CanSaveSession returns false, nothing is saved and no message is
                        // shown.
                        if (await CanSaveSession(NavigationManager, AMSStrings))
                        {
                            var result = await SaveCurrentPersonCalendarSession();

                            // Either a refused save or any error counts as a failure, and both
                            // produce the same alert.
                            if (!result.Allowed || result.Errors.Count() > 0)
                            {
                                // The alert text is built from the returned session and its error
                                // list, with null passed for the two other arguments.
                                var errorMessage = FenlaNor.AMS.SC.CommonSC.GetSCPersonSessionValidationErrorString(
                                    result.SCPersonSession, null, null, result.Errors);

                                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, errorMessage, AMSStrings.OK);
                            }
                        }
                    });
                });

                return _saveCommand;
            }
        }

        /// <summary>
        /// Saves only the current session: the lookups are built for its single PersonSessionId,
        /// and Item goes in both as the one-element list and as a separate argument.
        /// </summary>
        public async Task<SCPersonSessionSaveResult> SaveCurrentPersonCalendarSession()
        {
            // create the dictionaries for exercises and fields
            var sessionIdToExercises = GetEntitySessionExercises(new[] { Item.PersonSessionId });
            var sessionIdToExercisesFields = GetEntitySessionFields(new[] { Item.PersonSessionId });

            return await Save(new List<SCPersonSession> { Item }, sessionIdToExercises, sessionIdToExercisesFields, false,
                NavigationManager, AMSStrings, Item, Store, PageAction, _reachability);
        }

        public Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> GetClonedEntitySessionExerciseFields()
        {
            // Flattens the list items of all sessions into one dictionary keyed by
            // EntitySessionExerciseId. ToDictionary throws if the same id appears in two lists.
            return _personSessionIdToExercises
                    .SelectMany(personSessionIdToEntitySessionExerciseListItem => personSessionIdToEntitySessionExerciseListItem.Value)
                    .ToDictionary(x => x.Element.EntitySessionExerciseId, x => CloneExerciseFieldDictionary(x.Fields));
        }

        public static Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> CloneExerciseFieldDictionary(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> d)
        {
            // Builds a new dictionary with the same keys and a Clone of each field value. The
            // outer dictionary is therefore never shared with the caller.
            return d.Select(x => new KeyValuePair<SCExerciseFieldType, SCEntitySessionExerciseField>(x.Key, x.Value.Clone()))
                .ToDictionary(x => x.Key, x => x.Value);
        }
        public Dictionary<int, IList<SCEntitySessionExercise>> GetClonedAllExercisesForAllSessions()
        {
            // Each element is cloned first and then grouped by the clone's own PersonSessionId,
            // not by the outer dictionary key. A session with no exercises gets no entry.
            return _personSessionIdToExercises
                     .SelectMany(x => x.Value)
                     .Select(x => x.Element.Clone())
                     .GroupBy(x => x.PersonSessionId)
                     .ToDictionary(x => x.Key, x => x.ToList() as IList<SCEntitySessionExercise>);
        }
        public bool HasSuperSets
        {
            get
            {
                // True as soon as any exercise has non-empty superset text.
                return Items.Any(x => !string.IsNullOrEmpty(x.SuperSets));
            }
        }
        public bool HasElements
        {
            get
            {
                // Needs both at least one exercise and a store that supports session exercises.
                return Items.Count > 0 && Store.SiteSupportsSessionExercises;
            }
        }
        public string PlannedBalls
        {
            get
            {
                var plannedBallsText = string.Empty;

                // Zero or negative counts show as an empty string rather than "0".
                if (Item.PlannedBalls > 0)
                {
                    plannedBallsText = Item.PlannedBalls.ToString(CultureInfo.CurrentUICulture);
                }

                return plannedBallsText;
            }
            set
            {
                // Text that does not parse is ignored and raises no notification. Clearing the
                // field (an empty string) therefore leaves the old count in place; "12" sets it to
                // 12.
                if (int.TryParse(value, out int existing))
                {
                    Item.PlannedBalls = existing;
                    OnPropertyChanged();
                }
            }
        }
        public bool CanAddAndRemove
        {
            get
            {
                return _canAddAndRemove;
            }
            set
            {
                _canAddAndRemove = value;
                OnPropertyChanged();
            }
        }

        public string ActualDuration
        {
            get
            {
                var actualDuration = string.Empty;

                // As with PlannedBalls, a non-positive number of minutes is shown as empty.
                if (Item.ActualTimeMinutes > 0)
                {
                    actualDuration = Item.ActualTimeMinutes.ToString(CultureInfo.CurrentUICulture);
                }

                return actualDuration;
            }
            set
            {
                // Unparseable input, including an empty string, leaves ActualTimeMinutes unchanged
                // and raises no notification.
                if (int.TryParse(value, out int existing))
                {
                    Item.ActualTimeMinutes = existing;
                    OnPropertyChanged();
                }
            }
        }

        public bool HasExercise(SCEntitySessionExerciseListItem exercise)
        {
            // Uses the collection's Contains, so the item is matched by its default equality.
            return Items.Contains(exercise);
        }

        public bool RemoveExercise(SCEntitySessionExerciseListItem exercise)
        {
            // The result of Remove is returned as is, but the refresh steps below run even when
            // the item was not in the list.
            var result = Items.Remove(exercise);

            // Calls the exercise-added handler with null sender and args so that removal goes
            // through the same refresh path as an addition.
            Exercise_OnExerciseAdded(null, null);

            OnPropertyChanged(nameof(HasElements));
            OnPropertyChanged(nameof(HasSuperSets));

            // The per-session exercise data and the exercise properties are rebuilt after the list
            // changes, so other views read the reduced list.
            UpdateAllExercisesForPersonSession();
            UpdateExerciseSessionProperties();

            return result;
        }

        public event SaveToServiceCompleteEventHandler SaveToServiceCompleted;

        // returns a list that contains all new and exercises that differ
        public static IList<SCEntitySessionExercise> GetSCEntitySessionExercisesForSync(
            IList<SCEntitySessionExercise> newElements,
            Dictionary<int, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>> fieldsDictionary,
            IList<SCEntitySessionExercise> oldExercises,
            IList<SCEntitySessionExerciseField> oldFields)
        {
            // Works in two passes: first the exercises found in both lists whose compared values
            // differ, in old-list order, then the exercises that exist only in newElements, in
            // new-list order. An exercise that is only in oldExercises is never returned.
            var result = new List<SCEntitySessionExercise>();

            // Stored fields are grouped per exercise and keyed by ExerciseFieldId, the same key
            // type as the current dictionary. A repeated ExerciseFieldId within one exercise makes
            // ToDictionary throw.
            var oldFieldsDictionary = oldFields.GroupBy(x => x.EntitySessionExerciseId).
                ToDictionary(x => x.Key, x => x.ToDictionary(y => y.ExerciseFieldId));

            foreach (var oldElement in oldExercises)
            {
                // Exercises are matched only by EntitySessionExerciseId; if several new exercises
                // share the id, the first one is used.
                var exercise = newElements.Where(x => x.EntitySessionExerciseId == oldElement.EntitySessionExerciseId).FirstOrDefault();

                if (exercise != null)
                {
                    // An exercise with no field entry on either side is compared against an empty
                    // dictionary, so the getters read the same missing values on both sides.
                    var oldFieldsValue = CommonSC.GetValue(oldFieldsDictionary, oldElement.EntitySessionExerciseId, new Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>());
                    var currentFieldsValue = CommonSC.GetValue(fieldsDictionary, exercise.EntitySessionExerciseId, new Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>());

                    // Any difference in actuals, completion, superset, tempo, intensity, recovery,
                    // url, sets, the five numbered loading, distance, time, reps or load values
                    // and texts, description, ExerciseId or Name marks the exercise as changed.
                    // For example, Reps2 moving from 8 to 10 adds it; properties outside this list
                    // are not compared.
                    if (!SCHelper.AreActualsTheSame(currentFieldsValue, oldFieldsValue) ||
                        CommonSC.GetIsComplete(currentFieldsValue) != CommonSC.GetIsComplete(oldFieldsValue)
                        || CommonSC.GetSuperSetText(currentFieldsValue) != CommonSC.GetSuperSetText(oldFieldsValue)
                        || CommonSC.GetTempo(currentFieldsValue) != CommonSC.GetTempo(oldFieldsValue)
                        || CommonSC.GetIntensity(currentFieldsValue) != CommonSC.GetIntensity(oldFieldsValue)
                        || CommonSC.GetRecoveryTime(currentFieldsValue) != CommonSC.GetRecoveryTime(oldFieldsValue)
                        || CommonSC.GetRecoveryTimeText(currentFieldsValue) != CommonSC.GetRecoveryTimeText(oldFieldsValue)
                        || CommonSC.GetUrl(currentFieldsValue) != CommonSC.GetUrl(oldFieldsValue)

                        ||
                        CommonSC.GetSets(currentFieldsValue) != CommonSC.GetSets(oldFieldsValue) ||

                        CommonSC.GetLoading1(currentFieldsValue) != CommonSC.GetLoading1(oldFieldsValue) ||
                        CommonSC.GetLoading2(currentFieldsValue) != CommonSC.GetLoading2(oldFieldsValue) ||
                        CommonSC.GetLoading3(currentFieldsValue) != CommonSC.GetLoading3(oldFieldsValue) ||
                        CommonSC.GetLoading4(currentFieldsValue) != CommonSC.GetLoading4(oldFieldsValue) ||
                        CommonSC.GetLoading5(currentFieldsValue) != CommonSC.GetLoading5(oldFieldsValue) ||

                        CommonSC.GetDistance1(currentFieldsValue) != CommonSC.GetDistance1(oldFieldsValue) ||
                        CommonSC.GetDistance2(currentFieldsValue) != CommonSC.GetDistance2(oldFieldsValue) ||
                        CommonSC.GetDistance3(currentFieldsValue) != CommonSC.GetDistance3(oldFieldsValue) ||
                        CommonSC.GetDistance4(currentFieldsValue) != CommonSC.GetDistance4(oldFieldsValue) ||
                        CommonSC.GetDistance5(currentFieldsValue) != CommonSC.GetDistance5(oldFieldsValue) ||

                        CommonSC.GetDistance1Text(currentFieldsValue) != CommonSC.GetDistance1Text(oldFieldsValue) ||
                        CommonSC.GetDistance2Text(currentFieldsValue) != CommonSC.GetDistance2Text(oldFieldsValue) ||
                        CommonSC.GetDistance3Text(currentFieldsValue) != CommonSC.GetDistance3Text(oldFieldsValue) ||
                        CommonSC.GetDistance4Text(currentFieldsValue) != CommonSC.GetDistance4Text(oldFieldsValue) ||
                        CommonSC.GetDistance5Text(currentFieldsValue) != CommonSC.GetDistance5Text(oldFieldsValue) ||

                        CommonSC.GetTime1(currentFieldsValue) != CommonSC.GetTime1(oldFieldsValue) ||
                        CommonSC.GetTime2(currentFieldsValue) != CommonSC.GetTime2(oldFieldsValue) ||
                        CommonSC.GetTime3(currentFieldsValue) != CommonSC.GetTime3(oldFieldsValue) ||
                        CommonSC.GetTime4(currentFieldsValue) != CommonSC.GetTime4(oldFieldsValue) ||
                        CommonSC.GetTime5(currentFieldsValue) != CommonSC.GetTime5(oldFieldsValue) ||

                        CommonSC.GetTime1Text(currentFieldsValue) != CommonSC.GetTime1Text(oldFieldsValue) ||
                        CommonSC.GetTime2Text(currentFieldsValue) != CommonSC.GetTime2Text(oldFieldsValue) ||
                        CommonSC.GetTime3Text(currentFieldsValue) != CommonSC.GetTime3Text(oldFieldsValue) ||
                        CommonSC.GetTime4Text(currentFieldsValue) != CommonSC.GetTime4Text(oldFieldsValue) ||
                        CommonSC.GetTime5Text(currentFieldsValue) != CommonSC.GetTime5Text(oldFieldsValue) ||

                        CommonSC.GetReps1(currentFieldsValue) != CommonSC.GetReps1(oldFieldsValue) ||
                        CommonSC.GetReps2(currentFieldsValue) != CommonSC.GetReps2(oldFieldsValue) ||
                        CommonSC.GetReps3(currentFieldsValue) != CommonSC.GetReps3(oldFieldsValue) ||
                        CommonSC.GetReps4(currentFieldsValue) != CommonSC.GetReps4(oldFieldsValue) ||
                        CommonSC.GetReps5(currentFieldsValue) != CommonSC.GetReps5(oldFieldsValue) ||

                        CommonSC.GetReps1Text(currentFieldsValue) != CommonSC.GetReps1Text(oldFieldsValue) ||
                        CommonSC.GetReps2Text(currentFieldsValue) != CommonSC.GetReps2Text(oldFieldsValue) ||
                        CommonSC.GetReps3Text(currentFieldsValue) != CommonSC.GetReps3Text(oldFieldsValue) ||
                        CommonSC.GetReps4Text(currentFieldsValue) != CommonSC.GetReps4Text(oldFieldsValue) ||
                        CommonSC.GetReps5Text(currentFieldsValue) != CommonSC.GetReps5Text(oldFieldsValue) ||

                        CommonSC.GetLoad1(currentFieldsValue) != CommonSC.GetLoad1(oldFieldsValue) ||
                        CommonSC.GetLoad2(currentFieldsValue) != CommonSC.GetLoad2(oldFieldsValue) ||
                        CommonSC.GetLoad3(currentFieldsValue) != CommonSC.GetLoad3(oldFieldsValue) ||
                        CommonSC.GetLoad4(currentFieldsValue) != CommonSC.GetLoad4(oldFieldsValue) ||
                        CommonSC.GetLoad5(currentFieldsValue) != CommonSC.GetLoad5(oldFieldsValue) ||

                        CommonSC.GetLoad1Text(currentFieldsValue) != CommonSC.GetLoad1Text(oldFieldsValue) ||
                        CommonSC.GetLoad2Text(currentFieldsValue) != CommonSC.GetLoad2Text(oldFieldsValue) ||
                        CommonSC.GetLoad3Text(currentFieldsValue) != CommonSC.GetLoad3Text(oldFieldsValue) ||
                        CommonSC.GetLoad4Text(currentFieldsValue) != CommonSC.GetLoad4Text(oldFieldsValue) ||
                        CommonSC.GetLoad5Text(currentFieldsValue) != CommonSC.GetLoad5Text(oldFieldsValue) ||

                        CommonSC.GetDescription(currentFieldsValue) != CommonSC.GetDescription(oldFieldsValue) ||
                        exercise.ExerciseId != oldElement.ExerciseId ||
                        exercise.Name != oldElement.Name)
                    {
                        // The exercise is added once for each matching old element, so a
                        // duplicated id in oldExercises adds it twice.
                        result.Add(exercise);
                    }
                }
            }

            foreach (var newElement in newElements)
            {
                var exercise = oldExercises.Where(x => x.EntitySessionExerciseId == newElement.EntitySessionExerciseId).FirstOrDefault();

                // A new exercise whose id has no match in oldExercises counts as new and is always
                // included.
                if (exercise == null)
                {
                    result.Add(newElement);
                }
            }

            return result;
        }
    }
}
