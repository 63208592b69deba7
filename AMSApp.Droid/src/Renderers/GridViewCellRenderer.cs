/*
 * Renders Forms ViewCells for table lists on Android, wrapping each cell's renderer in a container
 * view that Android can recycle. When a container comes back as convertView it is rebound to the
 * new cell, either by pointing its existing renderer at the new content or by replacing that
 * renderer; otherwise a fresh renderer and container are built. The container lays its renderer
 * out at its own size converted from pixels to Forms units.
 */
using System;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using View = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;

namespace AMSApp.Droid.Renderers
{
    /// <summary>
    /// Create Cell For Tableview in AMS App
    /// </summary>
    public class GridViewCellRenderer : CellRenderer
    {
        /// <summary>
        /// Reuses a recycled container when Android passes one; otherwise it creates a renderer for
        /// the cell's content and wraps it in a new container.
        /// </summary>
        protected override View GetCellCore(Cell item, View convertView, ViewGroup parent, Context context)
        {
            ViewCell cell = (ViewCell)item;
            ViewCellContainer viewCellContainer = convertView as ViewCellContainer;
            if (viewCellContainer != null)
            {
                viewCellContainer.Update(cell);
                return viewCellContainer;
            }
            else
            {
                IVisualElementRenderer vcell = Platform.CreateRendererWithContext(cell.View, context);
                return new ViewCellContainer(context, vcell, cell, parent);
            }
        }

        public class ViewCellContainer : ViewGroup
        {
            /// <summary>
            /// Renderer for the current cell content; its native view is the container's child.
            /// </summary>
            private IVisualElementRenderer view;
            private View parent;


            private ViewCell viewCell;
            public ViewCellContainer(Context context, IVisualElementRenderer view, ViewCell viewCell, View parent) :
                base(context)
            {
                this.view = view;
                this.parent = parent;
                this.viewCell = viewCell;
                this.AddView(view.View);
            }

            /// <summary>
            /// If the first child is itself a renderer it is rebound to the new content; otherwise
            /// the old renderer is unlinked and its view disposed, and a new renderer is built for
            /// the new cell.
            /// </summary>
            public void Update(ViewCell cell)
            {
                var frameRenderer = GetChildAt(0) as IVisualElementRenderer;
                if (frameRenderer != null)
                {
                    this.viewCell = cell; // Update New Action
                    frameRenderer.SetElement(cell.View);
                    Platform.SetRenderer(cell.View, view);
                    Xamarin.Forms.Layout layout = cell.View as Xamarin.Forms.Layout;
                    if (layout != null)
                    {
                        // Makes the Forms layout recompute for its new content before the redraw.
                        layout.ForceLayout();
                    }

                    Invalidate();
                }
                else
                {
                    RemoveView(view.View);
                    // Unlinks the old element from its renderer and marks it as no longer
                    // platform-enabled before its native view is disposed.
                    Platform.SetRenderer(viewCell.View, null);
                    viewCell.View.IsPlatformEnabled = false;
                    view.View.Dispose();

                    viewCell = cell;
                    view = Platform.CreateRendererWithContext(viewCell.View, Context);
                    Platform.SetRenderer(viewCell.View, view);
                    AddView(view.View);
                }
            }

            /// <summary>
            /// Converts the pixel bounds to Forms units, e.g. 300 pixels at density 2 becomes 150,
            /// lays the element out at that size from the origin, then updates the native layout.
            /// </summary>
            protected override void OnLayout(bool changed, int l, int t, int r, int b)
            {
                var width = Context.FromPixels(r - l);
                var height = Context.FromPixels(b - t);
                view.Element.Layout(new Rectangle(0, 0, width, height));
                this.view.UpdateLayout();
            }
        }
    }

}
