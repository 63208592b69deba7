/*
 * A DatePicker that can hold no date: the nullable NullableDate mirrors Date, and while it is null
 * the Format is replaced by the PlaceHolder text, so the placeholder shows instead of a date. The
 * real format is stored in _originalFormat the first time it is replaced and is restored once a
 * date is set again. OnPropertyChanged links the two properties both ways: a new Date, or a focus
 * loss while today's date is shown, copies Date into NullableDate, and a new NullableDate is
 * written back into Date. The two events are raised only when callers invoke SetFocusAndroid or
 * CallDateSet.
 */
using System;
using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    public class FPDatePickerView : DatePicker
    {
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create("HorizontalTextAlignment", typeof(TextAlignment), typeof(FPDatePickerView), TextAlignment.Start, BindingMode.OneWay);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(FPDatePickerView), new Thickness(0, 0, 0, 0), BindingMode.OneWay);
        /// <summary>
        /// TwoWay, so a picked date flows back to the bound source; the default null means the
        /// placeholder appears once UpdateDate first runs.
        /// </summary>
        public static readonly BindableProperty NullableDateProperty = BindableProperty.Create("NullableDate", typeof(DateTime?), typeof(FPDatePickerView), null, BindingMode.TwoWay);
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create("PlaceHolder", typeof(string), typeof(FPDatePickerView), "/ . / . /", BindingMode.OneWay);
        public static readonly BindableProperty AllowNullProperty = BindableProperty.Create("AllowNull", typeof(bool), typeof(FPDatePickerView), false, BindingMode.OneWay);
        public static readonly BindableProperty FontProperty = BindableProperty.Create("Font", typeof(Font), typeof(FPDatePickerView), Font.Default, BindingMode.OneWay);

        /// <summary>
        /// Holds the format to restore when a date comes back; it is only assigned while null, so
        /// it keeps the first Format seen before any placeholder swap.
        /// </summary>
        public string _originalFormat;

        public event EventHandler<EventArgs> DateSet;

        public event EventHandler<EventArgs> AndroidSetFocus;

        public FPDatePickerView()
        {
            // Short date pattern, the same pattern OnPropertyChanged uses to compare Date with
            // today's date.
            Format = "d";
        }

        public void SetFocusAndroid()
        {
            AndroidSetFocus?.Invoke(this, new EventArgs());
        }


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

        public DateTime? NullableDate
        {
            get { return (DateTime?)GetValue(NullableDateProperty); }
            // Bindings set the value through the bindable property and bypass this setter, which
            // is why OnPropertyChanged also handles NullableDateProperty.
            set { SetValue(NullableDateProperty, value); UpdateDate(); }
        }

        public void CallDateSet()
        {
            DateSet?.Invoke(this, new EventArgs());
        }

        void UpdateDate()
        {
            // Example: with Format "d" and NullableDate null, Format becomes the placeholder and
            // "d" is kept in _originalFormat; setting a date later puts "d" back.
            if (NullableDate != null)
            {
                if (_originalFormat != null)
                {
                    Format = _originalFormat;
                }
            }
            else
            {
                if (_originalFormat == null)
                {
                    _originalFormat = Format;
                }
                Format = PlaceHolder;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The format is captured before UpdateDate can replace it, and the placeholder for a
            // null NullableDate is applied here, because the default null raises no change on its
            // own.
            if (BindingContext != null)
            {
                if (_originalFormat == null)
                {
                    _originalFormat = Format;
                }

                UpdateDate();
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Setting Date to the value it already holds raises no change, so picking today's date
            // on a picker that already shows today would not be noticed here; the focus-loss check
            // covers that case by comparing short date strings. As a result, any focus loss while
            // today's date is shown also fills NullableDate.
            if (propertyName == DateProperty.PropertyName || (propertyName == IsFocusedProperty.PropertyName && !IsFocused && this.Date.ToString("d") == DateTime.Now.ToString("d")))
            {
                AssignValue();
            }

            if (propertyName == NullableDateProperty.PropertyName)
            {
                if (NullableDate != null)
                {
                    // Writing Date triggers the DateProperty branch above, which copies Date back
                    // into NullableDate; that value is equal, so no further change is raised and
                    // the cycle stops.
                    Date = NullableDate.Value;
                    // When the date is today, Date may already have held it, so neither the Date
                    // change nor the UpdateDate it brings took place; this call restores the real
                    // format in that case.
                    if (Date.ToString(_originalFormat) == DateTime.Now.ToString(_originalFormat))
                    {
                        UpdateDate();
                    }
                }
                else
                {
                    UpdateDate();
                }
            }

            if (propertyName == FontSizeProperty.PropertyName)
            {
                // Same Font synchronisation as in ExtendedLabel, applied to the picker's own Font
                // property.
                Font = Font.WithSize((double)FontSize);
            }
            else if (propertyName == FontAttributesProperty.PropertyName)
            {
                Font = Font.WithAttributes(FontAttributes);
            }
            else if (propertyName == FontFamilyProperty.PropertyName)
            {
                Font = Font.OfSize(FontFamily, FontExtensions.GetSize(Font));
            }
        }

        public void CleanDate()
        {
            // Clears the selection so the placeholder is shown; Date itself keeps its last value.
            NullableDate = null;
            UpdateDate();
        }

        public void AssignValue()
        {
            // Copies the picker's current Date into NullableDate and restores the real format.
            NullableDate = Date;
            UpdateDate();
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
    }
}
