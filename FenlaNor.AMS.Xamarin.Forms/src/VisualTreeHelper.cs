using System.Collections.Generic;
using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    public static class VisualTreeHelper
    {
        /// <summary>
        /// The nearest parent (not the element itself) of type T, or null when no parent up to the
        /// root is one.
        /// </summary>
        public static T GetAncestor<T>(this Element element) where T : Element
        {
            var parent = element?.Parent;
            while (parent != null)
            {
                if (parent is T match)
                {
                    return match;
                }
                parent = parent.Parent;
            }
            return null;
        }

        /// <summary>
        /// Every element of type T below element (not element itself), depth first in child order.
        /// </summary>
        public static IEnumerable<T> GetDescendants<T>(Element element) where T : Element
        {
            if (element == null)
            {
                yield break;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (child is T match)
                {
                    yield return match;
                }
                foreach (var descendant in GetDescendants<T>(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
