/*
 * Shows one report built from the local store and lets the user follow its links, re-filter it,
 * change its include settings, sync, and export it from the server. OnAppearing runs Load once.
 * Load makes sure the parameters and layout are read through EnsureReportLayoutIsLoaded, loads the
 * definition, and builds renderer parameters in GetRendererParams, which also rebuilds the filter
 * list. Assigning Params disposes the previous value and re-hooks its item-selected event, so a
 * tapped link reaches Params_ItemSelectedEvent, which opens a child ReportViewModel. The filter
 * selections are shared by the local run and the export request, and AddHandlers should be paired
 * with RemoveHandlers or Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.Renderers;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.ReportEngine.Rendering;
using FenlaNor.AMS.Reporting;
using HttpClient = System.Net.Http.HttpClient;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Progress of a download, for a progress bar.
    /// </summary>
    public class ProgressModel : IProgress
    {
        double _progress;

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, including one with an unchanged
        /// value, so a bound progress bar redraws each time the export reports progress.
        /// </summary>
        public double Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Progress)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// A report (a dashboard block, a match centre report) run by the report engine on the local
    /// store for the parameters its loader gives: the layout's definition is resolved and laid out
    /// into a panel that the report renderer draws. Links in the report open further reports or
    /// profiles; export asks the server for the report as a file.
    /// </summary>
    public class ReportViewModel : INotifyPropertyChanged, ISupportNavigationManager, IDisposable
    {
        /// <summary>
        /// These services are resolved in field initialisers, which run before the constructor
        /// body, so _amsStrings is already set when the constructor reads BackButtonText from it.
        /// </summary>
        ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        IReachability _reachability = Resolver.Resolve<IReachability>();
        IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        IFileViewer _fileViewer = Resolver.Resolve<IFileViewer>();
        IAMSStrings _amsStrings = Resolver.Resolve<IAMSStrings>();
        /// <summary>
        /// Supplies _reportParams each time EnsureReportLayoutIsLoaded runs. Load calls that only
        /// while _reportParams or _reportLayout is null.
        /// </summary>
        readonly IReportParamsLoader _paramsLoader;
        DbAccessLayerContainer _dalContainer;
        /// <summary>
        /// Stays null until EnsureReportLayoutIsLoaded runs. Export is skipped while it is null,
        /// and link handling inherits the layout id and dates from it.
        /// </summary>
        ReportParams _reportParams;
        /// <summary>
        /// Null when the layout is not in the store. It gates AllowZoom, ShowExport and
        /// ShowSettings, and Load stops early while it is null.
        /// </summary>
        ReportLayout _reportLayout;
        /// <summary>
        /// Owned by this model: the Params setter disposes the old value before replacing it, and
        /// Dispose releases the current one.
        /// </summary>
        ReportRendererParams _params;
        string _title = string.Empty;
        string _errorMessageText = string.Empty;
        string _exportStatus = string.Empty;
        bool _isBusy;
        bool _isExporting;
        /// <summary>
        /// Set by OnAppearing so that later appearances do not reload. OnDisappearing clears it
        /// when no report was built, so the next appearance tries again.
        /// </summary>
        bool _isLoaded;
        string[] _filterKeys = new string[0];
        /// <summary>
        /// Holds one array of checked item ids per filter group, in the order of _filters. The
        /// filter page writes it, and both the local run and the export read it.
        /// </summary>
        int[][] _filterItemIds = new int[0][];
        /// <summary>
        /// Rebuilt on every GetRendererParams call. While it is empty the filter button stays
        /// hidden.
        /// </summary>
        IList<ReportCustomFilter> _filters = new List<ReportCustomFilter>();
        ICommand _sync;
        ICommand _exportCommand;
        ICommand _showFiltersCommand;
        ICommand _showSettingsCommand;

        /// <summary>
        /// Loads nothing itself. The report is read later by OnAppearing or by a direct call to
        /// EnsureReportLayoutIsLoaded.
        /// </summary>
        public ReportViewModel(DbAccessLayerContainer dalContainer, IReportParamsLoader paramsLoader)
        {
            _dalContainer = dalContainer;
            _paramsLoader = paramsLoader;
            BackButtonText = _amsStrings.Back;
        }

        #region Properties

        public INavigationManager NavigationManager { get; set; }

        public DbAccessLayerContainer DALContainer
        {
            get { return _dalContainer; }
            set
            {
                _dalContainer = value;
                OnPropertyChanged();
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        public string BackButtonText { get; set; }

        public bool IsModal { get; set; }

        public bool IsFormSheet { get; set; }

        public ReportRendererParams Params
        {
            get { return _params; }
            set
            {
                // The outgoing renderer parameters are disposed before the new value is stored.
                // OnPropertyChanged then attaches the item-selected handler to the new instance.
                _params?.Dispose();
                _params = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ShowReport));
            }
        }

        /// <summary>
        /// An error message takes precedence: the report is hidden whenever ErrorMessageText is
        /// non-empty, even if Params is set.
        /// </summary>
        public bool ShowReport => Params != null && !ShowErrorMessage;

        public string ErrorMessageText
        {
            get { return _errorMessageText; }
            set
            {
                // Assigning an empty string clears the error. Both derived flags are notified
                // because ShowErrorMessage and ShowReport depend on this value.
                _errorMessageText = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ShowErrorMessage));
                OnPropertyChanged(nameof(ShowReport));
            }
        }

        public bool ShowErrorMessage => !string.IsNullOrEmpty(ErrorMessageText);

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public bool IsExporting
        {
            get { return _isExporting; }
            set
            {
                _isExporting = value;
                OnPropertyChanged();
            }
        }

        public ProgressModel ExportProgress { get; } = new ProgressModel();

        public string ExportStatus
        {
            get { return _exportStatus; }
            set
            {
                _exportStatus = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read anew from the user context on every access rather than cached, so the colours and
        /// palettes follow the current store.
        /// </summary>
        SiteParametersContext Store => DALContainer.UserContext.GetStore();

        public int NavBackgroundColor => Store.IOSAssessmentEntryAppNavBarBackgroundColor;

        public int NavTextColor => Store.IOSAssessmentEntryAppNavBarForeColor;

        public bool AllowZoom => _reportLayout != null && _reportLayout.SupportsZoom;

        /// <summary>
        /// With no layout yet, sync is still offered while zoom, export and settings stay off.
        /// </summary>
        public bool ShowSync => _reportLayout == null || _reportLayout.AllowRefresh;

        public bool ShowExport => _reportLayout != null && (_reportLayout.AllowExcel || _reportLayout.AllowPdf);

        public bool ShowCustomFilters => _filters.Count > 0;

        /// <summary>
        /// IncludeBooleanPreferenceIds is a comma-separated list whose entries start with a
        /// preference id, optionally followed by ':' and more text. ShowSettingsCommand parses it.
        /// </summary>
        public bool ShowSettings => _reportLayout != null && !string.IsNullOrEmpty(_reportLayout.IncludeBooleanPreferenceIds);

        public string SyncText => _amsStrings.Sync;

        public string SyncHelpText => _amsStrings.SyncHelpText;

        public string ExportText => _amsStrings.Export;

        public string FilterText => _amsStrings.Filter;

        public string FilterHelpText => _amsStrings.FilterHelpText;

        #endregion

        #region Commands

        /// <summary>
        /// Syncs, then runs the report again on the new data.
        /// </summary>
        public ICommand Sync => _sync ?? (_sync = _commandFactory.Create(async (object nothing) =>
        {
            // The command does not call Load itself. The report is run again only through
            // DALContainer_SyncSucceeded, which is attached by AddHandlers.
            await SyncHelper.Sync(DALContainer, _reachability, NavigationManager.GetDialog(), _amsStrings);
        }));

        /// <summary>
        /// Asks for the format (spreadsheet or text), fetches the report in it from the server and
        /// opens the file with the device's viewer.
        /// </summary>
        public ICommand ExportCommand => _exportCommand ?? (_exportCommand = _commandFactory.Create(async (object nothing) =>
        {
            // Without parameters there is no report to request, so the command does nothing.
            if (_reportParams == null)
                return;
            // The file is produced by the server, so export stops with an alert when there is no
            // network.
            if (!_reachability.IsNetworkAvailable)
            {
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.NoNetworkConnection, _amsStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, _amsStrings.OK);
                return;
            }
            // The dictionary keys are the labels shown in the action sheet. Any answer that is not
            // a key, such as null or the cancel label, ends the command with nothing changed.
            var formats = new Dictionary<string, ReportExportFormat> { { "CSV", ReportExportFormat.Csv }, { "HTML", ReportExportFormat.Html }, { "Text", ReportExportFormat.Text } };
            var chosen = await NavigationManager.GetDialog().DisplayActionSheet(_amsStrings.Export, _amsStrings.Cancel, null, formats.Keys.ToArray());
            if (chosen == null || !formats.TryGetValue(chosen, out ReportExportFormat format))
                return;
            // The busy state is set before the try block and cleared after the catch, so it is
            // reset both after success and after a caught failure.
            IsExporting = true;
            ExportStatus = _amsStrings.Exporting;
            ExportProgress.Progress = 0;
            try
            {
                var siteUrl = DALContainer.Preferences.GetStoredSiteUrl();
                var authParams = AppFileHandler.GetAuthParams(DALContainer.UserContext, siteUrl, DALContainer.Preferences.GetExternalAuthParams());
                // When no tokens come back, bytes stays null and the user gets the unable-to-open
                // alert instead of a request.
                var tokens = await Tokens.GetTokens(authParams);
                byte[] bytes = null;
                if (tokens.HasTokens)
                {
                    // The client is disposed once the report bytes have been read.
                    using (HttpClient client = ServiceHelper.GetClient())
                    {
                        Tokens.SetTokens(authParams.Data.SiteUrl, tokens, client);
                        // GetReportParams includes the current filter selections, so the exported
                        // file matches the filtered report on screen.
                        bytes = await ReportLayoutServiceClient.GetReport(authParams, client, new ReportLayoutServiceClient.GetReportData
                        {
                            Data = GetReportParams(),
                            Format = format
                        }, ExportProgress);
                    }
                }
                if (bytes == null)
                {
                    ExportStatus = _amsStrings.Failed;
                    await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.UnableToOpenFile, _amsStrings.OK);
                }
                else
                {
                    ExportStatus = _amsStrings.Completed;
                    // The extension follows the chosen format, for example Html gives ".html". A
                    // title of "Squad" then opens as "Squad.html".
                    var extension = format == ReportExportFormat.Csv ? ".csv" : format == ReportExportFormat.Html ? ".html" : ".txt";
                    _fileViewer.Open(Title + extension, extension, bytes);
                }
            }
            catch (Exception e)
            {
                // The exception text is shown to the user as it is.
                ExportStatus = _amsStrings.Failed;
                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, e.Message, _amsStrings.OK);
            }
            IsExporting = false;
        }));

        /// <summary>
        /// Lets the user narrow the report by its custom filters; the report is run again on done.
        /// </summary>
        public ICommand ShowFiltersCommand => _showFiltersCommand ?? (_showFiltersCommand = _commandFactory.Create(async (object nothing) =>
        {
            // One grouping is built per filter, in the order of _filters. The done handler maps
            // checked items back to filters by this position.
            var groupings = new RangeObservableCollection<Grouping<string, ICheckableItem>>();
            foreach (var filter in _filters)
            {
                // An item starts checked only when it is among the filter's SelectedValues. A null
                // SelectedValues leaves every item unchecked.
                var items = filter.Items.Select(x => (ICheckableItem)new ReportCustomFilterCheckableItem(x) { Checked = filter.SelectedValues != null && filter.SelectedValues.Contains(x.Value) }).ToList();
                groupings.Add(new Grouping<string, ICheckableItem>(filter.Selection.Text, items));
            }
            var model = new SelectableItemViewModel(groupings, FilterText, Store);
            model.OnDone += async (s, e) =>
            {
                var groups = e.Item.ToList();
                // Each group becomes one array of checked values. For example, two filters with
                // items 3 and 7 checked in the first and none in the second give [[3,7],[]].
                _filterItemIds = groups.Select(g => g.Where(x => x.Checked).Select(x => ((ReportCustomFilterCheckableItem)x).Value).ToArray()).ToArray();
                // The filter page is popped before Load, so the re-run report shows on this page.
                await ((SelectableItemViewModel)s).NavigationManager.GetNavigation().PopAsync();
                await Load();
            };
            await NavigationManager.GetNavigation().PushAsync(model, "SelectableItemPage");
        }));

        /// <summary>
        /// The preferences the report reads (its include switches) on a settings page; the
        /// report is run again with them once stored.
        /// </summary>
        public ICommand ShowSettingsCommand => _showSettingsCommand ?? (_showSettingsCommand = _commandFactory.Create(async (object nothing) =>
        {
            // This guard keeps the command from running when the layout has no preference ids,
            // even if it is invoked while the button is hidden.
            if (!ShowSettings)
                return;
            // Only the part before ':' of each entry is used, so "12:1,15" gives ids 12 and 15. A
            // non-numeric id makes int.Parse throw.
            var ids = _reportLayout.IncludeBooleanPreferenceIds.Split(',')
                .Select(x => int.Parse(x.Split(':')[0], System.Globalization.CultureInfo.InvariantCulture)).ToList();
            var model = PreferenceHelper.GetDataSettingsViewModel(DALContainer, string.Empty, Title, ids);
            model.OnOK += async (s, e) =>
            {
                // The changed preferences are saved before the page is popped and the report is
                // reloaded, so Load reads the new values.
                PreferenceHelper.Save(DALContainer, e.Item.Select(x => ((PreferenceSetting)x).Item).ToList());
                await model.NavigationManager.GetNavigation().PopAsync();
                await Load();
            };
            await NavigationManager.GetNavigation().PushAsync(model);
        }));

        #endregion

        #region Methods

        /// <summary>
        /// Reads the report's parameters and layout; a layout the local store does not hold is
        /// fetched by a sync of the report layouts when online.
        /// </summary>
        public async Task EnsureReportLayoutIsLoaded(IAppDataAccess dal)
        {
            // Read from the loader each time, so parameters set through
            // ReportParamsLoader.SetParams take effect on the next call.
            _reportParams = _paramsLoader.GetParams(dal);
            if (_reportParams == null)
            {
                ErrorMessageText = _amsStrings.ReportLayoutNotFound;
                return;
            }
            var layout = new ReportLayout();
            // Find fills the layout object in place and returns whether a row with that id exists.
            var found = ReportLayoutOrm.Find(layout, dal.Orm, _reportParams.ReportLayoutId, false);
            // The sync is tried only when the layout is missing, the network is up and no sync is
            // running. FetchTables limits it to the two report layout tables.
            if (!found && _reachability.IsNetworkAvailable && !DALContainer.IsSyncInProgress)
            {
                var syncParams = SyncParams.GetSyncAllSyncParams(dal);
                syncParams.FetchTables = new[] { DbTable.ReportLayout, DbTable.ReportLayoutAssessmentLayout };
                await SyncQueue.EnqueueMessage(syncParams, false, DALContainer);
                // Looks in the store again after the sync message has been queued.
                found = ReportLayoutOrm.Find(layout, dal.Orm, _reportParams.ReportLayoutId, false);
            }
            _reportLayout = found ? layout : null;
            // The title comes from the parameters, then the layout name, then an empty string.
            Title = !string.IsNullOrEmpty(_reportParams.Title) ? _reportParams.Title : (_reportLayout?.Name ?? string.Empty);
            // A found layout clears any earlier error, so a retry that succeeds shows the report
            // again.
            ErrorMessageText = _reportLayout == null ? _amsStrings.ReportLayoutNotFound : string.Empty;
            // These flags derive from _reportLayout and have no setters, so they are notified by
            // hand.
            OnPropertyChanged(nameof(AllowZoom));
            OnPropertyChanged(nameof(ShowSync));
            OnPropertyChanged(nameof(ShowExport));
            OnPropertyChanged(nameof(ShowSettings));
        }

        public async Task OnAppearing()
        {
            // Only the first appearance loads the report; navigating back to the page keeps the
            // report already shown.
            if (_isLoaded)
                return;
            _isLoaded = true;
            await Load();
        }

        public void OnDisappearing()
        {
            // The model stays marked as loaded only if renderer parameters were built, so a failed
            // or empty load is tried again on the next appearance.
            _isLoaded = Params != null;
        }

        /// <summary>
        /// Runs the report on the local store and lays it out for the renderer.
        /// </summary>
        public async Task Load()
        {
            // IsBusy is cleared in the finally block, which also covers the early returns and
            // caught exceptions.
            IsBusy = true;
            try
            {
                // Both data access objects are disposed when the block ends, which is after the
                // renderer parameters have been built from them.
                using (var dal = DALContainer.OpenDAL())
                using (var gaDataAccess = DALContainer.OpenGADataAccess())
                {
                    // Once both fields are set, later loads reuse them, so parameters changed in
                    // the loader are not reread.
                    if (_reportParams == null || _reportLayout == null)
                        await EnsureReportLayoutIsLoaded(dal);
                    // EnsureReportLayoutIsLoaded has already set the not-found message in this
                    // case.
                    if (_reportLayout == null)
                        return;
                    var definition = ReportLoaderHelper.LoadReportDefinition(dal, _reportLayout);
                    if (definition == null)
                    {
                        ErrorMessageText = _amsStrings.ReportLayoutNotFound;
                        return;
                    }
                    Params = GetRendererParams(dal, gaDataAccess, definition);
                }
            }
            catch (Exception e)
            {
                // A failure keeps the previous Params, but the error message hides it through
                // ShowReport.
                ErrorMessageText = e.Message;
            }
            finally
            {
                IsBusy = false;
            }
        }

        ReportRendererParams GetRendererParams(IAppDataAccess dal, IGADataAccess gaDataAccess, ReportDefinition definition)
        {
            var userContext = DALContainer.UserContext;
            var store = Store;
            var siteId = DALContainer.Preferences.GetStoredSiteId();
            var p = _reportParams;
            // Both arrays have 48 slots indexed by ReportBreakdownType. Only the slots assigned
            // below are filled, for example the Person slot holds p.PersonIds, and the rest stay
            // null.
            var ids = new int[48][];
            ids[(int)ReportBreakdownType.Person] = p.PersonIds;
            ids[(int)ReportBreakdownType.Group] = p.GroupIds;
            ids[(int)ReportBreakdownType.Assessment] = p.AssessmentIds;
            ids[(int)ReportBreakdownType.Match] = p.MatchIds;
            ids[(int)ReportBreakdownType.Club] = p.ClubIds;
            var rowIds = new int[48][];
            rowIds[(int)ReportBreakdownType.Assessment] = p.AssessmentIdsForRowCondition;
            // The first sport in the store is used, or a new Sport when the store holds none.
            var sport = SportOrm.FindAll(dal.Orm).FirstOrDefault() ?? new Sport();
            var productNumber = AppProductParams.ProductNumber(dal, userContext.Region);

            // The filters are recomputed on each run from the current selections, so the filter
            // page opens with what is applied now.
            _filters = ReportFilters.GetFilters(dal, gaDataAccess, _reportLayout.ReportLayoutId, definition, userContext.ToRoleMember(), _filterKeys, _filterItemIds, productNumber, store, sport, store);
            OnPropertyChanged(nameof(ShowCustomFilters));

            // The group and person arrays are null-guarded here, while ids and rowIds are passed
            // with their null slots.
            var resolver = ReportLoaderHelper.PrepareResolver(DALContainer, _reachability, dal, gaDataAccess, definition, userContext, userContext.Region,
                ids, rowIds, _filterKeys, _filterItemIds, null, definition.SortByControlName, definition.SortByControlAscending,
                p.FromDate, p.ToDate, new int[0], p.GroupIds ?? new int[0], p.PersonIds ?? new int[0],
                _reportLayout.LoadFlags, _reportLayout.IncludeBooleanPreferenceIds, false,
                p.IncludeSubGroupMembers, p.CurrentGroupMembersOnly, string.Empty,
                definition.ResolveDataSource(), store, sport, _platformApp.OfflineApplicationType, p.ShowMode,
                new Dictionary<string, ReportExpression>(), p.IncludeSubGroups);

            // The same cache is given to the content builder and to the renderer parameters, so
            // files resolved while laying out are reused when drawing.
            var storedFileCache = new ReportStoredFileCache();
            var urlResolver = new LocalUrlResolver(siteId, DALContainer.FileStorage);
            var panel = new Panel();
            // CreateContent fills the panel in place. The panel then travels inside the returned
            // renderer parameters.
            ReportLoader.CreateContent(definition, resolver, panel, resolver.ItemCount, userContext.ToRoleMember(), true, urlResolver, storedFileCache,
                ExpressionExtraFunctions.Instance, store.SiteCentralTimeZoneOffsetMinutes, GetPalettes(store));

            var watermark = new StoredFile();
            // A watermark is used only when the definition names a file and that stored file row
            // is found. Otherwise the id, path and file name are passed as unknown or empty.
            var hasWatermark = definition.WatermarkFileId != FP.UnknownId && StoredFileOrm.Find(watermark, dal.Orm, definition.WatermarkFileId, false);
            return new ReportRendererParams(userContext, siteId, DALContainer.Preferences, storedFileCache, store, DALContainer.GetFileHandler(), panel,
                definition.BackgroundColor,
                hasWatermark ? watermark.StoredFileId : FP.UnknownId, FenlaNor.AMS.Metadata.Aspect.AspectFit,
                hasWatermark ? StoredFileHelper.GetStoredFilePath(siteId, watermark.StoredFileId) : string.Empty,
                hasWatermark ? watermark.FileName : string.Empty);
        }

        /// <summary>
        /// The site's chart palettes: a JSON object of palette name to ARGB colours.
        /// </summary>
        static Dictionary<string, int[]> GetPalettes(SiteParametersContext store)
        {
            // A blank setting gives an empty dictionary. Otherwise, for example,
            // {"Main":[-65536,-16711936]} maps "Main" to two colours. Malformed JSON makes
            // Newtonsoft throw, and Load reports that as an error.
            return string.IsNullOrWhiteSpace(store.ChartPalettes)
                ? new Dictionary<string, int[]>()
                : Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, int[]>>(store.ChartPalettes);
        }

        ReportLayoutServiceClient.GetReportParams GetReportParams()
        {
            // Every id array is replaced by an empty array when null, and the filter selections
            // are included, so the server request mirrors the local run.
            var p = _reportParams;
            return new ReportLayoutServiceClient.GetReportParams
            {
                ReportLayoutId = p.ReportLayoutId,
                FromDate = p.FromDate,
                ToDate = p.ToDate,
                PersonIds = p.PersonIds ?? new int[0],
                GroupIds = p.GroupIds ?? new int[0],
                AssessmentIds = p.AssessmentIds ?? new int[0],
                AssessmentIdsForRowCondition = p.AssessmentIdsForRowCondition ?? new int[0],
                MatchIds = p.MatchIds ?? new int[0],
                ClubIds = p.ClubIds ?? new int[0],
                CurrentGroupMembersOnly = p.CurrentGroupMembersOnly,
                IncludeSubGroups = p.IncludeSubGroups,
                IncludeSubGroupMembers = p.IncludeSubGroupMembers,
                ShowMode = p.ShowMode,
                SelectionKeys = _filterKeys,
                SelectionItemIds = _filterItemIds,
                OfflineApplicationType = _platformApp.OfflineApplicationType
            };
        }

        public void AddHandlers()
        {
            // Removing before adding means repeated AddHandlers calls leave a single subscription.
            DALContainer.SyncSucceeded -= DALContainer_SyncSucceeded;
            DALContainer.SyncSucceeded += DALContainer_SyncSucceeded;
        }

        public void RemoveHandlers()
        {
            DALContainer.SyncSucceeded -= DALContainer_SyncSucceeded;
            // The link handler is detached here as well as the sync handler, so the laid-out
            // report no longer pushes pages onto this model's navigation.
            if (_params != null)
                _params.ItemSelectedEvent -= Params_ItemSelectedEvent;
        }

        async void DALContainer_SyncSucceeded(object sender, TypedEventArgs<DbSyncResults> e)
        {
            // Load catches its own exceptions, so none escape this async void handler.
            await Load();
        }

        /// <summary>
        /// Detaches the handlers and releases the laid-out report.
        /// </summary>
        public void Dispose()
        {
            // The handlers are detached first, so a sync or link event cannot act on the released
            // parameters.
            RemoveHandlers();
            _params?.Dispose();
            _params = null;
        }

        /// <summary>
        /// Links the app follows: another report for a person or group (in place or over this
        /// one), and a person's profile.
        /// </summary>
        public static bool AppSupportsLinkMode(ReportItemLinkMode linkMode)
        {
            // Report links for a person or a group (in place, popup or replacing a popup) and
            // profile links return true. Every other mode returns false.
            switch (linkMode)
            {
                case ReportItemLinkMode.PersonReport:
                case ReportItemLinkMode.PersonReportPopup:
                case ReportItemLinkMode.PersonReportReplacePopup:
                case ReportItemLinkMode.GroupReport:
                case ReportItemLinkMode.GroupReportPopup:
                case ReportItemLinkMode.GroupReportReplacePopup:
                case ReportItemLinkMode.Profile:
                    return true;
                default:
                    return false;
            }
        }

        async void Params_ItemSelectedEvent(object sender, TypedEventArgs<ReportLinkParams> e)
        {
            var link = e.Item;
            // A profile link opens a page only when it carries a person id. Otherwise it is
            // ignored and no report is built.
            if (link.LinkMode == ReportItemLinkMode.Profile)
            {
                if (link.PersonId != FP.UnknownId)
                    await NavigationManager.GetNavigation().PushAsync(MenuViewModel.GetProfileViewModel(DALContainer, link.PersonId));
                return;
            }
            // Group modes put the ids into GroupIds and leave PersonIds empty. Person modes do the
            // reverse.
            var isGroup = link.LinkMode == ReportItemLinkMode.GroupReport || link.LinkMode == ReportItemLinkMode.GroupReportPopup || link.LinkMode == ReportItemLinkMode.GroupReportReplacePopup;
            // A link without a layout id or dates inherits them from the current report. For
            // example, a person link with no layout id opens the same layout for that person.
            var reportParams = new ReportParams
            {
                ReportLayoutId = link.ReportLayoutId != FP.UnknownId ? link.ReportLayoutId : _reportParams.ReportLayoutId,
                Title = link.Title,
                FromDate = link.FromDate != DalneTor.Core.FP.UnknownDate ? link.FromDate : _reportParams.FromDate,
                ToDate = link.ToDate != DalneTor.Core.FP.UnknownDate ? link.ToDate : _reportParams.ToDate,
                PersonIds = isGroup ? new int[0] : (link.PersonIds != null && link.PersonIds.Length > 0 ? link.PersonIds : new[] { link.PersonId }),
                GroupIds = isGroup ? (link.GroupIds != null && link.GroupIds.Length > 0 ? link.GroupIds : new[] { link.GroupId }) : new int[0],
                AssessmentIds = link.AssessmentIds ?? new int[0],
                AssessmentIdsForRowCondition = link.AssessmentIdsForRowCondition ?? new int[0],
                MatchIds = link.MatchIds ?? new int[0],
                ClubIds = new int[0],
                CurrentGroupMembersOnly = link.CurrentGroupMembersOnly,
                IncludeSubGroups = link.IncludeSubGroups,
                IncludeSubGroupMembers = link.IncludeSubGroupMembers,
                ShowMode = (AssessmentDefaultShowMode)link.ShowMode
            };
            // The child model gets its own loader. Its layout is ensured before the push, so its
            // title and flags are ready when the page shows, and it listens for syncs through its
            // own AddHandlers.
            var model = new ReportViewModel(DALContainer, new ReportParamsLoader(reportParams));
            using (var dal = DALContainer.OpenDAL())
            {
                await model.EnsureReportLayoutIsLoaded(dal);
            }
            model.AddHandlers();
            await NavigationManager.GetNavigation().PushAsync(model);
        }

        /// <summary>
        /// The alpha byte of an ARGB colour (255 opaque).
        /// </summary>
        public static int GetAlpha(int argb)
        {
            // The arithmetic shift keeps the sign, and the mask keeps only the low byte. For
            // example, -16777216 (0xFF000000) shifts to -1 and masks to 255.
            return (argb >> 24) & 0xFF;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Each Params change re-hooks the link handler. Removing before adding prevents a
            // double subscription when the same instance is notified again.
            if (propertyName == nameof(Params) && _params != null)
            {
                _params.ItemSelectedEvent -= Params_ItemSelectedEvent;
                _params.ItemSelectedEvent += Params_ItemSelectedEvent;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// Paths of the report's pictures and files in the site's local file store.
        /// </summary>
        class LocalUrlResolver : IUrlResolver
        {
            readonly int _siteId;
            readonly IFPFileStorage _fileStorage;

            public LocalUrlResolver(int siteId, IFPFileStorage fileStorage)
            {
                _siteId = siteId;
                _fileStorage = fileStorage;
            }

            /// <summary>
            /// Link names are returned unchanged, because links are handled through the
            /// item-selected event rather than by URL.
            /// </summary>
            public string GetNavigateUrl(string name, ReportLinkParams linkParams) => name;

            public string GetImageUrl(int storedFileId, bool fallbackToEmptyPortrait, int maxWidth, int maxHeight, int hintEntityId)
            {
                // An unknown id gives an empty string. Otherwise the result is a path in the
                // site's local file store, not a web address.
                return storedFileId == FP.UnknownId ? string.Empty : StoredFileHelper.GetStoredFilePath(_siteId, storedFileId);
            }

            /// <summary>
            /// Downloads resolve to the same local path as images.
            /// </summary>
            public string GetDownloadUrl(int storedFileId) => GetImageUrl(storedFileId, false, 0, 0, FP.UnknownId);

            public Stream OpenStoredFileForReading(StoredFile storedFile)
            {
                var path = StoredFileHelper.GetStoredFilePath(_siteId, storedFile.StoredFileId);
                // Returns null when the file is not on the device, so callers must handle a
                // missing stream.
                return _fileStorage.FileExists(path) ? _fileStorage.GetStream(path, FPFileMode.Open, FPFileAccess.Read) : null;
            }

            /// <summary>
            /// This resolver always returns an empty string.
            /// </summary>
            public string GetCampRegistrationCode(int personId, int groupId) => string.Empty;
        }
    }

    /// <summary>
    /// Hands a report the parameters it was made with; they can be replaced.
    /// </summary>
    public class ReportParamsLoader : IReportParamsLoader
    {
        /// <summary>
        /// The parameters are held here. GetParams ignores its data access argument and returns
        /// them as they are.
        /// </summary>
        ReportParams _reportParams;

        public ReportParamsLoader(ReportParams reportParams)
        {
            _reportParams = reportParams;
        }

        public ReportParams GetParams(IDataAccess dataAccess) => _reportParams;

        /// <summary>
        /// Changes what the next GetParams returns. ReportViewModel rereads them only while its own
        /// parameters or layout are null.
        /// </summary>
        public void SetParams(ReportParams reportParams)
        {
            _reportParams = reportParams;
        }
    }
}
