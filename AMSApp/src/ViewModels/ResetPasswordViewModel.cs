/*
 * Collects a user name and e-mail address, checks them on the device, and asks the mobile auth
 * service client to reset the password for the site given at construction. The reset command
 * checks in a fixed order: user name, then the shape of the e-mail, then the network. It stops at
 * the first failure with an alert. Only after all three pass does it set IsBusy around the service
 * call, then report success or a communication error, and close the page on success. IsBusy is
 * shared with the cancel command, so neither command acts while a request is in flight.
 * NavigationManager must be set before either command runs, because both use it for dialogs and
 * for closing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using FenlaNor.AMS.App;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Asks the site to reset the password of a user name and e-mail address; the site mails the
    /// user how to go on.
    /// </summary>
    public class ResetPasswordViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        /// <summary>
        /// Resolved once per instance, before the constructor body runs.
        /// </summary>
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IReachability _reachability = Resolver.Resolve<IReachability>();
        private ICommand _resetCommand;
        private ICommand _cancelCommand;
        /// <summary>
        /// Fixed at construction and passed unchanged to the service call; it is never checked
        /// here.
        /// </summary>
        private string _siteUrl;
        private string _username;
        private string _email;
        private bool _isBusy;

        public IAMSStrings AMSStrings = Resolver.Resolve<IAMSStrings>();
        public INavigationManager NavigationManager { get; set; }

        public string Title { get { return AMSStrings.ForgotYourPassword; } }
        public string ResetText { get { return AMSStrings.Reset; } }
        public string CancelText { get { return AMSStrings.Cancel; } }
        /// <summary>
        /// Joins the two validation messages with a slash so the page can show them as its
        /// instructions.
        /// </summary>
        public string AboutText { get { return AMSStrings.PleaseEnterAValidUsername + " / " + AMSStrings.PleaseEnterAValidEmail; } }
        public string UsernameText { get { return AMSStrings.Username; } }
        public string EmailText { get { return AMSStrings.Email; } }

        public string Username
        {
            get { return _username; }
            set { _username = value; OnPropertyChanged(); }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; OnPropertyChanged(); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The user name is pre-filled by the caller, but the e-mail starts empty, so the e-mail
        /// check fails until the user types one. Backing fields are set directly, so no change
        /// notification is raised before a view binds.
        /// </summary>
        public ResetPasswordViewModel(string siteUrl, string username)
        {
            _siteUrl = siteUrl;
            _username = username;
            _email = string.Empty;
        }

        public ICommand ResetCommand
        {
            get
            {
                // Created on first read and cached, so each later read returns the same command
                // instance.
                return _resetCommand ?? (_resetCommand = _commandFactory.Create(async nothing =>
                {
                    // A second tap while a request is running is ignored rather than queued.
                    if (IsBusy)
                        return;

                    var dialog = NavigationManager.GetDialog();
                    // Trimmed copies are checked and sent; the bound properties keep what the user
                    // typed, including any surrounding spaces.
                    string username = Username == null ? string.Empty : Username.Trim();
                    string email = Email == null ? string.Empty : Email.Trim();
                    if (string.IsNullOrEmpty(username))
                    {
                        await dialog.DisplayAlert(AMSStrings.Error, AMSStrings.PleaseEnterAValidUsername, AMSStrings.OK);
                        return;
                    }
                    if (!IsValidEmail(email))
                    {
                        await dialog.DisplayAlert(AMSStrings.Error, AMSStrings.PleaseEnterAValidEmail, AMSStrings.OK);
                        return;
                    }
                    // The network is checked last, so input mistakes are reported even when
                    // offline.
                    if (!_reachability.IsNetworkAvailable)
                    {
                        await dialog.DisplayAlert(AMSStrings.NoNetworkConnection, AMSStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, AMSStrings.OK);
                        return;
                    }

                    // Any exception from the service counts as failure; the exception itself is
                    // discarded and the user only sees the generic communication error.
                    bool requested;
                    IsBusy = true;
                    try
                    {
                        await new MobileAuthServiceClient().ResetPasswordForSpecificSite(_siteUrl, username, email);
                        requested = true;
                    }
                    catch (Exception)
                    {
                        requested = false;
                    }
                    finally
                    {
                        // Cleared in finally so that a failed call still frees both commands
                        // before the alert appears.
                        IsBusy = false;
                    }

                    if (requested)
                    {
                        await dialog.DisplayAlert(AMSStrings.Reset, AMSStrings.ResetInProgress, AMSStrings.OK);
                        // The page closes only after the success alert's task completes.
                        await CloseAsync();
                    }
                    else
                    {
                        await dialog.DisplayAlert(AMSStrings.Error, AMSStrings.ACommunicationErrorHasOccurred, AMSStrings.OK);
                    }
                }));
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = _commandFactory.Create(async nothing =>
                {
                    // Cancel is ignored while a reset request is running, so the page cannot close
                    // under it.
                    if (!IsBusy)
                    {
                        await CloseAsync();
                    }
                }));
            }
        }

        /// <summary>
        /// The page is pushed from the password page and shown modally over the new-password sheet;
        /// it closes the way it was shown.
        /// </summary>
        private async System.Threading.Tasks.Task CloseAsync()
        {
            var navigation = NavigationManager.GetNavigation();
            // Which stack holds this model decides the pop; popping the other stack would close a
            // different page.
            if (navigation.ModalStack.Contains(this))
            {
                await navigation.PopModalAsync();
            }
            else
            {
                await navigation.PopAsync();
            }
        }

        /// <summary>
        /// One "@" with text on both sides and a dot in the domain part.
        /// </summary>
        private static bool IsValidEmail(string email)
        {
            int at = email.IndexOf('@');
            return at > 0 && at == email.LastIndexOf('@') && at < email.Length - 1 && email.Substring(at + 1).Contains('.') && !email.Any(char.IsWhiteSpace);
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
