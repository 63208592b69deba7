/*
 * Drives a page that lists one person's assessments for one medical layout, newest first, and lets
 * the user add, open or repeat an assessment. The constructor builds the list and header from data
 * it is given. Later, ReloadItems rebuilds Items, Header and the injury status cache from the
 * local database. OnAppearing calls FetchAssessmentsFromAMS for this layout and person, but only
 * on the first appearance with network and never again once that succeeds; then it reloads. Each
 * command is created once through the command factory and pushes a view model through
 * NavigationManager, which must be set before any command or OnAppearing runs.
 */
using AMSApp.Helpers;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Layout = FenlaNor.AMS.Metadata.Layout;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Event arguments that carry the list item whose value changed.
    /// </summary>
    public class ListControlValueChangeEventArgs : EventArgs
    {
        public IListItem Item { get; set; }

        public ListControlValueChangeEventArgs(IListItem item)
        {
            Item = item;
        }
    }

    public class MedicalLayoutPageViewModel : INotifyPropertyChanged, ISupportAppearing, ISupportNavigationManager
    {
        /// <summary>
        /// These services come from Resolver when the view model is constructed, not when they are
        /// used.
        /// </summary>
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        ICommand _addCommand;
        ICommand _selectCommand;
        ICommand _repeatCommand;
        string _title;
        IList<IListItem> _items;
        IAMSStrings _amsStrings;
        IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        MedicalHeaderModel _header;
        IDevice _device = Resolver.Resolve<IDevice>();
        IReachability _reachability = Resolver.Resolve<IReachability>();
        /// <summary>
        /// _first stays true until a fetch in OnAppearing completes, so the fetch runs at most once
        /// per instance.
        /// </summary>
        bool _isBusy, _isRefreshing, _first = true;
        public INavigationManager NavigationManager { get; set; }

        public ICommand AddCommand
        {
            get
            {
                // With a wizard, it pushes the wizard model. Otherwise it builds a layout page
                // only on the phone idiom; on other idioms without a wizard the command does
                // nothing. GetCanAdd applies the same two-way rule.
                _addCommand = _addCommand ?? _commandFactory.Create(async s =>
                {
                    if (HasWizard)
                    {
                        var vm = await SelectAssessmentViewModel.GetWizardModel(new WizardLayoutViewModel(DALContainer, Layout.LayoutId, FP.UnknownId, new[] { Person.PersonId }, false));
                        await NavigationManager.GetNavigation().PushAsync(vm);
                    }
                    else if (_platformApp.AppTargetIdiom == AppTargetIdiom.Phone)
                    {
                        // The phone path runs in order. First it loads the layout fields, field
                        // permissions and entity dictionary in one DAL scope. Then it loads the
                        // latest values and builds the value store. Finally it opens a second DAL
                        // scope to create the layout model.
                        IList<LayoutField> layoutFields;
                        Dictionary<int, LayoutFieldRolePermission> permissions;
                        EntityDictionary entityDictionary;
                        using (var dal = DALContainer.OpenDAL())
                        using (var gaDataAccess = DALContainer.OpenGADataAccess())
                        {
                            layoutFields = dal.GetLayoutFieldsByLayoutId(new[] { Layout.LayoutId });
                            // Permissions are keyed by LayoutFieldId; ToDictionary throws if the
                            // role returns two rows for the same field.
                            permissions = dal.GetLayoutFieldRolePermissions(new[] { Layout.LayoutId }, DALContainer.UserContext.Role).ToDictionary(x => x.LayoutFieldId);
                            var p = AppProductParams.GetProductParams(dal, DALContainer.UserContext.Region);
                            entityDictionary = EntityDictionaryDB.LoadEntityDictionaryFromLayoutFields(dal, gaDataAccess, layoutFields,
                               DALContainer.UserContext, DALContainer.Preferences.GetStoredSiteId(), Person.PersonId, MenuHelper.IsCricket(p, _platformApp));
                        }

                        var lastValueHelper = new LatestValueHelper();
                        await lastValueHelper.LoadForAssessmentLayoutFields(DALContainer, Layout, layoutFields, DALContainer.UserContext.User, Person.PersonId);
                        // The value store starts with no existing assessment fields, today's date
                        // and PageAction.Add, so the page opens as a new entry for this person and
                        // layout.
                        var valueStore = new AssessmentValueStore(DALContainer, new AssessmentField[0], layoutFields, null, DateTime.Now.Date, DALContainer.Preferences.GetStoredSiteId(), IFPFileStorageFactory.Get(), Resolver.Resolve<IReachability>(), Person.PersonId, Layout, entityDictionary, PageAction.Add, permissions, lastValueHelper);
                        using (var dal = DALContainer.OpenDAL())
                        using (var gaDataAccess = DALContainer.OpenGADataAccess())
                        {
                            var layoutModel = LayoutViewModel.CreateLayoutModel(
                                dal, gaDataAccess, DALContainer.UserContext, Layout.LayoutId, Person.PersonId, DALContainer.UserContext.User,
                                DALContainer.Preferences.GetStoredSiteId(), valueStore, DALContainer.Preferences);
                            var vm = new LayoutViewModel(DALContainer, layoutModel);
                            await NavigationManager.GetNavigation().PushAsync(vm);
                        }
                    }
                });
                return _addCommand;
            }
        }

        public ICommand SelectItemCommand
        {
            get
            {
                _selectCommand = _selectCommand ?? _commandFactory.Create(async s =>
                {
                    // The parameter must be a ListControlValue, or the cast throws. Its Value is
                    // the assessment TestId that GetItems stored for the tapped row.
                    var controlValue = (ListControlValue)s;
                    // A null result means the layout has no view for this device, so an alert is
                    // shown instead of navigating.
                    var vm = await SelectAssessmentViewModel.GetEditAssessmentViewModel(DALContainer, controlValue.Value, Person.PersonId, _platformApp, _amsStrings, IFPFileStorageFactory.Get(), Resolver.Resolve<IReachability>(), false, true);
                    if (vm == null)
                        await NavigationManager.GetDialog().DisplayAlert("Not supported", "This layout has not been configured for your device", "OK");
                    else
                        await NavigationManager.GetNavigation().PushAsync(vm);
                });
                return _selectCommand;
            }
        }

        public ICommand RepeatCommand
        {
            get
            {
                _repeatCommand = _repeatCommand ?? _commandFactory.Create(async s =>
                {
                    var controlValue = (ListControlValue)s;
                    // This call differs from SelectItemCommand only in its first boolean flag,
                    // true here and false there. The null case is handled the same way, with its
                    // branches reversed.
                    var vm = await SelectAssessmentViewModel.GetEditAssessmentViewModel(DALContainer, controlValue.Value, Person.PersonId, _platformApp, _amsStrings, IFPFileStorageFactory.Get(), Resolver.Resolve<IReachability>(), true, true);
                    if (vm != null)
                        await NavigationManager.GetNavigation().PushAsync(vm);
                    else
                        await NavigationManager.GetDialog().DisplayAlert("Not supported", "This layout has not been configured for your device", "OK");
                });
                return _repeatCommand;
            }
        }

        void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string PersonName
        {
            get
            {
                // The name is computed from Person on every read. Nothing raises a change for it,
                // so a new Person is not shown to bindings.
                return PersonHelper.GetName(Person);
            }
        }

        public Person Person { get; set; }

        public string ImageUrl { get; set; }
        public string LayoutImageUrl { get; set; }
        public string TabBarImageUrl { get; set; }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public Layout Layout { get; set; }

        public string NoItemsFoundText { get; set; }

        /// <summary>
        /// This is read from _amsStrings each time, so it needs the strings the constructor
        /// assigns.
        /// </summary>
        public string AddText { get { return _amsStrings.Add; } }

        public IList<IListItem> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                OnPropertyChanged("Items");
                // HasItems is derived from Items, so it has to be announced together with Items or
                // bound views will keep a stale empty state.
                OnPropertyChanged("HasItems");
            }
        }

        public DbAccessLayerContainer DALContainer { get; set; }
        public bool HasWizard { get; set; }

        public bool HasItems
        {
            // This throws if Items is null. GetItems always returns a list, so a constructed
            // instance keeps a non-null Items unless a caller assigns null.
            get { return Items.Count > 0; }
        }

        public InjuryStatusCache InjuryStatusCache { get; set; }

        public MedicalLayoutPageViewModel(DbAccessLayerContainer dalContainer, Layout layout, IAMSStrings amsStrings,
            Person person, StoredFileImageUrlResolver resolver, IList<Assessment> assessments,
            Dictionary<int, Dictionary<int, AssessmentField>> assessmentIdToAssessmentFields, bool hasWizard, InjuryStatusCache injuryStatusCache)
        {
            Person = person;
            // _amsStrings must be set before Header is built below, because MedicalHeaderModel
            // receives it.
            _amsStrings = amsStrings;
            DALContainer = dalContainer;
            Layout = layout;
            // The three image paths are resolved once here and never raise change notifications.
            ImageUrl = resolver.GetImagePathFromStoredFileId(person.PortraitSquareFileId);
            LayoutImageUrl = resolver.GetImagePathFromStoredFileId(layout.Image);
            TabBarImageUrl = resolver.GetImagePathFromStoredFileId(layout.TabBarImage);
            Title = LayoutHelper.GetName(layout);
            HasWizard = hasWizard;
            NoItemsFoundText = "No items found of type " + layout.Name;
            Items = GetItems(layout, assessments, assessmentIdToAssessmentFields);

            using (dalContainer.OpenDAL())
            {
                // The header uses site parameters from UserContext.GetStore, which is read while a
                // DAL is open.
                var siteParams = dalContainer.UserContext.GetStore();
                Header = new MedicalHeaderModel(Person, _amsStrings, siteParams);
                InjuryStatusCache = injuryStatusCache;
            }
        }

        public MedicalHeaderModel Header
        {
            get
            {
                return _header;
            }
            set
            {
                _header = value;
                OnPropertyChanged("Header");
            }
        }

        public void ReloadItems()
        {
            using (var dal = DALContainer.OpenDAL())
            {
                // This re-reads assessments for just this layout and person from the local
                // database.
                var assessments = dal.GetAssessmentsByLayoutIdsPersonId(new[] { Layout.LayoutId }, Person.PersonId);
                // Fields are grouped into TestId → (field Id → field), the same shape the
                // constructor receives. The inner ToDictionary throws on a repeated field Id
                // within one assessment.
                var assessmentIdToAssessmentFields = dal
                    .FindAssessmentFieldsByAssessmentIds(assessments.Select(x => x.TestId).ToList())
                    .GroupBy(x => x.TestId)
                    .ToDictionary(x => x.Key, x => x.ToList().ToDictionary(z => z.Id));

                Items = GetItems(Layout, assessments, assessmentIdToAssessmentFields);
                var siteParams = DALContainer.UserContext.GetStore();
                Header = new MedicalHeaderModel(Person, _amsStrings, siteParams);
                // Reload needs InjuryStatusCache to be non-null. It is set from the constructor
                // argument.
                InjuryStatusCache.Reload(dal, DALContainer.UserContext.ToRoleMember(), siteParams, false);
            }
        }

        public bool CanAdd
        {
            get
            {
                // A DAL is opened and the access rules are checked again on every read, so the
                // value is never cached.
                using (var dal = DALContainer.OpenDAL())
                    return GetCanAdd(dal, DALContainer.UserContext, Layout, Person.PersonId, HasWizard, _platformApp);
            }
        }

        /// <summary>
        /// Adding needs layout access and also a way to add: a wizard, or the phone idiom for the
        /// layout page.
        /// </summary>
        public static bool GetCanAdd(IDataAccess dal, UserContext userContext, Layout layout, int personId, bool hasWizard, IPlatformApp app)
        {
            // An add has no creator yet, so FP.UnknownId is passed as creatorId.
            return GetCanAccess(dal, userContext, layout, personId, PageAction.Add, FP.UnknownId) &&
                (hasWizard || app.AppTargetIdiom == AppTargetIdiom.Phone);
        }

        public static bool GetCanAccess(IDataAccess dal, UserContext userContext, Layout layout, int personId, PageAction pageAction, int creatorId)
        {
            // The subject person's role memberships give both the role ids and the region ids used
            // as the "from" side of the check.
            var roleMembers = dal.GetRoleMembersByPersonIds(null, new[] { personId });
            var fromRoleIds = roleMembers.Select(x => x.RoleId).ToList();
            var regionIds = roleMembers.Select(x => x.RegionId).ToList();
            var accessType = LayoutDataAccess.GetAccessType(pageAction, (LayoutType)layout.LayoutType);
            // These are the roles that the current user's role may reach on this layout, for the
            // access type that matches the page action and the layout type.
            var toRoleIds = dal.FindAllToRoleIdsByLayoutIdFromRoleId(layout.LayoutId, userContext.Role, accessType);
            var layoutPermission = LayoutPermissionDB.GetPermissionByLayout(dal, layout.LayoutId, userContext.Role);
            var regionIdsUserCanAccess = RegionManager.GetCache(dal.Orm).AccessibleRegionIds(userContext.Region, false, true);
            // All of the gathered inputs are passed to LayoutDataAccess.GetCanAccessLayout, which
            // makes the decision.
            return LayoutDataAccess.GetCanAccessLayout(userContext.User, userContext.Role, regionIdsUserCanAccess,
                    personId, fromRoleIds, regionIds, pageAction, layout.LayoutId, toRoleIds, layoutPermission, creatorId, (LayoutType)layout.LayoutType);
        }

        /// <summary>
        /// Each row's title is TestDate formatted as day, abbreviated month and four-digit year in
        /// the current culture. Its Description comes from the layout's summary field.
        /// </summary>
        IList<IListItem> GetItems(Layout layout, IList<Assessment> assessments, Dictionary<int, Dictionary<int, AssessmentField>> assessmentIdToAssessmentFields)
        {
            var items = new List<IListItem>();

            // Reassigning the parameter sorts a new list, so the caller's list keeps its order.
            // The sort is stable, so assessments with the same TestDate keep their input order.
            assessments = assessments.OrderByDescending(x => x.TestDate).ToList();

            foreach (var assessment in assessments)
            {
                string line2 = string.Empty;
                Dictionary<int, AssessmentField> af;
                AssessmentField f;
                // Line2 stays empty in three cases: the layout has no summary field (UnknownId),
                // the assessment has no fields, or it lacks that field. The summary id is matched
                // against the inner dictionary's key, the AssessmentField Id.
                if (layout.SummaryLayoutFieldId != FP.UnknownId && assessmentIdToAssessmentFields.TryGetValue(assessment.TestId, out af) && af.TryGetValue(layout.SummaryLayoutFieldId, out f))
                {
                    line2 = f.StringValue;
                }
                // The TestId stored as the value is what SelectItemCommand and RepeatCommand later
                // read back.
                items.Add(new ListControlValue(assessment.TestDate.ToString("dd-MMM-yyyy"), assessment.TestId) { Description = line2 });
            }

            return items;
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        ICommand _doRefreshCommand;
        public ICommand DoRefreshCommand
        {
            get
            {
                _doRefreshCommand = _doRefreshCommand ?? _commandFactory.Create(async s =>
                {
                    // With no network the command does nothing, and IsRefreshing is not touched.
                    if (_reachability.IsNetworkAvailable)
                    {
                        IsRefreshing = true;
                        var layouts = new Layout[0];
                        using (var dal = DALContainer.OpenDAL())
                         layouts = dal.GetLayoutsByLayoutTypes(Layout.GetMedicalLayoutTypes());
                        // Both date bounds are FP.UnknownDate and the count argument is -1, and
                        // the fetch is limited to this layout id and person id. ReloadItems then
                        // shows whatever landed in the local database.
                        await SelectAssessmentViewModel.FetchAssessmentsFromAMS(DALContainer, FP.UnknownDate, FP.UnknownDate, -1, false, new[] { Layout.LayoutId }, new[] { Person.PersonId }, null, null, null);
                        ReloadItems();
                        IsRefreshing = false;
                    }
                });
                return _doRefreshCommand;
            }
        }

        public async System.Threading.Tasks.Task OnAppearing()
        {
            // IsBusy is raised only on the first appearance, but it is always cleared at the end.
            if (_first)
            {
                IsBusy = true;
                if (_reachability.IsNetworkAvailable)
                {
                    await SelectAssessmentViewModel.FetchAssessmentsFromAMS(DALContainer, FP.UnknownDate, FP.UnknownDate, -1, false, new[] { Layout.LayoutId }, new[] { Person.PersonId }, null, null, null);
                    // _first is cleared only after a fetch. An offline first appearance therefore
                    // tries the fetch again next time the page appears.
                    _first = false;
                }
            }
            // Every appearance, online or not, rebuilds the list from local data, so changes made
            // on pushed pages show up when the user returns.
            ReloadItems();
            IsBusy = false;
        }

    }
}
