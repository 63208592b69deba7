using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using AMSApp.Helpers;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// One image of an image strip or carousel: its stored-file URL and caption. Opening it shows
    /// the whole set full screen, starting at this image.
    /// </summary>
    public class ImageViewModel : INotifyPropertyChanged
    {
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private ICommand _openImageCommand;
        private bool _isBusy;

        public ImageViewModel(ImageViewModelContainer container, string imageUrl, string text)
        {
            Container = container;
            ImageUrl = imageUrl;
            Text = text ?? string.Empty;
        }

        public ImageViewModelContainer Container { get; private set; }
        public string ImageUrl { get; private set; }
        public string Text { get; private set; }
        public bool HasText => !string.IsNullOrEmpty(Text);

        /// <summary>
        /// While busy the image's file is being fetched; the image is read again when that ends.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); OnPropertyChanged(nameof(ImageUrl)); }
        }

        public ICommand OpenImageCommand
        {
            get
            {
                _openImageCommand = _openImageCommand ?? _commandFactory.Create(async s =>
                {
                    Container.SelectedItem = this;
                    await Container.OpenAsync();
                });
                return _openImageCommand;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
