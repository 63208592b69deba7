/*
 * Supplies the bindable state for a session detail page: label strings, visibility flags, pickers
 * for RPE codes, location and surface, recurrence settings, and commands that open a day picker
 * and a description editor. Several setters write the chosen value into Item and then raise
 * PropertyChanged for every property derived from it. Derived flags have no backing field and are
 * recomputed on each read from SelectedCalendarItemType, CanEdit, CanEnterActuals and Store, so a
 * setter must raise each dependent name or its binding keeps the old value. SetItem matches the
 * session's ids against SurfaceItems and LocationItems, so those lists must be filled before it
 * runs. The day picker uses _cache: the command fills it before the picker opens, and the cancel
 * handler reads it back.
 */
using DalneTor.Core;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.App.generic;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Security;
using Xamarin.Forms.Internals;
using AMSApp.Helpers;

namespace AMSApp.ViewModels
{
    public partial class SCPersonSessionDetailViewModel : ObservableCollection<SCEntitySessionExerciseListItem>, INotifyPropertyChanged, ISupportBackNavigation, ISupportNavigationManager
	{
        public event SaveToCacheEventHandler SaveToCacheCompleted;
        public event DeleteEventHandler DeleteCompleted;
        public event ReloadEventHandler ReloadCompleted;
        /// <summary>
        /// OnSave raises this only after the user dismisses the alert.
        /// </summary>
        public event SaveCompleteEventHandler OnSaveComplete;

        /// <summary>
        /// Returns at once, because the body is queued to the main thread. Once it runs,
        /// Description is raised first so the page shows the saved text. The alert is awaited next,
        /// and OnSaveComplete fires only after the alert closes.
        /// </summary>
        public void OnSave(string title, string message, string okText)
        {
            // For some reason, I get a syncscroll error if I do not invoke on the main thread (When I open a session at 11pm, and save, I get a crash. (sessions happening after 9pm seem to be a problem)
            _device.BeginInvokeOnMainThread(async () =>
            {
                OnPropertyChanged(nameof(Description));
                await NavigationManager.GetDialog().DisplayAlert(title, message, okText);
                OnSaveComplete?.Invoke(this, new EventArgs());
            });
        }

        public string BackText { get { return AMSStrings.Back; } }
        public string TitleText { get { return AMSStrings.Title; } }
        public string LocationText { get { return AMSStrings.Location; } }
        public string WhenText { get { return AMSStrings.When; } }
        public string StartText { get { return AMSStrings.Start; } }
        public string EndText { get { return AMSStrings.End; } }
        /// <summary>
        /// Joins three localized strings with the unit lowered by ToLower in the current culture.
        /// If those strings are Actual, Duration and Mins, the result is "Actual Duration (mins)".
        /// </summary>
        public string ActualTimeMinutesText { get { return AMSStrings.Actual + " " + AMSStrings.Duration + " (" + AMSStrings.Mins.ToLower() + ")"; } }
        public string TimeMinutesText { get { return AMSStrings.Duration + " (" + AMSStrings.Mins.ToLower() + ")"; } }
        /// <summary>
        /// Taken from Store rather than AMSStrings, so the wording comes from store configuration
        /// and not the localized resources.
        /// </summary>
        public string PlanningBallLoadTitle { get { return Store.PlanningBallLoadTitle; } }

        /// <summary>
        /// Empty unless the page is adding a new session, which hides the recurrence heading when
        /// an existing session is edited.
        /// </summary>
        public string RecurrenceText { get { return PageAction != PageAction.Add ? string.Empty : AMSStrings.Recurrence; } }
        public string RecurrenceEnabledText { get { return AMSStrings.Enabled; } }
        public string RecurrenceRepeatEveryText { get { return AMSStrings.RepeatEvery; } }
        public string RecurrencePeriodText { get { return AMSStrings.Period; } }
        public string RecurrenceDaysText { get { return AMSStrings.Days; } }
        public string RecurrenceEndTypeText { get { return AMSStrings.EndType; } }
        public string RecurrenceEndByText { get { return AMSStrings.EndBy; } }
        public string RecurrenceEndAfterText { get { return AMSStrings.EndAfter; } }
        /// <summary>
        /// Both RPE labels come from the field names configured in Store.
        /// </summary>
        public string ActualRPEText { get { return Store.ActualRPEField1Name; } }
        public string ActualRPE2Text { get { return Store.ActualRPEField2Name; } }
        public string UpdatedByText { get { return AMSStrings.Updated + " " + AMSStrings.By; } }
        public string DateUpdatedText { get { return AMSStrings.Date + " " + AMSStrings.Updated; } }
        public string CreatedByText { get { return AMSStrings.Created + " " + AMSStrings.By; } }
        public string DateCreatedText { get { return AMSStrings.Date + " " + AMSStrings.Created; } }
        public string SaveText { get { return AMSStrings.Save; } }
        public string SaveAllText { get { return AMSStrings.Save + " " + AMSStrings.All; } }
        public string DeleteText { get { return AMSStrings.Delete; } }

        /// <summary>
        /// The selected type decides which optional fields the page shows, so its setter raises
        /// every flag that reads it.
        /// </summary>
        public SCTypeListItem SelectedCalendarItemType
        {
            get
            {
                return _selectedCalendarItemType;
            }
            set
            {
                _selectedCalendarItemType = value;
                // A null selection leaves Item.ProgramType unchanged but still raises all the
                // notifications below.
                if (value != null)
                    Item.ProgramType = value.Value;

                // A new flag that reads SelectedCalendarItemType must be added to this list, or
                // its binding will not refresh when the type changes.
                OnPropertyChanged(nameof(OtherText));
                OnPropertyChanged(nameof(ShowRPEAndCanEdit));
                OnPropertyChanged(nameof(ShowRPEAndCannotEdit));
                OnPropertyChanged(nameof(ShowActualRPEAndCanEdit));
                OnPropertyChanged(nameof(ShowActualRPEAndCannotEdit));
                OnPropertyChanged(nameof(ShowActualRPE2AndCanEdit));
                OnPropertyChanged(nameof(ShowActualRPE2AndCannotEdit));
                OnPropertyChanged(nameof(ShowPlannedBallsAndCanEdit));
                OnPropertyChanged(nameof(ShowPlannedBallsAndCannotEdit));
                OnPropertyChanged(nameof(ShowLocationEntityAndCanEdit));
                OnPropertyChanged(nameof(ShowLocationEntityAndCannotEdit));
                OnPropertyChanged(nameof(ShowLocationTextAndCanEdit));
                OnPropertyChanged(nameof(SupportsIsNotComplete));
                OnPropertyChanged(nameof(SupportsIsNotCompleteAndCanEdit));
                OnPropertyChanged(nameof(SupportsIsNotCompleteAndCannotEdit));
                OnPropertyChanged(nameof(SupportsIsComplete));
                OnPropertyChanged(nameof(SupportsIsCompleteAndCanEdit));
                OnPropertyChanged(nameof(SupportsIsCompleteAndCannotEdit));
                OnPropertyChanged(nameof(ShowLocationTextAndCannotEdit));
                OnPropertyChanged(nameof(ShowSurfaceAndCanEdit));
                OnPropertyChanged(nameof(ShowSurfaceAndCannotEdit));
                OnPropertyChanged(nameof(SelectedCalendarItemType));
            }
        }

        /// <summary>
        /// Auto-property with no change notification, so it must be filled before the view binds to
        /// it.
        /// </summary>
        public IList<SCTypeListItem> CalendarItemTypes
        {
            get;
            set;
        }

        /// <summary>
        /// Empty when no type is selected; otherwise the type's name.
        /// </summary>
        public string ItemTypeText
        {
            get
            {
                string value = string.Empty;
                if (SelectedCalendarItemType != null)
                    value = SelectedCalendarItemType.Item.Name;
                return value;
            }
        }

        /// <summary>
        /// True only when the type supports a location entity and one has been picked. For example,
        /// if the type supports it but LocationItem is null, LocationItemText is empty and the
        /// result is false.
        /// </summary>
        public bool HasLocationEntity
        {
            get
            {
                return SelectedCalendarItemType?.Item.HasLocationEntity == true && !String.IsNullOrEmpty(LocationItemText);
            }
        }

        public bool HasSurface
        {
            get
            {
                return SelectedCalendarItemType?.Item.HasSurface == true && !String.IsNullOrEmpty(SurfaceItemText);
            }
        }

        public bool HasLocationText
        {
            get
            {
                // Checks the free-text Item.Location, not a picked list item as HasLocationEntity
                // does.
                return SelectedCalendarItemType?.Item.HasLocationText == true && !String.IsNullOrEmpty(Item.Location);
            }
        }

        /// <summary>
        /// The "Other" heading shows only while RPE or planned balls are visible, so it is empty
        /// when neither section has content.
        /// </summary>
        public string OtherText {
            get {
                return ShowRPE || ShowPlannedBalls ? AMSStrings.Other : string.Empty;
            }
        }

        /// <summary>
        /// Each CanEdit/CannotEdit pair splits one visible feature by permission, so at most one of
        /// the pair is true. The view can then show an editor or a read-only value, never both.
        /// </summary>
        public bool ShowRPEAndCanEdit
        {
            get
            {
                return ShowRPE && CanEdit;
            }
        }

        public bool ShowPlannedBallsAndCanEdit
        {
            get
            {
                return ShowPlannedBalls && CanEdit;
            }
        }

        public bool ShowPlannedBallsAndCannotEdit
        {
            get
            {
                return ShowPlannedBalls && !CanEdit;
            }
        }

        /// <summary>
        /// Unlike HasLocationText, this does not require Item.Location to be filled, so an empty
        /// text box still shows when editing.
        /// </summary>
        public bool ShowLocationTextAndCanEdit
        {
            get
            {
                return SelectedCalendarItemType?.Item.HasLocationText == true && CanEdit;
            }
        }

        public bool ShowLocationTextAndCannotEdit
        {
            get
            {
                return SelectedCalendarItemType?.Item.HasLocationText == true && !CanEdit;
            }
        }

        public bool ShowLocationEntityAndCanEdit
        {
            get
            {
                return SelectedCalendarItemType?.Item.HasLocationEntity == true && CanEdit;
            }
        }

        public bool ShowLocationEntityAndCannotEdit
        {
            get
            {
                return SelectedCalendarItemType?.Item.HasLocationEntity == true && !CanEdit;
            }
        }

        public bool ShowSurfaceAndCanEdit
        {
            get
            {
                return SelectedCalendarItemType?.Item.HasSurface == true && CanEdit;
            }
        }

        public bool ShowSurfaceAndCannotEdit
        {
            get
            {
                return SelectedCalendarItemType?.Item.HasSurface == true && !CanEdit;
            }
        }

        public bool ShowRPEAndCannotEdit
        {
            get
            {
                return ShowRPE && !CanEdit;
            }
        }

        /// <summary>
        /// Actual values use CanEdit || CanEnterActuals, so a user who may enter actuals but not
        /// edit the plan still gets the editor. For example, CanEdit false and CanEnterActuals true
        /// makes ShowActualRPEAndCanEdit true while ShowRPEAndCanEdit is false.
        /// </summary>
        public bool ShowActualRPEAndCannotEdit
        {
            get
            {
                return ShowActualRPE && !(CanEdit || CanEnterActuals);
            }
        }

        public bool ShowActualRPEAndCanEdit
        {
            get
            {
                return ShowActualRPE && (CanEdit || CanEnterActuals);
            }
        }

        /// <summary>
        /// Completion flags follow the same actuals-aware permission as actual RPE.
        /// </summary>
        public bool SupportsIsCompleteAndCanEdit
        {
            get
            {
                return SupportsIsComplete && (CanEdit || CanEnterActuals);
            }
        }

        public bool SupportsIsCompleteAndCannotEdit
        {
            get
            {
                return SupportsIsComplete && !(CanEdit || CanEnterActuals);
            }
        }

        public bool SupportsIsNotCompleteAndCanEdit
        {
            get
            {
                return SupportsIsNotComplete && (CanEdit || CanEnterActuals);
            }
        }

        public bool SupportsIsNotCompleteAndCannotEdit
        {
            get
            {
                return SupportsIsNotComplete && !(CanEdit || CanEnterActuals);
            }
        }

        /// <summary>
        /// Falls back to an empty label when Store is null.
        /// </summary>
        public string PersonSessionIsCompleteLabelText
        {
            get { return Store?.PersonSessionIsCompleteLabelText ?? string.Empty; }
        }

        /// <summary>
        /// (!CanEdit &amp;&amp; !CanEnterActuals) equals !(CanEdit || CanEnterActuals), so this
        /// mirrors ShowActualRPE2AndCanEdit. It also requires the type to support a second actual
        /// RPE.
        /// </summary>
        public bool ShowActualRPE2AndCannotEdit
        {
            get
            {
                return ShowActualRPE && (!CanEdit && !CanEnterActuals) && SelectedCalendarItemType?.Item?.HasActualRPE2 == true;
            }
        }

        public bool ShowActualRPE2AndCanEdit
        {
            get
            {
                return ShowActualRPE && (CanEdit || CanEnterActuals) && SelectedCalendarItemType?.Item?.HasActualRPE2 == true;
            }
        }

        /// <summary>
        /// False when no type is selected, because the null-conditional chain yields null and null
        /// == true is false.
        /// </summary>
        public bool SupportsIsComplete
        {
            get
            {
                return SelectedCalendarItemType?.Item?.HasIsComplete == true;
            }
        }

        public bool SupportsIsNotComplete
        {
            get
            {
                return SelectedCalendarItemType?.Item?.HasIsNotComplete == true;
            }
        }

        /// <summary>
        /// Writes straight through to Item. It raises only its own name, because no flag here reads
        /// IsNotComplete.
        /// </summary>
        public bool IsNotComplete
        {
            get
            {
                return Item.IsNotComplete;
            }
            set
            {
                Item.IsNotComplete = value;
                OnPropertyChanged(nameof(IsNotComplete));
            }
        }

        /// <summary>
        /// Defaults to false with no type selected.
        /// </summary>
        public bool ShowPlannedBalls
        {
            get
            {
                bool result = false;
                if (SelectedCalendarItemType != null)
                    result = SelectedCalendarItemType.Item.HasBallLoad;

                return result;
            }
        }

        /// <summary>
        /// Inverts the type's HideLoad. A type with HideLoad true gives false, which also hides
        /// actual RPE and, through OtherText, may hide the heading.
        /// </summary>
        public bool ShowRPE
        {
            get
            {
                bool result = false;
                if (SelectedCalendarItemType != null)
                    result = !SelectedCalendarItemType.Item.HideLoad;

                return result;
            }
        }

        /// <summary>
        /// Requires ShowRPE as well as the store setting, so a type that hides load hides actual
        /// RPE even when Store includes actuals.
        /// </summary>
        public bool ShowActualRPE
        {
            get
            {
                bool result = false;
                result = ShowRPE && Store.PersonSessionsIncludeActualRPE;

                return result;
            }
        }

        public bool CanEditOrEnterActuals
        {
            get
            {
                return CanEdit || CanEnterActuals;
            }
        }

        /// <summary>
        /// The setter raises only these three names. Flags such as ShowRPEAndCanEdit also read
        /// CanEdit, but they are raised by the SelectedCalendarItemType setter.
        /// </summary>
        public bool CanEdit
        {
            get { return _canEdit; }

            set
            {
                _canEdit = value;
                OnPropertyChanged(nameof(CanEdit));
                OnPropertyChanged(nameof(CanEditAndIsInAddMode));
                OnPropertyChanged(nameof(CanEditOrEnterActuals));
            }
        }

        public bool CanEditAndIsInAddMode
        {
            get
            {
                return PageAction == PageAction.Add && CanEdit;
            }
        }

        /// <summary>
        /// True if any one of the three permissions allows a change; the save flags below build on
        /// it.
        /// </summary>
        public bool CanEditAny
        {
            get
            {
                return CanEdit || CanEditSessionDate || CanEnterActuals;
            }
        }

        public bool CanEditSessionDate
        {
            get { return _canEditSessionDate; }

            set
            {
                _canEditSessionDate = value;
                OnPropertyChanged(nameof(CanEditSessionDate));
            }
        }

        /// <summary>
        /// UpdateExerciseSessionProperties runs before CanDelete is raised.
        /// </summary>
        public bool CanDelete
        {
            get { return _canDelete; }

            set
            {
                _canDelete = value;
                UpdateExerciseSessionProperties();
                OnPropertyChanged(nameof(CanDelete));
            }
        }


        /// <summary>
        /// Requires exactly one entry in SessionPerPerson, so with zero or several entries this is
        /// false even when editing is allowed.
        /// </summary>
        public bool CanSaveInAddMode
        {
            get
            {
                return CanEditAny && PageAction == PageAction.Add && SessionPerPerson.Count == 1;
            }
        }

        /// <summary>
        /// Stored flag set from outside, not derived from the other permissions.
        /// </summary>
        public bool CanSaveAll
        {
            get { return _canSaveAll; }

            set
            {
                _canSaveAll = value;
                OnPropertyChanged(nameof(CanSaveAll));
            }
        }

        public bool CanSaveInEditMode
        {
            get
            {
                return CanEditAny && PageAction == PageAction.Edit;
            }
        }

        /// <summary>
        /// The description label is hidden when the user cannot edit.
        /// </summary>
        public string DescriptionText
        {
            get
            {
                return CanEdit ? AMSStrings.Description : string.Empty;
            }
        }

        /// <summary>
        /// The getter does a linear search for the first RPE code whose Value equals
        /// Item.ActualRPE2 and returns null if none matches. The setter ignores null, so clearing
        /// the picker keeps the stored value but still raises the notification.
        /// </summary>
        public IListItem SelectedActualRPE2CodeItem
        {
            get { return RPECodeItems.Where(x => x.Value == Item.ActualRPE2).FirstOrDefault(); }
            set
            {
                if (value != null)
                    Item.ActualRPE2 = value.Value;
                OnPropertyChanged(nameof(SelectedActualRPE2CodeItem));
            }
        }

        /// <summary>
        /// Same lookup and null handling as the second RPE, against Item.ActualRPE.
        /// </summary>
        public IListItem SelectedActualRPECodeItem
        {
            get { return RPECodeItems.Where(x => x.Value == Item.ActualRPE).FirstOrDefault(); }
            set
            {
                if (value != null)
                    Item.ActualRPE = value.Value;
                OnPropertyChanged(nameof(SelectedActualRPECodeItem));
            }
        }

        /// <summary>
        /// Empty when no code matches or the matched code's Value is FP.UnknownId; otherwise the
        /// code's text. Each read runs the lookup twice.
        /// </summary>
        public string ActualRPE2
        {
            get
            {
                string result = string.Empty;
                if (SelectedActualRPE2CodeItem != null && SelectedActualRPE2CodeItem.Value != FP.UnknownId)
                    result = SelectedActualRPE2CodeItem.Text;

                return result;
            }
        }

        public string ActualRPE
        {
            get
            {
                string result = string.Empty;
                if (SelectedActualRPECodeItem != null && SelectedActualRPECodeItem.Value != FP.UnknownId)
                    result = SelectedActualRPECodeItem.Text;

                return result;
            }
        }

        public List<CodeListItem> LocationItems
        {
            get;
            set;
        }

        /// <summary>
        /// A null selection stores FP.UnknownId in Item.LocationId, so the session's id always
        /// matches what the picker shows. LocationItemText is raised because it reads the same
        /// field.
        /// </summary>
        public CodeListItem LocationItem
        {
            get
            {
                return _locationItem;
            }

            set
            {
                _locationItem = value;
                if (value == null)
                    Item.LocationId = FP.UnknownId;
                else
                    Item.LocationId = value.Value;
                OnPropertyChanged(nameof(LocationItem));
                OnPropertyChanged(nameof(LocationItemText));
            }
        }

        /// <summary>
        /// Reads the backing field, so it is empty whenever LocationItem is null.
        /// </summary>
        public string LocationItemText
        {
            get
            {
                return _locationItem?.Text ?? string.Empty;
            }
        }

        public List<CodeListItem> SurfaceItems
        {
            get;
            set;
        }

        /// <summary>
        /// Same rules as LocationItem: null writes FP.UnknownId into Item.SurfaceId, and the text
        /// property is raised with it.
        /// </summary>
        public CodeListItem SurfaceItem
        {
            get
            {
                return _surfaceItem;
            }

            set
            {
                _surfaceItem = value;
                if (value == null)
                    Item.SurfaceId = FP.UnknownId;
                else
                    Item.SurfaceId = value.Value;
                OnPropertyChanged(nameof(SurfaceItem));
                OnPropertyChanged(nameof(SurfaceItemText));
            }
        }

        public string SurfaceItemText
        {
            get
            {
                return _surfaceItem?.Text ?? string.Empty;
            }
        }

        public bool CanEditRecurrenceEndByDate
        {
            get { return _canEditRecurrenceEndByDate; }

            set
            {
                _canEditRecurrenceEndByDate = value;
                OnPropertyChanged(nameof(CanEditRecurrenceEndByDate));
            }
        }

        /// <summary>
        /// ShowRecurrenceDays reads _repeatEvery, so it is raised here too.
        /// </summary>
        public bool RepeatEvery
        {
            get
            {
                return _repeatEvery;
            }
            set
            {
                _repeatEvery = value;
                OnPropertyChanged(nameof(RepeatEvery));
                OnPropertyChanged(nameof(ShowRecurrenceDays));
            }
        }

        /// <summary>
        /// For example, RepeatEvery true with pattern Day gives CanEditRecurrenceDays false, so the
        /// day picker stays hidden.
        /// </summary>
        public bool ShowRecurrenceDays
        {
            get
            {
                return _repeatEvery && _canEditRecurrenceDays;
            }
        }

        /// <summary>
        /// Set by the recurrence pattern setter; ShowRecurrenceDays is raised because it reads this
        /// field.
        /// </summary>
        public bool CanEditRecurrenceDays
        {
            get
            {
                return _canEditRecurrenceDays;
            }
            set
            {
                _canEditRecurrenceDays = value;
                OnPropertyChanged(nameof(CanEditRecurrenceDays));
                OnPropertyChanged(nameof(ShowRecurrenceDays));
            }
        }

        public IList<GenericListItem> SCSessionRecurrenceTypes
        {
            get;
            set;
        }

        /// <summary>
        /// The value must not be null, because the setter reads its Value at once. Each change
        /// resets RecurrenceEndByDate to the pattern's default, replacing any date already entered.
        /// For example, choosing Week sets the end date to now plus 7 days and enables day picking.
        /// </summary>
        public GenericListItem SelectedSCSessionRecurrenceType
        {
            get
            {
                return _selectedSCSessionRecurrenceType;
            }
            set
            {
                _selectedSCSessionRecurrenceType = value;
                // Value holds the pattern as an int, so it is cast to RecurrencePattern to pick
                // the default end date.
                RecurrenceEndByDate = GetRecurrenceEndDate((RecurrencePattern)_selectedSCSessionRecurrenceType.Value);

                // Picking individual days only applies to Week. Any other pattern hides the day
                // picker through ShowRecurrenceDays.
                if (_selectedSCSessionRecurrenceType.Value == (int)RecurrencePattern.Week)
                    CanEditRecurrenceDays = true;
                else
                    CanEditRecurrenceDays = false;

                OnPropertyChanged(nameof(SelectedSCSessionRecurrenceType));
            }
        }

        /// <summary>
        /// Gives the default end date for a recurrence, counted from the current local time. For
        /// example, Month chosen on the 31st gives the last day of the next month if that month
        /// is shorter.
        /// </summary>
        public static DateTime GetRecurrenceEndDate(RecurrencePattern pattern)
        {
            // A pattern not matched below returns FP.UnknownDate. The matched cases keep the
            // current time of day as well as the date.
            var endDate = FP.UnknownDate;
            switch (pattern)
            {
                case RecurrencePattern.Day:
                    // Daily recurrences end today by default, so the user must move the date
                    // forward to get more than one occurrence.
                    endDate = DateTime.Now;
                    break;
                case RecurrencePattern.Week:
                    endDate = DateTime.Now.AddDays(7);
                    break;
                case RecurrencePattern.Month:
                    endDate = DateTime.Now.AddMonths(1);
                    break;
                // AddYears clamps the day, so a start on 29 February gives 28 February of the next
                // year.
                case RecurrencePattern.Year:
                    endDate = DateTime.Now.AddYears(1);
                    break;
            }
            return endDate;
        }

        public IList<GenericListItem> EndTypes
        {
            get;
            set;
        }

        public GenericListItem SelectedEndType
        {
            get
            {
                return _selectedEndType;
            }
            set
            {
                _selectedEndType = value;

                // The value must not be null. End types other than Date and Count leave both edit
                // flags as they were.
                switch ((RecurrenceEndType)_selectedEndType.Value)
                {
                    // Date and Count each enable one input and disable the other, so only one end
                    // condition is editable.
                    case RecurrenceEndType.Date:
                        CanEditRecurrenceEndByDate = true;
                        CanEditRecurrenceEndAfter = false;
                        break;
                    case RecurrenceEndType.Count:
                        CanEditRecurrenceEndByDate = false;
                        CanEditRecurrenceEndAfter = true;
                        break;
                }
                OnPropertyChanged(nameof(SelectedEndType));
            }
        }

        public bool CanEditRecurrenceEndAfter
        {
            get { return _canEditRecurrenceEndAfter; }

            set
            {
                _canEditRecurrenceEndAfter = value;
                OnPropertyChanged(nameof(CanEditRecurrenceEndAfter));
            }
        }

        /// <summary>
        /// Written by the pattern setter as well as the bound date control.
        /// </summary>
        public DateTime RecurrenceEndByDate
        {
            get { return _recurrenceEndByDate; }
            set
            {
                _recurrenceEndByDate = value;
                OnPropertyChanged(nameof(RecurrenceEndByDate));
            }
        }

        /// <summary>
        /// Auto-property with no notification. The day picker changes its items in place, and
        /// Page_OnDone raises the name afterwards.
        /// </summary>
        public DaysGroupingType RecurrenceDays
        {
            get;
            set;
        }

        /// <summary>
        /// Created once and cached in _pickDaysCommand, and it can always run. Each run records
        /// every day's Checked state in _cache, wraps RecurrenceDays as the single group of a
        /// selectable list, subscribes both picker events and pushes the picker page.
        /// </summary>
        public ICommand PickDaysCommand
        {
            get
            {
                return _pickDaysCommand ?? (_pickDaysCommand = _commandFactory.Create(async (nothing) =>
                {
                    // Cleared first so states recorded on an earlier opening cannot be restored on
                    // this one.
                    _cache.Clear();

                    foreach (var item in RecurrenceDays)
                        _cache[item] = item.Checked;

                    var model = new SelectableItemViewModel(new RangeObservableCollection<Grouping<string, ICheckableItem>>((new List<DaysGroupingType> { RecurrenceDays }).Select(x => new Grouping<string, ICheckableItem>(x.Key, x)).ToList()), $"{AMSStrings.Select} {AMSStrings.Days}", Store, AMSStrings.Search);
                    model.OnDone += Page_OnDone;
                    model.OnCancel += Model_OnCancel;
                    await NavigationManager.GetNavigation().PushAsync(model, "SelectableItemPage");
                }, nothing => true));
            }
        }

        public int RecurrenceNumberOfPeriods
        {
            get { return _recurrenceNumberOfPeriods; }

            set
            {
                _recurrenceNumberOfPeriods = value;
                OnPropertyChanged(nameof(RecurrenceNumberOfPeriods));
            }
        }

        public int RecurrenceEndAfter
        {
            get { return _recurrenceEndAfter; }

            set
            {
                _recurrenceEndAfter = value;
                OnPropertyChanged(nameof(RecurrenceEndAfter));
            }
        }
        
        /// <summary>
        /// Merges the returned groups into the picker's list by group key and unsubscribes both
        /// handlers, so reopening the picker does not stack them. It then raises RecurrenceDays so
        /// the page re-reads the chosen days, and pops the picker. This is async void, so an
        /// exception from PopAsync goes to the synchronization context, not to the caller.
        /// </summary>
        private async void Page_OnDone(object sender, TypedEventArgs<IList<Grouping<String, ICheckableItem>>> e)
        {
            var model = (SelectableItemViewModel)sender;

            model.AllItems.UpdateItems(e.Item, x => x.Key, (a, b) =>
            {
                b.UpdateItems(a, x =>
                {
                    return x;
                });
            });

            model.OnDone -= Page_OnDone;
            model.OnCancel -= Model_OnCancel;

            OnPropertyChanged(nameof(RecurrenceDays));

            await this.NavigationManager.GetNavigation().PopAsync();
        }

        /// <summary>
        /// Restores each day's Checked state from _cache, undoing changes made in the picker. It
        /// reads only the first returned group, and days missing from the cache keep their current
        /// state. Unlike Page_OnDone, it neither raises RecurrenceDays nor pops the page.
        /// </summary>
        internal void Model_OnCancel(object sender, TypedEventArgs<IList<Grouping<string, ICheckableItem>>> e)
        {
            var model = (SelectableItemViewModel)sender;
            //reset any changes
            var userList = e.Item.FirstOrDefault();
            if (userList != null)
            {
                foreach (var item in userList)
                {
                    bool checkedValue;

                    if (_cache.TryGetValue(item, out checkedValue))
                        item.Checked = checkedValue;
                }
            }

            model.AllItems.UpdateItems(e.Item, x => x.Key, (a, b) =>
            {
                b.UpdateItems(a, x =>
                {
                    return x;
                });
            });

            model.OnDone -= Page_OnDone;
            model.OnCancel -= Model_OnCancel;
        }


        /// <summary>
        /// Opens a data access layer from DALContainer for the duration of the call and has the
        /// properties manager load the session before it becomes Item. It then picks the surface
        /// and location whose Value matches the session's ids. If nothing matches, or a list is
        /// null, the picked item is null and its setter writes FP.UnknownId back into the session.
        /// For example, a SurfaceId missing from SurfaceItems is replaced by FP.UnknownId.
        /// </summary>
        public void SetItem(SCPersonSession session)
        {
            using (var dataAccess = DALContainer.OpenDAL())
            {
                var calendarItemPropertiesManager = new CalendarItemPropertiesManager(dataAccess, this.Store);
                var sessions = new SCPersonSession[]{session};
                calendarItemPropertiesManager.LoadSessions(sessions);
                this.Item = session;

                this.SurfaceItem = SurfaceItems?.FirstOrDefault(x => x.Value == _item.SurfaceId);
                this.LocationItem = LocationItems?.FirstOrDefault(x => x.Value == _item.LocationId);
                this.DateTimeModel.AllDay = IsAllDay(session);
                // The type image comes from the same manager that loaded the session, inside the
                // same data access scope.
                this.TypeImageUrl = calendarItemPropertiesManager.GetPropertiesForSCPersonSession(session).ImageUrl;
            }
        }

        public Person Person { get { return _person; } }

        /// <summary>
        /// Both names are built by PersonHelper from the stored creator and updater.
        /// </summary>
        public string CreatedBy
        {
            get { return PersonHelper.GetName(_creator); }
        }

        public string UpdatedBy
        {
            get { return PersonHelper.GetName(_updator); }
        }

        /// <summary>
        /// Must be set before SetItem, which opens its data access layer from this container.
        /// </summary>
        public DbAccessLayerContainer DALContainer
        {
            get
            {
                return _dalContainer;
            }
            set
            {
                _dalContainer = value;
                OnPropertyChanged(nameof(DALContainer));
            }
        }

        /// <summary>
        /// Created once and cached. Each run opens the HTML editor with the current description and
        /// subscribes to its OK event.
        /// </summary>
        public ICommand EditDescriptionCommand
        {
            get {
                _editDescriptionCommand = _editDescriptionCommand ?? _commandFactory.Create(async s =>
                {
                    var model = new HtmlEditorViewModel(AMSStrings.Description, this.Description);
                    model.OnOKSelected += Page_OnOKSelected;
                    await NavigationManager.GetNavigation().PushAsync(model);
                });
                return _editDescriptionCommand; 
            }
        }

        /// <summary>
        /// Unsubscribes first so the editor holds no reference back to this model and repeated
        /// edits do not stack handlers. It then stores the edited text and pops the editor.
        /// </summary>
        private async void Page_OnOKSelected(object sender, TypedEventArgs<string> e)
        {
            ((HtmlEditorViewModel)sender).OnOKSelected -= Page_OnOKSelected;

            Description = e.Item;

            await this.NavigationManager.GetNavigation().PopAsync();
        }
    }
}
