/*
 * The dots are all rebuilt whenever ItemsSource is replaced or reports a change, and only
 * recoloured when the selection or a colour changes. Each dot keeps its item as BindingContext,
 * which is how UpdateColors finds the selected dot and how a tap knows what to select. A tap sets
 * SelectedItem, which is two-way, so the choice reaches the bound source and the recolour follows
 * from its change handler.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// A row of dots, one per item of ItemsSource, shown under a CarouselLayout bound to the same
    /// items: the dot of SelectedItem has SelectedDotColor, the others DotColor. Tapping a dot
    /// selects its item.
    /// </summary>
    public class PagerIndicatorDots : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(PagerIndicatorDots), null, BindingMode.OneWay,
                propertyChanged: (b, o, n) => ((PagerIndicatorDots)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(PagerIndicatorDots), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((PagerIndicatorDots)b).UpdateColors());

        public static readonly BindableProperty DotColorProperty =
            BindableProperty.Create(nameof(DotColor), typeof(Color), typeof(PagerIndicatorDots), Color.White, BindingMode.OneWay,
                propertyChanged: (b, o, n) => ((PagerIndicatorDots)b).UpdateColors());

        public static readonly BindableProperty SelectedDotColorProperty =
            BindableProperty.Create(nameof(SelectedDotColor), typeof(Color), typeof(PagerIndicatorDots), Color.Gray, BindingMode.OneWay,
                propertyChanged: (b, o, n) => ((PagerIndicatorDots)b).UpdateColors());

        /// <summary>
        /// Used for each dot's width and height, its corner radius (half the size, making it round)
        /// and the gap between dots.
        /// </summary>
        private const double DotSize = 8;

        public PagerIndicatorDots()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = DotSize;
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

        public Color DotColor
        {
            get { return (Color)GetValue(DotColorProperty); }
            set { SetValue(DotColorProperty, value); }
        }

        public Color SelectedDotColor
        {
            get { return (Color)GetValue(SelectedDotColorProperty); }
            set { SetValue(SelectedDotColorProperty, value); }
        }

        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // Passes the old and new sources and the change handler to
            // CarouselLayout.MoveCollectionChangedHandler, then builds dots for the new source
            // straight away.
            CarouselLayout.MoveCollectionChangedHandler(oldValue, newValue, ItemsSource_CollectionChanged);
            CreateDots();
        }

        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change, whatever its action, rebuilds every dot rather than patching one.
            CreateDots();
        }

        private void CreateDots()
        {
            Children.Clear();
            // A null source leaves no dots, and an empty one likewise gives none.
            if (ItemsSource == null)
            {
                return;
            }

            foreach (var item in ItemsSource.Cast<object>())
            {
                var dot = new BoxView
                {
                    WidthRequest = DotSize,
                    HeightRequest = DotSize,
                    CornerRadius = DotSize / 2,
                    VerticalOptions = LayoutOptions.Center,
                    BindingContext = item
                };
                // The lambda captures this loop's item, so each dot selects its own item.
                dot.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectedItem = item) });
                Children.Add(dot);
            }
            // New dots have no colour yet, so they are coloured against the current selection.
            UpdateColors();
        }

        private void UpdateColors()
        {
            foreach (var dot in Children.OfType<BoxView>())
            {
                // object.Equals uses the item's own Equals and treats two nulls as equal. With a
                // null item and no selection, that dot shows as selected, and items equal to one
                // another all light up together.
                dot.Color = Equals(dot.BindingContext, SelectedItem) ? SelectedDotColor : DotColor;
            }
        }
    }
}
