/*
 * Backs both the view and the edit page of one exercise row in a strength and conditioning
 * session, for up to five sets. It reads and writes the planned and actual values straight into
 * the Element and Fields it was given. The constructor opens one data access scope to work out
 * permissions, navigation colours, the linked library exercise, its 1RM and the person's earlier
 * sessions. The string properties then parse input through CommonSC and SCHelper and raise change
 * notifications in batches. Commands push sub-pages (exercise picker, description editor, history
 * list) and hand results back through OnSaveComplete and OnDelete. When Edit pushes this same
 * model as the edit page, _viewNavigationManager keeps the view page's navigation until Done,
 * Delete or back restores it.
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
using AMSApp.Helpers.Interfaces;
using AMSApp.Renderers;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// One exercise of a strength and conditioning session: its planned sets (edit page) and the
    /// actuals entered against them (view page). The exercise and its fields are edited in place;
    /// Done hands them back through OnSaveComplete and Delete through OnDelete, and the session
    /// page stores them, with the session, when the session is saved.
    /// </summary>
    public class SCEntitySessionExerciseViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation
    {
        /// <summary>
        /// Marks an unset id, both for the element's linked exercise and for the exercise
        /// thumbnail.
        /// </summary>
        private const int NoId = FP.UnknownId;
        /// <summary>
        /// Every per-set loop, the AddSet limit and the row counts stop at this. Set n's field type
        /// is computed as the set 1 type plus n - 1, so the enum values for sets 1 to 5 must be
        /// consecutive.
        /// </summary>
        private const int MaxSets = 5;

        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IReachability _reachability = Resolver.Resolve<IReachability>();
        private ICommand _doneCommand;
        private ICommand _deleteCommand;
        private ICommand _editCommand;
        private ICommand _selectExerciseCommand;
        private ICommand _editItemNameCommand;
        private ICommand _editDescriptionCommand;
        private ICommand _openExerciseCommand;
        private ICommand _openLinkCommand;
        private ICommand _showHistoryCommand;
        private ICommand _addSetCommand;
        private ICommand _distance1UnfocusedCommand;
        private ICommand _time1UnfocusedCommand;
        private ICommand _reps1UnfocusedCommand;
        private ICommand _load1UnfocusedCommand;
        private ICommand _actualReps1UnfocusedCommand;
        private ICommand _actualLoad1UnfocusedCommand;
        /// <summary>
        /// Set only by the private constructor, for history entries. Such a model has no edit
        /// rights, loads no history of its own and never raises OnSaveComplete.
        /// </summary>
        private readonly bool _showDoneButton;
        private readonly bool _readOnly;
        /// <summary>
        /// Holds the view page's navigation manager while Edit has pushed this same model as the
        /// edit page; null means the model backs just one page.
        /// </summary>
        private INavigationManager _viewNavigationManager;
        private readonly SCType _scType;
        private readonly SiteParametersContext _store;
        private readonly StoredFileImageUrlResolver _imageUrlResolver;
        private SCEntitySessionExerciseItem _item;
        private SCEntitySessionExerciseHasProperty _hasProperty;
        private SCExercise _exercise;
        private SCOneRM _oneRM;
        /// <summary>
        /// Stays 0 until LoadOneRM finds a 1RM kind; ApplyOneRM does nothing while it is 0 or less.
        /// </summary>
        private double _oneRMValue;
        private bool _use1RMLoading;
        private bool _isLoadingHistory;
        /// <summary>
        /// Both permission flags stay false when there is no calendar helper or the model is
        /// read-only, which leaves the page display-only.
        /// </summary>
        private bool _canEditAll;
        private bool _canEnterActuals;
        /// <summary>
        /// Starts empty, so ShowHistory is false until LoadHistory finds earlier sessions.
        /// </summary>
        private List<SCEntitySessionExerciseItem> _history = new List<SCEntitySessionExerciseItem>();

        public delegate void SaveCompleteEventHandler(object sender, TypedEventArgs<Tuple<SCEntitySessionExercise, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>>> e);
        public delegate void DeleteEventHandler(object sender, TypedEventArgs<SCEntitySessionExercise> e);

        /// <summary>
        /// Raised by Done with the edited exercise and its fields.
        /// </summary>
        public event SaveCompleteEventHandler OnSaveComplete;

        /// <summary>
        /// Raised by Delete once the user confirmed, with the exercise to take out of the session.
        /// </summary>
        public event DeleteEventHandler OnDelete;

        public INavigationManager NavigationManager { get; set; }
        public DbAccessLayerContainer DALContainer { get; set; }
        public IAMSStrings AMSStrings { get; set; } = Resolver.Resolve<IAMSStrings>();

        public SCPersonSession PersonSession { get; private set; }
        public SCEntitySessionExercise Element { get; private set; }
        public Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> Fields { get; private set; }
        public PageAction PageAction { get; private set; }
        public SCEntitySessionExerciseColumnHeaders ColumnHeaders { get; private set; }

        /// <summary>
        /// The element and fields are edited in place, so callers pass clones when the list they
        /// came from must stay unchanged until Done. scType is the session's calendar item type and
        /// may be null.
        /// </summary>
        public SCEntitySessionExerciseViewModel(DbAccessLayerContainer dalContainer, SCPersonSession personSession, SCEntitySessionExercise element,
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, bool showDoneButton, PageAction pageAction, SCType scType)
            : this(dalContainer, personSession, element, fields, showDoneButton, pageAction, scType, false)
        {
        }

        /// <summary>
        /// All loading happens here in one open data access scope. Item and HasProperty must exist
        /// before any setter runs, since every setter refreshes HasProperty.
        /// </summary>
        private SCEntitySessionExerciseViewModel(DbAccessLayerContainer dalContainer, SCPersonSession personSession, SCEntitySessionExercise element,
            Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, bool showDoneButton, PageAction pageAction, SCType scType, bool readOnly)
        {
            DALContainer = dalContainer;
            PersonSession = personSession;
            Element = element;
            Fields = fields;
            PageAction = pageAction;
            _showDoneButton = showDoneButton;
            _readOnly = readOnly;
            _scType = scType;
            _store = dalContainer.UserContext.GetStore();
            _imageUrlResolver = new StoredFileImageUrlResolver(dalContainer.Preferences.GetStoredSiteId());
            // Column headers supply the unit and column texts that the labels, history summaries
            // and 1RM text below are built from.
            ColumnHeaders = new SCEntitySessionExerciseColumnHeaders(AMSStrings, personSession, _store);

            using (var dal = dalContainer.OpenDAL())
            {
                // Permissions come from the helper for the session's entity type, judged against
                // the session's person and creator.
                var helper = PersonScheduleItemViewModel.GetCalendarItemHelper((SCPersonSessionEntityType)personSession.EntityType, dalContainer.UserContext, _store);
                if (helper != null && !readOnly)
                {
                    _canEditAll = helper.CanEdit(dal, personSession.PersonId, personSession.CreatedById);
                    // Full edit rights imply entering actuals, so the helper is only asked about
                    // actuals when CanEdit is false.
                    _canEnterActuals = _canEditAll || helper.CanEnterActuals(dal);
                }

                var navColor = CalendarViewModel.GetNavColor(dal, _store, personSession);
                // The colours arrive as signed ints. The unchecked cast keeps the bit pattern, so
                // a value with its top bit set, which is negative as an int, converts instead of
                // throwing in a checked context.
                NavBackgroundColor = Xamarin.Forms.Color.FromUint(unchecked((uint)navColor.BackColor));
                NavTextColor = Xamarin.Forms.Color.FromUint(unchecked((uint)navColor.TextColor));
                StatusBarStyle = navColor.StatusBarStyle;

                // Null when no exercise is linked or the id is not found; Item and HasProperty
                // then get no exercise item.
                _exercise = FindExercise(dal, element.ExerciseId);
                Item = new SCEntitySessionExerciseItem(personSession, element, fields, _store, ToExerciseItem(_exercise), scType);
                HasProperty = new SCEntitySessionExerciseHasProperty(_store, fields, element, _exercise, scType);
                LoadOneRM(dal);
                if (!readOnly)
                {
                    // Read-only models are themselves history entries, so they skip loading
                    // history.
                    LoadHistory(dal);
                }
            }

            // 1RM loading is on when the stored loads were worked out from a 1RM.
            _use1RMLoading = Enumerable.Range(1, MaxSets).Any(n => CommonSC.GetDoubleValue(Fields, SCExerciseFieldType.Set1LoadingWeight1RM + (n - 1)) > 0);
        }

        #region Appearance

        /// <summary>
        /// The colours of the session's calendar item type; the pages bind them (two way) straight
        /// to their navigation bar.
        /// </summary>
        public Xamarin.Forms.Color NavBackgroundColor { get; set; }
        public Xamarin.Forms.Color NavTextColor { get; set; }
        public StatusBarStyle StatusBarStyle { get; set; }

        public string DoneText => AMSStrings.Done;
        public string DeleteText => AMSStrings.Delete;
        public string EditText => AMSStrings.Edit;
        public string AddSetText => AMSStrings.Add + " " + AMSStrings.Set;
        public string HistoryText => AMSStrings.History;
        public string LinkText => AMSStrings.Link;
        public string OpenExerciseText => AMSStrings.OpenExercise;
        public string OpenExerciseHelpText => AMSStrings.OpenExercise;
        public string ExerciseImageText => ColumnHeaders.ExerciseText;
        public string Use1RMLoadingText => ColumnHeaders.LoadingText + " " + AMSStrings.Load;
        /// <summary>
        /// Plain "1RM" until a 1RM kind is loaded; then the kind's name is appended after a space.
        /// </summary>
        public string OneRMLabel => _oneRM == null ? "1RM" : "1RM " + _oneRM.Name;
        public string LoadName => ColumnHeaders.LoadText;
        public string LoadHelpText => ColumnHeaders.LoadText + " (" + ColumnHeaders.LoadUnitText + ")";
        public string RepsHelpText => ColumnHeaders.RepsText;
        public string SetCompletedHelpText => AMSStrings.Set + " " + AMSStrings.Completed;
        public string SessionCompletedHelpText => AMSStrings.Completed;
        public string SessionCompletedNameiOSOnly => Item.Name;
        public string SessionCompletedHelpTextiOSOnly => AMSStrings.Completed;
        public string Loading1Name => ColumnHeaders.LoadingText;
        /// <summary>
        /// Example: with the set word "Set" and column "Distance", set 2 gives "Set 2 Distance".
        /// </summary>
        public string Distance1Name => GetSetName(ColumnHeaders.DistanceText, 1);
        public string Distance2Name => GetSetName(ColumnHeaders.DistanceText, 2);
        public string Distance3Name => GetSetName(ColumnHeaders.DistanceText, 3);
        public string Distance4Name => GetSetName(ColumnHeaders.DistanceText, 4);
        public string Distance5Name => GetSetName(ColumnHeaders.DistanceText, 5);
        public string Time1Name => GetSetName(ColumnHeaders.TimeText, 1);
        public string Time2Name => GetSetName(ColumnHeaders.TimeText, 2);
        public string Time3Name => GetSetName(ColumnHeaders.TimeText, 3);
        public string Time4Name => GetSetName(ColumnHeaders.TimeText, 4);
        public string Time5Name => GetSetName(ColumnHeaders.TimeText, 5);

        private string GetSetName(string column, int setNumber)
        {
            // The set number is formatted with the UI culture, like the other display numbers in
            // this model.
            return $"{AMSStrings.Set} {setNumber.ToString(CultureInfo.CurrentUICulture)} {column}";
        }

        /// <summary>
        /// The exercise library's thumbnail of the linked exercise, or null when none is linked.
        /// </summary>
        public string ThumbnailImageUrl => _exercise == null || _exercise.ThumbnailId == NoId ? null : _imageUrlResolver.GetImagePathFromStoredFileId(_exercise.ThumbnailId);

        #endregion

        #region State

        /// <summary>
        /// Private setter; after construction it is only re-raised by name, while the picker
        /// changes its Exercise in place.
        /// </summary>
        public SCEntitySessionExerciseItem Item
        {
            get { return _item; }
            private set { _item = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Replaced when the linked exercise changes. Elsewhere its OnPropertyChanged(string.Empty)
        /// tells bindings that any of its flags may have changed.
        /// </summary>
        public SCEntitySessionExerciseHasProperty HasProperty
        {
            get { return _hasProperty; }
            private set { _hasProperty = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The planned sets, names and detail can be changed.
        /// </summary>
        public bool CanEditAll => _canEditAll;

        /// <summary>
        /// Actual reps, loads and completion can be entered.
        /// </summary>
        public bool CanEnterActuals => _canEnterActuals;

        /// <summary>
        /// Deleting needs the same full edit rights as changing the planned sets.
        /// </summary>
        public bool CanDelete => _canEditAll;

        /// <summary>
        /// Done shows only when the caller asked for it and the user may change something; history
        /// entries pass false.
        /// </summary>
        public bool ShowDoneButton => _showDoneButton && (_canEditAll || _canEnterActuals);

        public bool IsLoadingHistory
        {
            get { return _isLoadingHistory; }
            set { _isLoadingHistory = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// History is offered for a library exercise done by this person in another session.
        /// </summary>
        public bool ShowHistory => Element.ExerciseId != NoId && _history.Count > 0;

        #endregion

        #region Sets

        /// <summary>
        /// Zero shows as an empty box. Unparseable or negative input stores 0, so "3" stores 3
        /// while "abc" and "-2" both store 0.
        /// </summary>
        public string Sets
        {
            get { return IntText(CommonSC.GetSets(Fields)); }
            set
            {
                CommonSC.SetSets(Element, Fields, Math.Max(0, ParseInt(value)));
                // Changing the count changes row counts for both grids, so everything planned and
                // actual is re-raised.
                OnSetsChanged();
            }
        }

        /// <summary>
        /// Rows covered by the planned set grid's band, one per set shown (at least one).
        /// </summary>
        public int SetsRows => Math.Max(1, Math.Min(MaxSets, CommonSC.GetSets(Fields)));

        /// <summary>
        /// Same rules as Sets, applied to the count of sets actually done.
        /// </summary>
        public string ActualSets
        {
            get { return IntText(CommonSC.GetActualSets(Fields)); }
            set
            {
                CommonSC.SetActualSets(Element, Fields, Math.Max(0, ParseInt(value)));
                OnSetsChanged();
            }
        }

        /// <summary>
        /// Clamped to 1 to 5: zero actual sets still gives one row, and seven gives five.
        /// </summary>
        public int ActualSetsRows => Math.Max(1, Math.Min(MaxSets, CommonSC.GetActualSets(Fields)));

        public bool SessionElementComplete
        {
            // Read with true, unlike the per-set checks, which pass false to SCHelper.
            get { return SCHelper.IsSessionElementComplete(Fields, true); }
            set
            {
                if (value)
                    SCHelper.SetSCEntitySessionExerciseCompleted(Element, Fields);
                else
                    SCHelper.SetSCEntitySessionExerciseIncompleted(Element, Fields);
                // The helper may change per-set actuals and ticks, so they are all re-raised, not
                // just this property.
                OnActualsChanged();
            }
        }

        /// <summary>
        /// Adds one planned set (up to five), copying the previous set's values into it.
        /// </summary>
        public ICommand AddSetCommand
        {
            get
            {
                // Does nothing without edit rights or at five sets. Example: with 2 sets the count
                // becomes 3 and set 2's values are copied into set 3; from 0 sets, set 1 is added
                // empty.
                _addSetCommand = _addSetCommand ?? _commandFactory.Create(s =>
                {
                    var sets = CommonSC.GetSets(Fields);
                    if (_canEditAll && sets < MaxSets)
                    {
                        CommonSC.SetSets(Element, Fields, sets + 1);
                        if (sets > 0)
                        {
                            CopySet(sets, sets + 1);
                        }
                        OnSetsChanged();
                    }
                });
                return _addSetCommand;
            }
        }

        /// <summary>
        /// Copies through the text getters and setters, so a value held as text in one set stays
        /// text in the other, and a number stays a number.
        /// </summary>
        private void CopySet(int from, int to)
        {
            // Loading is written first; with 1RM loading on this works out a load, which the
            // copied load text below then overwrites with the source set's load.
            SetLoading(to, GetLoading((SetNumber)from, Fields));
            SetDistanceText(to, GetDistanceText(from));
            SetTimeText(to, GetTimeText(from));
            SetRepsText(to, GetRepsText(from));
            SetLoadText(to, GetLoadText(from));
        }

        #endregion

        #region Planned set values

        /// <summary>
        /// Public and static so other code can read a set's loading from any fields dictionary. A
        /// SetNumber outside One to Five gives 0.
        /// </summary>
        public static double GetLoading(SetNumber setNumber, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            switch (setNumber)
            {
                case SetNumber.One: return CommonSC.GetLoading1(fields);
                case SetNumber.Two: return CommonSC.GetLoading2(fields);
                case SetNumber.Three: return CommonSC.GetLoading3(fields);
                case SetNumber.Four: return CommonSC.GetLoading4(fields);
                case SetNumber.Five: return CommonSC.GetLoading5(fields);
            }
            return 0;
        }

        private string GetLoadingText(int n) => DoubleText(GetLoading((SetNumber)n, Fields));

        /// <summary>
        /// Negative loadings are stored as 0. With 1RM loading on, the set's load is worked out
        /// again at once from the new loading.
        /// </summary>
        private void SetLoading(int n, double value)
        {
            CommonSC.SetDoubleValue(Element, Fields, Math.Max(0, value), SCExerciseFieldType.Loading1 + (n - 1));
            if (_use1RMLoading)
            {
                ApplyOneRM(n);
            }
        }

        /// <summary>
        /// Each value is stored as a number and a text pair; the helper turns the pair into one
        /// display string.
        /// </summary>
        private string GetDistanceText(int n) => SCHelper.GetDistanceText(CommonSC.GetDistance(Fields, n), CommonSC.GetDistanceText(Fields, n));
        private void SetDistanceText(int n, string value) => SetNumberOrText(value, SCExerciseFieldType.Distance1 + (n - 1), SCExerciseFieldType.Distance1Text + (n - 1), false);

        private string GetTimeText(int n) => SCHelper.GetTimeText(CommonSC.GetTime(Fields, n), CommonSC.GetTimeText(Fields, n));
        private void SetTimeText(int n, string value) => SetNumberOrText(value, SCExerciseFieldType.Time1 + (n - 1), SCExerciseFieldType.Time1Text + (n - 1), false);

        private string GetRepsText(int n) => ExerciseHelper.GetRepsTextHelper(CommonSC.GetReps(Fields, n), CommonSC.GetRepsText(Fields, n));
        private void SetRepsText(int n, string value) => SetNumberOrText(value, SCExerciseFieldType.Reps1 + (n - 1), SCExerciseFieldType.Reps1Text + (n - 1), true);

        private string GetLoadText(int n) => ExerciseHelper.GetLoadText(CommonSC.GetLoad(Fields, n), CommonSC.GetLoadText(Fields, n));
        private void SetLoadText(int n, string value) => SetNumberOrText(value, SCExerciseFieldType.Load1 + (n - 1), SCExerciseFieldType.Load1Text + (n - 1), false);

        /// <summary>
        /// A number goes to the numeric field and clears the text; anything else is kept as text
        /// with the number cleared, as the session's other fields are stored.
        /// </summary>
        private void SetNumberOrText(string value, SCExerciseFieldType numberType, SCExerciseFieldType textType, bool isInteger)
        {
            // Null becomes empty, which fails to parse, so both the number (0) and the text
            // (empty) are cleared.
            value = value?.Trim() ?? string.Empty;
            if (isInteger)
            {
                int number;
                // Example: "8" stores 8 with empty text; "8-10" stores 0 and keeps "8-10" as text;
                // "-1" also goes to text, because negatives are refused.
                bool parsed = int.TryParse(value, NumberStyles.Integer, CultureInfo.CurrentCulture, out number) && number >= 0;
                CommonSC.SetIntegerValue(Element, Fields, parsed ? number : 0, numberType);
                CommonSC.SetStringValue(Element, Fields, parsed ? string.Empty : value, textType);
            }
            else
            {
                double number;
                // Decimals and thousands separators follow the current culture; in en-US, "1,500"
                // stores 1500 and "fast" is kept as text.
                bool parsed = double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out number) && number >= 0;
                CommonSC.SetDoubleValue(Element, Fields, parsed ? number : 0, numberType);
                CommonSC.SetStringValue(Element, Fields, parsed ? string.Empty : value, textType);
            }
            // Only HasProperty is refreshed here; each caller raises its own property changes
            // afterwards.
            HasProperty.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Loading has no text fallback: anything unparseable becomes 0 and then shows empty.
        /// </summary>
        public string Loading1 { get { return GetLoadingText(1); } set { SetLoading(1, ParseDouble(value)); OnPlannedChanged(); } }
        public string Loading2 { get { return GetLoadingText(2); } set { SetLoading(2, ParseDouble(value)); OnPlannedChanged(); } }
        public string Loading3 { get { return GetLoadingText(3); } set { SetLoading(3, ParseDouble(value)); OnPlannedChanged(); } }
        public string Loading4 { get { return GetLoadingText(4); } set { SetLoading(4, ParseDouble(value)); OnPlannedChanged(); } }
        public string Loading5 { get { return GetLoadingText(5); } set { SetLoading(5, ParseDouble(value)); OnPlannedChanged(); } }

        public string Distance1 { get { return GetDistanceText(1); } set { SetDistanceText(1, value); OnPlannedChanged(); } }
        public string Distance2 { get { return GetDistanceText(2); } set { SetDistanceText(2, value); OnPlannedChanged(); } }
        public string Distance3 { get { return GetDistanceText(3); } set { SetDistanceText(3, value); OnPlannedChanged(); } }
        public string Distance4 { get { return GetDistanceText(4); } set { SetDistanceText(4, value); OnPlannedChanged(); } }
        public string Distance5 { get { return GetDistanceText(5); } set { SetDistanceText(5, value); OnPlannedChanged(); } }

        public string Time1 { get { return GetTimeText(1); } set { SetTimeText(1, value); OnPlannedChanged(); } }
        public string Time2 { get { return GetTimeText(2); } set { SetTimeText(2, value); OnPlannedChanged(); } }
        public string Time3 { get { return GetTimeText(3); } set { SetTimeText(3, value); OnPlannedChanged(); } }
        public string Time4 { get { return GetTimeText(4); } set { SetTimeText(4, value); OnPlannedChanged(); } }
        public string Time5 { get { return GetTimeText(5); } set { SetTimeText(5, value); OnPlannedChanged(); } }

        public string Reps1Text { get { return GetRepsText(1); } set { SetRepsText(1, value); OnPlannedChanged(); } }
        public string Reps2Text { get { return GetRepsText(2); } set { SetRepsText(2, value); OnPlannedChanged(); } }
        public string Reps3Text { get { return GetRepsText(3); } set { SetRepsText(3, value); OnPlannedChanged(); } }
        public string Reps4Text { get { return GetRepsText(4); } set { SetRepsText(4, value); OnPlannedChanged(); } }
        public string Reps5Text { get { return GetRepsText(5); } set { SetRepsText(5, value); OnPlannedChanged(); } }

        public string Load1Text { get { return GetLoadText(1); } set { SetLoadText(1, value); OnPlannedChanged(); } }
        public string Load2Text { get { return GetLoadText(2); } set { SetLoadText(2, value); OnPlannedChanged(); } }
        public string Load3Text { get { return GetLoadText(3); } set { SetLoadText(3, value); OnPlannedChanged(); } }
        public string Load4Text { get { return GetLoadText(4); } set { SetLoadText(4, value); OnPlannedChanged(); } }
        public string Load5Text { get { return GetLoadText(5); } set { SetLoadText(5, value); OnPlannedChanged(); } }

        /// <summary>
        /// Leaving a set 1 field copies its value into the later planned sets that are still empty.
        /// </summary>
        public ICommand Distance1UnfocusedCommand => _distance1UnfocusedCommand = _distance1UnfocusedCommand ?? _commandFactory.Create(s => FillDown(GetDistanceText, SetDistanceText, CommonSC.GetSets(Fields)));
        /// <summary>
        /// Time, reps and load fill down the same way as distance, as far as the planned set count.
        /// </summary>
        public ICommand Time1UnfocusedCommand => _time1UnfocusedCommand = _time1UnfocusedCommand ?? _commandFactory.Create(s => FillDown(GetTimeText, SetTimeText, CommonSC.GetSets(Fields)));
        public ICommand Reps1UnfocusedCommand => _reps1UnfocusedCommand = _reps1UnfocusedCommand ?? _commandFactory.Create(s => FillDown(GetRepsText, SetRepsText, CommonSC.GetSets(Fields)));
        public ICommand Load1UnfocusedCommand => _load1UnfocusedCommand = _load1UnfocusedCommand ?? _commandFactory.Create(s => FillDown(GetLoadText, SetLoadText, CommonSC.GetSets(Fields)));
        /// <summary>
        /// The actual-value fill-downs only reach as far as the actual set count, not the planned
        /// one.
        /// </summary>
        public ICommand ActualReps1UnfocusedCommand => _actualReps1UnfocusedCommand = _actualReps1UnfocusedCommand ?? _commandFactory.Create(s => FillDown(GetActualRepsText, SetActualRepsText, CommonSC.GetActualSets(Fields)));
        public ICommand ActualLoad1UnfocusedCommand => _actualLoad1UnfocusedCommand = _actualLoad1UnfocusedCommand ?? _commandFactory.Create(s => FillDown(GetActualLoadText, SetActualLoadText, CommonSC.GetActualSets(Fields)));

        /// <summary>
        /// Example: with 4 sets, set 1 "10" and set 3 "8", sets 2 and 4 become "10" and set 3 keeps
        /// "8". An empty set 1 changes nothing and raises nothing.
        /// </summary>
        private void FillDown(Func<int, string> get, Action<int, string> set, int sets)
        {
            var first = get(1);
            if (string.IsNullOrEmpty(first))
                return;
            // Sets above five are never touched, even if the stored count is higher.
            for (int n = 2; n <= Math.Min(sets, MaxSets); n++)
            {
                if (string.IsNullOrEmpty(get(n)))
                {
                    set(n, first);
                }
            }
            // Both groups are raised because the same helper serves planned and actual fields.
            OnPlannedChanged();
            OnActualsChanged();
        }

        #endregion

        #region 1RM

        /// <summary>
        /// The person's 1RM for the exercise's 1RM kind, as text with the weight unit; empty when
        /// the exercise has no 1RM kind.
        /// </summary>
        public string OneRM => _oneRM == null || _oneRMValue <= 0 ? string.Empty : DoubleText(_oneRMValue) + " " + ColumnHeaders.LoadUnitText;

        /// <summary>
        /// Turning it on works each planned load out from that set's %1RM and the person's 1RM.
        /// </summary>
        public bool Use1RMLoading
        {
            get { return _use1RMLoading; }
            // Turning it off zeroes each set's stored 1RM weight but keeps the loads already
            // worked out. The constructor reads those stored weights, so the page reopens with 1RM
            // loading still off. Turning it on only changes sets whose loading is above 0.
            set
            {
                _use1RMLoading = value;
                for (int n = 1; n <= MaxSets; n++)
                {
                    if (value)
                        ApplyOneRM(n);
                    else
                        CommonSC.SetDoubleValue(Element, Fields, 0, SCExerciseFieldType.Set1LoadingWeight1RM + (n - 1));
                }
                OnPropertyChanged();
                OnPlannedChanged();
            }
        }

        private void ApplyOneRM(int n)
        {
            var loading = GetLoading((SetNumber)n, Fields);
            if (_oneRMValue > 0 && loading > 0)
            {
                // Example: a 1RM of 115 at 80% gives 92. With a rounding of 2.5 that is 36.8
                // steps, which rounds to 37, so the load is 92.5. An exact half step, such as
                // 36.5, rounds up to 37.
                var load = _oneRMValue * loading / 100.0;
                var rounding = _oneRM?.RoundingAmount ?? 0;
                if (rounding > 0)
                {
                    load = Math.Round(load / rounding, MidpointRounding.AwayFromZero) * rounding;
                }
                // The load is stored as a number with its text cleared. The 1RM used is stored per
                // set, and that stored weight is what turns 1RM loading back on in the
                // constructor.
                CommonSC.SetDoubleValue(Element, Fields, load, SCExerciseFieldType.Load1 + (n - 1));
                CommonSC.SetStringValue(Element, Fields, string.Empty, SCExerciseFieldType.Load1Text + (n - 1));
                CommonSC.SetDoubleValue(Element, Fields, _oneRMValue, SCExerciseFieldType.Set1LoadingWeight1RM + (n - 1));
            }
        }

        /// <summary>
        /// With no linked exercise, no tag or an unknown kind, _oneRM and _oneRMValue keep their
        /// earlier values, which is why SelectExercise clears them first.
        /// </summary>
        private void LoadOneRM(IAppDataAccess dal)
        {
            if (Element.ExerciseId == NoId)
                return;

            // All tags are loaded and filtered in memory; the first one matching the exercise
            // decides the 1RM kind.
            var tag = SCOneRMTagOrm.FindAll(dal.Orm).FirstOrDefault(x => x.ExerciseId == Element.ExerciseId);
            if (tag == null)
                return;

            var oneRM = new SCOneRM();
            if (SCOneRMOrm.Find(oneRM, dal.Orm, tag.OneRM, false))
            {
                _oneRM = oneRM;
                // The latest value recorded for the person wins; without one the kind's default
                // is used.
                var personValue = dal.GetSCPersonOneRMsByPersonId(PersonSession.PersonId)
                    .Where(x => x.OneRM == tag.OneRM)
                    .OrderByDescending(x => x.DateModifiedUtc)
                    .FirstOrDefault();
                _oneRMValue = personValue != null ? personValue.Value : oneRM.DefaultValue;
            }
        }

        #endregion

        #region Actuals

        private string GetActualRepsText(int n) => ExerciseHelper.GetRepsTextHelper(CommonSC.GetActualReps(Fields, n), CommonSC.GetActualRepsText(Fields, n));

        private void SetActualRepsText(int n, string value)
        {
            // Same number-or-text rule as planned reps: "12" stores 12 with empty text, and "max"
            // stores 0 with "max" kept as text.
            value = value?.Trim() ?? string.Empty;
            int reps;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.CurrentCulture, out reps) && reps >= 0)
            {
                CommonSC.SetActualReps(Element, Fields, reps, n);
                CommonSC.SetActualRepsText(Element, Fields, string.Empty, n);
            }
            else
            {
                CommonSC.SetActualReps(Element, Fields, 0, n);
                CommonSC.SetActualRepsText(Element, Fields, value, n);
            }
            RaiseActualSetsFrom(n);
        }

        private string GetActualLoadText(int n) => ExerciseHelper.GetLoadText(CommonSC.GetActualLoad(Fields, n), CommonSC.GetActualLoadText(Fields, n));

        private void SetActualLoadText(int n, string value)
        {
            // Parsing of actual loads is left to SCHelper; only trimming happens here.
            SCHelper.SetActualLoadByText(Element, Fields, (SetNumber)n, value?.Trim() ?? string.Empty);
            RaiseActualSetsFrom(n);
        }

        /// <summary>
        /// Entering a value for set n counts sets 1 to n as done.
        /// </summary>
        private void RaiseActualSetsFrom(int n)
        {
            // The count only ever rises, and only when SCHelper counts set n as complete. Example:
            // with 1 actual set, a completing value in set 3 raises the count to 3.
            if (SCHelper.IsSetComplete(Fields, (SetNumber)n, false) && CommonSC.GetActualSets(Fields) < n)
            {
                CommonSC.SetActualSets(Element, Fields, n);
            }
        }

        public string ActualReps1Text { get { return GetActualRepsText(1); } set { SetActualRepsText(1, value); OnActualsChanged(); } }
        public string ActualReps2Text { get { return GetActualRepsText(2); } set { SetActualRepsText(2, value); OnActualsChanged(); } }
        public string ActualReps3Text { get { return GetActualRepsText(3); } set { SetActualRepsText(3, value); OnActualsChanged(); } }
        public string ActualReps4Text { get { return GetActualRepsText(4); } set { SetActualRepsText(4, value); OnActualsChanged(); } }
        public string ActualReps5Text { get { return GetActualRepsText(5); } set { SetActualRepsText(5, value); OnActualsChanged(); } }

        public string ActualLoad1Text { get { return GetActualLoadText(1); } set { SetActualLoadText(1, value); OnActualsChanged(); } }
        public string ActualLoad2Text { get { return GetActualLoadText(2); } set { SetActualLoadText(2, value); OnActualsChanged(); } }
        public string ActualLoad3Text { get { return GetActualLoadText(3); } set { SetActualLoadText(3, value); OnActualsChanged(); } }
        public string ActualLoad4Text { get { return GetActualLoadText(4); } set { SetActualLoadText(4, value); OnActualsChanged(); } }
        public string ActualLoad5Text { get { return GetActualLoadText(5); } set { SetActualLoadText(5, value); OnActualsChanged(); } }

        /// <summary>
        /// Checked with false, unlike the whole-exercise check in SessionElementComplete.
        /// </summary>
        private bool GetSetComplete(int n) => SCHelper.IsSetComplete(Fields, (SetNumber)n, false);

        /// <summary>
        /// Ticking a set copies its planned reps and load into its actuals; clearing it removes
        /// them.
        /// </summary>
        private void SetSetComplete(int n, bool value)
        {
            if (value)
            {
                SCHelper.SetOneSCEntitySessionExerciseCompleted(Element, Fields, (SetNumber)n);
                // Ticking set n raises the actual set count to at least n, as entering a value
                // does; clearing a tick leaves the count unchanged.
                if (CommonSC.GetActualSets(Fields) < n)
                {
                    CommonSC.SetActualSets(Element, Fields, n);
                }
            }
            else
            {
                SCHelper.SetOneSCEntitySessionExerciseIncompleted(Fields, (SetNumber)n);
            }
            OnActualsChanged();
        }

        /// <summary>
        /// These setters raise nothing themselves; OnActualsChanged raises Set1Complete to
        /// Set5Complete by name, so renaming them would silently stop their updates.
        /// </summary>
        public bool Set1Complete { get { return GetSetComplete(1); } set { SetSetComplete(1, value); } }
        public bool Set2Complete { get { return GetSetComplete(2); } set { SetSetComplete(2, value); } }
        public bool Set3Complete { get { return GetSetComplete(3); } set { SetSetComplete(3, value); } }
        public bool Set4Complete { get { return GetSetComplete(4); } set { SetSetComplete(4, value); } }
        public bool Set5Complete { get { return GetSetComplete(5); } set { SetSetComplete(5, value); } }

        #endregion

        #region History

        /// <summary>
        /// All four stay empty until LoadHistory finds a matching earlier session.
        /// </summary>
        public string PreviousActualsDate { get; private set; } = string.Empty;
        public string PreviousActuals { get; private set; } = string.Empty;
        public string BestActualsDate { get; private set; } = string.Empty;
        public string BestActuals { get; private set; } = string.Empty;

        /// <summary>
        /// Earlier sessions of this person holding the same library exercise, newest first; the
        /// latest one with actuals and the one with the heaviest actual load are summarised.
        /// </summary>
        private void LoadHistory(IAppDataAccess dal)
        {
            _history = GetHistory(dal, PersonSession, Element, _store, ToExerciseItem(_exercise));

            // Only sessions with at least one actual set are summarised.
            var withActuals = _history.Where(x => CommonSC.GetActualSets(x.Fields) > 0).ToList();
            // _history is newest first, so this picks the latest session dated before this one;
            // sessions on or after this date are skipped.
            var previous = withActuals.FirstOrDefault(x => x.Date < PersonSession.DateSession);
            if (previous != null)
            {
                PreviousActualsDate = previous.Date.ToString("d", CultureInfo.CurrentUICulture);
                PreviousActuals = GetActualsText(previous.Fields);
            }

            // Ranked by each session's heaviest actual load across the five sets; for example,
            // sessions peaking at 80 and 95 pick the 95 one. The sort is stable, so of equal peaks
            // the newest wins.
            var best = withActuals
                .OrderByDescending(x => Enumerable.Range(1, MaxSets).Max(n => CommonSC.GetActualLoad(x.Fields, n)))
                .FirstOrDefault();
            // A best with no actual load above 0 is not shown, so sessions with reps only leave
            // BestActuals empty.
            if (best != null && Enumerable.Range(1, MaxSets).Max(n => CommonSC.GetActualLoad(best.Fields, n)) > 0)
            {
                BestActualsDate = best.Date.ToString("d", CultureInfo.CurrentUICulture);
                BestActuals = GetActualsText(best.Fields);
            }
        }

        /// <summary>
        /// Example: with headers reading "reps" and "kg", reps text R and load text L give "R reps
        /// @ L kg". Either part alone is returned bare, and both empty gives an empty string.
        /// </summary>
        private string GetActualsText(Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields)
        {
            var reps = ExerciseHelper.GetActualRepsText(fields);
            var load = ExerciseHelper.GetActualLoadText(fields);
            if (string.IsNullOrEmpty(load))
                return reps;
            if (string.IsNullOrEmpty(reps))
                return load;
            return $"{reps} {ColumnHeaders.RepsText} @ {load} {ColumnHeaders.LoadUnitText}";
        }

        /// <summary>
        /// Loads the person's other sessions of the same entity type. It then loads their rows for
        /// this library exercise and all their fields in bulk, and joins them in memory by id.
        /// </summary>
        private static List<SCEntitySessionExerciseItem> GetHistory(IAppDataAccess dal, SCPersonSession personSession, SCEntitySessionExercise element,
            SiteParametersContext store, SCExerciseItem exerciseItem)
        {
            var result = new List<SCEntitySessionExerciseItem>();
            if (element.ExerciseId == NoId)
                return result;

            // This session is left out by id; ToDictionary throws if the same session id comes
            // back twice.
            var sessions = dal.GetSCPersonSessionsByEntityIds(new[] { personSession.PersonId }, (SCPersonSessionEntityType)personSession.EntityType)
                .Where(x => x.PersonSessionId != personSession.PersonSessionId)
                .ToDictionary(x => x.PersonSessionId);
            if (sessions.Count == 0)
                return result;

            var sessionIds = sessions.Keys.ToList();
            var exercises = dal.GetSCEntitySessionExercisesByPersonSessionIds(sessionIds).Where(x => x.ExerciseId == element.ExerciseId).ToList();
            // Fields are grouped by exercise row and then keyed by field id; a duplicate field id
            // within one row would make ToDictionary throw.
            var fields = dal.GetSCEntitySessionExerciseFieldsByPersonSessionIds(sessionIds)
                .GroupBy(x => x.EntitySessionExerciseId)
                .ToDictionary(x => x.Key, x => x.ToDictionary(y => y.ExerciseFieldId));
            var types = SCTypeOrm.FindAll(dal.Orm).ToDictionary(x => x.TypeId);

            foreach (var historyExercise in exercises)
            {
                var session = sessions[historyExercise.PersonSessionId];
                Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> historyFields;
                // A row with no stored fields gets an empty dictionary, so it still appears in the
                // list.
                if (!fields.TryGetValue(historyExercise.EntitySessionExerciseId, out historyFields))
                {
                    historyFields = new Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>();
                }
                SCType type;
                // An unknown program type leaves type null, just as scType may be null for the
                // current session.
                types.TryGetValue(session.ProgramType, out type);
                result.Add(new SCEntitySessionExerciseItem(session, historyExercise, historyFields, store, exerciseItem, type));
            }

            // Newest first; LoadHistory's choice of the previous session depends on this order.
            return result.OrderByDescending(x => x.Date).ToList();
        }

        /// <summary>
        /// Lists the earlier sessions holding this exercise; picking one shows it read-only.
        /// </summary>
        public ICommand ShowHistoryCommand
        {
            get
            {
                // History is read again on each tap, not taken from _history, so it reflects what
                // is stored now.
                _showHistoryCommand = _showHistoryCommand ?? _commandFactory.Create(async s =>
                {
                    IsLoadingHistory = true;
                    List<SCEntitySessionExerciseItem> history;
                    using (var dal = DALContainer.OpenDAL())
                    {
                        history = GetHistory(dal, PersonSession, Element, _store, ToExerciseItem(_exercise));
                    }
                    var model = new SelectSCEntitySessionExerciseViewModel(Item.ExerciseLink + " " + HistoryText, history, ColumnHeaders, true);
                    model.OnItemSelected += async (sender, e) =>
                    {
                        var selected = e.Item;
                        // Each picked entry gets its own read-only model with no Done button, so
                        // it loads no history and cannot hand anything back.
                        var historyModel = new SCEntitySessionExerciseViewModel(DALContainer, selected.PersonSession, selected.Element, selected.Fields, false, PageAction.View, selected.Type, true);
                        // Pushed through the list page's navigation manager so that it stacks
                        // above the list.
                        await ((SelectSCEntitySessionExerciseViewModel)sender).NavigationManager.GetNavigation().PushAsync(historyModel, "SCEntitySessionExerciseViewPage");
                    };
                    // Cleared before the push, once the data is loaded and the list model is
                    // built.
                    IsLoadingHistory = false;
                    await NavigationManager.GetNavigation().PushAsync(model);
                });
                return _showHistoryCommand;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Hands the exercise back to the session and closes the page. The edit page opened by the
        /// view page's Edit only closes: the view page's own Done hands back its edits and actuals.
        /// </summary>
        public ICommand DoneCommand
        {
            get
            {
                _doneCommand = _doneCommand ?? _commandFactory.Create(async s =>
                {
                    // Only a model that is not read-only and is not acting as the edit page opened
                    // by Edit raises OnSaveComplete.
                    if (!_readOnly && _viewNavigationManager == null)
                    {
                        Element.UpdatedById = DALContainer.UserContext.User;
                        Element.DateUpdated = DateTime.UtcNow;
                        // Creator fields are filled only for a new element with no creator yet,
                        // and take the same UTC time as the update.
                        if (PageAction == PageAction.Add && Element.CreatedById == NoId)
                        {
                            Element.CreatedById = DALContainer.UserContext.User;
                            Element.DateCreated = Element.DateUpdated;
                        }
                        OnSaveComplete?.Invoke(this, new TypedEventArgs<Tuple<SCEntitySessionExercise, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField>>>(Tuple.Create(Element, Fields)));
                    }
                    // Pops first, then restores the view page's navigation manager. On a single
                    // page, ReturnToViewPage only re-raises change notifications.
                    await NavigationManager.GetNavigation().PopAsync();
                    ReturnToViewPage();
                });
                return _doneCommand;
            }
        }

        /// <summary>
        /// Closing the edit page shows the view page again, which reads the edited item anew (its
        /// tempo and other setters raise no change) and navigates on from there.
        /// </summary>
        private void ReturnToViewPage()
        {
            // Every HasProperty flag and Item are re-raised, because the view page is bound to the
            // same model the edit page changed.
            HasProperty.OnPropertyChanged(string.Empty);
            OnPropertyChanged(nameof(Item));
            // Restoring and then clearing _viewNavigationManager ends edit mode, so a later Done
            // on the view page raises OnSaveComplete.
            NavigationManager = _viewNavigationManager ?? NavigationManager;
            _viewNavigationManager = null;
        }

        /// <summary>
        /// The edit page opened by the view page's Edit goes back to the view page as its Done does;
        /// the view page's own back stays as it is.
        /// </summary>
        public Task OnGoBack(OnBackEventArgs args)
        {
            if (_viewNavigationManager != null)
            {
                ReturnToViewPage();
            }
            return Task.CompletedTask;
        }

        public ICommand DeleteCommand
        {
            get
            {
                _deleteCommand = _deleteCommand ?? _commandFactory.Create(async s =>
                {
                    // Needs edit rights and a Yes; the handler receives the same Element instance
                    // that was edited in place.
                    if (CanDelete && await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No))
                    {
                        OnDelete?.Invoke(this, new TypedEventArgs<SCEntitySessionExercise>(Element));
                        await NavigationManager.GetNavigation().PopAsync();
                        // Deleted on the edit page opened by the view page's Edit, the view page closes too.
                        if (_viewNavigationManager != null)
                        {
                            // Switching back to the view page's navigation manager first makes the
                            // second pop close the view page.
                            ReturnToViewPage();
                            await NavigationManager.GetNavigation().PopAsync();
                        }
                    }
                });
                return _deleteCommand;
            }
        }

        /// <summary>
        /// Opens the edit page over the view page on this same model, so the view shows the edits
        /// when it returns.
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                _editCommand = _editCommand ?? _commandFactory.Create(async s =>
                {
                    if (_canEditAll)
                    {
                        // PageAction stays Edit after returning, so Done never fills creator
                        // fields for this element, as it does only for Add.
                        PageAction = PageAction.Edit;
                        // Both pages share this model; the view page's manager is kept so the edit
                        // page's exit can hand navigation back.
                        _viewNavigationManager = NavigationManager;
                        await NavigationManager.GetNavigation().PushAsync(this);
                    }
                });
                return _editCommand;
            }
        }

        /// <summary>
        /// Picks the library exercise this row is linked to.
        /// </summary>
        public ICommand SelectExerciseCommand
        {
            get
            {
                _selectExerciseCommand = _selectExerciseCommand ?? _commandFactory.Create(async s =>
                {
                    if (!_canEditAll)
                        return;
                    var model = new SelectExerciseViewModel(DALContainer, VideoType.ExerciseLibrary);
                    model.OnItemSelected += async (sender, e) =>
                    {
                        // Everything derived from the exercise is rebuilt: the item's exercise,
                        // HasProperty, the 1RM and the history.
                        _exercise = e.Item;
                        Item.Exercise = ToExerciseItem(_exercise);
                        HasProperty = new SCEntitySessionExerciseHasProperty(_store, Fields, Element, _exercise, _scType);
                        using (var dal = DALContainer.OpenDAL())
                        {
                            // Cleared first because LoadOneRM leaves them untouched when the new
                            // exercise has no 1RM kind.
                            _oneRM = null;
                            _oneRMValue = 0;
                            LoadOneRM(dal);
                            LoadHistory(dal);
                        }
                        // These are computed properties, so each is raised by name.
                        OnPropertyChanged(nameof(ThumbnailImageUrl));
                        OnPropertyChanged(nameof(OneRM));
                        OnPropertyChanged(nameof(OneRMLabel));
                        OnPropertyChanged(nameof(ShowHistory));
                        // The picker pops itself through its own navigation manager.
                        await model.NavigationManager.GetNavigation().PopAsync();
                    };
                    await NavigationManager.GetNavigation().PushAsync(model, "SelectExercisePage");
                });
                return _selectExerciseCommand;
            }
        }

        public ICommand EditItemNameCommand
        {
            get
            {
                _editItemNameCommand = _editItemNameCommand ?? _commandFactory.Create(async s =>
                {
                    if (!_canEditAll)
                        return;
                    // The prompt starts from the current name, or from an empty string when there
                    // is none.
                    var name = await NavigationManager.GetDialog().DisplayPromptAsync(ColumnHeaders.DetailText, null, AMSStrings.OK, AMSStrings.Cancel, initialValue: Item.Name ?? string.Empty);
                    // A cancelled prompt gives null and leaves the name as it was.
                    if (name != null)
                    {
                        Item.Name = name;
                        HasProperty.OnPropertyChanged(string.Empty);
                    }
                });
                return _editItemNameCommand;
            }
        }

        public ICommand EditDescriptionCommand
        {
            get
            {
                _editDescriptionCommand = _editDescriptionCommand ?? _commandFactory.Create(async s =>
                {
                    if (!_canEditAll)
                        return;
                    // Edited as plain text; the handler writes the result back, refreshes the
                    // bindings and pops the editor through this page's navigation.
                    var model = new HtmlEditorViewModel(ColumnHeaders.DescriptionText, Item.Description) { IsHtml = false };
                    model.OnOKSelected += async (sender, e) =>
                    {
                        Item.Description = e.Item;
                        HasProperty.OnPropertyChanged(string.Empty);
                        OnPropertyChanged(nameof(Item));
                        await NavigationManager.GetNavigation().PopAsync();
                    };
                    await NavigationManager.GetNavigation().PushAsync(model);
                });
                return _editDescriptionCommand;
            }
        }

        public ICommand OpenExerciseCommand
        {
            get
            {
                _openExerciseCommand = _openExerciseCommand ?? _commandFactory.Create(async s =>
                {
                    // Does nothing unless HasProperty reports a link to a library exercise.
                    if (HasProperty.HasLinkToExercise)
                    {
                        await ExerciseViewModel.OpenExercise(Element.ExerciseId, DALContainer, NavigationManager, _reachability, AMSStrings, false);
                    }
                });
                return _openExerciseCommand;
            }
        }

        public ICommand OpenLinkCommand
        {
            get
            {
                _openLinkCommand = _openLinkCommand ?? _commandFactory.Create(async s =>
                {
                    var url = Item.Url;
                    // Only absolute, well-formed URIs are tried. A relative or empty URL, or one
                    // the link provider cannot open, shows the unable-to-open alert.
                    if (Uri.IsWellFormedUriString(url, UriKind.Absolute))
                    {
                        var uri = new Uri(url);
                        var linkProvider = Resolver.Resolve<ILinkProvider>();
                        if (await linkProvider.CanOpenAsync(uri))
                        {
                            await linkProvider.OpenUri(uri);
                            return;
                        }
                    }
                    await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.UnableToOpenFile, AMSStrings.OK);
                });
                return _openLinkCommand;
            }
        }

        #endregion

        #region Helpers

        private static SCExercise FindExercise(IAppDataAccess dal, int exerciseId)
        {
            // Returns null for an unset id and for an id the ORM does not find.
            if (exerciseId == NoId)
                return null;
            var exercise = new SCExercise();
            return SCExerciseOrm.Find(exercise, dal.Orm, exerciseId, false) ? exercise : null;
        }

        private SCExerciseItem ToExerciseItem(SCExercise exercise)
        {
            if (exercise == null)
                return null;
            // Built with empty lists and dictionaries; the last argument is true only when the
            // current user created the exercise.
            return new SCExerciseItem(exercise, _imageUrlResolver, new List<int>(), new Dictionary<int, Person>(), new List<int>(),
                new Dictionary<int, SCExerciseTag>(), DALContainer.UserContext.User == exercise.Creator);
        }

        /// <summary>
        /// Zero and negatives show as an empty box rather than "0", so a cleared field reads back
        /// empty.
        /// </summary>
        private static string IntText(int value) => value > 0 ? value.ToString(CultureInfo.CurrentUICulture) : string.Empty;
        private static string DoubleText(double value) => value > 0 ? value.ToString(CultureInfo.CurrentUICulture) : string.Empty;

        /// <summary>
        /// Null or unparseable text gives 0; negatives pass through and the callers clamp them.
        /// </summary>
        private static int ParseInt(string value)
        {
            int result;
            return int.TryParse(value?.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out result) ? result : 0;
        }

        private static double ParseDouble(string value)
        {
            double result;
            // Same as ParseInt for decimals; in en-US, "1,500.5" gives 1500.5.
            return double.TryParse(value?.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out result) ? result : 0;
        }

        private void OnSetsChanged()
        {
            // A change in set count alters both grids' row counts, so the planned and actual
            // values are all re-raised as well.
            HasProperty.OnPropertyChanged(string.Empty);
            OnPropertyChanged(nameof(Sets));
            OnPropertyChanged(nameof(SetsRows));
            OnPropertyChanged(nameof(ActualSets));
            OnPropertyChanged(nameof(ActualSetsRows));
            OnPlannedChanged();
            OnActualsChanged();
        }

        private void OnPlannedChanged()
        {
            HasProperty.OnPropertyChanged(string.Empty);
            for (int n = 1; n <= MaxSets; n++)
            {
                // Names are built as strings and must match the properties exactly. Example: n = 2
                // raises Loading2, Distance2, Time2, Reps2Text and Load2Text.
                OnPropertyChanged("Loading" + n);
                OnPropertyChanged("Distance" + n);
                OnPropertyChanged("Time" + n);
                OnPropertyChanged("Reps" + n + "Text");
                OnPropertyChanged("Load" + n + "Text");
            }
        }

        private void OnActualsChanged()
        {
            HasProperty.OnPropertyChanged(string.Empty);
            OnPropertyChanged(nameof(ActualSets));
            OnPropertyChanged(nameof(ActualSetsRows));
            OnPropertyChanged(nameof(SessionElementComplete));
            for (int n = 1; n <= MaxSets; n++)
            {
                // Example: n = 3 raises ActualReps3Text, ActualLoad3Text and Set3Complete; a
                // renamed property would stop updating without any error.
                OnPropertyChanged("ActualReps" + n + "Text");
                OnPropertyChanged("ActualLoad" + n + "Text");
                OnPropertyChanged("Set" + n + "Complete");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
