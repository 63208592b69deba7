/*
 * Drives a page that walks a user through one or more legal agreements. It shows the first
 * agreement in the list it is given and creates a new instance for each remaining one. Accepting
 * adds or updates the person's agreement record and an audit, and queues both for sync. It then
 * either raises OnCompleted with true when none remain, or pushes the next page and forwards that
 * page's result back. Cancelling records only an audit and raises OnCompleted with false. A
 * separate privacy action sends a request to the server after confirmation and token retrieval,
 * while static helpers work out which click-through agreements are due from each one's Frequency
 * in days and its latest acceptance.
 */
using FenlaNor.AMS.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using AMSApp.Helpers;
using AMSApp.Helpers.Interfaces;
using AMSApp.DataAccess;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Implements ISupportAppearing so the read confirmation is reset whenever the page shows;
    /// NavigationManager must be set before any command runs, because every dialog and navigation
    /// step goes through it.
    /// </summary>
    public class ProcessLegalAgreementViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportAppearing
    {
        bool _isBusy;
        IList<LegalAgreement> _legalAgreements;
        LegalAgreement _currentLegalAgreement;
        ICommand _acceptCommand;
        ICommand _submitCommand;
        ICommand _cancelCommand;
        DbAccessLayerContainer _dalContainer;
        ICommandFactory _commandFactory;
        IReachability _reachability;
        IAMSStrings _amsStrings;
        private IPlatformApp _app = Resolver.Resolve<IPlatformApp>();
        /// <summary>
        /// True when the page is shown as part of logon; it gates UseForClickThrough, and every
        /// chained page is created with true.
        /// </summary>
        bool _isLogon;
        /// <summary>
        /// These read from the agreement currently shown, which the constructor takes as the first
        /// list item.
        /// </summary>
        public string Title { get { return _currentLegalAgreement.Title; } }
        public string Text { get { return _currentLegalAgreement.Text; } }
        public string AcceptButtonText { get { return _currentLegalAgreement.AcceptButtonText; } }
        public string CancelButtonText { get { return _currentLegalAgreement.CancelButtonText; } }
        public string IHaveReadTheStatementAboveText { get { return _amsStrings.IHaveReadTheStatementAbove; } }
        /// <summary>
        /// Setting also notifies the combined checked-and-not-busy property, so bindings that use
        /// it re-evaluate while a command runs.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged("IsBusy"); OnPropertyChanged("IHaveReadTheStatementAboveCheckedAndNotBusy"); }
        }
        bool _iHaveReadTheStatementAboveChecked;
        /// <summary>
        /// Like IsBusy, setting this notifies the combined property as well as itself.
        /// </summary>
        public bool IHaveReadTheStatementAboveChecked
        {
            get { return _iHaveReadTheStatementAboveChecked; }
            set { _iHaveReadTheStatementAboveChecked = value; OnPropertyChanged("IHaveReadTheStatementAboveChecked"); OnPropertyChanged("IHaveReadTheStatementAboveCheckedAndNotBusy"); }
        }

        /// <summary>
        /// True only when the user has ticked the read confirmation and no accept or cancel work is
        /// in progress.
        /// </summary>
        public bool IHaveReadTheStatementAboveCheckedAndNotBusy { get { return _iHaveReadTheStatementAboveChecked && !_isBusy; } }

        /// <summary>
        /// The setters here pass names explicitly because each one also raises the notification for
        /// a second property.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand AcceptCommand
        {
            get
            {
                // Created once on first access and cached. The action does nothing unless the read
                // confirmation is ticked. It then requires a network connection and no sync in
                // progress, and shows an alert when either check fails.
                return _acceptCommand ?? (_acceptCommand = _commandFactory.Create(async nothing =>
                {
                    if (IHaveReadTheStatementAboveChecked)
                    {
                        if (_reachability.IsNetworkAvailable)
                        {
                            if (_dalContainer.IsSyncInProgress)
                            {
                                await NavigationManager.GetDialog().DisplayAlert(_amsStrings.SyncInProgress, _amsStrings.PleaseWaitUntilTheSyncProcessHasCompleted, _amsStrings.OK);
                            }
                            else
                            {
                                // Busy is set before the database work and cleared only after the
                                // chain has either continued to the next page or completed.
                                IsBusy = true;
                                using (IAppDataAccess dal = _dalContainer.OpenDAL())
                                {
                                    var now = DateTime.UtcNow;
                                    // Looks up any earlier record of this person agreeing to this
                                    // agreement; the result decides below between insert and
                                    // update, and the helper uses it with the current UTC time to
                                    // build the record.
                                    var existing = dal.FindByPersonIdAndLegalAgreementId(_dalContainer.UserContext.User, _currentLegalAgreement.LegalAgreementId);
                                    var value = PersonLegalAgreementHelper.GetPersonLegalAgreement(dal, _dalContainer.UserContext.User, _currentLegalAgreement.LegalAgreementId, now, existing);

                                    // A null lookup means first acceptance, so a new row is added;
                                    // otherwise the existing row is updated rather than
                                    // duplicated.
                                    if (existing == null) { PersonLegalAgreementOrm.AddNew(value, dal.Orm); } else { PersonLegalAgreementOrm.Update(value, dal.Orm); }

                                    var audit = PersonLegalAgreementHelper.GetAcceptLegalAgreementAudit(dal, _dalContainer.UserContext.User, _dalContainer.UserContext.Role, _dalContainer.UserContext.Region,
                                        _currentLegalAgreement.LegalAgreementId, _currentLegalAgreement.Title, string.Empty);

                                    // The audit is stored locally and also sent together with the
                                    // agreement record in one sync message.
                                    DbAccessLayer.AddNewAudit(dal, audit);
                                    await SyncQueue.EnqueueMessage(new SyncParams { Audits = new[] { audit }, PersonLegalAgreements = new[] { value } }, false, _dalContainer);
                                }
                                // The save starts after the data access scope is disposed and is
                                // not awaited.
                                _dalContainer.Manager.SaveWithoutWaitingToComplete();
                                // _legalAgreements holds only the agreements after the current
                                // one, so zero means this was the last one and the whole sequence
                                // was accepted.
                                if (_legalAgreements.Count == 0)
                                {
                                    if(OnCompleted != null)
                                    {
                                        OnCompleted(this, new TypedEventArgs<bool>(true));
                                    }
                                }
                                else
                                {
                                    // The remaining list is passed whole; the new instance shows
                                    // its first item and keeps the rest, so a list of three
                                    // agreements yields three pages in turn.
                                    var model = new ProcessLegalAgreementViewModel(_dalContainer, _legalAgreements, true);
                                    OnCompletedEventHandler handler = null;
                                    // Forwards the chained page's result, true or false, to this
                                    // page's subscribers and then unsubscribes itself from the
                                    // chained instance.
                                    handler = (s, e) =>
                                    {
                                        if(OnCompleted != null)
                                        {
                                            OnCompleted(this, e);
                                        }
                                        model.OnCompleted -= handler;
                                    };
                                    model.OnCompleted += handler;
                                    await Resolver.Resolve<INavigationHelper>().PushAsync(model);
                                }
                                IsBusy = false;
                            }
                        }
                        else
                        {
                            await NavigationManager.GetDialog().DisplayAlert(_amsStrings.NoNetworkConnection, _amsStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, _amsStrings.OK);
                        }
                    }
                }));
            }
        }

        public ICommand SubmitCommand
        {
            get
            {
                // Performs the agreement's privacy action on the server. The user confirms using
                // the agreement's own confirmation text, and tokens are fetched using the stored
                // site URL and external auth parameters. The request is then sent on a new client
                // that carries those tokens.
                return _submitCommand ?? (_submitCommand = _commandFactory.Create(async nothing =>
                {
                    if(_reachability.IsNetworkAvailable)
                    {
                        var storedSiteUrl = _dalContainer.Preferences.GetStoredSiteUrl();
                        var confirmationAnswer = await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Confirm, _currentLegalAgreement.PrivacyConfirmationText, _amsStrings.Yes, _amsStrings.No);
                        if(confirmationAnswer)
                        {
                            var authParams = AppFileHandler.GetAuthParams(_dalContainer.UserContext, storedSiteUrl, _dalContainer.Preferences.GetExternalAuthParams());
                            var tokens = await Tokens.GetTokens(authParams);
                            if (tokens.HasTokens)
                            {
                                using (var client = ServiceHelper.GetClient())
                                {
                                    Tokens.SetTokens(authParams.Data.SiteUrl, tokens, client);
                                    var requestSuccess = await LegalAgreementServiceClient.ExecutePrivacyAction(authParams, new LegalAgreementServiceClient.ExecutePrivacyActionRequest { LegalAgreementId = _currentLegalAgreement.LegalAgreementId }, client);
                                    if (requestSuccess)
                                    {
                                        await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Completed, _amsStrings.Request + " " + _amsStrings.Submitted.ToLower(), _amsStrings.OK);
                                    }
                                    else
                                    {
                                        await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.ACommunicationErrorHasOccurred, _amsStrings.OK);
                                    }
                                }
                            }
                            else if(tokens.AccessToken != null)
                            {
                                // Without usable tokens but with an access token value, the status
                                // is translated and passed to the shared authentication-failure
                                // handling; when there is no access token either, nothing is
                                // shown.
                                await SyncHelper.HandleAuthenticationFailed(UpdatePasswordHelper.Translate(WebApiAssessmentEntryService.GetStatus(tokens.AccessToken)), 
                                    _amsStrings, NavigationManager.GetDialog(), NavigationManager.GetNavigation(), _dalContainer, _app);
                            }

                        }
                    } else
                    {
                        await NavigationManager.GetDialog().DisplayAlert(_amsStrings.Error, _amsStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, _amsStrings.OK);
                    }
                }));
            }
        }

        /// <summary>
        /// OnCompleted is raised with true when every agreement in the chain was accepted, or with
        /// false when the user cancelled on any page.
        /// </summary>
        public delegate void OnCompletedEventHandler(object sender, TypedEventArgs<bool> e);
        public event OnCompletedEventHandler OnCompleted;

        public ICommand CancelCommand
        {
            get
            {
                // Cancel does not require the read confirmation but applies the same network and
                // sync checks as accept. It writes and queues only a cancel audit, leaving any
                // person agreement record unchanged.
                return _cancelCommand ?? (_cancelCommand = _commandFactory.Create(async nothing =>
                {
                    if (_reachability.IsNetworkAvailable)
                    {
                        if (_dalContainer.IsSyncInProgress)
                        {
                            await NavigationManager.GetDialog().DisplayAlert(_amsStrings.SyncInProgress, _amsStrings.PleaseWaitUntilTheSyncProcessHasCompleted, _amsStrings.OK);
                        }
                        else
                        {
                            IsBusy = true;
                            using (IAppDataAccess dal = _dalContainer.OpenDAL())
                            {
                                var audit = PersonLegalAgreementHelper.GetCancelLegalAgreement(dal, _dalContainer.UserContext.User, _dalContainer.UserContext.Role, _dalContainer.UserContext.Region,
                                    _currentLegalAgreement.LegalAgreementId, _currentLegalAgreement.Title, string.Empty);

                                DbAccessLayer.AddNewAudit(dal, audit);
                                await SyncQueue.EnqueueMessage(new SyncParams { Audits = new[] { audit } }, false, _dalContainer);
                            }
                            _dalContainer.Manager.SaveWithoutWaitingToComplete();
                            if (OnCompleted != null)
                            {
                                // Reports false, so subscribers, including a previous page's
                                // forwarding handler, end the sequence.
                                OnCompleted(this, new TypedEventArgs<bool>(false));
                            }
                            IsBusy = false;
                        }
                    }
                    else
                    {
                        await NavigationManager.GetDialog().DisplayAlert(_amsStrings.NoNetworkConnection, _amsStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, _amsStrings.OK);
                    }
                }));
            }
        }

        public string PrivacyButtonText { get { return _currentLegalAgreement.PrivacyButtonText; } }
        public bool ShowPrivacyAcceptButton { get { return _currentLegalAgreement.ShowPrivacyAcceptButton; } }
        /// <summary>
        /// Click-through handling applies only when the agreement is flagged for it and this page
        /// was opened during logon.
        /// </summary>
        public bool UseForClickThrough { get { return _currentLegalAgreement.UseForClickThrough && _isLogon; } }
        public INavigationManager NavigationManager { get; set; }

        /// <summary>
        /// legalAgreements must hold at least one item, otherwise reading the first element throws;
        /// services come from the Resolver, while the data access container is passed in.
        /// </summary>
        public ProcessLegalAgreementViewModel(DbAccessLayerContainer dalContainer, IList<LegalAgreement> legalAgreements, bool isLogon)
        {
            _isLogon = isLogon;
            _amsStrings = Resolver.Resolve<IAMSStrings>();
            _reachability = Resolver.Resolve<IReachability>();
            _dalContainer = dalContainer;
            _commandFactory = Resolver.Resolve<ICommandFactory>();
            _currentLegalAgreement = legalAgreements[0];
            // Copies the remaining agreements into a new list, so later changes to the caller's
            // list do not affect this page.
            _legalAgreements = legalAgreements.Skip(1).ToList();
        }

        /// <summary>
        /// Maps each agreement id to the latest DateAgreedUtc among the person's records for the
        /// given ids, since one agreement can have several records. Example: records for agreement
        /// 7 agreed on day 10 and on day 40 give 7 -&gt; day 40. Ids with no records are absent
        /// from the result.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, System.DateTime> FindAgreementDateDictionary(FenlaNor.AMS.AMSData.IDataAccess dal, int personId, System.Collections.Generic.IList<int> legalAgreementIds)
        {
            var personLegalAgreements = dal.GetPersonLegalAgreements(personId, legalAgreementIds);
            var result = new System.Collections.Generic.Dictionary<int, System.DateTime>(personLegalAgreements.Length);
            foreach (var pla in personLegalAgreements)
            {
                System.DateTime existing;
                if (result.TryGetValue(pla.LegalAgreementId, out existing))
                {
                    if (existing < pla.DateAgreedUtc)
                    {
                        result[pla.LegalAgreementId] = pla.DateAgreedUtc;
                    }
                }
                else
                {
                    result.Add(pla.LegalAgreementId, pla.DateAgreedUtc);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the click-through agreements the person must see now, in the order the data
        /// layer returns them, or an empty list when there are none.
        /// </summary>
        internal static System.Collections.Generic.IList<LegalAgreement> GetPendingLegalAgreements(FenlaNor.AMS.AMSData.IDataAccess dal, int personId, System.DateTime utcNow)
        {
            var clickThroughAgreements = dal.GetLegalAgreementsForClickThrough();
            var pendingClickThroughAgreements = new System.Collections.Generic.List<LegalAgreement>();
            if (clickThroughAgreements.Length > 0)
            {
                var clickThroughAgreementIdsWithFrequency = new System.Collections.Generic.List<int>(clickThroughAgreements.Length);
                // Only agreements with a positive Frequency need their acceptance history looked
                // up.
                foreach (var ca in clickThroughAgreements)
                {
                    if (ca.Frequency > 0)
                    {
                        clickThroughAgreementIdsWithFrequency.Add(ca.LegalAgreementId);
                    }
                }
                Dictionary<int, System.DateTime> agreementDateDictionary;
                if (clickThroughAgreementIdsWithFrequency.Count > 0)
                {
                    var existingPersonLegalAgreements = dal.GetPersonLegalAgreements(personId, clickThroughAgreementIdsWithFrequency);

                    agreementDateDictionary = FindAgreementDateDictionary(dal, personId, clickThroughAgreementIdsWithFrequency.ToArray());
                }
                else
                {
                    // With no positive frequencies the lookup is skipped, and every click-through
                    // agreement ends up pending below.
                    agreementDateDictionary = new Dictionary<int, System.DateTime>();
                }
                foreach (var ca in clickThroughAgreements)
                {
                    bool doInclude;
                    DateTime existingAgreementDate;
                    // An agreement never accepted, or one with Frequency zero or less and
                    // therefore absent from the dictionary, is always pending.
                    if (agreementDateDictionary.TryGetValue(ca.LegalAgreementId, out existingAgreementDate))
                    {
                        // Pending once at least Frequency days have passed. With Frequency 30, an
                        // acceptance 45 days ago gives 45 >= 30 and is included, while one 10 days
                        // ago is not. Fractional days count, so 29.9 days is not yet due.
                        doInclude = (utcNow - existingAgreementDate).TotalDays >= ca.Frequency;
                    }
                    else
                    {
                        doInclude = true;
                    }
                    if (doInclude)
                    {
                        pendingClickThroughAgreements.Add(ca);
                    }
                }
            }
            return pendingClickThroughAgreements;
        }

        public Task OnAppearing()
        {
            // Clears the tick on every appearance, so each return to this page needs a fresh
            // confirmation.
            IHaveReadTheStatementAboveChecked = false;
            return Task.CompletedTask;
        }
    }
}
