/*
 * Turns a bindable list into a row or column of tappable buttons that act as a single-choice
 * picker. Setting ItemsSource rebuilds one FPButtonView per item, styled from this view's font,
 * border and converter properties. Tapping a button, or setting SelectedItem, recolors every
 * button through the normal converters and then the chosen one through the selected converters.
 * The same pass rewrites each button's screen-reader description. Later changes to Font,
 * IsEnabled, TabIndex, FontAutoScalingEnabled and the layout size are pushed onto the buttons
 * already built.
 */
using FenlaNor.AMS.Xamarin.Forms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using AMSApp.Helpers;
using Xamarin.Forms;
using AMSApp.ViewModels;


namespace AMSApp.Renderers
{
    public class FPStackLayoutView : StackLayout, IListView
    {
        /// <summary>
        /// Pairs each generated button with the source item it stands for, so a selection can be
        /// matched back to its button and a click can report its item.
        /// </summary>
        private class ButtonItem
        {
            public Button Button { get; set; }
            public Object Item { get; set; }
        }
        /// <summary>
        /// Null until ItemsSource is first set; afterwards it holds one entry per child button, in
        /// ItemsSource order. Every update helper returns early or skips its work while it is null.
        /// </summary>
        private IEnumerable<ButtonItem> _buttonItems;

        public delegate void EventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised only from a button click, after the clicked item has been styled as selected.
        /// Setting SelectedItem from code or a binding restyles the buttons without raising it.
        /// </summary>
        public event EventHandler SelectedItemChanged;

        public object SelectedItem
        {
            get
            {
                return GetValue(SelectedItemProperty);
            }
            set
            {
                SetValue(SelectedItemProperty, value);
            }
        }


        public bool FontAutoScalingEnabled
        {
            get
            {
                return (bool)GetValue(FontAutoScalingEnabledProperty);
            }
            set
            {
                SetValue(FontAutoScalingEnabledProperty, value);
            }
        }

        public Font Font
        {
            get
            {
                return (Font)GetValue(FontProperty);
            }
            set
            {
                SetValue(FontProperty, value);
            }
        }
        public TextAlignment HorizontalTextAlignment
        {
            get
            {
                return (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            }
            set
            {
                SetValue(HorizontalTextAlignmentProperty, value);
            }
        }

        public  TextAlignment VerticalTextAlignment
        {
            get
            {
                return (TextAlignment)GetValue(VerticalTextAlignmentProperty);
            }
            set
            {
                SetValue(VerticalTextAlignmentProperty, value);
            }
        }
        public IList ItemsSource
        {
            get
            {
                return (IList)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        public Thickness ButtonMargin
        {
            get
            {
                return (Thickness)GetValue(ButtonMarginProperty);
            }
            set
            {
                SetValue(ButtonMarginProperty, value);
            }
        }
        public Color BorderColor
        {
            get
            {
                return (Color)GetValue(BorderColorProperty);
            }
            set
            {
                SetValue(BorderColorProperty, value);
            }
        }
        public int BorderWidth
        {
            get
            {
                return (int)GetValue(BorderWidthProperty);
            }
            set
            {
                SetValue(BorderWidthProperty, value);
            }
        }

        public IValueConverter BackgroundColorConverter
        {
            get
            {
                return (IValueConverter)GetValue(BackgroundColorConverterProperty);
            }
            set
            {
                SetValue(BackgroundColorConverterProperty, value);
            }
        }

        public IValueConverter ForegroundColorConverter
        {
            get
            {
                return (IValueConverter)GetValue(ForegroundColorConverterProperty);
            }
            set
            {
                SetValue(ForegroundColorConverterProperty, value);
            }
        }

        public IValueConverter SelectedBackgroundColorConverter
        {
            get
            {
                return (IValueConverter)GetValue(SelectedBackgroundColorConverterProperty);
            }
            set
            {
                SetValue(SelectedBackgroundColorConverterProperty, value);
            }
        }

        public IValueConverter SelectedForegroundColorConverter
        {
            get
            {
                return (IValueConverter)GetValue(SelectedForegroundColorConverterProperty);
            }
            set
            {
                SetValue(SelectedForegroundColorConverterProperty, value);
            }
        }

        public IValueConverter TextConverter
        {
            get
            {
                return (IValueConverter)GetValue(TextConverterProperty);
            }
            set
            {
                SetValue(TextConverterProperty, value);
            }
        }


        #region Bindable Properties
        public static readonly BindableProperty ButtonMarginProperty = BindableProperty.Create("ButtonMargin", typeof(Thickness), typeof(FPStackLayoutView), new Thickness(0,0,0,0), BindingMode.OneWay);

        public static readonly BindableProperty FontProperty =BindableProperty.Create("Font", typeof(Font), typeof(FPStackLayoutView), default(Font), BindingMode.TwoWay, null, OnFontChanged);

        /// <summary>
        /// The change callback rebuilds all buttons. BorderColor, BorderWidth, ButtonMargin,
        /// HorizontalTextAlignment and TextConverter are read only during that rebuild, so they
        /// must be set before ItemsSource to reach the buttons.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IList), typeof(FPStackLayoutView), null, BindingMode.OneWay, null, OnItemsSourceChanged);

        public static readonly BindableProperty BackgroundColorConverterProperty = BindableProperty.Create("BackgroundColorConverter", typeof(IValueConverter), typeof(FPStackLayoutView), default(IValueConverter), BindingMode.TwoWay);

        public static readonly BindableProperty BorderColorProperty =BindableProperty.Create("BorderColor", typeof(Color), typeof(FPStackLayoutView), Color.Transparent, BindingMode.TwoWay);

        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create("BorderWidth", typeof(int), typeof(FPStackLayoutView), 0, BindingMode.TwoWay);

        public static readonly BindableProperty ForegroundColorConverterProperty =BindableProperty.Create("ForegroundColorConverter", typeof(IValueConverter), typeof(FPStackLayoutView), default(IValueConverter), BindingMode.TwoWay);

        public static readonly BindableProperty SelectedBackgroundColorConverterProperty =BindableProperty.Create("SelectedBackgroundColorConverter", typeof(IValueConverter), typeof(FPStackLayoutView), default(IValueConverter), BindingMode.TwoWay);

        public static readonly BindableProperty SelectedForegroundColorConverterProperty =BindableProperty.Create("SelectedForegroundColorConverter", typeof(IValueConverter), typeof(FPStackLayoutView), default(IValueConverter), BindingMode.TwoWay);

        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create("HorizontalTextAlignment", typeof(TextAlignment), typeof(FPStackLayoutView), TextAlignment.Center, BindingMode.OneWay);

        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create("VerticalTextAlignment", typeof(TextAlignment), typeof(FPStackLayoutView), TextAlignment.Center, BindingMode.OneWay);

        public static readonly BindableProperty TextConverterProperty =BindableProperty.Create("TextConverter", typeof(IValueConverter), typeof(FPStackLayoutView), default(IValueConverter), BindingMode.TwoWay);

        /// <summary>
        /// TwoWay, so a click that sets SelectedItem writes the item back to the bound source.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(object), typeof(FPStackLayoutView), null, BindingMode.TwoWay, null, OnSelectedItemChanged);

        /// <summary>
        /// Defaults to true. Each new button copies the current value during a rebuild, and the
        /// change callback applies it to the existing children.
        /// </summary>
        public static readonly BindableProperty FontAutoScalingEnabledProperty = BindableProperty.Create("FontAutoScalingEnabled", typeof(bool), typeof(FPStackLayoutView), true, BindingMode.TwoWay, null, OnFontAutoScalingEnabledChanged);

        #endregion

        #region Property Changed/EventArg
        /// <summary>
        /// Forwards IsEnabled and TabIndex changes on the layout to every generated button, because
        /// the buttons are separate views that do not take these values from their parent.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsEnabledProperty.PropertyName)
            {
                UpdateIsEnabled();
            }
            if (propertyName == TabIndexProperty.PropertyName)
            {
                UpdateButtonTabIndices();
            }
        }

        /// <summary>
        /// Every button gets the same tab index as the layout itself.
        /// </summary>
        private void UpdateButtonTabIndices()
        {
            if (_buttonItems != null)
                _buttonItems.ForEach(x => x.Button.SetTabIndex(TabIndex));
        }

        /// <summary>
        /// Recomputes button sizes whenever the layout is given new bounds, since the per-button
        /// size depends on the allocated width or height.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            SetButtonFramesOniOSAndAndroidXamarin(this);
        }

        private void UpdateIsEnabled()
        {
            if (_buttonItems != null)
            {
                foreach (var item in _buttonItems)
                {
                    item.Button.IsEnabled = this.IsEnabled;
                }
            }
        }

        /// <summary>
        /// A null value is ignored, so clearing SelectedItem leaves the previous button colors and
        /// descriptions as they were. The event is not raised on this path.
        /// </summary>
        static void OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            FPStackLayoutView picker = bindable as FPStackLayoutView;
            if (newvalue != null && picker._buttonItems != null)
            {
                SetSelected(picker, newvalue, picker._buttonItems,false);
            }
        }

        /// <summary>
        /// The new value is cast to bool before the null check, and the property getter is then
        /// read back for each child. Both give the same new value.
        /// </summary>
        static void OnFontAutoScalingEnabledChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            FPStackLayoutView picker = bindable as FPStackLayoutView;
            bool isFontEnabled = (bool)newvalue;
            if (newvalue != null)
            {
                var _accessibilityProperties = AMSApp.Helpers.Resolver.Resolve<IFPAccessibilityProperties>();
                picker.Children.ForEach(x =>
                {
                    if (x is View)
                    {
                        var temp = x;
                        _accessibilityProperties.SetFontAutoScalingEnabled(temp, picker.FontAutoScalingEnabled);
                    }
                });
            }
        }

        /// <summary>
        /// Splits the layout's length along its orientation evenly between the buttons and
        /// subtracts BorderWidth from each share. For example, Height 120 with 3 buttons and
        /// BorderWidth 2 gives each button a HeightRequest of 38. The method does nothing until the
        /// view has a positive size. With an empty list, the loop has nothing to size.
        /// </summary>
        private static void SetButtonFramesOniOSAndAndroidXamarin(FPStackLayoutView picker)
        {
            if (picker._buttonItems == null)
                return;
            if (picker.Orientation == StackOrientation.Vertical)
            {
                if (picker.Height>0)
                {
                    var buttonHeight = picker.Height / picker._buttonItems.Count();
                    foreach (var item in picker._buttonItems)
                    {
                        item.Button.HeightRequest = buttonHeight-picker.BorderWidth;
                    }
                }
            }
            else
            {

                if (picker.Width>0)
                {
                    var buttonWidth = picker.Width / picker._buttonItems.Count();
                    foreach (var item in picker._buttonItems)
                    {
                        item.Button.WidthRequest = buttonWidth-picker.BorderWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Applies a Font change to the buttons that already exist. Buttons created later pick up
        /// Font during the rebuild.
        /// </summary>
        static void OnFontChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            FPStackLayoutView picker = bindable as FPStackLayoutView;
            var _font = (Font)newvalue;
            if (picker != null)
            {
                OnFontChanged(picker, _font);
            }
        }
        static void OnFontChanged(FPStackLayoutView picker, Font newvalue)
        {
            if (picker._buttonItems!=null)
            {
                foreach (var item in picker._buttonItems)
                {
                    item.Button.SetFont(newvalue);
                }
            }
        }
        public static void SetBackgroundColor(Button button, Color color)
        {
            button.BackgroundColor = color;
        }
        /// <summary>
        /// Runs in two passes. The first pass resets every button to its unselected colors and its
        /// "Unselected" description. The second pass styles the button whose item matches
        /// selectedItem. Items are matched with object ==, which is reference equality, so a boxed
        /// value or an equal but separate object finds no button. In that case SelectedItem is left
        /// unchanged and no event is raised.
        /// </summary>
        static void SetSelected(FPStackLayoutView picker, object selectedItem, IEnumerable<ButtonItem> buttonItems, bool raiseChangeEvent)
        {
            foreach (var item in buttonItems)
            {
                // A converter result is cast straight to Color here, so a converter used with this
                // view must return a Color.
                if (picker.BackgroundColorConverter != null)
                {
                    var _backgroundColor = picker.BackgroundColorConverter.Convert(item.Item, typeof(Color), null, System.Globalization.CultureInfo.CurrentUICulture);
                    SetBackgroundColor(item.Button, (Color)_backgroundColor);
                }
                if (picker.ForegroundColorConverter != null)
                {
                    var _foregroundColor = picker.ForegroundColorConverter.Convert(item.Item, typeof(Color), null, System.Globalization.CultureInfo.CurrentUICulture);
                    item.Button.TextColor = (Color)_foregroundColor;
                }
                SetButtonAccessibilityName(item, false);
            }

            Button selectedButton = null;
            var tempButtonItem = buttonItems.Where(x => x.Item == selectedItem).FirstOrDefault();
            if (tempButtonItem != null)
            {
                selectedButton = tempButtonItem.Button;
                SetButtonAccessibilityName(tempButtonItem, true);
            }

            if (selectedButton != null)
            {
                // On a click, this assignment fires OnSelectedItemChanged, which reruns this
                // method with raiseChangeEvent false. The inner call's own SelectedItem assignment
                // is then unchanged and stops the recursion. After that, this call applies the
                // selected colors and raises the event once.
                picker.SelectedItem = selectedItem;
                if (picker.SelectedBackgroundColorConverter != null)
                {
                    var _selectedBackgroundColor = picker.SelectedBackgroundColorConverter.Convert(selectedItem, typeof(Color), null, System.Globalization.CultureInfo.CurrentUICulture);
                    SetBackgroundColor(selectedButton, (Color)_selectedBackgroundColor);
                }
                if (picker.SelectedForegroundColorConverter != null)
                {
                    var _selectedForegroundColor = picker.SelectedForegroundColorConverter.Convert(selectedItem, typeof(Color), null, System.Globalization.CultureInfo.CurrentUICulture);
                    selectedButton.TextColor = (Color)_selectedForegroundColor;
                }
                if (picker.SelectedItemChanged != null && raiseChangeEvent)
                {
                    picker.SelectedItemChanged(picker, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Builds the text a screen reader announces: the button text prefixed with "Selected, " or
        /// "Unselected, ", in the manner of a radio button.
        /// </summary>
        private static string GetRadioButtonAccessibilityName(bool isChecked, string buttonText)           
        {
            if (!isChecked)
                return "Unselected, " + buttonText;
            return "Selected, " + buttonText; 
        }

        private static void SetButtonAccessibilityName(ButtonItem tempButtonItem,bool isSelected)
        {
            string accessibilityName = GetRadioButtonAccessibilityName(isSelected, tempButtonItem.Button.Text );
            Resolver.Resolve<IFPAccessibilityProperties>().SetDescription(tempButtonItem.Button, accessibilityName);
        }

        /// <summary>
        /// Accepts any IEnumerable value. A value that is not enumerable is passed on as null,
        /// which clears all buttons.
        /// </summary>
        static void OnItemsSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            FPStackLayoutView picker = bindable as FPStackLayoutView;
            var _newvalue = newvalue as IEnumerable;
            if (picker != null)
            {
                OnItemsSourceChanged(picker, _newvalue);
            }
        }
        /// <summary>
        /// Replaces all children with freshly configured buttons and then brings their
        /// accessibility state, tab index, enabled state and size into line with the layout. The
        /// whole body sits inside a catch-all. If an exception is thrown partway through, the
        /// children added so far stay in place, and _buttonItems keeps its previous list because it
        /// is assigned only after the loop.
        /// </summary>
        static void OnItemsSourceChanged(FPStackLayoutView picker, IEnumerable newvalue)
        {
            try
            {
                var _accessibilityProperties = AMSApp.Helpers.Resolver.Resolve<IFPAccessibilityProperties>();
                // Leaves a 1-unit gap between neighbouring buttons.
                // SetButtonFramesOniOSAndAndroidXamarin does not subtract this gap.
                picker.Spacing = 1;
                picker.Children.Clear();
                var _buttonItems = new List<ButtonItem>();
                if (newvalue != null)
                {
         
                    foreach (var item in newvalue)
                    {
                        var button = new FPButtonView();

                        button.CornerRadius = 0;
                        button.BorderColor = picker.BorderColor;
                        button.BorderWidth = picker.BorderWidth;
                       
                        _buttonItems.Add(new ButtonItem { Button = button, Item = item });
                        button.SetFont(picker.Font);
                        button.HorizontalTextAlignment = picker.HorizontalTextAlignment;

                        
                        button.Padding = picker.ButtonMargin;
                        // The handler captures this item and reads picker._buttonItems when it
                        // runs, so a click always styles the current list of buttons.
                        button.Clicked += (sender, e) =>
                        {
                            SetSelected(picker, item, picker._buttonItems,true);
                        };

                        // Only the unselected converters run during a rebuild. The selected colors
                        // appear once SetSelected runs, either from a click or from a later
                        // SelectedItem change.
                        if (picker.BackgroundColorConverter != null)
                        {
                            var _backgroundColor = picker.BackgroundColorConverter.Convert(item, typeof(Color), null, System.Globalization.CultureInfo.CurrentUICulture);
                            SetBackgroundColor(button, (Color)_backgroundColor);
                        }

                        if (picker.ForegroundColorConverter != null)
                        {
                            var _foregroundColor = picker.ForegroundColorConverter.Convert(item, typeof(Color), null, System.Globalization.CultureInfo.CurrentUICulture);
                            // Unlike the background result, a foreground result that is not a
                            // Color is skipped rather than cast.
                            if (_foregroundColor is Color)
                            {
                                button.TextColor = (Color)_foregroundColor;
                            }
                        }

                        // A null or empty converter result leaves the button's text unset.
                        if (picker.TextConverter != null)
                        {
                            var text = picker.TextConverter.Convert(item, typeof(string), null, System.Globalization.CultureInfo.CurrentUICulture);
                            if (text != null && !string.IsNullOrEmpty(text.ToString()))
                                button.Text = text.ToString();
                        }

                        _accessibilityProperties.SetFontAutoScalingEnabled(button, picker.FontAutoScalingEnabled);
                        picker.Children.Add(button);
                    }
                }

         
                picker._buttonItems = _buttonItems;

                if (picker._buttonItems != null)
                {
                    // The description marks the button whose item is the current SelectedItem, by
                    // reference. Each button is also placed in the accessibility tree so screen
                    // readers reach it.
                    picker._buttonItems.ForEach(x =>
                    {
                        //set the accessibility name and selected status for screen readers.
                        SetButtonAccessibilityName(x, picker.SelectedItem == x.Item);
                        AutomationProperties.SetIsInAccessibleTree(x.Button, true);
                    });
                }

                // These run after the new list is stored, because each one reads
                // picker._buttonItems.
                picker.UpdateButtonTabIndices();
                picker.UpdateIsEnabled();
                SetButtonFramesOniOSAndAndroidXamarin(picker);
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// Resolved when each instance is constructed, so the resolver must already be able to
        /// supply IFPAccessibilityProperties at that point.
        /// </summary>
        private IFPAccessibilityProperties _accessibilityProperties =  AMSApp.Helpers.Resolver.Resolve<IFPAccessibilityProperties>();

    }
}
