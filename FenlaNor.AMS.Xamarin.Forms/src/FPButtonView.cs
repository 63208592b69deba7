/*
 * A Button that carries text alignment and line-break settings as bindable properties, plus a
 * helper that turns a Thickness into a single border width. Both alignments default to centered
 * and line breaking defaults to word wrap, and the constructor starts every instance with a border
 * width of zero.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    public class FPButtonView : Button, ITextView
    {
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create("HorizontalTextAlignment", typeof(TextAlignment), typeof(FPButtonView), TextAlignment.Center, BindingMode.OneWay);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create("VerticalTextAlignment", typeof(TextAlignment), typeof(FPButtonView), TextAlignment.Center, BindingMode.OneWay);
        public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create("LineBreakMode", typeof(LineBreakMode), typeof(FPButtonView), LineBreakMode.WordWrap, BindingMode.OneWay);

        public FPButtonView()
        {
            BorderWidth = 0;
        }

        /// <summary>
        /// Returns the shared side value, rounded by Convert.ToInt32 with halves going to the even
        /// number, but only when all four sides are equal; otherwise it returns 0. For example,
        /// Thickness(2.5) gives 2, Thickness(3.5) gives 4 and Thickness(1, 2, 1, 2) gives 0, while
        /// a side outside the int range throws OverflowException.
        /// </summary>
        public static int ToBorderWidth(Thickness value)
        {
            var intThickness = 0;
            if (value.Top == value.Bottom && value.Top == value.Left && value.Top == value.Right)
            {
                intThickness = Convert.ToInt32(value.Top);
            }
            return intThickness;
        }

        public TextAlignment HorizontalTextAlignment
        {
            get { return (TextAlignment)GetValue(HorizontalTextAlignmentProperty); }
            set { SetValue(HorizontalTextAlignmentProperty, value); }
        }

        public LineBreakMode LineBreakMode
        {
            get { return (LineBreakMode)GetValue(LineBreakModeProperty); }
            set { SetValue(LineBreakModeProperty, value); }
        }

        public TextAlignment VerticalTextAlignment
        {
            get { return (TextAlignment)GetValue(VerticalTextAlignmentProperty); }
            set { SetValue(VerticalTextAlignmentProperty, value); }
        }
    }
}
