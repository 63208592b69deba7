using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AMSApp.Renderers;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidActivity = Android.App.Activity;
using AMSApp.Droid.Renderers;
using AMSApp.Droid.Controls;

namespace AMSApp.Droid.Controls
{
    /// <summary>
    /// Builds each FastCell's native view once per list and reuses it through a cache kept for that
    /// list.
    /// </summary>
    public class FastCellRenderer : ViewCellRenderer
    {

        protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            FastCellCache.CachedData cachedCell;
            FastCell fastCell;

            // Get the caching object for the current list view
            cachedCell = FastCellCache.Instance.GetCellCache(parent);

            // See if this is a cached cell and if it's cached for the listview
            // NOTE: When the cache resets we'll get recreate not recycle events
            // so while some code might look inefficient this is intentional because
            // it is far more likely we'll get recycles and not recreates during
            // scrolling
            fastCell = item as FastCell;

            // A view is recycled only if there is a convert view and this list's cache holds it.
            // Otherwise a new view is built.
            if (convertView != null && cachedCell.IsCached(convertView))
                cachedCell.RecycleCell(convertView, fastCell);
            else
            {
                // cell not cached - create a new one
                if (!fastCell.IsInitialized)
                    fastCell.PrepareCell();
                var newRenderer = Platform.CreateRendererWithContext(fastCell.View, context);

                // make each accessible component non-focusable
                var components = fastCell.View.GetDescendants<global::Xamarin.Forms.View>();

                foreach (var component in components)
                {

                    // Only components in the accessibility tree are made non-focusable. Components
                    // without a renderer yet are skipped.
                    if (AutomationProperties.GetIsInAccessibleTree(component) == true)
                    {
                        var compRenderer = Platform.GetRenderer(component);
                        if (compRenderer != null && compRenderer.View != null)
                        {
                            compRenderer.View.Focusable = false;
                        }
                    }
                }

                // The renderer is registered and the view enabled before the container wraps them.
                Platform.SetRenderer(fastCell.View, newRenderer);
                fastCell.View.IsPlatformEnabled = true;

                convertView = new GridViewCellRenderer.ViewCellContainer(context, newRenderer, fastCell, parent);
                // Caching the new container lets later calls for this list recycle it.
                cachedCell.CacheCell(fastCell, convertView);
            }
            return convertView;
        }

    }
}
