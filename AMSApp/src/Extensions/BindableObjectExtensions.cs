/*
 * Adds a typed GetValue that reads a bindable property and casts it to T. The cast throws if the
 * stored value isn't a T.
 */
using Xamarin.Forms;

namespace AMSApp.Extensions
{
    public static class BindableObjectExtensions
    {
        public static T GetValue<T>(this BindableObject bindableObject, BindableProperty property)
        {
            return (T)bindableObject.GetValue(property);
        }
    }
}
