/*
 * Renders FPViewCell rows on Android and colours each row's background to show selection.
 * GetCellCore either refreshes a recycled ViewCellContainer or creates a renderer for the cell's
 * View and wraps it in a new container, then calls Update. Update subscribes to the parent
 * FPListView through a handler that holds the renderer only weakly. It recolours the row whenever
 * SelectedItem changes or the cell gets a new BindingContext. In editing mode a row counts as
 * selected if SelectedItems contains its item; otherwise it must be SelectedItem. Selected rows
 * get SelectedBackgroundColor and other rows get transparent.
 */
using System;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using AMSApp.Renderers;
using System.Linq;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace AMSApp.Droid.Renderers
{
    public class FPViewCellRenderer : ViewCellRenderer
    {
        public FPViewCellRenderer () {
            
        }

        /// <summary>
        /// Built once and reused, so Update's remove-then-add always targets the same delegate and
        /// subscriptions never pile up.
        /// </summary>
        System.ComponentModel.PropertyChangedEventHandler _listViewHandler;

        // The list only holds a weak reference to this renderer, so a discarded renderer can be collected.
        private static System.ComponentModel.PropertyChangedEventHandler CreateListViewHandler(WeakReference<FPViewCellRenderer> weakRenderer)
        {
            // Declared before it is assigned so the lambda can refer to itself. That lets it
            // remove itself from the list once the renderer has been collected.
            System.ComponentModel.PropertyChangedEventHandler handler = null;
            handler = (s, e) =>
            {
                if (weakRenderer.TryGetTarget(out var renderer))
                    renderer.ListView_PropertyChanged(s, e);
                else if (s is System.ComponentModel.INotifyPropertyChanged source)
                    source.PropertyChanged -= handler;
            };
            return handler;
        }

        protected override void OnCellPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnCellPropertyChanged(sender, args);

            // A new BindingContext means the row now shows a different item, so its selection
            // colour is recomputed. An IsVisible change instead makes the enclosing container
            // refresh for this cell.
            if (args.PropertyName == "BindingContext")
                Update();
            else if (args.PropertyName == "IsVisible")
                ((((Cell as FPViewCell).View as VisualElement).GetRenderer() as ViewGroup).Parent as ViewCellContainer).Update(Cell as FPViewCell);
        }

        void Update()
        {
            var cell = Cell as FPViewCell;
            var listview = Cell.Parent as FPListView;

            // Nothing happens unless the cell is an FPViewCell and its parent is an FPListView.
            if (listview != null && cell != null)
            {
                if (_listViewHandler == null)
                    _listViewHandler = CreateListViewHandler(new WeakReference<FPViewCellRenderer>(this));
                listview.PropertyChanged -= _listViewHandler;
                listview.PropertyChanged += _listViewHandler;
                var cellRenderer = ((Cell as FPViewCell).View as VisualElement).GetRenderer() as FormsViewGroup;
                var rootView = cellRenderer?.Parent as ViewGroup;

                if (cellRenderer != null)
                {
                    // In editing mode, a null SelectedItems leaves the background as it was.
                    if (listview.Editing)
                    {
                        if (listview.SelectedItems != null)
                        {
                            if (listview.SelectedItems.Contains(cell.BindingContext))
                            {
                                rootView.Background = new ColorDrawable(cell.SelectedBackgroundColor.ToAndroid());
                                return;
                            }

                            rootView.Background = new ColorDrawable(Android.Graphics.Color.Transparent);
                        }
                    }
                    else
                    {
                        // Both sides are typed object, so this is a reference comparison between
                        // the selected item and this row's item.
                        if (listview.SelectedItem == cell.BindingContext)
                        {
                            rootView.Background = new ColorDrawable(cell.SelectedBackgroundColor.ToAndroid());
                            return;
                        }

                        rootView.Background = new ColorDrawable(Android.Graphics.Color.Transparent);
                    }
                }
            }
        }

        /// <summary>
        /// Only SelectedItem changes on the list repaint the row through this handler.
        /// </summary>
        private void ListView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Xamarin.Forms.ListView.SelectedItemProperty.PropertyName)
                Update();
        }

        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Android.Content.Context context)
        {
            var view = (Xamarin.Forms.ViewCell)item;

            // A recycled container is rebound to the new cell and returned without creating
            // another renderer.
            var viewCellContainer = convertView as ViewCellContainer;
            if (viewCellContainer != null)
            {
                viewCellContainer.Update(view);
                return viewCellContainer;
            }

            BindableProperty hasUnevenRowsProperty = null, rowHeightProperty = null;

            // The row-height properties match the parent's type; for any other parent both stay
            // null.
            if (ParentView is TableView)
            {
                hasUnevenRowsProperty = TableView.HasUnevenRowsProperty;
                rowHeightProperty = TableView.RowHeightProperty;
            }
            else if (ParentView is Xamarin.Forms.ListView)
            {
                //this is required to show the menu item
                item.IsContextActionsLegacyModeEnabled = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ViewCell.GetIsContextActionsLegacyModeEnabled(item);
                hasUnevenRowsProperty = Xamarin.Forms.ListView.HasUnevenRowsProperty;
                rowHeightProperty = Xamarin.Forms.ListView.RowHeightProperty;
            }

            if (view.View == null) // sometimes this might happen, we should atleast log an error for clean debugging when these things happen
                throw new InvalidOperationException("ViewCell must have a View");

            // The SwipeView content's existing native view is detached from its old parent so it
            // can be placed under the new container.
            if (view.View is SwipeView)
            {
                var renderer = (view.View as SwipeView).Content.GetRenderer() as ViewGroup; // detach current view from parent to attach to another parent,
                if (renderer != null)
                    renderer.RemoveFromParent();
            }

            // Registering the renderer is what lets GetRenderer find it later, which Update and
            // OnCellPropertyChanged rely on.
            var result = Platform.CreateRendererWithContext(view.View, context); // ViewCell only has one child
            Platform.SetRenderer(view.View, result);
            view.View.IsPlatformEnabled = true;

            var viewCellContainer1 = new ViewCellContainer(context, result, view, ParentView, hasUnevenRowsProperty, rowHeightProperty);
            // Update runs only after the container exists, because it paints the parent view of
            // the cell's renderer.
            Update();

            return viewCellContainer1;
        }
    }
}
