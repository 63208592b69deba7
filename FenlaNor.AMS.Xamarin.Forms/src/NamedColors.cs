using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    public static class NamedColors
    {
        /// <summary>
        /// The "not set" colour: a property holding it keeps the platform's own colour.
        /// </summary>
        public static readonly Color Default = Color.Default;
    }
}
