namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Facts about the app itself that pages show.
    /// </summary>
    public static class AppData
    {
        /// <summary>
        /// The app's name, as its Android head labels it (MainActivity's Label).
        /// </summary>
        public static readonly string ApplicationTitle = "AMS";
    }
}
