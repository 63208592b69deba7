using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.Central.Sync;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// First step of sign-in: the user name. The central service lists the sites the name belongs
    /// to; one site goes straight to the password, several are offered for choice first.
    /// </summary>
    public class SignInViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IPlatformApp _platformApp = Resolver.Resolve<IPlatformApp>();
        private IReachability _reachability = Resolver.Resolve<IReachability>();
        private ICommand _signInCommand;
        private string _username;
        private bool _isBusy;
        private object _uiParent;

        public IAMSStrings AMSStrings = Resolver.Resolve<IAMSStrings>();
        public INavigationManager NavigationManager { get; set; }
        public PreferencesHelper Preferences { get; private set; }

        public string SignInText { get { return AMSStrings.SignIn; } }
        public string UsernameText { get { return AMSStrings.Username; } }
        public string NextText { get { return AMSStrings.Next; } }

        /// <summary>
        /// Set by the user name entry (one way to source), so the page can be focused on the entry
        /// when the name is missing.
        /// </summary>
        public ICommand FocusUsernameCommand { get; set; }

        public string Username
        {
            get { return _username; }
            set { _username = value; OnPropertyChanged(); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            // AllowSignIn is derived from IsBusy, so it is raised together with it.
            set { _isBusy = value; OnPropertyChanged(); OnPropertyChanged(nameof(AllowSignIn)); }
        }

        public bool AllowSignIn { get { return !_isBusy; } }

        public SignInViewModel(PreferencesHelper preferences, object uiParent)
        {
            Preferences = preferences;
            _uiParent = uiParent;
            // The last signed-in name is offered again; the stored name is emptied on sign-out
            // only together with the rest of the stored credentials.
            _username = preferences.GetStoredUserName();
        }

        public ICommand SignInCommand
        {
            get
            {
                return _signInCommand ?? (_signInCommand = _commandFactory.Create(async nothing =>
                {
                    // A second tap while the sites are being fetched is ignored.
                    if (IsBusy)
                        return;

                    string username = Username == null ? string.Empty : Username.Trim();
                    if (string.IsNullOrEmpty(username))
                    {
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.PleaseEnterAValidUsername, AMSStrings.OK);
                        FocusUsernameCommand?.Execute(null);
                        return;
                    }

                    if (!_reachability.IsNetworkAvailable)
                    {
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.NoNetworkConnection, AMSStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, AMSStrings.OK);
                        return;
                    }

                    IList<SiteReferenceExternal> sites = null;
                    IsBusy = true;
                    try
                    {
                        SiteReferenceExternal[] result = await new MobileAuthServiceClient().GetSitesByUsernameAsync(username, _platformApp.AppVersion, _platformApp.OfflineApplicationType);
                        sites = result == null ? new List<SiteReferenceExternal>() : result.ToList();
                    }
                    catch (Exception)
                    {
                        sites = null;
                    }
                    finally
                    {
                        IsBusy = false;
                    }

                    if (sites == null)
                    {
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Error, AMSStrings.UnableToConnectToAuthenticationServer, AMSStrings.OK);
                    }
                    else if (sites.Count == 0)
                    {
                        // No site knows the name: the name itself was wrong.
                        await NavigationManager.GetDialog().DisplayAlert(AMSStrings.IncorrectUsername, AMSStrings.YourUsernameWasEnteredIncorrectly, AMSStrings.OK);
                        FocusUsernameCommand?.Execute(null);
                    }
                    else if (sites.Count == 1)
                    {
                        await NavigationManager.GetNavigation().PushAsync(new EnterPasswordViewModel(Preferences, username, sites[0], _uiParent));
                    }
                    else
                    {
                        await NavigationManager.GetNavigation().PushAsync(new SelectSiteViewModel(Preferences, username, sites, _uiParent));
                    }
                }));
            }
        }

        /// <summary>
        /// The file cache (DataAccessLayer/Json) keeps its files in the app's own storage under the
        /// name the cache is given, which DALFilenameResolver maps; the SQLite store opens its
        /// file through its own helper, so no resolver is used for it.
        /// </summary>
        public static IFilenameResolver GetFilenameResolver(DbAccessProviderType providerType)
        {
            IFilenameResolver resolver = null;
            if (providerType == DbAccessProviderType.DataAccessLayer)
            {
                resolver = new DALFilenameResolver();
            }
            return resolver;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
