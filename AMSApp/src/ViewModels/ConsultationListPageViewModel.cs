/*
 * Shows one person's consultations and lets the user open, add and refresh them. The constructor,
 * OnAppearing, the refresh command and the closing of an opened consultation all run Load. Load
 * uses one data-access session to read the person and header, the consent state, the list rows and
 * the layouts that can be used to add, and it reloads the shared injury status cache. Each setter
 * raises its own change notice, and Load raises notices by hand for values that have no setter.
 * Commands are built on their first get and reused after that. The static helpers need no
 * instance, and ConsultationDefaultViewModel uses GetLayoutRenderMode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// A person's consultations, newest first, with the person's header and injury status
    /// (ConsultationListPage, the first tab of the medical dashboard). A consultation opens with
    /// the other consultations of its injury; new ones are added through the layout's wizard.
    /// </summary>
    public class ConsultationListPageViewModel : INotifyPropertyChanged, ISupportAppearing, ISupportNavigationManager
    {
        /// <summary>
        /// Used where no existing record applies: as the record id in the Add access check and as
        /// the id for a new consultation in the wizard.
        /// </summary>
        private const int NoId = FP.UnknownId;

        /// <summary>
        /// These services are resolved in the field initializers, which run before the constructor
        /// body and so before Load.
        /// </summary>
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IReachability _reachability = Resolver.Resolve<IReachability>();
        private IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        private readonly int _personId;
        private ICommand _addCommand;
        private ICommand _selectItemCommand;
        private ICommand _doRefreshCommand;
        /// <summary>
        /// Starts empty so HasItems can be read before Load. Load replaces the whole collection
        /// instead of editing it.
        /// </summary>
        private ObservableCollection<ConsultationListItem> _flatItems = new ObservableCollection<ConsultationListItem>();
        private ConsultationListItem _selectedItem;
        private MedicalHeaderModel _header;
        /// <summary>
        /// Stays empty until Load fills it, so CanAdd is false and AddCommand does nothing until
        /// then.
        /// </summary>
        private List<Layout> _addLayouts = new List<Layout>();
        /// <summary>
        /// Starts as a blank Person so MedicalConsentExpiredText can be read before Load sets the
        /// real one.
        /// </summary>
        private Person _person = new Person();
        private bool _isBusy;
        private bool _isRefreshing;
        /// <summary>
        /// Starts true, so the consent-expired state stays hidden until Load works out the real
        /// value.
        /// </summary>
        private bool _hasMedicalConsent = true;

        public INavigationManager NavigationManager { get; set; }
        public DbAccessLayerContainer DALContainer { get; set; }
        public IAMSStrings AMSStrings { get; set; } = Resolver.Resolve<IAMSStrings>();
        public InjuryStatusCache InjuryStatusCache { get; private set; }

        public ConsultationListPageViewModel(DbAccessLayerContainer dalContainer, int personId, InjuryStatusCache injuryStatusCache)
        {
            DALContainer = dalContainer;
            _personId = personId;
            InjuryStatusCache = injuryStatusCache;
            // Load runs synchronously here, so the page has its data before it binds.
            Load();
        }

        #region Properties

        public string TabName => AMSStrings.Consultations;
        public string AddText => AMSStrings.Add;
        public string DateText => AMSStrings.Date;
        public string InformationText => AMSStrings.Information;
        public string ConsultedByText => AMSStrings.ConsultedBy;
        public string NoItemsFoundText => AMSStrings.NoItemsFound;

        public string ImageUrl { get; private set; }

        public MedicalHeaderModel Header
        {
            get { return _header; }
            private set { _header = value; OnPropertyChanged(); }
        }

        public ObservableCollection<ConsultationListItem> FlatItems
        {
            get { return _flatItems; }
            // HasItems depends on whichever collection is current, so replacing the collection
            // must also raise a notice for HasItems.
            private set { _flatItems = value; OnPropertyChanged(); OnPropertyChanged(nameof(HasItems)); }
        }

        public bool HasItems => FlatItems.Count > 0;

        public ConsultationListItem SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Consultations can be added with a consultation layout that has a wizard and that the
        /// user may add for this person.
        /// </summary>
        public bool CanAdd => _addLayouts.Count > 0;

        /// <summary>
        /// False when the person's medical consent is monitored and has run out, and the site does
        /// not allow medical data without it.
        /// </summary>
        public bool HasMedicalConsent
        {
            get { return _hasMedicalConsent; }
            private set { _hasMedicalConsent = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// With a known date the text uses the short date pattern "d" of the current UI culture;
        /// with the unknown date it shows the fixed no-record text.
        /// </summary>
        public string MedicalConsentExpiredText => _person.MedicalConsentDateCentral == FP.UnknownDate
            ? "No medical consent on record"
            : "Medical consent expired on " + _person.MedicalConsentDateCentral.ToString("d", CultureInfo.CurrentUICulture);

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { _isRefreshing = value; OnPropertyChanged(); }
        }

        #endregion

        #region Loading

        /// <summary>
        /// Reads the person, the consultations the user may see and the layouts to add with from
        /// the local store.
        /// </summary>
        private void Load()
        {
            using (var dal = DALContainer.OpenDAL())
            {
                var userContext = DALContainer.UserContext;
                var store = userContext.GetStore();
                var siteId = DALContainer.Preferences.GetStoredSiteId();

                _person = new Person();
                PersonOrm.Find(_person, dal.Orm, _personId, false);
                // ImageUrl has a private setter that raises nothing, so its notice is raised on
                // the next line.
                ImageUrl = new StoredFileImageUrlResolver(siteId).GetImagePathFromStoredFileId(_person.PortraitSquareFileId);
                OnPropertyChanged(nameof(ImageUrl));
                Header = new MedicalHeaderModel(_person, AMSStrings, store);
                HasMedicalConsent = GetHasMedicalConsent(_person, store);
                // This text depends on _person, which was just replaced, and it has no setter of
                // its own.
                OnPropertyChanged(nameof(MedicalConsentExpiredText));

                // Newest first. Ties on date go to the higher id, so two consultations on the same
                // day with ids 7 and 9 list 9 first.
                var consultations = dal.GetAccessibleConsultationsByPersonId(userContext.ToRoleMember(), _personId, store)
                    .OrderByDescending(x => x.DateConsulted)
                    .ThenByDescending(x => x.ConsultationId)
                    .ToList();
                FlatItems = new ObservableCollection<ConsultationListItem>(GetItems(dal, store, consultations));

                // A set gives a quick membership test inside the layout filter below.
                var wizardLayoutIds = new HashSet<int>(dal.GetAssessmentLayoutsWithWizards().Select(x => x.LayoutId));
                // A layout is kept only if it has a medical type, it has a wizard, and the user
                // may Add with it for this person. Sorting by name fixes the order of the choices
                // in AddCommand.
                _addLayouts = dal.GetLayoutsByLayoutTypes(Layout.GetMedicalLayoutTypes())
                    .Where(x => wizardLayoutIds.Contains(x.LayoutId) && MedicalLayoutPageViewModel.GetCanAccess(dal, userContext, x, _personId, PageAction.Add, NoId))
                    .OrderBy(x => LayoutHelper.GetName(x))
                    .ToList();
                // CanAdd is computed from _addLayouts and has no setter, so it is announced here.
                OnPropertyChanged(nameof(CanAdd));

                // The cache comes from the constructor and may be null. It is reloaded in the same
                // session so the status matches the list just read.
                InjuryStatusCache?.Reload(dal, userContext.ToRoleMember(), store, true);
            }
        }

        private static bool GetHasMedicalConsent(Person person, SiteParametersContext store)
        {
            // Consent matters only when the site requires it and the person's expiry is monitored.
            // In every other case the result is true.
            if (store.AllowMedicalDataWithoutMedicalConsent || !person.MonitorMedicalConsentExpiry)
                return true;
            // A monitored person with no date on record fails. So does one whose date is before
            // DateTime.Now, for example a date of yesterday.
            return person.MedicalConsentDateCentral != FP.UnknownDate && person.MedicalConsentDateCentral >= DateTime.Now;
        }

        /// <summary>
        /// One row per consultation: its type as the site names it, the injury it belongs to, and
        /// the consultant.
        /// </summary>
        private static IList<ConsultationListItem> GetItems(IAppDataAccess dal, SiteParametersContext store, IList<Consultation> consultations)
        {
            // Lookups are loaded once for the whole list and keyed by id, so each row needs no
            // further queries. The consultant lookup holds every person.
            var layouts = dal.GetLayoutsByLayoutTypes(Layout.GetMedicalLayoutTypes());
            var medicalEvents = dal.GetMedicalEvents(consultations.Select(x => x.MedicalEventId).Distinct().ToList()).ToDictionary(x => x.MedicalEventId);
            var injuryCodes = dal.GetAllInjuryCodesIntoDictionary(null);
            var consultants = PersonOrm.FindAll(dal.Orm).ToDictionary(x => x.PersonId);

            var result = new List<ConsultationListItem>();
            foreach (var consultation in consultations)
            {
                MedicalEvent medicalEvent;
                // medicalEvent stays null when the consultation's event is not among those found,
                // and the row then falls back to the consultation's own injury code.
                medicalEvents.TryGetValue(consultation.MedicalEventId, out medicalEvent);
                var information = Consultation.GetConsultationText(consultation, layouts, store);
                InjuryCode injuryCode;
                var injuryCodeId = medicalEvent != null ? medicalEvent.InjuryCodeId : consultation.InjuryCodeId;
                // The injury name is added only when its code is found and has a non-empty name.
                // For example, text T becomes "T - " followed by the name.
                if (injuryCodes.TryGetValue(injuryCodeId, out injuryCode) && !string.IsNullOrEmpty(injuryCode.Name))
                {
                    information += " - " + injuryCode.Name;
                }
                Person consultant;
                // A consultant id with no matching person gives an empty name instead of failing.
                var consultedBy = consultants.TryGetValue(consultation.Consultant, out consultant) ? PersonHelper.GetName(consultant) : string.Empty;
                result.Add(new ConsultationListItem(consultation, medicalEvent, information, consultedBy));
            }
            return result;
        }

        public async Task OnAppearing()
        {
            // Load is synchronous, so the busy flag is set and cleared around it on the same call.
            IsBusy = true;
            Load();
            IsBusy = false;
            // No work is awaited here, so the returned task is already complete when OnAppearing
            // returns.
            await Task.CompletedTask;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Syncs with the server (when the network is up) and reads the list again.
        /// </summary>
        public ICommand DoRefreshCommand
        {
            get
            {
                _doRefreshCommand = _doRefreshCommand ?? _commandFactory.Create(async s =>
                {
                    IsRefreshing = true;
                    // Without a network the sync is skipped, but the list is still read again from
                    // the local store.
                    if (_reachability.IsNetworkAvailable)
                    {
                        SyncParams syncParams;
                        using (var dal = DALContainer.OpenDAL())
                        {
                            syncParams = SyncParams.GetSyncAllSyncParams(dal);
                        }
                        // Load runs only after the task from enqueueing the sync finishes.
                        await SyncQueue.EnqueueMessage(syncParams, true, DALContainer);
                    }
                    Load();
                    IsRefreshing = false;
                });
                return _doRefreshCommand;
            }
        }

        /// <summary>
        /// Adds a consultation through a consultation layout's wizard, asking which layout when
        /// there are several.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                _addCommand = _addCommand ?? _commandFactory.Create(async s =>
                {
                    Layout layout = null;
                    // With one layout the wizard opens at once. With none, layout stays null and
                    // nothing opens.
                    if (_addLayouts.Count == 1)
                    {
                        layout = _addLayouts[0];
                    }
                    else if (_addLayouts.Count > 1)
                    {
                        var names = _addLayouts.Select(x => LayoutHelper.GetName(x)).ToArray();
                        var choice = await NavigationManager.GetDialog().DisplayActionSheet(AMSStrings.New + " " + AMSStrings.Consultation, AMSStrings.Cancel, null, names);
                        // A cancelled or dismissed sheet gives a value that is not one of the
                        // names, so IndexOf returns -1 and nothing opens. If two layouts share a
                        // name, the first one is used.
                        var index = Array.IndexOf(names, choice);
                        if (index >= 0)
                            layout = _addLayouts[index];
                    }
                    if (layout != null)
                    {
                        // The wizard starts a new record (NoId) for this person only.
                        var model = await SelectAssessmentViewModel.GetWizardModel(new WizardLayoutViewModel(DALContainer, layout.LayoutId, NoId, new List<int> { _personId }, false));
                        await NavigationManager.GetNavigation().PushAsync(model);
                    }
                });
                return _addCommand;
            }
        }

        /// <summary>
        /// Opens the tapped consultation (or the selected one) with the other consultations of
        /// its injury and the injury itself.
        /// </summary>
        public ICommand SelectItemCommand
        {
            get
            {
                _selectItemCommand = _selectItemCommand ?? _commandFactory.Create(async s =>
                {
                    // A tap passes the row as the command parameter. Any other parameter falls
                    // back to SelectedItem, and with neither the command does nothing.
                    var item = s as ConsultationListItem ?? SelectedItem;
                    if (item == null)
                        return;
                    var model = ConsultationDefaultViewModel.Create(DALContainer, _personId, item.Consultation);
                    // Closing the consultation shows the list and the injury status as changed
                    // there.
                    model.OnParentSet = (sender, isRemoving) =>
                    {
                        // The flag is true when the page is removed, so the list reloads only when
                        // the user leaves the consultation and not when it opens.
                        if (isRemoving)
                            Load();
                    };
                    await NavigationManager.GetNavigation().PushAsync(model);
                    // Cleared after the push so no row stays selected when the user comes back.
                    SelectedItem = null;
                });
                return _selectItemCommand;
            }
        }

        #endregion

        #region Static

        /// <summary>
        /// "Consultation 2 of 5".
        /// </summary>
        public static string GetTitle(IAMSStrings amsStrings, int number, int count)
        {
            // Both numbers are formatted with the current UI culture.
            return $"{amsStrings.Consultation} {number.ToString(CultureInfo.CurrentUICulture)} {amsStrings.Of} {count.ToString(CultureInfo.CurrentUICulture)}";
        }

        /// <summary>
        /// Layouts show as a table on a phone when asked to; otherwise as designed.
        /// </summary>
        public static LayoutRenderMode GetLayoutRenderMode(bool tableViewOnPhone)
        {
            var platformApp = Resolver.Resolve<IPlatformApp>();
            // A table is used only when it is asked for and the resolved platform reports a phone.
            // A null platform gives Default.
            return tableViewOnPhone && platformApp != null && platformApp.AppTargetIdiom == AppTargetIdiom.Phone
                ? LayoutRenderMode.TableView
                : LayoutRenderMode.Default;
        }

        /// <summary>
        /// The colour of the person's injury status today, from the status of the consultations of
        /// the monitored injuries (the site's default status when none is set); the plain colour
        /// when the site does not colour injury status.
        /// </summary>
        public static int GetInjuryStatusColor(IDataAccess dal, UserContextRoleMember userContextRoleMember, SiteParametersContext store, int personId, Dictionary<int, InjuryCode> injuryCodes)
        {
            // Stays Unknown when the site does not colour injury status, and then the colour for
            // Unknown is returned.
            var status = InjuryStatus.Unknown;
            if (store.SiteSupportsColouredInjuryStatus)
            {
                // Consultations go oldest first into the status calculation.
                var consultations = dal.GetAccessibleConsultationsByPersonId(userContextRoleMember, personId, store)
                    .OrderBy(x => x.DateConsulted)
                    .ToList();
                var medicalEvents = dal.GetMedicalEventsByPersonId(personId);
                // An event counts as monitored only if its flag is set and its injury code is
                // among the codes passed in.
                var monitoredIds = new HashSet<int>(medicalEvents.Where(x => x.MonitorInjuryStatus && injuryCodes.ContainsKey(x.InjuryCodeId)).Select(x => x.MedicalEventId));
                var onsetDates = medicalEvents.ToDictionary(x => x.MedicalEventId, x => x.InjuryDateTime);
                var noFields = new Dictionary<int, Dictionary<int, ConsultationField>>();
                var today = DateTime.Today;

                // The ranges are built twice, with false and then with true as the third argument.
                // They become the two range sets of the summary data.
                var all = Common_InjuryStatus_Core.GetInjuryStatusDateRangesByInjury(today, consultations, false, monitoredIds, -1, noFields, onsetDates, store);
                var monitored = Common_InjuryStatus_Core.GetInjuryStatusDateRangesByInjury(today, consultations, true, monitoredIds, -1, noFields, onsetDates, store);
                status = Common_InjuryStatus_Core.GetSummaryStatusAsAt(today, new InjuryStatusData(personId, new InjuryInfo[0], all, monitored));
                // The site default is used only when the computed status is Unknown and the
                // default itself is not Unknown.
                if (status == InjuryStatus.Unknown && store.DefaultInjuryStatusWhenNotSet != (int)InjuryStatus.Unknown)
                {
                    status = (InjuryStatus)store.DefaultInjuryStatusWhenNotSet;
                }
            }
            return Common_InjuryStatus_Core.GetColorCssColorArgb(store, status, false);
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
