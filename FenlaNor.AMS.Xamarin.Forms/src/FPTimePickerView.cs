/*
 * Adds an empty state, a placeholder, text alignment, padding and a single Font value to the
 * Xamarin.Forms time picker, as bindable properties. OnPropertyChanged keeps two groups in step:
 * Time with NullableTime, and FontSize, FontAttributes and FontFamily with Font. CallTimeSet lets
 * code outside the class raise TimeSet.
 */
using System;
using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    /// <summary>
    /// The time counterpart of FPDatePickerView. TimePicker always holds a Time, so NullableTime
    /// carries the empty state; while it is null the platform shows PlaceHolder instead of a time.
    /// </summary>
    public class FPTimePickerView : TimePicker
    {
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create("HorizontalTextAlignment", typeof(TextAlignment), typeof(FPTimePickerView), TextAlignment.Start, BindingMode.OneWay);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(FPTimePickerView), new Thickness(0, 0, 0, 0), BindingMode.OneWay);
        /// <summary>
        /// TwoWay by default, so a bound source gets the time the user picks without setting a
        /// mode. The default of null starts the picker empty.
        /// </summary>
        public static readonly BindableProperty NullableTimeProperty = BindableProperty.Create("NullableTime", typeof(TimeSpan?), typeof(FPTimePickerView), null, BindingMode.TwoWay);
        /// <summary>
        /// The text shown while NullableTime is null.
        /// </summary>
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create("PlaceHolder", typeof(string), typeof(FPTimePickerView), "-- : --", BindingMode.OneWay);
        public static readonly BindableProperty AllowNullProperty = BindableProperty.Create("AllowNull", typeof(bool), typeof(FPTimePickerView), false, BindingMode.OneWay);
        /// <summary>
        /// Starts as Font.Default and is rebuilt whenever FontSize, FontAttributes or FontFamily
        /// changes.
        /// </summary>
        public static readonly BindableProperty FontProperty = BindableProperty.Create("Font", typeof(Font), typeof(FPTimePickerView), Font.Default, BindingMode.OneWay);

        /// <summary>
        /// Raised by the platform picker once the user has chosen a time.
        /// </summary>
        public event EventHandler<EventArgs> TimeSet;

        public Font Font
        {
            get { return (Font)GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }

        public bool AllowNull
        {
            get { return (bool)GetValue(AllowNullProperty); }
            set { SetValue(AllowNullProperty, value); }
        }

        public TimeSpan? NullableTime
        {
            get { return (TimeSpan?)GetValue(NullableTimeProperty); }
            set { SetValue(NullableTimeProperty, value); }
        }

        public TextAlignment HorizontalTextAlignment
        {
            get { return (TextAlignment)GetValue(HorizontalTextAlignmentProperty); }
            set { SetValue(HorizontalTextAlignmentProperty, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// An event can be invoked only from inside its declaring class, so the platform side goes
        /// through this method to raise TimeSet.
        /// </summary>
        public void CallTimeSet()
        {
            TimeSet?.Invoke(this, new EventArgs());
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A chosen time is committed to NullableTime; a NullableTime set from code moves the
            // picker to it (which comes back here as a Time change with the same value).
            if (propertyName == TimeProperty.PropertyName)
            {
                // A null NullableTime never equals a TimeSpan, so the first Time change always
                // ends the empty state. For example, with NullableTime null and Time at 09:30,
                // NullableTime becomes 09:30.
                if (NullableTime != Time)
                {
                    NullableTime = Time;
                }
            }
            else if (propertyName == NullableTimeProperty.PropertyName)
            {
                // Setting NullableTime to null leaves Time as it is, because TimePicker cannot
                // hold null. The null check also keeps .Value from throwing.
                if (NullableTime != null && NullableTime.Value != Time)
                {
                    Time = NullableTime.Value;
                }
            }

            // Each branch changes one part of Font and keeps the others. For example, FontSize 18
            // gives Font.WithSize(18).
            if (propertyName == FontSizeProperty.PropertyName)
            {
                Font = Font.WithSize((double)FontSize);
            }
            else if (propertyName == FontAttributesProperty.PropertyName)
            {
                Font = Font.WithAttributes(FontAttributes);
            }
            else if (propertyName == FontFamilyProperty.PropertyName)
            {
                // The current size is read back so that a change of family keeps the size.
                Font = Font.OfSize(FontFamily, FontExtensions.GetSize(Font));
            }
        }
    }
}
