using AMSApp.ViewModels;
using Xamarin.Essentials;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Helper functions for matching colors as ints to platfor resources
    /// </summary>
    public class ResourcesHelper : IResources
    {

        public bool TryGetValue(string name, out object value)
        {
            return Xamarin.Forms.Application.Current.Resources.TryGetValue(name, out value);
        }

        /// <summary>
        /// Returns the platform resources color as an int
        /// </summary>
        /// <param name="name">Value of name to look for in Application Resources Color</param>
        /// <param name="value">This is the Color  int of the resource color</param>
        /// <returns>True if the value was matched</returns>
        public bool GetColorAsInt(string name, out int? value)
        {
            if (Xamarin.Forms.Application.Current.Resources.TryGetValue(name, out object c))
            {
                // The resource found under this name must be a Xamarin.Forms.Color, or this cast
                // throws.
                Xamarin.Forms.Color color = ((Xamarin.Forms.Color)c);
                // ToUint packs alpha, red, green and blue into one uint; the int cast wraps, so
                // any colour with alpha of 128 or more comes out negative. For example, opaque
                // white, 0xFFFFFFFF, becomes -1.
                value = (int)LayoutBuilder.ToUint(color);
                return true;
            }
            // On a miss, the out value is null rather than a default colour.
            value = null;
            return false;
        }
    }
}
