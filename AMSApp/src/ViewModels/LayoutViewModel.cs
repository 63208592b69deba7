/*
 * Drives a record page built on one value store. The constructor subscribes to the store's
 * PropertyChanged, so a change of page action re-announces every button-visibility flag; Dispose
 * removes that subscription. Commands, each created on first read, either switch the store's page
 * action (edit, or cancel back to view) or call the store's Validate, Save and Delete. After those
 * calls they raise Saved or Deleted and pop the page when a new record is saved or a record is
 * deleted. Formula evaluation reads typed values from the store, opens both data accesses and
 * passes the results to a command the renderer supplies. CreateLayoutModel is the static factory
 * that loads everything a LayoutModel holds through one open data access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using DalneTor.GameAnalysis;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// A record (an assessment, a profile, a consultation) entered or viewed through its layout.
    /// The value store holds and saves the values; this model evaluates the layout's formulas as
    /// values change, opens attached files, and offers edit, save, cancel, delete and follow-up
    /// as the value store allows them.
    /// </summary>
    public class LayoutViewModel : INotifyPropertyChanged, ISupportNavigationManager, IDisposable
    {
        /// <summary>
        /// Services are resolved once, when the instance is built; reachability and the platform
        /// app are used only when opening a file.
        /// </summary>
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IReachability _reachability = Resolver.Resolve<IReachability>();
        private IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        /// <summary>
        /// Each command field is filled the first time its property is read and reused afterwards,
        /// so every binding gets the same command instance.
        /// </summary>
        private ICommand _evaluateFormulaCommand;
        private ICommand _openFileCommand;
        private ICommand _editCommand;
        private ICommand _saveCommand;
        private ICommand _saveAllCommand;
        private ICommand _cancelCommand;
        private ICommand _deleteCommand;
        private ICommand _followUpCommand;
        private bool _isBusy;

        public IAMSStrings AMSStrings = Resolver.Resolve<IAMSStrings>();
        public INavigationManager NavigationManager { get; set; }
        public DbAccessLayerContainer DALContainer { get; private set; }
        /// <summary>
        /// Must hold a value store when passed in, because the constructor immediately reads
        /// ValueStore through it.
        /// </summary>
        public LayoutModel Model { get; private set; }

        /// <summary>
        /// Saved is raised after any save that passes validation, even one only kept locally;
        /// Deleted is raised only when the store reports the delete succeeded.
        /// </summary>
        public event EventHandler<EventArgs> Saved;
        public event EventHandler<EventArgs> Deleted;
        public event EventHandler<EventArgs> FollowUpSelected;

        /// <summary>
        /// Set by the layout renderer (one way to source): applies formula results to the views.
        /// </summary>
        public ICommand SetFormulaResultCommand { get; set; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        private IPersistableValueStore ValueStore => Model.ValueStore;
        private PageAction PageAction => ValueStore.PageAction;
        /// <summary>
        /// True in Add or Edit. For example, View gives false, which hides Save, Save All and
        /// Cancel.
        /// </summary>
        private bool IsEntering => PageAction == PageAction.Add || PageAction == PageAction.Edit;

        public string EditText => AMSStrings.Edit;
        public string SaveText => AMSStrings.Save;
        public string SaveAllText => AMSStrings.Save + " " + AMSStrings.All;
        public string CancelText => AMSStrings.Cancel;
        public string DeleteText => AMSStrings.Delete;
        public string FollowUpText => AMSStrings.Add;

        /// <summary>
        /// These flags are worked out from the store on every read. They are re-announced only when
        /// PageAction changes, so a change to CanEdit or a similar flag alone does not refresh the
        /// bindings. Example: in View with CanEdit true, Edit shows and Save hides; after Edit,
        /// Save shows if CanEdit or CanAdd holds.
        /// </summary>
        public bool IsEditVisible => PageAction == PageAction.View && ValueStore.CanEdit;
        public bool IsSaveVisible => IsEntering && (ValueStore.CanEdit || ValueStore.CanAdd);
        public bool IsSaveAllVisible => IsEntering && ValueStore.CanSaveAll;
        public bool IsCancelVisible => IsEntering && ValueStore.CanCancel;
        public bool IsDeleteVisible => PageAction == PageAction.View && ValueStore.CanDelete;
        public bool IsFollowUpVisible => PageAction == PageAction.View && ValueStore.CanFollowUp;

        public LayoutViewModel(DbAccessLayerContainer dalContainer, LayoutModel model)
        {
            DALContainer = dalContainer;
            Model = model;
            // The store keeps a reference to this model until Dispose unsubscribes.
            ValueStore.PropertyChanged += ValueStore_PropertyChanged;
        }

        /// <summary>
        /// The commands offered follow the value store's page action.
        /// </summary>
        private void ValueStore_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every other property of the store is ignored here.
            if (e.PropertyName == nameof(IValueStore.PageAction))
            {
                OnPropertyChanged(nameof(IsEditVisible));
                OnPropertyChanged(nameof(IsSaveVisible));
                OnPropertyChanged(nameof(IsSaveAllVisible));
                OnPropertyChanged(nameof(IsCancelVisible));
                OnPropertyChanged(nameof(IsDeleteVisible));
                OnPropertyChanged(nameof(IsFollowUpVisible));
            }
        }

        /// <summary>
        /// Runs the layout's formulas over the values held (the parameter is the field that
        /// changed, or none on load) and hands the results to the renderer.
        /// </summary>
        public ICommand EvaluateFormulaCommand
        {
            get
            {
                // The parameter is ignored; all held values are evaluated again each time.
                return _evaluateFormulaCommand ?? (_evaluateFormulaCommand = _commandFactory.Create(nothing =>
                {
                    IList<FormulaResult> results = EvaluateFormulas();
                    // When no formula yields a result, the renderer is not called; the null check
                    // also covers a renderer that has not set the command yet.
                    if (results.Count > 0)
                    {
                        SetFormulaResultCommand?.Execute(results);
                    }
                }));
            }
        }

        /// <summary>
        /// Opens the stored file the parameter names (its id): the local copy, or a download when
        /// syncing is allowed.
        /// </summary>
        public ICommand OpenFileCommand
        {
            get
            {
                return _openFileCommand ?? (_openFileCommand = _commandFactory.Create(async parameter =>
                {
                    // A null parameter, a string or anything else that is not a boxed int returns
                    // silently.
                    if (!(parameter is int storedFileId))
                        return;

                    StoredFile storedFile = new StoredFile();
                    AllowSyncResult allowSyncResult;
                    bool found;
                    // The data access is held only for the lookup and the sync-preference read,
                    // and is disposed before any awaited dialog or navigation.
                    using (IAppDataAccess dal = DALContainer.OpenDAL())
                    {
                        // Find fills storedFile in place and reports whether the row exists
                        // locally.
                        found = StoredFileOrm.Find(storedFile, dal.Orm, storedFileId, false);
                        // Sync permission comes from reachability and the user's preferences; only
                        // Allow lets the opener download.
                        allowSyncResult = SyncHelper.GetAllowSync(_reachability, new PersonPreferenceHelper(dal, DALContainer.UserContext));
                    }
                    if (!found)
                    {
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.ThisFileDoesNotExistInYourLocalCache, AMSStrings.OK);
                        return;
                    }

                    // Any AllowSyncResult other than Allow passes false. The response then goes to
                    // HandleOpenFileResult, which uses this page's navigation and dialogs.
                    var response = await FileHelper.GetOpenFileResponse(DALContainer, IFPFileStorageFactory.Get(), allowSyncResult == AllowSyncResult.Allow, storedFile, null, Model.Store, Resolver.Resolve<IVideoStore>(), _platformApp);
                    await FileHelper.HandleOpenFileResult(DALContainer, Resolver.Resolve<IFileViewer>(), NavigationManager.GetNavigation(), NavigationManager.GetDialog(), AMSStrings, response, _platformApp);
                }));
            }
        }

        public ICommand EditCommand
        {
            get
            {
                return _editCommand ?? (_editCommand = _commandFactory.Create(nothing =>
                {
                    // Checked again at run time, so invoking the command while adding, or when the
                    // store forbids editing, does nothing.
                    if (IsEditVisible)
                    {
                        // If the store announces this change, ValueStore_PropertyChanged refreshes
                        // the button flags.
                        ValueStore.PageAction = PageAction.Edit;
                    }
                }));
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                // Save and Save All share SaveAsync; they differ only in the SaveAll option.
                return _saveCommand ?? (_saveCommand = _commandFactory.Create(async nothing => await SaveAsync(false)));
            }
        }

        public ICommand SaveAllCommand
        {
            get
            {
                return _saveAllCommand ?? (_saveAllCommand = _commandFactory.Create(async nothing => await SaveAsync(true)));
            }
        }

        /// <summary>
        /// Drops the changes: a new record is left, an edited one shows its stored values again.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = _commandFactory.Create(async nothing =>
                {
                    // Ignored while a save or delete is running, so values are not reset in the
                    // middle of one.
                    if (IsBusy)
                        return;
                    // Read before Cancel so the choice between leaving and going back to view
                    // follows the action the user was in.
                    bool isNew = PageAction == PageAction.Add;
                    ValueStore.Cancel();
                    if (isNew)
                    {
                        // An unsaved new record has nothing to fall back to, so the page is left.
                        await NavigationManager.GetNavigation().PopAsync();
                    }
                    else
                    {
                        ValueStore.PageAction = PageAction.View;
                    }
                }));
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return _deleteCommand ?? (_deleteCommand = _commandFactory.Create(async nothing =>
                {
                    // CanDelete is checked again here; the page action itself is not.
                    if (IsBusy || !ValueStore.CanDelete)
                        return;

                    // Deletion is refused while a sync is running, and the user is asked to wait.
                    if (DALContainer.IsSyncInProgress)
                    {
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);
                        return;
                    }

                    // Only the Yes answer continues; No leaves the record untouched.
                    if (await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No))
                    {
                        IsBusy = true;
                        // A false result keeps the page open and raises nothing.
                        bool deleted = await ValueStore.Delete();
                        IsBusy = false;
                        if (deleted)
                        {
                            // Raised before the pop, so listeners can update their lists while
                            // this page is still current.
                            Deleted?.Invoke(this, EventArgs.Empty);
                            await NavigationManager.GetNavigation().PopAsync();
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Asks for a follow-up record of this one; whoever shows the record list adds it.
        /// </summary>
        public ICommand FollowUpCommand
        {
            get
            {
                return _followUpCommand ?? (_followUpCommand = _commandFactory.Create(nothing =>
                {
                    // Only the store's flag is consulted, not the page action.
                    if (ValueStore.CanFollowUp)
                    {
                        FollowUpSelected?.Invoke(this, EventArgs.Empty);
                    }
                }));
            }
        }

        /// <summary>
        /// Validates with the layout's rules (their messages are shown and nothing is saved), then
        /// saves and queues the record for sync. A new record is left afterwards; an edited one
        /// goes back to view.
        /// </summary>
        private async Task SaveAsync(bool saveAll)
        {
            // A second tap while a save or delete runs is ignored.
            if (IsBusy)
                return;

            if (DALContainer.IsSyncInProgress)
            {
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.SyncInProgress, AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted, AMSStrings.OK);
                return;
            }

            // Captured before saving, because what happens after the save depends on whether the
            // record was new.
            bool isNew = PageAction == PageAction.Add;
            // Sync asks the store to push the record as well; SaveAll comes from the command that
            // was used.
            var options = new SaveOptions { Sync = true, SaveAll = saveAll };
            // Set before validation so Save, Cancel and Delete are ignored while Validate is
            // awaited.
            IsBusy = true;
            IList<string> errors = await ValueStore.Validate(options);
            // A null or empty list means valid. Errors are shown one per line, so "A" and "B"
            // become "A\nB". Busy is cleared first so the user can correct the values and try
            // again.
            if (errors != null && errors.Count > 0)
            {
                IsBusy = false;
                await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, string.Join("\n", errors), AMSStrings.OK);
                return;
            }

            SyncResult result = await ValueStore.Save(options);
            IsBusy = false;

            // A null result or any status other than Succeeded shows SavedToLocalCache; for
            // example, a failed push while offline still reports the record as kept locally.
            string message = result != null && result.Status == SyncResultStatus.Succeeded ? AMSStrings.Saved : AMSStrings.SavedToLocalCache;
            await NavigationManager.GetDialog().DisplayAlert(ValueStore.Title, message, AMSStrings.OK);
            // Raised only after the user dismisses the alert.
            Saved?.Invoke(this, EventArgs.Empty);

            if (isNew)
            {
                await NavigationManager.GetNavigation().PopAsync();
            }
            else
            {
                ValueStore.PageAction = PageAction.View;
            }
        }

        /// <summary>
        /// The formula results of the layout for the values the value store holds now.
        /// </summary>
        private IList<FormulaResult> EvaluateFormulas()
        {
            // A local copy, so every lambda below reads the same store.
            IValueStore valueStore = ValueStore;
            IList<LayoutField> layoutFields = valueStore.LayoutFields;
            // Only data-field control types that hold a value are passed on, so a field without a
            // value is left out rather than sent as null. Each one is mapped through the entity
            // dictionary, and entries without an assessment field are dropped.
            IList<LayoutFieldTestField> testFields = layoutFields
                .Where(x => LayoutField.ControlTypeIsDataField(x.ControlType) && valueStore.HasValue(x.FieldId))
                .Select(x => LayoutHelper.ToLayoutFieldTestField(new LayoutFieldValue { LayoutField = x, Value = GetTypedValue(valueStore, x) }, Model.EntityDictionary))
                .Where(x => x.AssessmentField != null)
                .ToList();

            using (IAppDataAccess dal = DALContainer.OpenDAL())
            using (IGADataAccess gaDataAccess = DALContainer.OpenGADataAccess())
            {
                // The layouts whose formulas apply to this layout are loaded. Both data accesses
                // stay open until the result returns, so the whole evaluation runs inside them.
                IList<Layout> evaluateFormulaLayouts = LayoutHelper.GetLayoutsForEvaluateFormula(dal, Model.LayoutControlDataSource.Layout.LayoutId);
                // Model.Person may be null when the person is not in the local store; an empty
                // list is passed for the extra fields.
                return LayoutHelper.GetEvaluateFormulaResult(dal, gaDataAccess, valueStore.Date, valueStore.DateCreatedUTC, valueStore.DateModifiedUTC, layoutFields, Model.Benchmarks,
                    Model.EntityDictionary, evaluateFormulaLayouts, Model.Person, testFields, new List<LayoutField>(), Model.Sport, ExpressionExtraFunctions.Instance,
                    DALContainer.UserContext, valueStore.CreatorId, valueStore.ModifierId);
            }
        }

        /// <summary>
        /// The value held for the field, as the type the field stores; null for kinds a formula
        /// does not read (files, soreness).
        /// </summary>
        internal static TypedValue GetTypedValue(IValueStore valueStore, LayoutField field)
        {
            // The field's kind picks which typed getter reads the store. For example, a Double
            // field yields a TypedValue with only DoubleValue filled.
            FieldValueType valueType = GetValueType(field);
            switch (valueType)
            {
                case FieldValueType.Int32:
                    return new TypedValue { Type = valueType, Int32Value = valueStore.GetIntValue(field.FieldId) };
                case FieldValueType.String:
                    return new TypedValue { Type = valueType, StringValue = valueStore.GetStringValue(field.FieldId) };
                case FieldValueType.Double:
                    return new TypedValue { Type = valueType, DoubleValue = valueStore.GetDoubleValue(field.FieldId) };
                case FieldValueType.DateTime:
                    return new TypedValue { Type = valueType, DateTimeValue = valueStore.GetDateTimeValue(field.FieldId) };
                case FieldValueType.Bool:
                    return new TypedValue { Type = valueType, BoolValue = valueStore.GetBoolValue(field.FieldId) };
                // Every kind not listed above falls here.
                default:
                    return null;
            }
        }

        /// <summary>
        /// The kind of value a field stores; LayoutHelper decides it for every layout.
        /// </summary>
        public static FieldValueType GetValueType(LayoutField field)
        {
            return LayoutHelper.GetValueType(field);
        }

        /// <summary>
        /// Gathers what the renderer needs to draw a layout for a person around a value store: the
        /// layout and its fields with the role's permissions, the entities the fields pick from,
        /// the benchmarks, the people and the sport.
        /// </summary>
        public static LayoutModel CreateLayoutModel(IDataAccess dal, IGADataAccess gaDataAccess, UserContext userContext, int layoutId, int personId, int creatorId, int siteId, IPersistableValueStore valueStore, PreferencesHelper preferences)
        {
            // Find fills the layout in place from the ORM.
            var layout = new Layout();
            LayoutOrm.Find(layout, dal.Orm, layoutId, true);
            LayoutField[] layoutFields = dal.GetLayoutFieldsByLayoutId(layoutId);

            // Permission follows the user's role. The access type depends on both the page action
            // and the layout type, so adding, editing and viewing may give different role-to-role
            // access.
            LayoutPermission permission = LayoutPermissionDB.GetPermissionByLayout(dal, layoutId, userContext.Role);
            LayoutRole2RoleAccessType accessType = LayoutDataAccess.GetAccessType(valueStore.PageAction, (LayoutType)layout.LayoutType);
            LayoutRole2RoleAccess[] role2RoleAccess = dal.FindAllToRoleIdsByLayoutIdFromRoleId(layoutId, userContext.Role, accessType);
            // The region ids the user can reach, taken from the region cache for the user's
            // region.
            int[] regionIds = RegionManager.GetCache(dal.Orm).AccessibleRegionIds(userContext.Region, false, true);
            var dataSource = new LayoutControlDatasource(layout, layoutFields, permission, role2RoleAccess, userContext, regionIds);

            // The product parameters decide the cricket flag, which changes how the entity
            // dictionary is loaded.
            ProductParams productParams = AppProductParams.GetProductParams(dal, userContext.Region);
            bool isCricket = MenuHelper.IsCricket(productParams, Resolver.Resolve<IPlatformApp>());
            EntityDictionary entityDictionary = EntityDictionaryDB.LoadEntityDictionaryFromLayoutFields(dal, gaDataAccess, layoutFields, userContext, siteId, personId, isCricket);

            // Benchmarks for every distinct benchmark set used by the fields are fetched in one
            // call; fields with sets 3, 3 and 7 query only 3 and 7. LayoutModel.GetBenchmark later
            // filters them by set.
            Benchmark[] benchmarks = dal.GetBenchmarksByBenchmarkSetIds(layoutFields.Select(x => x.BenchmarkSetId).Distinct().ToList());

            // Left null when the person is not found locally, which makes LayoutModel.GetBenchmark
            // return null.
            Person person = new Person();
            if (!PersonOrm.Find(person, dal.Orm, personId, false))
                person = null;
            Person creator = new Person();
            if (!PersonOrm.Find(creator, dal.Orm, creatorId, false))
                creator = null;
            // The first sport in the local store is used, or null when there is none.
            Sport sport = SportOrm.FindAll(dal.Orm).FirstOrDefault();

            return new LayoutModel(valueStore, dataSource, entityDictionary, new StoredFileImageUrlResolver(siteId), userContext.GetStore(), preferences, creator, person, sport, benchmarks);
        }

        public void Dispose()
        {
            // Detaches from the store so it no longer holds this model or refreshes its buttons.
            ValueStore.PropertyChanged -= ValueStore_PropertyChanged;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
