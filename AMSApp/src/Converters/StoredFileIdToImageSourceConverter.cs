using System;
using System.Globalization;
using AMSApp.Helpers;
using AMSApp.ViewModels;
using Xamarin.Forms;

namespace AMSApp.Converters
{
    /// <summary>
    /// An image path becomes an image: a web address is loaded from the web, any other path is a stored
    /// file, kept encrypted in the app's file storage and read with the signed-in user's preferences.
    /// No path, or a stored file that cannot be read, gives no image (so TargetNullValue shows).
    /// </summary>
    public class StoredFileIdToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var path = value as string;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if (Uri.TryCreate(path, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                return ImageSource.FromUri(uri);
            }
            return LayoutBuilder.GetImageSource(path, AppHelper.FPCurrent?.DALContainer?.Preferences);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
