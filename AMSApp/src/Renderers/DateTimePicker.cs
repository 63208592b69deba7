/*
 * Shows a date and time as formatted text in a label, with a hidden date picker and a zero-height
 * time picker stacked below it. Tapping opens the date picker. Setting a date focuses the time
 * picker, and the chosen date and time are merged into the bound value. The value is kept in
 * DateTime, or in NullableDateTime when AllowNull is true. Whenever either of these changes,
 * DTPropertyChanged copies the value into both child pickers with their DateSet and TimeSet
 * handlers detached, then reattaches them.
 */
using AMSApp.Extensions;
using AMSApp.Helpers;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace AMSApp.Renderers
{
    public class DateTimePicker : StackLayout, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Resolved once per picker; used to post picker work to the main thread and to tell
        /// Android from other platforms in OnFocus.
        /// </summary>
        readonly IFPDevice _device = Resolver.Resolve<IFPDevice>();
        /// <summary>
        /// Static field shared by all pickers; DateTime defaults to the moment each picker is
        /// created, not zero.
        /// </summary>
        public static readonly BindableProperty DateTimeProperty = BindableProperty.Create("DateTime", typeof(System.DateTime), typeof(DateTimePicker), System.DateTime.Now, BindingMode.TwoWay, propertyChanged: DTPropertyChanged, defaultValueCreator: b => System.DateTime.Now);

        /// <summary>
        /// Never shown; it is opened only through Focus or SetFocusAndroid, and its DateSet event
        /// drives OnDateSet.
        /// </summary>
        public FPDatePickerView _datePicker { get; private set; } = new FPDatePickerView
        {
            IsVisible = false,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };

        /// <summary>
        /// Visible but with zero height, so it takes no room in the stack; OnDateSet focuses it and
        /// its TimeSet event drives OnTimeSet.
        /// </summary>
        public FPTimePickerView _timePicker { get; private set; } = new FPTimePickerView
        {
            IsVisible = true,
            HeightRequest = 0,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };

        /// <summary>
        /// The only visible part; Text, FontFamily, Font, FontSize, TextColor and FontAttributes
        /// all read and write this label.
        /// </summary>
        private ExtendedLabel _entry = new ExtendedLabel()
        {
            VerticalTextAlignment = TextAlignment.Center,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.Start,
            BackgroundColor = Color.Transparent
        };

        public DateTimePicker()
        {
            Spacing = 0;
            // With the iOS-specific update mode set to WhenFinished, the pickers commit a value
            // only once the user finishes choosing.
            TimePickerExtensions.SetUpdateMode(_timePicker, UpdateMode.WhenFinished);
            DatePickerExtensions.SetUpdateMode(_datePicker, UpdateMode.WhenFinished);
            _datePicker.Date = System.DateTime.Now.Date;
            _datePicker.NullableDate = System.DateTime.Now.Date;
            Orientation = StackOrientation.Vertical;
            // With the context set to itself, the child bindings below resolve "Date", "Time" and
            // "NullableDate" against this control's own properties.
            BindingContext = this;
            Children.Add(_entry);
            Children.Add(_datePicker);
            Children.Add(_timePicker);
            _datePicker.SetBinding(Xamarin.Forms.DatePicker.DateProperty, "Date");
            _timePicker.SetBinding(Xamarin.Forms.TimePicker.TimeProperty, "Time");
            _datePicker.SetBinding(FPDatePickerView.NullableDateProperty, "NullableDate");
            // Focusing the date picker refreshes the label from the stored value.
            _datePicker.Focused += (object s, FocusEventArgs a) =>
            {
                UpdateEntryText();
            };

            // A tap elsewhere on the stack focuses the date picker directly, while a tap on the
            // label goes through OnFocus, which picks a platform-specific focus call.
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(execute: () =>
                {
                    _datePicker.Focus();
                })
            });

            _entry.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(execute: () =>
                {
                    OnFocus();
                })
            });

            BindHandlers();
        }

        /// <summary>
        /// Builds the label text from NullableDateTime when AllowNull is true and from DateTime
        /// otherwise. A null value gives an empty label rather than a formatted default.
        /// </summary>
        private void UpdateEntryText()
        {
            if (AllowNull)
            {
                if (NullableDateTime.HasValue)
                {
                    Text = NullableDateTime.Value.ToString(StringFormat);
                }
                else
                {
                    Text = string.Empty;
                }
            }
            else
            {
                Text = DateTime.ToString(StringFormat);
            }
        }

        public string Text
        {
            get { return _entry.Text; }
            set { _entry.Text = value; }
        }

        public string FontFamily
        {
            get { return _entry.FontFamily; }
            set { _entry.FontFamily = value; }
        }

        public Font Font
        {
            get { return _entry.LabelFont; }
            set { _entry.LabelFont = value; }
        }

        public double FontSize
        {
            get { return _entry.FontSize; }
            set { _entry.FontSize = value; }
        }

        public Color TextColor
        {
            get { return _entry.TextColor; }
            set { _entry.TextColor = value; }
        }

        public FontAttributes FontAttributes
        {
            get { return _entry.FontAttributes; }
            set { _entry.FontAttributes = value; }
        }

        private string _stringFormat { get; set; }
        public string StringFormat
        {
            // When no format has been set, the default "dd/MM/yyyy HH:mm" gives day/month/year and
            // then a 24-hour time, for example "07/03/…" followed by "14:05".
            get { return _stringFormat ?? "dd/MM/yyyy HH:mm"; }
            set { _stringFormat = value; }
        }

        public System.DateTime DateTime
        {
            get { return (System.DateTime)GetValue(DateTimeProperty); }
            set
            {
                // SetValue runs DTPropertyChanged when the value differs from the current one, and
                // that handler resyncs the label and both child pickers.
                SetValue(DateTimeProperty, value);
                OnPropertyChanged(nameof(DateTime));
            }
        }

        /// <summary>
        /// Shares DTPropertyChanged with DateTimeProperty, so either property change resyncs the
        /// label and the pickers.
        /// </summary>
        public static readonly BindableProperty NullableDateTimeProperty = BindableProperty.Create("NullableDateTime", typeof(System.DateTime?), typeof(DateTimePicker), null, BindingMode.TwoWay, propertyChanged: DTPropertyChanged);
        public System.DateTime? NullableDateTime
        {
            get { return (System.DateTime?)GetValue(NullableDateTimeProperty); }
            set
            {
                SetValue(NullableDateTimeProperty, value);
                OnPropertyChanged(nameof(NullableDateTime));
            }
        }

        public System.TimeSpan Time
        {
            get
            {
                // When AllowNull is true and no value is stored, this reports midnight (zero
                // ticks) rather than failing.
                if (AllowNull)
                {
                    if (NullableDateTime.HasValue)
                        return NullableDateTime.Value.TimeOfDay;
                    return System.TimeSpan.FromTicks(0);
                }
                else return DateTime.TimeOfDay;
            }
            set
            {
                // Replaces only the time of day and keeps the stored date. For example, a stored
                // 09:30 with value 14:05 gives that same date at 14:05. When AllowNull is true and
                // nothing is stored, the time is dropped because there is no date to attach it to.
                if (AllowNull)
                {
                    if (NullableDateTime.HasValue)
                        NullableDateTime = new System.DateTime(NullableDateTime.Value.Date.Ticks).AddTicks(value.Ticks);
                }
                else
                    DateTime = new System.DateTime(DateTime.Date.Ticks).AddTicks(value.Ticks);
            }
        }

        /// <summary>
        /// Always works on DateTime, even when AllowNull is true.
        /// </summary>
        public System.DateTime Date
        {
            get { return DateTime.Date; }
            set
            {
                var dt = value.Date;
                // Keeps the current time of day: the new date at midnight plus the old TimeOfDay
                // ticks.
                DateTime = dt.AddTicks(DateTime.TimeOfDay.Ticks);
            }
        }

        public System.DateTime? NullableDate
        {
            get
            {
                var date = NullableDateTime;
                if (date == null)
                    return null;
                return date.GetValueOrDefault().Date;
            }
            set
            {
                // Null clears the whole value. A first date starts at midnight, and a later date
                // keeps the existing time of day.
                if (value == null)
                    NullableDateTime = null;
                else
                {
                    if (NullableDateTime == null)
                        NullableDateTime = value.Value.Date;
                    else NullableDateTime = value.Value.Date.AddTicks(NullableDateTime.Value.TimeOfDay.Ticks);
                }
            }
        }

        public static readonly BindableProperty AllowNullProperty = BindableProperty.Create("AllowNull", typeof(bool), typeof(DateTimePicker), false, BindingMode.OneWay, propertyChanged: AllowNullPropertyChanged);

        /// <summary>
        /// Only the date picker can be cleared; the time picker's AllowNull is always forced to
        /// false, both here and in the AllowNull setter.
        /// </summary>
        private static void AllowNullPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (DateTimePicker)bindable;
            picker._datePicker.AllowNull = (bool)newValue;
            picker._timePicker.AllowNull = false;
        }
        public bool AllowNull
        {
            get { return (bool)GetValue(AllowNullProperty); }
            set
            {
                SetValue(AllowNullProperty, value);
                _datePicker.AllowNull = value;
                _timePicker.AllowNull = false;
            }
        }

        /// <summary>
        /// The order matters. The label is refreshed, then the handlers are detached, the value is
        /// written into the child pickers, and finally the handlers are reattached, so this resync
        /// does not run OnDateSet or OnTimeSet.
        /// </summary>
        private static void DTPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var display = bindable as DateTimePicker;
            display.UpdateEntryText();
            display.UnbindHandlers();
            if (display.AllowNull)
            {
                display._datePicker.NullableDate = display.NullableDateTime?.Date;
                display._timePicker.NullableTime = display.NullableDateTime?.TimeOfDay;
            }
            else
            {
                display._datePicker.Date = display.DateTime.Date;
                display._timePicker.Time = display.DateTime.TimeOfDay;
            }
            display.BindHandlers();
        }

        private void OnTimeSet(object sender, System.EventArgs e)
        {
            // Goes through the Time setter, so the time is merged into the stored date, and it is
            // dropped when AllowNull is true and no date is stored.
            Time = _timePicker.Time;
            _timePicker.Unfocus();
            UpdateEntryText();
        }

        private void OnDateSet(object sender, System.EventArgs e)
        {
            // Posted to the main thread. When AllowNull is true, a cleared date stores null and
            // does not open the time picker; otherwise the time picker is focused and the picked
            // date is stored.
            _device.BeginInvokeOnMainThread(() =>
            {
                if (AllowNull)
                {
                    if (_datePicker.NullableDate.HasValue)
                    {
                        _timePicker.Focus();
                    }
                    NullableDate = _datePicker.NullableDate;
                }
                else
                {
                    _timePicker.Focus();
                    Date = _datePicker.Date;
                }
                UpdateEntryText();
            });
        }

        internal void BindHandlers()
        {
            // Removing before adding keeps each handler attached at most once, however many times
            // this runs; removing a handler that is not attached does nothing.
            _timePicker.TimeSet -= OnTimeSet;
            _datePicker.DateSet -= OnDateSet;
            _timePicker.TimeSet += OnTimeSet;
            _datePicker.DateSet += OnDateSet;
        }

        internal void UnbindHandlers()
        {
            _timePicker.TimeSet -= OnTimeSet;
            _datePicker.DateSet -= OnDateSet;
        }

        /// <summary>
        /// On Android the date picker is opened with SetFocusAndroid; every other platform uses the
        /// plain Focus call.
        /// </summary>
        private void OnFocus()
        {
            _device.BeginInvokeOnMainThread(() =>
            {
                if (_device.RuntimePlatform == _device.Android)
                {
                    _datePicker.SetFocusAndroid();
                }
                else
                {
                    _datePicker.Focus();
                }
            });
        }
    }
}
