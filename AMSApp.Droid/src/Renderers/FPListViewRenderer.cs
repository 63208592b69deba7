/*
 * Android list renderer that installs a drag-aware adapter and adds a multi-select editing mode.
 * When a list element attaches, the adapter becomes the list's adapter, drag listener and
 * long-click listener, and the renderer subscribes to scrolling and to the bound selected-items
 * collection. While Editing is on, item clicks toggle membership in SelectedItems.
 * SetSelectedItems then mirrors that collection into an attached IsSelected flag on each templated
 * cell, and Render repaints the visible rows from those flags. Render reruns after layout,
 * scrolling, clicks and selection changes, and SetSelectedItems has to run before it or the row
 * colors lag behind the collection.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using FPListView = AMSApp.Renderers.FPListView;
using FPListViewRenderer = AMSApp.Droid.Renderers.FPListViewRenderer;
using DragListAdapter = AMSApp.Droid.Helpers.DragListAdapter;
using View = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;
using AdapterView = Android.Widget.AdapterView;
using CellAdapterView = Xamarin.Forms.Platform.Android.CellAdapter;
using HeaderViewListAdapter = Android.Widget.HeaderViewListAdapter;
using NotifyCollectionChangedEventArgs = System.Collections.Specialized.NotifyCollectionChangedEventArgs;
using System.Collections.Specialized;
using ColorDrawable = Android.Graphics.Drawables.ColorDrawable;
using System.ComponentModel;

namespace AMSApp.Droid.Renderers
{
    public class FPListViewRenderer : ListViewRenderer
    {
        /// <summary>
        /// Created per element in OnElementChanged; ClickOn, LongClickOn and UpdateReorderable use
        /// it without a null check, so they assume an element has been attached.
        /// </summary>
        DragListAdapter _adapter;
        public FPListView TypedElement { get { return Element as FPListView; } }

        /// <summary>
        /// Maps the native cell view to its list position and row id, gives haptic feedback, then
        /// hands the click to the drag adapter as if the list had raised it.
        /// </summary>
        internal void ClickOn(Android.Views.View viewCell)
        {
            if (Control == null)
                return;
            // Retrieve the index of the clicked item
            var itemPosition = Control.GetPositionForView(viewCell);
            // Retrieve the ID of the clicked item
            var itemId = Control.GetItemIdAtPosition(itemPosition);
            viewCell.PerformHapticFeedback(Android.Views.FeedbackConstants.ContextClick);
            _adapter.OnItemClick(Control, viewCell, itemPosition, itemId);
        }
        /// <summary>
        /// Same position and id lookup as ClickOn, routed to the adapter's long-click handling
        /// instead.
        /// </summary>
        internal void LongClickOn(View viewCell)
        {
            if (Control == null)
                return;
            // Retrieve the index of the clicked item
            var itemPosition = Control.GetPositionForView(viewCell);
            // Retrieve the ID of the clicked item
            var itemId = Control.GetItemIdAtPosition(itemPosition);
            viewCell.PerformHapticFeedback(Android.Views.FeedbackConstants.ContextClick);
            _adapter.OnItemLongClick(Control, viewCell, itemPosition, itemId);
        }

        public FPListViewRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            //Unsubscribe any events from the old ListView
            if (e.OldElement != null)
            {
                // Old handlers are removed before the base swap so the old element no longer
                // drives this renderer.
                e.OldElement.Scrolled -= Scrolled;
                // The old element is cast, so it must be an FPListView; any other ListView throws
                // InvalidCastException here.
                UnbindSelectedItemsChanged((FPListView)e.OldElement);
            }
            base.OnElementChanged(e);

            if (TypedElement != null)
            {
                // Replaces the adapter the base renderer set, and also takes over drag and
                // long-click listening on the native list.
                _adapter = new DragListAdapter(Control, TypedElement);
                Control.Adapter = _adapter;
                Control.SetOnDragListener(_adapter);
                Control.OnItemLongClickListener = _adapter;
                Control.SetScrollContainer(TypedElement.IsScrollable);

                ((ListView)TypedElement).Scrolled -= Scrolled;
                ((ListView)TypedElement).Scrolled += Scrolled;

                // Subscribes to the collection first, then applies choice mode, the click handler
                // and selection flags, then drag enabling.
                BindSelectedItemsChanged();
                UpdateEditing();
                UpdateReorderable();
            }
        }

        private void UpdateReorderable()
        {
            _adapter.DragDropEnabled = TypedElement.Reorderable;
        }

        /// <summary>
        /// Repaints after layout so that newly laid-out rows get the background that matches their
        /// IsSelected flag.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            Render();
        }

        void Scrolled(object sender, ScrolledEventArgs e)
        {
            Render();
        }

        IListViewController Controller
        {
            get { return TypedElement; }
        }

        protected ITemplatedItemsView<Cell> TemplatedItemsView
        {
            get { return TypedElement; }
        }

        /// <summary>
        /// Attached only while Editing is on, see UpdateEditing. A click toggles the item in
        /// SelectedItems, refreshes flags and colors, then offers the item to ItemClickCommand.
        /// </summary>
        void Control_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var item = GetItem(e.Position);
            
            if (item != null && e.View is ViewGroup viewGroup)
            {
                var cellView = viewGroup.GetChildAt(0);

                if (TypedElement.SelectedItems.Contains(item))
                {
                    TypedElement.SelectedItems.Remove(item);
                }
                else
                {
                    TypedElement.SelectedItems.Add(item);

                }
            }

            SetSelectedItems();
            Render();
            if (item != null)
            {
                // CanExecute and Execute are both given the item.
                if (TypedElement != null && TypedElement.ItemClickCommand.CanExecute(item))
                {
                    TypedElement.ItemClickCommand.Execute(item);
                }
            }
        }
        /// <summary>
        /// Attached bool stored on each Cell, false by default. It exists only so Render can read a
        /// cell's selection state without searching SelectedItems.
        /// </summary>
        internal static readonly BindableProperty IsSelectedProperty = BindableProperty.CreateAttached("IsSelected", typeof(bool), typeof(Cell), default(bool), BindingMode.OneWay);

        /// <summary>
        /// Turns a list position into a data item by subtracting header rows. For example, with one
        /// header, position 3 gives data index 2. Returns null for header or footer rows and
        /// whenever the list's adapter is not a HeaderViewListAdapter wrapping a CellAdapter.
        /// </summary>
        object GetItem(int position)
        {
            object item = null;
            var adapter = Control.Adapter as HeaderViewListAdapter;
            if (adapter != null)
            {
                var cellAdapter = adapter.WrappedAdapter as CellAdapterView;
                if (cellAdapter != null)
                {
                    int dataIndex = position - Control.HeaderViewsCount;
                    // header/footer cells will give an index to a non-existent item, leave item as null.
                    if (dataIndex >= 0 && dataIndex < cellAdapter.Count)
                        item = cellAdapter[dataIndex];
                }
            }

            return item;
        }

        /// <summary>
        /// Editing switches the list to multiple choice and attaches the click handler. Leaving
        /// editing sets single choice and leaves the handler detached. Detaching first means the
        /// handler is never added twice.
        /// </summary>
        void UpdateEditing()
        {
            Control.ChoiceMode = TypedElement.Editing ? Android.Widget.ChoiceMode.Multiple : Android.Widget.ChoiceMode.Single;
            Control.ItemClick -= Control_ItemClick;

            if (TypedElement.Editing)
            {
                Control.ItemClick += Control_ItemClick;
            }

            SetSelectedItems();
        }
        /// <summary>
        /// Only repaints while Editing is on. A visible position maps to a child index by
        /// subtracting FirstVisiblePosition: if first visible is 10, position 12 is child 2.
        /// Selected rows go gray. Other rows take the ViewCell's View background, or white for
        /// other cell types.
        /// </summary>
        private void Render()
        {
            if (TypedElement.Editing)
            {
                for (int i = Control.FirstVisiblePosition; i <= Control.LastVisiblePosition; i++)
                {
                    if (Control.GetChildAt(i - Control.FirstVisiblePosition) is ViewGroup viewCell)
                    {
                        var cellView = viewCell.GetChildAt(0);
                        if (cellView != null)
                        {
                            var item = GetItem(i);

                            if (item != null)
                            {
                                var index = TemplatedItemsView.TemplatedItems.GetGlobalIndexOfItem(item);
                                var cell = TemplatedItemsView.TemplatedItems[index];
                                Color color = Color.White;
                                if (cell is ViewCell vc)
                                {
                                    color = vc.View.BackgroundColor;
                                }
                                if ((bool)cell.GetValue(IsSelectedProperty))
                                {
                                    cellView.Background = new ColorDrawable(Android.Graphics.Color.Gray);
                                }
                                else
                                    cellView.Background = new ColorDrawable(color.ToAndroid());

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only acts while Editing is on. For every source item that has a templated cell, it sets
        /// IsSelected to true only when SelectedItems is non-null and contains the item. Items
        /// whose global index is -1 are skipped.
        /// </summary>
        private void SetSelectedItems()
        {
            if (TypedElement.Editing)
            {
                foreach (var item in TypedElement.ItemsSource)
                {
                    var index = TemplatedItemsView.TemplatedItems.GetGlobalIndexOfItem(item);
                    if (index != -1)
                    {
                        TemplatedItemsView.TemplatedItems[index].SetValue(IsSelectedProperty, TypedElement.SelectedItems != null && TypedElement.SelectedItems.Contains(item));
                    }
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == FPListView.EditingProperty.PropertyName)
            {
                UpdateEditing();
            }
            else if (e.PropertyName == FPListView.SelectedItemsProperty.PropertyName)
            {
                // A replaced SelectedItems collection needs the flags recomputed and change
                // notifications from the new collection.
                UpdateSelectedItems();
                BindSelectedItemsChanged();
            }
            else if (e.PropertyName == FPListView.ReorderableProperty.PropertyName)
            {
                UpdateReorderable();
            }
        }

        private void UpdateSelectedItems()
        {
            SetSelectedItems();
            Render();
        }

        void UnbindSelectedItemsChanged(FPListView listView)
        {
            if (listView.SelectedItems is INotifyCollectionChanged)
            {
                (listView.SelectedItems as INotifyCollectionChanged).CollectionChanged -= SelectedItemsChanged;
            }
        }

        /// <summary>
        /// Only collections that implement INotifyCollectionChanged are observed. Changes to any
        /// other collection show up only after a click or a SelectedItems property change.
        /// </summary>
        void BindSelectedItemsChanged()
        {
            if (TypedElement.SelectedItems is INotifyCollectionChanged)
            {
                (TypedElement.SelectedItems as INotifyCollectionChanged).CollectionChanged -= SelectedItemsChanged;
                (TypedElement.SelectedItems as INotifyCollectionChanged).CollectionChanged += SelectedItemsChanged;
            }
        }

        void SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateSelectedItems();
        }
    }
}
