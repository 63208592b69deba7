/*
 * Adds bindable commands and state to ListView. The class itself acts on taps: the ItemTapped
 * handler, wired in the constructor, passes each tapped item to ItemClickCommand.
 * ScrollToItemEndCommand is created per list and pushed to the view model, and
 * UWPCustomMeasureOverride is an attached flag with static accessors; the remaining properties are
 * held as bindable values and are not read in this class.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// ListView that runs ItemClickCommand with the tapped item; while Editing is on, that command
    /// adds the item to SelectedItems or takes it out again. ScrollToItemEndCommand is handed to
    /// the view model: run with an item, it scrolls the list to that item's end.
    /// </summary>
    public class FPListView : ListView
    {
        /// <summary>
        /// Gets the tapped item as its parameter and runs only when CanExecute for that item is
        /// true.
        /// </summary>
        public static readonly BindableProperty ItemClickCommandProperty = BindableProperty.Create("ItemClickCommand", typeof(ICommand), typeof(FPListView), null, BindingMode.OneWay);
        public static readonly BindableProperty EditingProperty = BindableProperty.Create("Editing", typeof(bool), typeof(FPListView), false, BindingMode.OneWay);
        /// <summary>
        /// Defaults to null; nothing here creates the list.
        /// </summary>
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create("SelectedItems", typeof(IList), typeof(FPListView), null, BindingMode.OneWay);
        /// <summary>
        /// Whether rows can be dragged into another order; DragItemsCompletedCommand runs after a
        /// drag.
        /// </summary>
        public static readonly BindableProperty ReorderableProperty = BindableProperty.Create("Reorderable", typeof(bool), typeof(FPListView), false, BindingMode.OneWay);
        public static readonly BindableProperty DragItemsCompletedCommandProperty = BindableProperty.Create("DragItemsCompletedCommand", typeof(ICommand), typeof(FPListView), null, BindingMode.OneWay);
        public static readonly BindableProperty NextItemCommandProperty = BindableProperty.Create("NextItemCommand", typeof(ICommand), typeof(FPListView), null, BindingMode.OneWay);
        public static readonly BindableProperty PreviousItemCommandProperty = BindableProperty.Create("PreviousItemCommand", typeof(ICommand), typeof(FPListView), null, BindingMode.OneWay);
        /// <summary>
        /// OneWayToSource: each list makes its own Command&lt;object&gt; by default and the binding
        /// passes it to the view model; executing it with an item scrolls that item to the end of
        /// the view, animated.
        /// </summary>
        public static readonly BindableProperty ScrollToItemEndCommandProperty = BindableProperty.Create("ScrollToItemEndCommand", typeof(ICommand), typeof(FPListView), null, BindingMode.OneWayToSource,
            defaultValueCreator: b => new Command<object>(item => ((FPListView)b).ScrollTo(item, ScrollToPosition.End, true)));
        /// <summary>
        /// Read by the UWP renderer only: measure rows itself instead of the platform.
        /// </summary>
        public static readonly BindableProperty UWPCustomMeasureOverrideProperty = BindableProperty.CreateAttached("UWPCustomMeasureOverride", typeof(bool), typeof(FPListView), false);

        /// <summary>
        /// RetainElement keeps a cell per item instead of reusing cells; the chained constructor
        /// wires the tap handler, so both constructors get it.
        /// </summary>
        public FPListView() : this(ListViewCachingStrategy.RetainElement)
        {
        }

        /// <summary>
        /// ListView takes its caching strategy only at construction, so it is passed to the base
        /// here.
        /// </summary>
        public FPListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            ItemTapped += FPListView_ItemTapped;
        }

        public ICommand ItemClickCommand
        {
            get { return (ICommand)GetValue(ItemClickCommandProperty); }
            set { SetValue(ItemClickCommandProperty, value); }
        }

        public bool Editing
        {
            get { return (bool)GetValue(EditingProperty); }
            set { SetValue(EditingProperty, value); }
        }

        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public bool Reorderable
        {
            get { return (bool)GetValue(ReorderableProperty); }
            set { SetValue(ReorderableProperty, value); }
        }

        public ICommand DragItemsCompletedCommand
        {
            get { return (ICommand)GetValue(DragItemsCompletedCommandProperty); }
            set { SetValue(DragItemsCompletedCommandProperty, value); }
        }

        public ICommand NextItemCommand
        {
            get { return (ICommand)GetValue(NextItemCommandProperty); }
            set { SetValue(NextItemCommandProperty, value); }
        }

        public ICommand PreviousItemCommand
        {
            get { return (ICommand)GetValue(PreviousItemCommandProperty); }
            set { SetValue(PreviousItemCommandProperty, value); }
        }

        /// <summary>
        /// Works on any BindableObject, not only an FPListView; false unless set.
        /// </summary>
        public static bool GetUWPCustomMeasureOverride(BindableObject view)
        {
            return (bool)view.GetValue(UWPCustomMeasureOverrideProperty);
        }

        public static void SetUWPCustomMeasureOverride(BindableObject view, bool value)
        {
            view.SetValue(UWPCustomMeasureOverrideProperty, value);
        }

        private void FPListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item;
            // Taps with no item are ignored before the command is consulted.
            if (item == null)
            {
                return;
            }

            if (ItemClickCommand != null && ItemClickCommand.CanExecute(item))
            {
                ItemClickCommand.Execute(item);
            }
        }
    }
}
