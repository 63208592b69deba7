namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// The kind of on-screen keyboard a prompt asks for.
    /// </summary>
    public enum Keyboard
    {
        Default,
        Chat,
        Email,
        Numeric,
        Plain,
        Telephone,
        Text,
        Url
    }
}
