/*
 * Draws a set of timed items as buttons laid side by side on a horizontal time axis, with each
 * item's position and width set by its Start and End within the SchedulerView's StartDate–EndDate
 * range. Rebuilds come from a new binding context, a new DataSource or a change to the item
 * collection; each calls Draw, which matches buttons to items by Id. A change to a single item's
 * Start, End or Tooltip updates only that item's button. Redraw moves the existing buttons, for
 * use when the time range changes. SchedulerView must be set before anything is drawn.
 */
using AMSApp.Effects;
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class SchedulerElementView : AbsoluteLayout
    {
        #region Bindable Properties

        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create("DataSource", typeof(ISchedulerViewDataSource), typeof(SchedulerElementView), 
            null, BindingMode.OneWay);

        public static readonly BindableProperty ItemSelectedProperty = BindableProperty.Create("ItemSelected", typeof(ICommand), typeof(SchedulerElementView), 
            null, BindingMode.OneWay);

        #endregion



        #region Properties

        public SchedulerView SchedulerView { get; set; }

        public ICommand ItemSelected
        {
            get { return (ICommand)GetValue(ItemSelectedProperty); }
            set { SetValue(ItemSelectedProperty, value); }
        }

        public ISchedulerViewDataSource DataSource
        {
            get { return (ISchedulerViewDataSource)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        #endregion



        #region Members

        /// <summary>
        /// Holds one button per item Id and is the only record of which items already have a
        /// button. If two items share an Id, only the first in Start order gets one.
        /// </summary>
        private Dictionary<ConversationsViewModel.SchedulerElementKey, Button> _uiElementsDictionary;
        #endregion



        #region Constructors

        public SchedulerElementView()
        {
            _uiElementsDictionary = new Dictionary<ConversationsViewModel.SchedulerElementKey, Button>();
        }
        #endregion



        #region Bindable property change handlers

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Bind removes the handler before adding it, so repeated calls never attach
            // DataCollectionChanged twice to the same collection.
            Bind();

            // Clearing both the children and the dictionary makes Draw build a new button for
            // every item rather than diffing against the old ones.
            Children.Clear();
            _uiElementsDictionary.Clear();

            Draw();
        }

        private void Unbind()
        {
            if (DataSource.ItemsSource != null)
            {
                DataSource.ItemsSource.CollectionChanged -= DataCollectionChanged;
            }
        }

        private void Bind()
        {
            if (DataSource?.ItemsSource != null)
            {
                DataSource.ItemsSource.CollectionChanged -= DataCollectionChanged;
                DataSource.ItemsSource.CollectionChanged += DataCollectionChanged;
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A new DataSource is diffed by Id against the current buttons rather than cleared, so
            // buttons whose Ids still appear are kept.
            if (propertyName == DataSourceProperty.PropertyName)
            {
                Bind();
                Draw();
            }
        }

        private void DataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Draw();
        }

        #endregion



        #region Draw

        /// <summary>
        /// Does nothing until DataSource, its ItemsSource and SchedulerView are all non-null, so a
        /// call made before SchedulerView is assigned draws nothing.
        /// </summary>
        private void Draw()
        {
            if (DataSource != null && DataSource.ItemsSource != null && SchedulerView != null)
            {
                this.BackgroundColor = Color.Transparent;

                // Removing old elements
                var deletedPairs = new List<KeyValuePair<ConversationsViewModel.SchedulerElementKey, Button>>();
                // Each pass scans the whole collection for every button, which is quadratic in the
                // number of items.
                foreach (var pair in _uiElementsDictionary)
                {
                    bool found = false;
                    foreach (var dataItem in DataSource.ItemsSource)
                    {
                        if (dataItem.Id.Equals(pair.Key))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        deletedPairs.Add(pair);
                    }
                }

                // Removals go through a separate list because the dictionary cannot be changed
                // while it is being enumerated.
                foreach (var p in deletedPairs)
                {
                    p.Value.PropertyChanged -= Child_PropertyChanged;
                    Children.Remove(p.Value);

                    _uiElementsDictionary.Remove(p.Key);
                }



                // New items are added in Start order, so among the buttons created in one pass,
                // later-starting ones sit above earlier ones. Items that already have a button are
                // not reordered.
                foreach (ISchedulerElement itemData in DataSource.ItemsSource.OrderBy(x => x.Start).ToList())
                {
                    if (!_uiElementsDictionary.ContainsKey(itemData.Id))
                    {
                        itemData.PropertyChanged -= Child_PropertyChanged;
                        itemData.PropertyChanged += Child_PropertyChanged;

                        Rectangle bounds = GetBounds(
                            SchedulerView.StartDate,
                            SchedulerView.EndDate,
                            itemData.Start,
                            itemData.End);

                        var box = new FPButtonView { };

                        UpdateButton(box, bounds, itemData);

                        // Every button shares the same command and passes its own item as the
                        // parameter.
                        box.Command = ItemSelected;
                        box.CommandParameter = itemData;

                        Children.Add(box);

                        _uiElementsDictionary[itemData.Id] = box;
                    }
                }
            }
        }

        /// <summary>
        /// Requires DataSource and ItemsSource to be non-null. Only buttons already in the
        /// dictionary are moved, and no buttons are added or removed.
        /// </summary>
        public void Redraw()
        {
            foreach (var itemData in DataSource.ItemsSource)
            {
                if (_uiElementsDictionary.TryGetValue(itemData.Id, out var element))
                {
                    Move(itemData, element);
                }
            }
        }

        public void Move(ISchedulerElement item, Button element)
        {
            Rectangle bounds = GetBounds(
                SchedulerView.StartDate,
                SchedulerView.EndDate,
                item.Start,
                item.End);

            // Setting the bounds only when they differ avoids a needless layout pass.
            if (bounds != AbsoluteLayout.GetLayoutBounds(element))
            {
                AbsoluteLayout.SetLayoutBounds(element, bounds);
            }
        }

        private void Child_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = (ISchedulerElement)sender;
            if (_uiElementsDictionary.TryGetValue(item.Id, out var element))
            {
                // Title and BackgroundColor need no handling here because UpdateButton binds them.
                // Tooltip is set directly, so it is refreshed here.
                if (e.PropertyName == "Start" || e.PropertyName == "End")
                {
                    Move(item, element);
                }
                else if (e.PropertyName == "Tooltip")
                {
                    ToolTipEffect.SetToolTip(element, item.Tooltip);
                }
            }

        }

        #endregion

        #region Utility functions

        /// <summary>
        /// Returns proportional bounds for AbsoluteLayoutFlags.All, where X places the child at X
        /// times the space left over (1 − width), not at X times the full width. For example, with
        /// a 10 h range and an item from hour 2 to hour 7, start = 0.2 and width = 0.5. Then left =
        /// 0.2 / 0.5 = 0.4, and the layout puts the item at 0.4 × 0.5 = 0.2 of the width.
        /// </summary>
        public static Rectangle GetBounds(DateTime overallStart, DateTime overallEnd, DateTime elementStart, DateTime elementEnd)
        {
            double overallLength = overallEnd.Subtract(overallStart).TotalMilliseconds;
            double elementLength = elementEnd.Subtract(elementStart).TotalMilliseconds;
            double startPixels = (elementStart.Subtract(overallStart).TotalMilliseconds / overallLength);
            double widthPixels = elementLength / overallLength;
            double leftPosition = widthPixels == 1 ? 0 : startPixels / (1 - widthPixels);

            // A zero-length overall range gives 0/0, which gives NaN and falls back to a
            // zero-width rectangle. A full-width item is placed at X 0.
            if (double.IsNaN(leftPosition) || double.IsNaN(widthPixels))
            {
                return new Rectangle(0, 0, 0, 1);
            }
            return new Rectangle(leftPosition, 0, widthPixels, 1);
        }

        public static void UpdateButton(FPButtonView box, Rectangle bounds, ISchedulerElement element)
        {
            AbsoluteLayout.SetLayoutFlags(box, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(box, bounds);
            // The binding paths resolve against the item because it becomes the BindingContext
            // below. The item's integer colour is converted to a Color.
            box.SetBinding(View.BackgroundColorProperty, "BackgroundColor", converter: new Converters.IntToColorConverter());
            box.SetBinding(Button.TextProperty, "Title");
            ToolTipEffect.SetToolTip(box, element.Tooltip);
            box.BindingContext = element;
            box.FontSize = 12;
            box.TextColor = Color.White;
            box.HorizontalTextAlignment = TextAlignment.Center;
            box.VerticalTextAlignment = TextAlignment.Center;
        }
        #endregion
    }
}
