/*
 * Shows one page per item side by side in a horizontal scroll view and keeps the scroll offset and
 * SelectedItem in step. A new ItemsSource, a change in its collection or a new ItemTemplate all
 * end in Rebuild, which swaps in empty pages; LoadPages then fills the pages near the selection.
 * Every selection change goes through OnSelectedItemChanged, which loads pages, tells
 * ICarouselView pages and scrolls. _items and the stack's children share indexes, and page i
 * starts at i times Width.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// A horizontal pager: one page per item of ItemsSource, built from ItemTemplate (a
    /// DataTemplateSelector picks per item) and each as wide as the carousel. Swiping snaps to a
    /// page and sets SelectedItem; setting SelectedItem scrolls to its page. Unless PreloadAll is
    /// set, a page's view is built only when it or a neighbour is selected. Page views that
    /// implement ICarouselView hear when they are being shown and hidden.
    /// </summary>
    public class CarouselLayout : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselLayout), null, BindingMode.OneWay,
                propertyChanged: (b, o, n) => ((CarouselLayout)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(CarouselLayout), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CarouselLayout)b).OnSelectedItemChanged(o, n));

        /// <summary>
        /// A new template needs new views, so all pages are rebuilt, not only the empty ones.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselLayout), null, BindingMode.OneWay,
                propertyChanged: (b, o, n) => ((CarouselLayout)b).Rebuild());

        /// <summary>
        /// LoadPages fills only empty pages, so turning PreloadAll off keeps the views already
        /// built until the next Rebuild.
        /// </summary>
        public static readonly BindableProperty PreloadAllProperty =
            BindableProperty.Create(nameof(PreloadAll), typeof(bool), typeof(CarouselLayout), false, BindingMode.OneWay,
                propertyChanged: (b, o, n) => ((CarouselLayout)b).LoadPages());

        private readonly StackLayout _stack;
        /// <summary>
        /// Snapshot of ItemsSource taken by Rebuild; item i is shown by _stack.Children[i], which
        /// PageView and the scroll offsets rely on.
        /// </summary>
        private readonly List<object> _items = new List<object>();
        /// <summary>
        /// True while ScrollToSelected moves the view, so Scrolled does not round an in-between
        /// offset to another page and change the selection.
        /// </summary>
        private bool _scrollingToSelection;

        public CarouselLayout()
        {
            Orientation = ScrollOrientation.Horizontal;
            // Spacing 0 keeps page i at exactly i times Width, the offset both ScrollToSelected
            // and Scrolled work with.
            _stack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            Content = _stack;
            Scrolled += CarouselLayout_Scrolled;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public bool PreloadAll
        {
            get { return (bool)GetValue(PreloadAllProperty); }
            set { SetValue(PreloadAllProperty, value); }
        }

        private int SelectedIndex => SelectedItem == null ? -1 : _items.IndexOf(SelectedItem);

        /// <summary>
        /// Moves the handler from the old items' CollectionChanged to the new items'.
        /// </summary>
        internal static void MoveCollectionChangedHandler(IEnumerable oldValue, IEnumerable newValue, NotifyCollectionChangedEventHandler handler)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= handler;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += handler;
            }
        }

        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            MoveCollectionChangedHandler(oldValue, newValue, ItemsSource_CollectionChanged);
            Rebuild();
        }

        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change, even one added item, rebuilds every page and so every built view.
            Rebuild();
        }

        /// <summary>
        /// One empty page per item; LoadPages fills in the views. The first item is selected when
        /// the selection is not among the items.
        /// </summary>
        private void Rebuild()
        {
            _items.Clear();
            _stack.Children.Clear();
            if (ItemsSource != null)
            {
                _items.AddRange(ItemsSource.Cast<object>());
            }

            foreach (var item in _items)
            {
                // Before layout Width is not positive, and -1 asks for no width; OnSizeAllocated
                // sets the real width later.
                _stack.Children.Add(new ContentView { WidthRequest = Width > 0 ? Width : -1, VerticalOptions = LayoutOptions.FillAndExpand });
            }

            // Setting SelectedItem runs OnSelectedItemChanged, which loads pages and scrolls, so
            // the else branch does that work only when the selection survives. Example: items A,
            // B, C with X selected select A; with B still selected, A, B and C get views and the
            // view jumps to B without animation.
            if (_items.Count > 0 && SelectedIndex < 0)
            {
                SelectedItem = _items[0];
            }
            else
            {
                LoadPages();
                ScrollToSelected(false);
            }
        }

        private void LoadPages()
        {
            var selectedIndex = SelectedIndex;
            for (int i = 0; i < _items.Count && i < _stack.Children.Count; i++)
            {
                var page = (ContentView)_stack.Children[i];
                // Example: with page 3 selected, pages 2, 3 and 4 get views; with no selection
                // (-1) only page 0 does.
                if (page.Content == null && ItemTemplate != null && (PreloadAll || Math.Abs(i - selectedIndex) <= 1))
                {
                    // A null template, or content that is not a View, leaves the page empty.
                    var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(_items[i], this) : ItemTemplate;
                    if (template?.CreateContent() is View view)
                    {
                        view.BindingContext = _items[i];
                        page.Content = view;
                    }
                }
            }
        }

        private void OnSelectedItemChanged(object oldValue, object newValue)
        {
            // Loading first builds the new page's view, so PageView finds it and its ICarouselView
            // hears Showing even on a first visit.
            LoadPages();
            var oldView = PageView(oldValue) as ICarouselView;
            var newView = PageView(newValue) as ICarouselView;
            oldView?.Hiding();
            newView?.Showing();
            // ScrollToSelected is async void, so control comes back here once the scroll has
            // started; Hiden and Shown follow straight away, not when an animation ends.
            ScrollToSelected(true);
            oldView?.Hiden();
            newView?.Shown();
        }

        private View PageView(object item)
        {
            var index = item == null ? -1 : _items.IndexOf(item);
            return index >= 0 && index < _stack.Children.Count ? ((ContentView)_stack.Children[index]).Content : null;
        }

        private async void ScrollToSelected(bool animated)
        {
            var index = SelectedIndex;
            // OnSizeAllocated calls again once a width is known.
            if (index < 0 || Width <= 0)
            {
                return;
            }
            var x = index * Width;
            // Within one unit counts as already there; after a swipe, this scroll is what snaps
            // the view onto the chosen page.
            if (Math.Abs(ScrollX - x) < 1)
            {
                return;
            }
            _scrollingToSelection = true;
            try
            {
                await ScrollToAsync(x, 0, animated);
            }
            finally
            {
                // Cleared in finally so a failed scroll cannot leave swipes ignored.
                _scrollingToSelection = false;
            }
        }

        /// <summary>
        /// A swipe selects the page that covers most of the view.
        /// </summary>
        private void CarouselLayout_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (_scrollingToSelection || Width <= 0 || _items.Count == 0)
            {
                return;
            }
            // Example: Width 400 and ScrollX 620 give 1.55, page 2; 590 gives 1.475, page 1.
            // Math.Round takes an exact half to the even number, so 600 gives page 2 and 200 gives
            // page 0.
            var index = (int)Math.Round(e.ScrollX / Width);
            // Clamped because an overscroll can report an offset before the first page or past the
            // last.
            index = Math.Max(0, Math.Min(_items.Count - 1, index));
            if (index != SelectedIndex)
            {
                SelectedItem = _items[index];
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (width > 0)
            {
                foreach (var page in _stack.Children)
                {
                    if (page.WidthRequest != width)
                    {
                        page.WidthRequest = width;
                    }
                }
                // After a resize such as a rotation the old offset falls in the wrong page, so the
                // view jumps to the selected page at the new width.
                ScrollToSelected(false);
            }
        }
    }
}
