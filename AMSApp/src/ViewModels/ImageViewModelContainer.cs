using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using AMSApp.Helpers;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// A titled set of images with the one being shown (ImagePage). The page that shows the
    /// strip hands in its navigation, so opening an image pushes the full-screen page over it.
    /// </summary>
    public class ImageViewModelContainer : INotifyPropertyChanged, ISupportNavigationManager
    {
        private string _title;
        private ImageViewModel _selectedItem;
        private bool _isBusy;

        public ImageViewModelContainer(string title)
        {
            _title = title;
        }

        public INavigationManager NavigationManager { get; set; }

        /// <summary>
        /// The navigation used to open the full-screen page; the owner of the strip sets it.
        /// </summary>
        public INavigationManager OpenerNavigationManager { get; set; }

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged(); }
        }

        public ObservableCollection<ImageViewModel> ImageViewModels { get; } = new ObservableCollection<ImageViewModel>();

        public ImageViewModel SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; OnPropertyChanged(); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Shows the images full screen at the selected one; nothing happens without a navigation
        /// to open it from.
        /// </summary>
        public async Task OpenAsync()
        {
            var navigationManager = OpenerNavigationManager;
            if (navigationManager != null)
            {
                await navigationManager.GetNavigation().PushAsync(this);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
