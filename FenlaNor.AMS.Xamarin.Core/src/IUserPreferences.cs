namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// String settings kept on the device between runs of the app.
    /// </summary>
    public interface IUserPreferences
    {
        string GetString(string key);

        void SetString(string key, string value);
    }
}
