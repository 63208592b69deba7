using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.Renderers;
using DalneTor.Core;
using DalneTor.GameAnalysis;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// An assessment entered page by page (WizardLayoutPage). The pages are the wizard layouts of
    /// the assessment layout (its source layout); a layout without any is its own single page.
    /// The values of the pages left are kept here; a wizard field names the source field it fills
    /// (MedicalFieldType), and the values of the source fields are what is saved. Saving validates
    /// with the layout's rules, stores the assessment for each person and queues it for sync.
    /// </summary>
    public class WizardModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing
    {
        /// <summary>
        /// The role's permission level on each field of the wizard, by layout and field id; a
        /// field without a permission row is editable.
        /// </summary>
        public class LayoutFieldRolePermissionLookup
        {
            private readonly Dictionary<Tuple<int, int>, LayoutFieldRolePermissionLevel> _levels;

            public LayoutFieldRolePermissionLookup(IEnumerable<LayoutFieldRolePermission> permissions)
            {
                _levels = new Dictionary<Tuple<int, int>, LayoutFieldRolePermissionLevel>();
                foreach (LayoutFieldRolePermission permission in permissions)
                {
                    _levels[Tuple.Create(permission.LayoutId, permission.LayoutFieldId)] = permission.PermissionLevel;
                }
            }

            public LayoutFieldRolePermissionLevel GetLevel(int layoutId, int fieldId)
            {
                return _levels.TryGetValue(Tuple.Create(layoutId, fieldId), out LayoutFieldRolePermissionLevel level) ? level : LayoutFieldRolePermissionLevel.Full;
            }
        }

        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IReachability _reachability = Resolver.Resolve<IReachability>();
        private IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        private readonly Dictionary<Tuple<int, int>, LayoutFieldValue> _values = new Dictionary<Tuple<int, int>, LayoutFieldValue>();
        private readonly Dictionary<int, IList<LayoutField>> _pageFields;
        private readonly IList<LayoutField> _wizardFields;
        private readonly IList<Benchmark> _benchmarks;
        private readonly Sport _sport;
        private int _currentLayoutId;
        private int _shownLayoutId = FP.UnknownId;
        private bool _shown;
        private bool _isBusy;
        private bool _isCopy;
        private PageAction _pageAction;
        private LayoutEventHandler _layoutEventHandler;
        private WizardLayoutViewModel _wizardLayoutViewModel;
        private ICommand _previousCommand;
        private ICommand _nextCommand;
        private ICommand _saveCommand;
        private ICommand _editCommand;
        private ICommand _optionsCommand;

        public IAMSStrings AMSStrings = Resolver.Resolve<IAMSStrings>();
        public INavigationManager NavigationManager { get; set; }
        public DbAccessLayerContainer DALContainer { get; private set; }
        public IFPFileStorage FileStorage { get; private set; }

        public event EventHandler<EventArgs> Saved;

        public Layout SourceLayout { get; private set; }
        public IList<LayoutField> ParentLayoutFields { get; private set; }
        public IList<Layout> WizardLayouts { get; private set; }
        public LayoutFieldRolePermissionLookup LayoutFieldRolePermissions { get; private set; }
        public LayoutControlDatasource LayoutControlDatasource { get; private set; }
        public EntityDictionary EntityDictionary { get; private set; }
        public StoredFileImageUrlResolver ImageResolver { get; private set; }
        public SiteParametersContext Store { get; private set; }
        public LatestValueHelper GetLatestHelper { get; private set; }

        /// <summary>
        /// The (first) person the assessment is about; an empty record when not in the local
        /// store.
        /// </summary>
        public Person Person { get; private set; }
        public IList<int> PersonIds { get; private set; }
        public int CreatorId { get; private set; }
        public int AssessmentId { get; private set; }
        public DateTime TestDate { get; private set; }
        /// <summary>
        /// For a medical layout's follow-up: the stored injury that the new consultation joins.
        /// </summary>
        public MedicalEvent MedicalEvent { get; set; }

        /// <summary>
        /// Set by the wizard layout renderer (two way): shows the page CurrentLayoutId names.
        /// </summary>
        public ICommand GoToPageCommand { get; set; }

        /// <summary>
        /// Set by the wizard layout renderer (two way): applies formula results to the page.
        /// </summary>
        public IAsyncCommand<SetFormulaResultParams> SetFormulaResultsCommand { get; set; }

        /// <summary>
        /// Set by the wizard layout renderer (two way): limits the video pickers to these people.
        /// </summary>
        public ICommand<IList<int>> FilterByPersonIdsCommand { get; set; }

        /// <summary>
        /// Set by the wizard layout renderer (one way to source): every value, the page's own read
        /// from its controls.
        /// </summary>
        public Func<IList<LayoutFieldValue>> GetAllLayoutFieldValuesFunc { get; set; }

        /// <summary>
        /// Set by the wizard layout renderer (one way to source): the source fields' values.
        /// </summary>
        public Func<IList<LayoutFieldValue>> GetAllSourceLayoutFieldValuesFunc { get; set; }

        public PageAction PageAction
        {
            get { return _pageAction; }
            private set { _pageAction = value; OnPropertyChanged(); OnPropertyChanged(nameof(Title)); OnPropertyChanged(nameof(CanSave)); OnPropertyChanged(nameof(CanEdit)); }
        }

        public string Title => PageAction == PageAction.Add
            ? AssessmentHelper.GetNewAssessmentPageTitle(AMSStrings, SourceLayout)
            : AssessmentHelper.GetLayoutPageTitle(AMSStrings, PageAction, SourceLayout);

        public string SaveText => AMSStrings.Save;
        public string EditText => AMSStrings.Edit;
        public string OptionsText => AMSStrings.Options;
        public string NextText => AMSStrings.Next;
        public string PreviousText => AMSStrings.Back;

        public bool CanSave => PageAction == PageAction.Add || PageAction == PageAction.Edit;
        public bool CanEdit => PageAction == PageAction.View;

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        public int CurrentLayoutId
        {
            get { return _currentLayoutId; }
            set
            {
                _currentLayoutId = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(PageText));
                OnPropertyChanged(nameof(CanGoPrevious));
                OnPropertyChanged(nameof(CanGoNext));
            }
        }

        /// <summary>
        /// The page shown; while pages change (no page id) the first page, so the renderer always
        /// has a design to size against.
        /// </summary>
        public Layout CurrentLayout => WizardLayouts.FirstOrDefault(x => x.LayoutId == _currentLayoutId) ?? WizardLayouts[0];

        public IList<LayoutField> CurrentLayoutFields => _pageFields[CurrentLayout.LayoutId];

        private int CurrentPageIndex => WizardLayouts.IndexOf(CurrentLayout);
        public string PageText => (CurrentPageIndex + 1) + " / " + WizardLayouts.Count;
        public bool CanGoPrevious => CurrentPageIndex > 0;
        public bool CanGoNext => CurrentPageIndex < WizardLayouts.Count - 1;

        /// <summary>
        /// How the wizard was opened; a copy keeps the values of the assessment it copies and is
        /// saved as a new assessment on the date given.
        /// </summary>
        public WizardLayoutViewModel WizardLayoutViewModel
        {
            get { return _wizardLayoutViewModel; }
            set
            {
                _wizardLayoutViewModel = value;
                if (value != null && value.IsCopy)
                {
                    _isCopy = true;
                    TestDate = value.TestDate;
                    CreatorId = DALContainer.UserContext.User;
                    PageAction = PageAction.Add;
                }
            }
        }

        /// <summary>
        /// Set by the wizard layout renderer: the page's controls report value changes (formulas
        /// run), file taps, save and save-and-continue buttons here.
        /// </summary>
        public LayoutEventHandler LayoutEventHandler
        {
            get { return _layoutEventHandler; }
            set
            {
                if (_layoutEventHandler != null)
                {
                    _layoutEventHandler.ValueChangedEvent -= LayoutEventHandler_ValueChangedEvent;
                    _layoutEventHandler.OpenFileEvent -= LayoutEventHandler_OpenFileEvent;
                    _layoutEventHandler.SaveEvent -= LayoutEventHandler_SaveEvent;
                    _layoutEventHandler.SaveAndContinueEvent -= LayoutEventHandler_SaveAndContinueEvent;
                }
                _layoutEventHandler = value;
                if (_layoutEventHandler != null)
                {
                    _layoutEventHandler.ValueChangedEvent += LayoutEventHandler_ValueChangedEvent;
                    _layoutEventHandler.OpenFileEvent += LayoutEventHandler_OpenFileEvent;
                    _layoutEventHandler.SaveEvent += LayoutEventHandler_SaveEvent;
                    _layoutEventHandler.SaveAndContinueEvent += LayoutEventHandler_SaveAndContinueEvent;
                }
            }
        }

        /// <summary>
        /// Reads the source layout, its wizard pages and their fields, the role's field
        /// permissions, the entities and benchmarks the fields use, and, for a stored assessment,
        /// its values.
        /// </summary>
        public WizardModel(DbAccessLayerContainer dalContainer, int sourceLayoutId, DateTime testDate, PageAction pageAction, IList<int> personIds, IFPFileStorage fileStorage, int assessmentId)
        {
            DALContainer = dalContainer;
            FileStorage = fileStorage;
            TestDate = testDate;
            _pageAction = pageAction;
            PersonIds = personIds.ToList();
            AssessmentId = assessmentId;
            GetLatestHelper = new LatestValueHelper();
            UserContext userContext = dalContainer.UserContext;
            int siteId = dalContainer.Preferences.GetStoredSiteId();
            Store = userContext.GetStore();
            ImageResolver = new StoredFileImageUrlResolver(siteId);
            CreatorId = userContext.User;

            using (IAppDataAccess dal = dalContainer.OpenDAL())
            using (IGADataAccess gaDataAccess = dalContainer.OpenGADataAccess())
            {
                var sourceLayout = new Layout();
                LayoutOrm.Find(sourceLayout, dal.Orm, sourceLayoutId, true);
                SourceLayout = sourceLayout;
                ParentLayoutFields = dal.GetLayoutFieldsByLayoutId(sourceLayoutId);

                WizardLayouts = GetWizardPages(LayoutOrm.FindAll(dal.Orm), sourceLayout);
                List<int> pageIds = WizardLayouts.Select(x => x.LayoutId).Where(x => x != sourceLayoutId).ToList();
                _wizardFields = pageIds.Count > 0 ? dal.GetLayoutFieldsByLayoutId(pageIds).ToList() : new List<LayoutField>();
                _pageFields = LayoutViewModelFactory.GetLayoutFieldDictionary(WizardLayouts, _wizardFields.Concat(ParentLayoutFields));

                List<int> allLayoutIds = pageIds.Concat(new[] { sourceLayoutId }).ToList();
                LayoutFieldRolePermissions = new LayoutFieldRolePermissionLookup(dal.GetLayoutFieldRolePermissions(allLayoutIds, userContext.Role));

                LayoutPermission permission = LayoutPermissionDB.GetPermissionByLayout(dal, sourceLayoutId, userContext.Role);
                LayoutRole2RoleAccess[] role2RoleAccess = dal.FindAllToRoleIdsByLayoutIdFromRoleId(sourceLayoutId, userContext.Role, LayoutDataAccess.GetAccessType(pageAction, (LayoutType)sourceLayout.LayoutType));
                int[] regionIds = RegionManager.GetCache(dal.Orm).AccessibleRegionIds(userContext.Region, false, true);
                LayoutControlDatasource = new LayoutControlDatasource(sourceLayout, ParentLayoutFields.ToArray(), permission, role2RoleAccess, userContext, regionIds);

                var person = new Person();
                PersonOrm.Find(person, dal.Orm, PersonIds.FirstOrDefault(), false);
                Person = person;

                IList<LayoutField> allFields = ParentLayoutFields.Concat(_wizardFields).ToList();
                ProductParams productParams = AppProductParams.GetProductParams(dal, userContext.Region);
                EntityDictionary = EntityDictionaryDB.LoadEntityDictionaryFromLayoutFields(dal, gaDataAccess, allFields, userContext, siteId, Person.PersonId, MenuHelper.IsCricket(productParams, _platformApp));
                _benchmarks = dal.GetBenchmarksByBenchmarkSetIds(allFields.Select(x => x.BenchmarkSetId).Distinct().ToList());
                _sport = SportOrm.FindAll(dal.Orm).FirstOrDefault();

                if (assessmentId != FP.UnknownId)
                {
                    var assessment = new Assessment();
                    if (AssessmentOrm.Find(assessment, dal.Orm, assessmentId, false))
                    {
                        CreatorId = assessment.CreatorId;
                        TestDate = assessment.TestDate;
                        AssessmentField[] assessmentFields = dal.FindAssessmentFieldsByAssessmentId(assessmentId);
                        foreach (LayoutFieldValue value in LayoutHelper.GetAllLayoutFieldValues(assessmentFields, ParentLayoutFields, _wizardFields))
                        {
                            StoreValue(value);
                        }
                    }
                }
            }

            _currentLayoutId = WizardLayouts[0].LayoutId;
        }

        /// <summary>
        /// The wizard pages of a layout: the wizard layouts under it (a group template's own pages
        /// in place of the template), in their sort order; the layout itself when it has none.
        /// </summary>
        private static IList<Layout> GetWizardPages(IList<Layout> allLayouts, Layout sourceLayout)
        {
            var pages = new List<Layout>();
            IEnumerable<Layout> children = allLayouts
                .Where(x => x.ParentLayoutId == sourceLayout.LayoutId && x.LayoutId != sourceLayout.LayoutId
                    && ((LayoutType)x.LayoutType == LayoutType.WizardGroupTemplate || (LayoutType)x.LayoutType == LayoutType.AssessmentWizard))
                .OrderBy(x => x.SortOrder).ThenBy(x => x.LayoutId);
            foreach (Layout child in children)
            {
                List<Layout> templatePages = (LayoutType)child.LayoutType == LayoutType.WizardGroupTemplate
                    ? allLayouts.Where(x => x.ParentLayoutId == child.LayoutId && (LayoutType)x.LayoutType == LayoutType.AssessmentWizard).OrderBy(x => x.SortOrder).ThenBy(x => x.LayoutId).ToList()
                    : new List<Layout>();
                if (templatePages.Count > 0)
                    pages.AddRange(templatePages);
                else
                    pages.Add(child);
            }
            if (pages.Count == 0)
            {
                pages.Add(sourceLayout);
            }
            return pages;
        }

        public Task OnAppearing()
        {
            // The first page is shown once the renderer is in place.
            if (!_shown && GoToPageCommand != null)
            {
                _shown = true;
                GoToPageCommand.Execute(null);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The values to put into the page's controls: those held for its fields, and for a new
        /// assessment the latest values the fields default to. The page becomes the one whose
        /// values SetValues takes next.
        /// </summary>
        public IEnumerable<LayoutFieldValue> GetCurrentValues()
        {
            _shownLayoutId = CurrentLayout.LayoutId;
            var result = new List<LayoutFieldValue>();
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                foreach (LayoutField field in CurrentLayoutFields)
                {
                    if (_values.TryGetValue(Key(field), out LayoutFieldValue value))
                    {
                        result.Add(value);
                    }
                    else if (field.LayoutId != SourceLayout.LayoutId && _values.TryGetValue(Tuple.Create(SourceLayout.LayoutId, field.MedicalFieldType), out LayoutFieldValue held))
                    {
                        // A value held for the source field that this page's field fills, as a repeated record gives them.
                        result.Add(new LayoutFieldValue { LayoutField = field, Value = held.Value });
                    }
                    else if (PageAction == PageAction.Add)
                    {
                        TypedValue latest = GetLatestValue(dal, field);
                        if (latest != null)
                        {
                            result.Add(new LayoutFieldValue { LayoutField = field, Value = latest });
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Takes the values read from the page being left: what was held for its fields (and the
        /// source fields they fill) is replaced, so a cleared control clears its value.
        /// </summary>
        public void SetValues(IList<LayoutFieldValue> values)
        {
            if (_pageFields.TryGetValue(_shownLayoutId, out IList<LayoutField> shownFields))
            {
                var sourceFieldIds = new HashSet<int>(shownFields.SelectMany(x => new[] { x.MedicalFieldType, x.MedicalFieldType2 }));
                foreach (Tuple<int, int> key in _values.Keys.ToList())
                {
                    bool onPage = key.Item1 == _shownLayoutId;
                    bool filledFromPage = key.Item1 == SourceLayout.LayoutId && sourceFieldIds.Contains(key.Item2);
                    if (onPage || filledFromPage)
                    {
                        _values.Remove(key);
                    }
                }
            }
            foreach (LayoutFieldValue value in values)
            {
                StoreValue(value);
            }
        }

        /// <summary>
        /// The values held for the source layout's fields.
        /// </summary>
        public IList<LayoutFieldValue> GetLayoutFieldSourceValues()
        {
            return _values.Values.Where(x => x.LayoutField.LayoutId == SourceLayout.LayoutId).ToList();
        }

        /// <summary>
        /// The values held for the wizard pages' fields.
        /// </summary>
        public IEnumerable<LayoutFieldValue> GetLayoutFieldWizardValues()
        {
            return _values.Values.Where(x => _pageFields.ContainsKey(x.LayoutField.LayoutId)).ToList();
        }

        /// <summary>
        /// The benchmark of the field's benchmark set that best fits the person on the test date.
        /// </summary>
        public Benchmark GetBenchmark(LayoutField field)
        {
            Benchmark[] benchmarks = _benchmarks.Where(x => x.BenchmarkSetId == field.BenchmarkSetId).ToArray();
            return benchmarks.Length == 0 ? null : Benchmark.SelectBestMatchBenchmarkNoDB(benchmarks, Person.PersonId, Person.GenderId, TestDate, Person.DOB);
        }

        public ICommand PreviousCommand
        {
            get
            {
                return _previousCommand ?? (_previousCommand = _commandFactory.Create(nothing =>
                {
                    if (CanGoPrevious)
                    {
                        CurrentLayoutId = WizardLayouts[CurrentPageIndex - 1].LayoutId;
                        GoToPageCommand?.Execute(null);
                    }
                }));
            }
        }

        public ICommand NextCommand
        {
            get
            {
                return _nextCommand ?? (_nextCommand = _commandFactory.Create(nothing =>
                {
                    if (CanGoNext)
                    {
                        CurrentLayoutId = WizardLayouts[CurrentPageIndex + 1].LayoutId;
                        GoToPageCommand?.Execute(null);
                    }
                }));
            }
        }

        /// <summary>
        /// A viewed assessment becomes editable; the page is drawn again for editing.
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                return _editCommand ?? (_editCommand = _commandFactory.Create(nothing =>
                {
                    if (CanEdit)
                    {
                        PageAction = PageAction.Edit;
                        GoToPageCommand?.Execute(null);
                    }
                }));
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = _commandFactory.Create(async nothing =>
                {
                    if (await SaveAsync())
                    {
                        await NavigationManager.GetNavigation().PopAsync();
                    }
                }));
            }
        }

        /// <summary>
        /// The assessment's options: its person(s) and date, and for a stored assessment copy,
        /// notification and delete.
        /// </summary>
        public ICommand OptionsCommand
        {
            get
            {
                return _optionsCommand ?? (_optionsCommand = _commandFactory.Create(async nothing =>
                {
                    int assessmentId = _isCopy ? FP.UnknownId : AssessmentId;
                    var model = new AssessmentOptionsViewModel(DALContainer, SourceLayout, PersonIds, TestDate, assessmentId, PageAction);
                    model.AssessmentOptionsChanged += (s, e) =>
                    {
                        PersonIds = e.PersonIds.ToList();
                        TestDate = e.Date;
                        var person = new Person();
                        using (IAppDataAccess dal = DALContainer.OpenDAL())
                        {
                            PersonOrm.Find(person, dal.Orm, PersonIds.FirstOrDefault(), false);
                        }
                        Person = person;
                        FilterByPersonIdsCommand?.Execute(PersonIds);
                    };
                    model.CopyRequested += async (s, e) =>
                    {
                        var copy = await SelectAssessmentViewModel.GetWizardModel(new WizardLayoutViewModel(DALContainer, SourceLayout.LayoutId, AssessmentId, PersonIds, true));
                        await NavigationManager.GetNavigation().PushAsync(copy);
                    };
                    model.Deleted += async (s, e) =>
                    {
                        await NavigationManager.GetNavigation().PopAsync();
                    };
                    await NavigationManager.GetNavigation().PushAsync(model);
                }));
            }
        }

        /// <summary>
        /// Validates the source values with the layout's rules (their messages are shown and
        /// nothing is saved), then stores a new assessment for each person, or the assessment
        /// edited, and queues it for sync. True when saved.
        /// </summary>
        public async Task<bool> SaveAsync()
        {
            if (IsBusy || !CanSave)
                return false;

            if (DALContainer.IsSyncInProgress)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);
                return false;
            }

            if (PersonIds.Count == 0)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.PleaseSelectAtLeastOnePerson, AMSStrings.OK);
                return false;
            }

            IList<LayoutFieldValue> allValues = GetAllLayoutFieldValuesFunc != null ? GetAllLayoutFieldValuesFunc() : _values.Values.ToList();
            // Values read from the page's controls win over values held: a layout that is its own
            // page gives them with the page's values, after the held source values.
            List<LayoutFieldValue> sourceValues = allValues
                .Where(x => x != null && x.LayoutField != null && x.Value != null && x.LayoutField.LayoutId == SourceLayout.LayoutId)
                .GroupBy(x => x.LayoutField.FieldId)
                .Select(x => x.Last())
                .ToList();
            if (PageAction == PageAction.Add && Layout.GetMedicalLayoutTypes().Contains((LayoutType)SourceLayout.LayoutType))
            {
                return await SaveMedicalAsync(sourceValues);
            }
            List<AssessmentField> assessmentFields = LayoutHelper.ToLayoutFieldTestFields(sourceValues, EntityDictionary).Select(x => x.AssessmentField).ToList();
            // A value the field can't take is left out of the fields above; its conversion error is shown with the layout's.
            List<string> conversionErrors = sourceValues.Select(x => Validator.UpdateAssessmentField(EntityDictionary, out _, x.LayoutField, x.Value, CultureInfo.InvariantCulture))
                .Where(x => !string.IsNullOrEmpty(x)).ToList();

            bool isNew = PageAction == PageAction.Add;
            PageAction saveAction = isNew ? PageAction.Add : PageAction.Edit;
            int siteId = DALContainer.Preferences.GetStoredSiteId();
            UserContext userContext = DALContainer.UserContext;
            var noFiles = new Dictionary<int, MediaFile>();

            IsBusy = true;
            SaveAssessmentResult result;
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            using (IGADataAccess gaDataAccess = DALContainer.OpenGADataAccess())
            {
                DateTime now = DateTime.UtcNow;
                IList<string> errors = LayoutHelper.AssessmentValidateMulti(dal, gaDataAccess, userContext, SourceLayout, saveAction, PersonIds, TestDate, EntityDictionary, assessmentFields, ParentLayoutFields,
                    CreatorId, ExpressionExtraFunctions.Instance, isNew ? FP.UnknownId : AssessmentId, now, now, PersonIds[0], _sport, noFiles);
                errors = conversionErrors.Concat(errors ?? new string[0]).Distinct().ToList();
                if (errors.Count > 0)
                {
                    IsBusy = false;
                    await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, string.Join("\n", errors), AMSStrings.OK);
                    return false;
                }

                Dictionary<int, AssessmentField> layoutFieldIdToAssessmentField = assessmentFields.GroupBy(x => x.Id).ToDictionary(x => x.Key, x => x.First());
                if (isNew)
                {
                    result = LayoutHelper.InsertAssessment(dal, userContext, SourceLayout, PersonIds, TestDate, ParentLayoutFields, layoutFieldIdToAssessmentField, noFiles, siteId, FileStorage,
                        EntityDictionary, ExpressionExtraFunctions.Instance, DALContainer.Preferences);
                }
                else
                {
                    var assessment = new Assessment();
                    AssessmentOrm.Find(assessment, dal.Orm, AssessmentId, true);
                    result = LayoutHelper.UpdateAssessment(dal, userContext, SourceLayout, PersonIds[0], TestDate, ParentLayoutFields, layoutFieldIdToAssessmentField, noFiles, siteId, FileStorage,
                        EntityDictionary, ExpressionExtraFunctions.Instance, assessment, DALContainer.Preferences);
                }
            }
            DALContainer.Manager.SaveWithoutWaitingToComplete();

            SyncResult syncResult = await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, SyncParams.Get(result.NewAssessments, result.StoredFiles, result.Folders), false);
            IsBusy = false;

            bool synced = syncResult != null && syncResult.Status == SyncResultStatus.Succeeded;
            string message = isNew
                ? (synced ? AMSStrings.AssessmentAdded : AMSStrings.AssessmentAddedToLocalCache)
                : (synced ? AMSStrings.AssessmentUpdated : AMSStrings.AssessmentUpdatedInLocalCache);
            await NavigationManager.GetDialog().DisplayAlert(Title, message, AMSStrings.OK);
            Saved?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// A medical layout's wizard makes a consultation (for the injury layout, an injury) for
        /// the person: the source values go into the layout's value store, which validates, stores
        /// and queues them as for a consultation opened from the list. True when saved.
        /// </summary>
        private async Task<bool> SaveMedicalAsync(IList<LayoutFieldValue> sourceValues)
        {
            bool isInjury = (LayoutType)SourceLayout.LayoutType == LayoutType.MedicalEvent_Injury;
            Dictionary<int, LayoutFieldRolePermission> permissions;
            MedicalEventField[] medicalEventFields = null;
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                permissions = dal.GetLayoutFieldRolePermissions(new[] { SourceLayout.LayoutId }, DALContainer.UserContext.Role).ToDictionary(x => x.LayoutFieldId);
                if (MedicalEvent != null)
                    medicalEventFields = dal.GetMedicalEventFieldsByMedicalEventIds(null, new[] { MedicalEvent.MedicalEventId });
            }
            var valueStore = new ConsultationValueStore(DALContainer, isInjury ? null : new Consultation { DateConsulted = TestDate }, null, isInjury ? new MedicalEvent { InjuryDateTime = TestDate } : MedicalEvent, medicalEventFields,
                ParentLayoutFields, DALContainer.Preferences.GetStoredSiteId(), FileStorage, _reachability, PersonIds[0], SourceLayout, EntityDictionary, PageAction.Add, permissions);
            foreach (LayoutFieldValue value in sourceValues)
            {
                SetValue(valueStore, value.LayoutField.FieldId, value.Value);
            }

            var options = new SaveOptions { Sync = true };
            IsBusy = true;
            IList<string> errors = await valueStore.Validate(options);
            if (errors != null && errors.Count > 0)
            {
                IsBusy = false;
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, string.Join("\n", errors), AMSStrings.OK);
                return false;
            }
            SyncResult syncResult = await valueStore.Save(options);
            IsBusy = false;

            string message = syncResult != null && syncResult.Status == SyncResultStatus.Succeeded ? AMSStrings.Saved : AMSStrings.SavedToLocalCache;
            await NavigationManager.GetDialog().DisplayAlert(Title, message, AMSStrings.OK);
            Saved?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Puts a value into a value store as the type it carries.
        /// </summary>
        internal static void SetValue(ValueStoreViewModel valueStore, int fieldId, TypedValue value)
        {
            switch (value.Type)
            {
                case FieldValueType.Int32:
                    valueStore.SetValue(fieldId, value.Int32Value);
                    break;
                case FieldValueType.String:
                    // Blank text is no value, as for an assessment, so a required field's check sees it missing.
                    if (string.IsNullOrEmpty(value.StringValue))
                        valueStore.ClearValue(fieldId);
                    else
                        valueStore.SetValue(fieldId, value.StringValue);
                    break;
                case FieldValueType.DateTime:
                    valueStore.SetValue(fieldId, value.DateTimeValue);
                    break;
                case FieldValueType.Double:
                    valueStore.SetValue(fieldId, value.DoubleValue);
                    break;
                case FieldValueType.Bool:
                    valueStore.SetValue(fieldId, value.BoolValue);
                    break;
                case FieldValueType.File:
                    valueStore.SetValue(fieldId, value.File);
                    break;
            }
        }

        /// <summary>
        /// Runs the layout's formulas over the source values, with the field that changed, and
        /// applies the results to the page.
        /// </summary>
        private async void LayoutEventHandler_ValueChangedEvent(object sender, EvaluateFormulaEventArgs e)
        {
            IList<LayoutFieldValue> sourceValues = GetAllSourceLayoutFieldValuesFunc != null ? GetAllSourceLayoutFieldValuesFunc() : GetLayoutFieldSourceValues();
            IList<LayoutFieldTestField> testFields = LayoutHelper.ToLayoutFieldTestFields(sourceValues.Where(x => x.LayoutField != null).ToList(), EntityDictionary);
            IList<LayoutField> wizardOnlyFields = _wizardFields;

            IList<FormulaResult> results;
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            using (IGADataAccess gaDataAccess = DALContainer.OpenGADataAccess())
            {
                DateTime now = DateTime.UtcNow;
                results = LayoutHelper.GetEvaluateFormulaResult(dal, gaDataAccess, TestDate, now, now, ParentLayoutFields, _benchmarks, EntityDictionary,
                    LayoutHelper.GetLayoutsForEvaluateFormula(dal, SourceLayout.LayoutId), Person, testFields, wizardOnlyFields, _sport, ExpressionExtraFunctions.Instance,
                    DALContainer.UserContext, CreatorId, DALContainer.UserContext.User);
            }

            if (SetFormulaResultsCommand != null && results.Count > 0)
            {
                await SetFormulaResultsCommand.ExecuteAsync(new SetFormulaResultParams { LayoutField = e.LayoutField, FieldOptionName = e.FieldOptionName ?? string.Empty, FormulaResults = results });
            }
        }

        private async void LayoutEventHandler_OpenFileEvent(object sender, TypedEventArgs<int> e)
        {
            StoredFile storedFile = new StoredFile();
            AllowSyncResult allowSyncResult;
            bool found;
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                found = StoredFileOrm.Find(storedFile, dal.Orm, e.Item, false);
                allowSyncResult = SyncHelper.GetAllowSync(_reachability, new PersonPreferenceHelper(dal, DALContainer.UserContext));
            }
            if (!found)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.ThisFileDoesNotExistInYourLocalCache, AMSStrings.OK);
                return;
            }
            var response = await FileHelper.GetOpenFileResponse(DALContainer, FileStorage, allowSyncResult == AllowSyncResult.Allow, storedFile, null, Store, Resolver.Resolve<IVideoStore>(), _platformApp);
            await FileHelper.HandleOpenFileResult(DALContainer, Resolver.Resolve<IFileViewer>(), NavigationManager.GetNavigation(), NavigationManager.GetDialog(), AMSStrings, response, _platformApp);
        }

        private async void LayoutEventHandler_SaveEvent(object sender, EventArgs e)
        {
            if (await SaveAsync())
            {
                await NavigationManager.GetNavigation().PopAsync();
            }
        }

        /// <summary>
        /// Saves, then starts the next assessment of the same layout and people on the first page.
        /// </summary>
        private async void LayoutEventHandler_SaveAndContinueEvent(object sender, TypedEventArgs<LayoutField> e)
        {
            if (await SaveAsync())
            {
                _values.Clear();
                _isCopy = false;
                AssessmentId = FP.UnknownId;
                CreatorId = DALContainer.UserContext.User;
                PageAction = PageAction.Add;
                _shownLayoutId = FP.UnknownId;
                CurrentLayoutId = WizardLayouts[0].LayoutId;
                GoToPageCommand?.Execute(null);
            }
        }

        /// <summary>
        /// The latest value recorded for a field whose default is the latest value (of the
        /// recorder, of the person, or of the recorder for the person); null otherwise.
        /// </summary>
        private TypedValue GetLatestValue(IDataAccess dal, LayoutField field)
        {
            UserContextRoleMember roleMember = DALContainer.UserContext.ToRoleMember();
            switch ((LatestDefaultType)field.LatestDefaultType)
            {
                case LatestDefaultType.Creator:
                    return GetLatestHelper.GetLatestFieldValueByCreatorId(dal, CreatorId, field, SourceLayout);
                case LatestDefaultType.Athlete:
                    return GetLatestHelper.GetLatestFieldValueByPersonId(dal, roleMember, Person.PersonId, field, SourceLayout);
                case LatestDefaultType.CreatorPerAthlete:
                    return GetLatestHelper.GetLatestFieldValueByPersonIdCreatorId(dal, roleMember, Person.PersonId, CreatorId, field, SourceLayout);
                default:
                    return null;
            }
        }

        private void StoreValue(LayoutFieldValue value)
        {
            if (value != null && value.LayoutField != null)
            {
                _values[Key(value.LayoutField)] = value;
            }
        }

        private static Tuple<int, int> Key(LayoutField field)
        {
            return Tuple.Create(field.LayoutId, field.FieldId);
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
