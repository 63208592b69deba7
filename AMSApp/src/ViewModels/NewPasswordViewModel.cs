/*
 * Checks the current password against the user's stored hashes, validates a new one against the
 * site's rules, and sends the change to the site's app service. Params.Create gathers what the
 * page needs from the open data layer, the user context and the preferences. OKCommand keeps the
 * new hashes only once the site accepts the change, then closes the modal page and raises Success.
 * UpdateDALContainer writes those kept hashes, so it must be called after Success; before that the
 * fields are still null. CancelCommand closes the page and raises Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.WebServices;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using Xamarin.Forms;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Shown when the server answers that the password has expired: the current password and a new
    /// one twice. The site changes the password; Success then carries the new password, Cancel
    /// tells that the user gave up. UpdateDALContainer re-keys the local store and the stored
    /// credentials to the new password.
    /// </summary>
    public class NewPasswordViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        /// <summary>
        /// What the page needs of the signed-in user: the name and hashes the password is checked
        /// against, the site that changes it and the site's password rules.
        /// </summary>
        public class NewPasswordViewModelParams
        {
            public string Username { get; set; }
            public string Email { get; set; }
            public string PasswordHash { get; set; }
            public string PasswordHashOld { get; set; }
            public int SiteId { get; set; }
            public string SiteUrl { get; set; }
            public int MinimumPasswordLengthChars { get; set; }

            public static NewPasswordViewModelParams Create(IDataAccess dal, UserContext userContext, PreferencesHelper preferences)
            {
                // The e-mail address is offered to the reset page, should the current password be
                // forgotten.
                Person person = new Person();
                // If no person row is found, the e-mail is left empty and the reset page gets no
                // address.
                string email = PersonOrm.Find(person, dal.Orm, userContext.User, false) ? person.Email : string.Empty;
                return new NewPasswordViewModelParams
                {
                    Username = userContext.UserName,
                    Email = email,
                    PasswordHash = userContext.PasswordHash,
                    PasswordHashOld = userContext.PasswordHashOld,
                    SiteId = preferences.GetStoredSiteId(),
                    SiteUrl = preferences.GetStoredSiteUrl(),
                    MinimumPasswordLengthChars = userContext.GetStore().MinimumPasswordLengthChars
                };
            }
        }

        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IReachability _reachability = Resolver.Resolve<IReachability>();
        private IPasswordHasherHelper _passwordHasherHelper = DependencyService.Get<IPasswordHasherHelper>();
        private IPasswordHasherFactory _passwordHasherFactory = Resolver.Resolve<IPasswordHasherFactory>();
        /// <summary>
        /// Set once by the constructor and read by every check and request.
        /// </summary>
        private NewPasswordViewModelParams _params;
        private ICommand _okCommand;
        private ICommand _cancelCommand;
        private ICommand _forgotYourPasswordCommand;
        private bool _isBusy;
        private string _oldPassword;
        private string _newPassword;
        private string _confirmPassword;
        /// <summary>
        /// The PBKDF2 and SHA-256 hashes of the new password, filled only after the site has
        /// accepted the change; UpdateDALContainer writes them out.
        /// </summary>
        private string _newPasswordHash;
        private string _newPasswordHashOld;

        public IAMSStrings AMSStrings = Resolver.Resolve<IAMSStrings>();
        public INavigationManager NavigationManager { get; set; }

        public event EventHandler<TypedEventArgs<string>> Success;
        public event EventHandler Cancel;

        public string PasswordExpiredText { get { return AMSStrings.PasswordExpired; } }
        public string PleaseCreateANewPasswordText { get { return AMSStrings.PleaseCreateANewPassword; } }
        public string CurrentPasswordText { get { return AMSStrings.PleaseEnterYourOldPassword; } }
        public string PleaseEnterYourNewPasswordText { get { return AMSStrings.PleaseEnterYourNewPassword; } }
        public string PleaseConfirmYourNewPasswordText { get { return AMSStrings.PleaseConfirmYourNewPassword; } }
        public string ForgotYourPasswordText { get { return AMSStrings.ForgotYourPassword; } }
        public string OKText { get { return AMSStrings.OK; } }
        public string CancelText { get { return AMSStrings.Cancel; } }

        public string OldPassword
        {
            get { return _oldPassword; }
            set { _oldPassword = value; OnPropertyChanged(); }
        }

        public string NewPassword
        {
            get { return _newPassword; }
            set { _newPassword = value; OnPropertyChanged(); }
        }

        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set { _confirmPassword = value; OnPropertyChanged(); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        public NewPasswordViewModel(NewPasswordViewModelParams parameters)
        {
            _params = parameters;
        }

        public ICommand OKCommand
        {
            get
            {
                return _okCommand ?? (_okCommand = _commandFactory.Create(async nothing =>
                {
                    // Ignores taps while the update request is in flight.
                    if (IsBusy)
                        return;

                    var dialog = NavigationManager.GetDialog();
                    if (string.IsNullOrEmpty(OldPassword))
                    {
                        await dialog.DisplayAlert(AMSStrings.Error, AMSStrings.PleaseEnterYourOldPassword, AMSStrings.OK);
                        return;
                    }

                    // The current password must give one of the hashes the user signed in with.
                    string oldHash = _passwordHasherHelper.HashPassword(_params.Username, OldPassword, _passwordHasherFactory.CreatePbkdf2());
                    // The same password under the SHA-256 scheme, compared with PasswordHashOld.
                    string oldHashOld = _passwordHasherHelper.HashPassword(_params.Username, OldPassword, _passwordHasherFactory.CreateSha256());
                    // The password is rejected only when neither computed hash equals its stored
                    // counterpart, so a match under either scheme is enough.
                    if (oldHash != _params.PasswordHash && oldHashOld != _params.PasswordHashOld)
                    {
                        await dialog.DisplayAlert(AMSStrings.Error, AMSStrings.OldPasswordIsIncorrect, AMSStrings.OK);
                        return;
                    }

                    // The site's rules: length, confirmation, and no reuse of the current password.
                    IList<string> oldPasswordHashes = new[] { _params.PasswordHash, _params.PasswordHashOld }.Where(x => !string.IsNullOrEmpty(x)).ToList();
                    // The list built just above leaves out empty hashes, so only stored hashes
                    // count for reuse. A null or empty result means the new password is
                    // acceptable; otherwise every message is shown, one per line.
                    IList<string> errors = _passwordHasherHelper.ValidChangePassword(NewPassword, ConfirmPassword, _params.Username, oldPasswordHashes, _params.MinimumPasswordLengthChars);
                    if (errors != null && errors.Count > 0)
                    {
                        await dialog.DisplayAlert(AMSStrings.Error, string.Join("\n", errors), AMSStrings.OK);
                        return;
                    }

                    // The network is checked only after all local checks pass, so input errors are
                    // reported even offline.
                    if (!_reachability.IsNetworkAvailable)
                    {
                        await dialog.DisplayAlert(AMSStrings.NoNetworkConnection, AMSStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, AMSStrings.OK);
                        return;
                    }

                    // Both new hashes are made now: the PBKDF2 one goes to the site, and both are
                    // kept if the site accepts the change.
                    string newHash = _passwordHasherHelper.HashPassword(_params.Username, NewPassword, _passwordHasherFactory.CreatePbkdf2());
                    string newHashOld = _passwordHasherHelper.HashPassword(_params.Username, NewPassword, _passwordHasherFactory.CreateSha256());

                    // Set just before the request so that OK and Cancel taps are ignored until it
                    // ends; the finally block clears it on every path.
                    IsBusy = true;
                    AppServiceClient.UpdatePasswordResponse response = null;
                    try
                    {
                        // The site gets the new password in clear and as a PBKDF2 hash, along with
                        // the current hashes the user signed in with.
                        response = await AppServiceClient.UpdatePasswordAsync(_params.SiteUrl, new AppServiceClient.UpdatePasswordRequest
                        {
                            NewClearPassword = NewPassword,
                            NewPasswordHash = newHash,
                            Username = _params.Username,
                            PasswordHash = _params.PasswordHash,
                            PasswordHashOld = _params.PasswordHashOld,
                            ClientTimestamp = SiteHelper.GetClientTimestamp()
                        });
                    }
                    catch (Exception)
                    {
                        // Any exception is treated like no answer and reported as
                        // UnableToUpdatePassword.
                        response = null;
                    }
                    finally
                    {
                        IsBusy = false;
                    }

                    if (response == null)
                    {
                        await dialog.DisplayAlert(AMSStrings.Error, AMSStrings.UnableToUpdatePassword, AMSStrings.OK);
                    }
                    else if (response.Errors != null && response.Errors.Count > 0)
                    {
                        // Errors returned by the site are shown one per line, and no hashes are
                        // kept, so the user can try again.
                        await dialog.DisplayAlert(AMSStrings.Error, string.Join("\n", response.Errors), AMSStrings.OK);
                    }
                    else
                    {
                        // Kept only here, on success, for UpdateDALContainer.
                        _newPasswordHash = newHash;
                        _newPasswordHashOld = newHashOld;
                        await dialog.DisplayAlert(AMSStrings.Success, AMSStrings.PasswordUpdated, AMSStrings.OK);
                        // The modal page is closed before Success is raised, so handlers run with
                        // the page gone; the event carries the new password in clear.
                        await NavigationManager.GetNavigation().PopModalFormSheetAsync();
                        Success?.Invoke(this, new TypedEventArgs<string>(NewPassword));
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
                    // Cancel is ignored while the request is in flight, so the page cannot close
                    // under a pending update.
                    if (IsBusy)
                        return;
                    await NavigationManager.GetNavigation().PopModalFormSheetAsync();
                    Cancel?.Invoke(this, EventArgs.Empty);
                }));
            }
        }

        public ICommand ForgotYourPasswordCommand
        {
            get
            {
                return _forgotYourPasswordCommand ?? (_forgotYourPasswordCommand = _commandFactory.Create(async nothing =>
                {
                    // Opens the reset page for this site and user, with the e-mail address read in
                    // Create filled in.
                    await NavigationManager.GetNavigation().PushModalAsync(new ResetPasswordViewModel(_params.SiteUrl, _params.Username) { Email = _params.Email });
                }));
            }
        }

        /// <summary>
        /// After a successful change: the local store is re-keyed to the new password, and the
        /// stored credentials, the user context and the saved settings take the new hashes.
        /// </summary>
        public void UpdateDALContainer(DbAccessLayerContainer dalContainer)
        {
            // The store is re-keyed with the new PBKDF2 hash first; the preferences and the user
            // context then take both hashes.
            dalContainer.Manager.GetDbAccess().UpdatePassword(_newPasswordHash);

            dalContainer.Preferences.SetHash(_newPasswordHash);
            dalContainer.Preferences.SetHashOld(_newPasswordHashOld);
            dalContainer.UserContext.PasswordHash = _newPasswordHash;
            dalContainer.UserContext.PasswordHashOld = _newPasswordHashOld;

            ISettingsManager settings = Resolver.Resolve<ISettingsManager>();
            // Settings are reopened on this site's file with the crypto transform, then saved from
            // the user context. The context already holds the new hashes, so the saved settings
            // carry them.
            settings.Init(SettingsHelper.GetFileName(_params.SiteId), dalContainer.FileStorage, Resolver.Resolve<IFPCryptoTransform>());
            SettingsHelper.SaveSettings(_params.SiteId, dalContainer.UserContext, dalContainer.FileStorage, settings);

            // Starts writing the changes without waiting, so the method returns before the save
            // ends.
            dalContainer.Manager.SaveWithoutWaitingToComplete();
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
