/*
 * Builds a scheduler grid as a vertical ScrollView: a fixed column of row title buttons sits
 * beside a horizontally scrolling AbsoluteLayout that holds the stacked row views and a red marker
 * for the current Date. Each ISchedulerViewDataSource item becomes one row, tracked in
 * _rowDictionary under the item's Value. Draw compares that dictionary with ItemsSource, removing
 * rows whose key disappeared and appending rows for new keys. A new binding context or ItemsSource
 * clears and rebuilds everything. A collection change calls Draw without clearing, and StartDate,
 * EndDate or Date changes only redraw rows or move the marker.
 */
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class SchedulerView : ScrollView
    {

        /// <summary>
        /// Given to each title button when its row is created, with the data source item as
        /// parameter; rows that already exist keep the command they were built with.
        /// </summary>
        public ICommand RowSelected
        {
            get => (ICommand)GetValue(RowSelectedProperty);
            set => SetValue(RowSelectedProperty, value);
        }
        public TimeSpan MinorTick
        {
            get => (TimeSpan)GetValue(MinorTickProperty);
            set => SetValue(MinorTickProperty, value);
        }

        /// <summary>
        /// Read while Draw runs: when true, titles are 200 wide and added to the fixed column; when
        /// false, titles get width 0 and are not added.
        /// </summary>
        public bool ShowDataSourceTitles
        {
            get => (bool)GetValue(ShowDataSourceTitlesProperty);
            set => SetValue(ShowDataSourceTitlesProperty, value);
        }

        /// <summary>
        /// The default -1 leaves the scrolling layout's width alone; any value from 0 up sets it to
        /// ContentWidth minus the title width, e.g. 1200 with titles shown gives 1000.
        /// </summary>
        public int ContentWidth
        {
            get => (int)GetValue(ContentWidthProperty);
            set => SetValue(ContentWidthProperty, value);
        }

        /// <summary>
        /// Handed to every SchedulerElementView when its row is created.
        /// </summary>
        public ICommand ItemSelected
        {
            get => (ICommand)GetValue(ItemSelectedProperty);
            set => SetValue(ItemSelectedProperty, value);
        }
        public IEnumerable<ISchedulerViewDataSource> ItemsSource
        {
            get => (IEnumerable<ISchedulerViewDataSource>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Height request for both the title button and the element view of each new row; default
        /// 25.
        /// </summary>
        public int RowHeight
        {
            get => (int)GetValue(RowHeightProperty);
            set => SetValue(RowHeightProperty, value);
        }

        /// <summary>
        /// Position of the red marker, which spans Date to Date plus five seconds inside the
        /// StartDate to EndDate range.
        /// </summary>
        public DateTime Date
        {
            get => (DateTime)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }
        public DateTime StartDate
        {
            get => (DateTime)GetValue(StartDateProperty);
            set => SetValue(StartDateProperty, value);
        }
        public DateTime EndDate
        {
            get => (DateTime)GetValue(EndDateProperty);
            set => SetValue(EndDateProperty, value);
        }

        /// <summary>
        /// Root horizontal stack: Fixed on the left, Scrollable on the right.
        /// </summary>
        public StackLayout ListView { get; set; }
        public StackLayout Fixed { get; set; }
        public ScrollView Scrollable { get; set; }
        public StackLayout ScrollableStackLayout { get; set; }
        /// <summary>
        /// Hosts ScrollableStackLayout stretched to its full size, with NowView overlaid on top.
        /// </summary>
        public AbsoluteLayout ScrollableAbsoluteLayout { get; set; }

        /// <summary>
        /// Created lazily by UpdateDate the first time it runs.
        /// </summary>
        public BoxView NowView { get; set; }
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<ISchedulerViewDataSource>), typeof(SchedulerView), null, BindingMode.OneWay);

        public static readonly BindableProperty StartDateProperty =
            BindableProperty.Create(nameof(StartDate), typeof(DateTime), typeof(SchedulerView), DateTime.Now.Date, BindingMode.OneWay);

        public static readonly BindableProperty DateProperty =
            BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(SchedulerView), DateTime.Now.Date, BindingMode.OneWay);

        public static readonly BindableProperty EndDateProperty =
            BindableProperty.Create(nameof(EndDate), typeof(DateTime), typeof(SchedulerView), DateTime.Now.Date.AddDays(1), BindingMode.OneWay);

        public static readonly BindableProperty CurrentDateProperty =
            BindableProperty.Create("CurrentDate", typeof(DateTime), typeof(SchedulerView), DateTime.Now.Date, BindingMode.OneWay);

        public static readonly BindableProperty RowHeightProperty =
            BindableProperty.Create(nameof(RowHeight), typeof(int), typeof(SchedulerView), 25, BindingMode.OneWay);

        public static readonly BindableProperty MinorTickProperty =
            BindableProperty.Create(nameof(MinorTick), typeof(TimeSpan), typeof(SchedulerView), TimeSpan.FromMinutes(10), BindingMode.OneWay);

        public static readonly BindableProperty ItemSelectedProperty =
            BindableProperty.Create(nameof(ItemSelected), typeof(ICommand), typeof(SchedulerView), null, BindingMode.OneWay);

        public static readonly BindableProperty ContentWidthProperty =
            BindableProperty.Create(nameof(ContentWidth), typeof(int), typeof(SchedulerView), -1, BindingMode.OneWay);

        public static readonly BindableProperty ShowDataSourceTitlesProperty =
            BindableProperty.Create(nameof(ShowDataSourceTitles), typeof(bool), typeof(SchedulerView), true, BindingMode.OneWay);

        public static readonly BindableProperty RowSelectedProperty =
            BindableProperty.Create(nameof(RowSelected), typeof(ICommand), typeof(SchedulerView), null, BindingMode.OneWay);

        // KEY: row key, Tuple: border in which the SchedulerElementView is, button of the title of the row
        private Dictionary<ConversationsViewModel.SchedulerElementKey, Tuple<Border, FPButtonView>> _rowDictionary
            = new Dictionary<ConversationsViewModel.SchedulerElementKey, Tuple<Border, FPButtonView>>();

        /// <summary>
        /// Builds the visual tree once; rows are added to it later by Draw. Fixed is added before
        /// Scrollable so titles sit to the left of the timeline.
        /// </summary>
        public SchedulerView()
        {
            Orientation = ScrollOrientation.Vertical;

            ListView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Content = ListView;

            Fixed = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };

            ScrollableStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = 0d,
                Padding = 0d,
                Spacing = 0d
            };

            ScrollableAbsoluteLayout = new AbsoluteLayout();

            Scrollable = new ScrollView()
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            ListView.Children.Add(Fixed);
            ListView.Children.Add(Scrollable);
            Scrollable.Content = ScrollableAbsoluteLayout;

            // Proportional bounds (0,0,1,1) with all flags make the row stack fill the whole
            // absolute layout, so NowView can be placed over it.
            AbsoluteLayout.SetLayoutBounds(ScrollableStackLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ScrollableStackLayout, AbsoluteLayoutFlags.All);
            ScrollableAbsoluteLayout.Children.Add(ScrollableStackLayout);
        }


        /// <summary>
        /// Width left for the scrolling part is the control width minus 200 when titles are shown,
        /// never below 0; e.g. Width 150 with titles gives 0.
        /// </summary>
        private void UpdateScrollableWidth()
        {
            int titleWidth = ShowDataSourceTitles ? 200 : 0;
            double width = Math.Max(0, Width - titleWidth);
            Scrollable.WidthRequest = width;
        }

        /// <summary>
        /// Clear runs before base so rows from the old context go away; Bind and Draw run after
        /// base so they see ItemsSource as resolved in the new context.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            Clear();
            base.OnBindingContextChanged();
            Bind();
            Draw();
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A new collection gets a full rebuild instead of the incremental diff.
            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                Clear();
                Bind();
                Draw();
            }
            else if (propertyName == StartDateProperty.PropertyName || propertyName == EndDateProperty.PropertyName)
            {
                // Every row's layout depends on the visible range, so each element view is
                // redrawn. The cast relies on Draw always putting a SchedulerElementView in the
                // Border.
                foreach (var item in _rowDictionary)
                {
                    ((SchedulerElementView)item.Value.Item1.Content).Redraw();
                }
                UpdateDate();
            }
            else if (propertyName == DateProperty.PropertyName)
            {
                // A Date change only moves the marker; rows are untouched.
                UpdateDate();
            }
        }

        private void Unbind()
        {
            if (ItemsSource is INotifyCollectionChanged)
                ((INotifyCollectionChanged)ItemsSource).CollectionChanged -= DataCollectionChanged;
        }

        private void Bind()
        {
            // Removing before adding keeps a single subscription when Bind runs again on the same
            // collection.
            if (ItemsSource is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)ItemsSource).CollectionChanged -= DataCollectionChanged;
                ((INotifyCollectionChanged)ItemsSource).CollectionChanged += DataCollectionChanged;
            }
        }
        /// <summary>
        /// Incremental update: existing rows are kept and only missing or stale ones change.
        /// </summary>
        private void DataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Draw();
        }

        /// <summary>
        /// NowView is added after the row stack, so it is drawn above the rows.
        /// </summary>
        private void UpdateDate()
        {
            if (NowView == null)
            {
                NowView = new BoxView() { BackgroundColor = Xamarin.Forms.Color.Red };
                AbsoluteLayout.SetLayoutFlags(NowView, AbsoluteLayoutFlags.All);
                ScrollableAbsoluteLayout.Children.Add(NowView);
            }
            AbsoluteLayout.SetLayoutBounds(NowView, SchedulerElementView.GetBounds(StartDate, EndDate, Date, Date.AddSeconds(5)));
        }

        /// <summary>
        /// NowView is not among the cleared children, so the marker survives a clear and is
        /// repositioned by the next UpdateDate.
        /// </summary>
        private void Clear()
        {
            _rowDictionary.Clear();
            ScrollableStackLayout.Children.Clear();
            Fixed.Children.Clear();
        }

        /// <summary>
        /// Does nothing while ItemsSource is null, which leaves any existing rows in place.
        /// </summary>
        private void Draw()
        {
            if (ItemsSource != null)
            {
                int titleWidth = ShowDataSourceTitles ? 200 : 0;
                if (ContentWidth >= 0)
                {
                    ScrollableAbsoluteLayout.WidthRequest = ContentWidth - titleWidth;
                }

                // deleting unused rows
                List<System.Collections.Generic.KeyValuePair<ConversationsViewModel.SchedulerElementKey, Tuple<Border, FPButtonView>>> toRemove = new List<System.Collections.Generic.KeyValuePair<ConversationsViewModel.SchedulerElementKey, Tuple<Border, FPButtonView>>>();
                // Every row key is checked against every item by Equals on Value, which is
                // quadratic in the number of rows.
                foreach (var item in _rowDictionary)
                {
                    bool isInDictionary = false;
                    foreach (ISchedulerViewDataSource itm in ItemsSource)
                    {
                        if (itm.Value.Equals(item.Key))
                        {
                            isInDictionary = true;
                            break;
                        }
                    }
                    if (!isInDictionary)
                    {
                        toRemove.Add(item);
                    }
                }

                // Removal happens in a second pass because a Dictionary cannot be modified while
                // it is being enumerated.
                foreach (var item in toRemove)
                {
                    Fixed.Children.Remove(item.Value.Item2);
                    ScrollableStackLayout.Children.Remove(item.Value.Item1);
                    _rowDictionary.Remove(item.Key);
                }

                // creating rows that were not yet there
                foreach (ISchedulerViewDataSource item in ItemsSource)
                {
                    // A row that already exists is never rebuilt, so later changes to an item's
                    // colors, borders or sizes are not applied; only its Name text follows through
                    // the binding.
                    if (!_rowDictionary.ContainsKey(item.Value))
                    {
                        FPButtonView title = new FPButtonView()
                        {
                            LineBreakMode = LineBreakMode.TailTruncation,
                            Command = RowSelected,
                            CommandParameter = item,
                            FontSize = 12,
                            TextColor = Color.FromUint((uint)item.TitleColor),
                            BorderWidth = item.TitleBorderThickness,
                            BorderColor = Color.FromUint((uint)item.TitleBorderColor),
                            BackgroundColor = Color.FromUint((uint)item.TitleBackgroundColor),
                            WidthRequest = titleWidth,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Start,
                            HeightRequest = RowHeight,
                            Padding = new Thickness(10, 0, 10, 0),
                            MinimumWidthRequest = titleWidth
                        };
                        // Binding to Name with the item as context keeps the title text in step
                        // with the item.
                        title.SetBinding(Button.TextProperty, "Name", BindingMode.Default);
                        title.BindingContext = item;
                        Border content = new Border 
                        { 
                            BorderColor = Color.FromUint((uint)item.RowBorderColor),
                            BorderThickness = item.RowBorderThickness,
                        };
                        content.BackgroundColor = Color.FromUint((uint)item.RowBackColor);

                        SchedulerElementView ev = new SchedulerElementView();
                        // The "." path binds DataSource to the whole item, which is set as
                        // BindingContext a few lines below.
                        ev.SetBinding(SchedulerElementView.DataSourceProperty, ".", BindingMode.Default);
                        ev.ItemSelected = ItemSelected;
                        // Back-reference to this scheduler for the element view's use.
                        ev.SchedulerView = this;
                        ev.BindingContext = item;
                        ev.HorizontalOptions = LayoutOptions.FillAndExpand;
                        ev.HeightRequest = RowHeight;
                        content.Content = ev;

                        // The title is still created and stored when hidden, so the removal pass
                        // can look it up; removing an absent child from Fixed simply finds
                        // nothing.
                        if (ShowDataSourceTitles)
                            Fixed.Children.Add(title);
                        ScrollableStackLayout.Children.Add(content);
                        // New rows go to the end of the stack, so row order follows insertion
                        // rather than ItemsSource order. If two items share a Value, only the
                        // first gets a row, because the key is already present for the second.
                        _rowDictionary.Add(item.Value, Tuple.Create(content, title));
                    }
                }

                // Runs after rows change so the marker is created or repositioned over the current
                // layout.
                UpdateDate();
            }
        }
    }
}
