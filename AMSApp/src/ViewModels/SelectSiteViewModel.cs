using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.Central.Sync;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Lists the sites a user name belongs to; choosing one asks for the password on that site.
    /// </summary>
    public class SelectSiteViewModel : INotifyPropertyChanged, ISupportNavigationManager
    {
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private ICommand _selectCommand;
        private SiteReferenceExternal _selectedSite;
        private bool _isBusy;
        private object _uiParent;
        private string _username;

        public IAMSStrings AMSStrings = Resolver.Resolve<IAMSStrings>();
        public INavigationManager NavigationManager { get; set; }
        public PreferencesHelper Preferences { get; private set; }

        /// <summary>
        /// Nobody is signed in yet while a site is chosen, so this stays null and the page's sync
        /// progress bar stays hidden.
        /// </summary>
        public DbAccessLayerContainer DALContainer { get; private set; }

        public string Title { get { return AMSStrings.Select + " " + AMSStrings.Site; } }

        public ObservableCollection<SiteReferenceExternal> SiteToMembersCollection { get; private set; }

        public SiteReferenceExternal SelectedSite
        {
            get { return _selectedSite; }
            set { _selectedSite = value; OnPropertyChanged(); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        public SelectSiteViewModel(PreferencesHelper preferences, string username, IList<SiteReferenceExternal> sites, object uiParent)
        {
            Preferences = preferences;
            _username = username;
            _uiParent = uiParent;
            SiteToMembersCollection = new ObservableCollection<SiteReferenceExternal>(sites);
        }

        public ICommand SelectCommand
        {
            get
            {
                return _selectCommand ?? (_selectCommand = _commandFactory.Create(async nothing =>
                {
                    SiteReferenceExternal site = SelectedSite;
                    if (site != null)
                    {
                        await NavigationManager.GetNavigation().PushAsync(new EnterPasswordViewModel(Preferences, _username, site, _uiParent));
                        // Cleared so that coming back and choosing the same site selects it again.
                        SelectedSite = null;
                    }
                }));
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
