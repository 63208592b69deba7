/*
 * Attaches a tooltip string to any view and keeps a matching ViewToolTipEffect on that view's
 * Effects list. Setting non-empty text adds the effect, and clearing the text removes it, so the
 * platform-side effect can read the text through GetToolTip.
 */
using System.Linq;
using Xamarin.Forms;

namespace AMSApp.Effects
{

    public class ViewToolTipEffect : RoutingEffect
    {
        public ViewToolTipEffect() : base("AMSApp.ViewToolTipEffect")
        {
        }
    }

    public static class ToolTipEffect
    {
        #region Dependency properties

        /// <summary>
        /// The default is string.Empty. The change callback runs only when the value actually
        /// changes, so a view that never gets a tooltip never gets the effect.
        /// </summary>
        public static readonly BindableProperty ToolTipProperty = BindableProperty.CreateAttached("ToolTip", typeof(string), typeof(ToolTipEffect), string.Empty, propertyChanged: OnHasToolTipChanged);

        static void OnHasToolTipChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as View;
            if (view == null)
            {
                return;
            }

            // Both null and empty text count as having no tooltip and take the removal branch.
            if (!string.IsNullOrEmpty((string)newValue))
            {
                view.Effects.Add(new ViewToolTipEffect());
            }
            else
            {
                // Only the first ViewToolTipEffect found is removed.
                var toRemove = view.Effects.FirstOrDefault(e => e is ViewToolTipEffect);
                if (toRemove != null)
                    view.Effects.Remove(toRemove);
            }
        }

        public static string GetToolTip(BindableObject view)
        {
            return (string)view.GetValue(ToolTipProperty);
        }

        public static void SetToolTip(BindableObject view, string value)
        {
            view.SetValue(ToolTipProperty, value);
        }

        #endregion
    }
}
