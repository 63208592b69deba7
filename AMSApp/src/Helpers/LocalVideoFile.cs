using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace AMSApp.Helpers
{
    /// <summary>
    /// A video held on the device: its name, its size as text and its preview picture. A new name (a rename) shows in
    /// the list at once.
    /// </summary>
    public class LocalVideoFile : INotifyPropertyChanged
    {
        private string _fileName = string.Empty;

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; OnPropertyChanged(); }
        }

        public string Size { get; set; } = string.Empty;
        public byte[] PreviewImage { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
