/*
 * Holds the settings for a line with a marker: line height, marker size, background color, border
 * color and border thickness. Only the background color is public; the other values are internal
 * properties backed by private property fields. ApplyProperties merges in the values another style
 * of this type set explicitly, and Clone copies all five values into a new instance.
 */
using System.Linq.Expressions;
using DevExpress.XamarinForms.Core.Internal;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Scheduler {
    public class TimeIndicatorStyle : ItemStyle {
        /// <summary>
        /// Only BackgroundColorProperty is exposed. This field and the other private ones mean
        /// outside code reaches those values only through the internal properties.
        /// </summary>
        static readonly BindableProperty LineHeightProperty;
        public static readonly BindableProperty BackgroundColorProperty;
        static readonly BindableProperty BorderColorProperty;
        static readonly BindableProperty BorderThicknessProperty;
        static readonly BindableProperty MarkerSizeProperty;
        static TimeIndicatorStyle() {
            BackgroundColorProperty = BindingUtils.Instance.CreateBindableProperty<TimeIndicatorStyle, Color>(o => o.BackgroundColor, DevExpress.Utils.DXColor.Default);
            LineHeightProperty = BindingUtils.Instance.CreateBindableProperty<TimeIndicatorStyle, double>(o => o.LineHeight, 1d);
            // With nothing assigned, an instance reports LineHeight 1 and MarkerSize 8 by 14 from
            // these defaults. Because none of its values is set, using it as an ApplyProperties
            // source changes nothing.
            MarkerSizeProperty = BindingUtils.Instance.CreateBindableProperty<TimeIndicatorStyle, Size>(o => o.MarkerSize, new Size(8d, 14d));
            BorderColorProperty = BindingUtils.Instance.CreateBindableProperty<TimeIndicatorStyle, Color>(o => o.BorderColor, DevExpress.Utils.DXColor.Default);
            BorderThicknessProperty = BindingUtils.Instance.CreateBindableProperty<TimeIndicatorStyle, Thickness>(o => o.BorderThickness, new Thickness());
        }
        public TimeIndicatorStyle() { }
        public Color BackgroundColor {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }
        internal Size MarkerSize {
            get { return (Size)GetValue(MarkerSizeProperty); }
            set { SetValue(MarkerSizeProperty, value); }
        }
        internal double LineHeight {
            get { return (double)GetValue(LineHeightProperty); }
            set { SetValue(LineHeightProperty, value); }
        }
        internal Color BorderColor {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }
        internal Thickness BorderThickness {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }
        /// <summary>
        /// A null source or one of another type is ignored. Otherwise each of the five values is
        /// copied only if the source set it, so the source's defaults never overwrite local values.
        /// </summary>
        protected internal override void ApplyProperties(ItemStyle style) {
            TimeIndicatorStyle timeIndicatorStyle = style as TimeIndicatorStyle;
            if(timeIndicatorStyle == null)
                return;
            if(timeIndicatorStyle.IsSet(LineHeightProperty))
                LineHeight = timeIndicatorStyle.LineHeight;
            if(timeIndicatorStyle.IsSet(MarkerSizeProperty))
                MarkerSize = timeIndicatorStyle.MarkerSize;
            if(timeIndicatorStyle.IsSet(BackgroundColorProperty))
                BackgroundColor = timeIndicatorStyle.BackgroundColor;
            if(timeIndicatorStyle.IsSet(BorderColorProperty))
                BorderColor = timeIndicatorStyle.BorderColor;
            if(timeIndicatorStyle.IsSet(BorderThicknessProperty))
                BorderThickness = timeIndicatorStyle.BorderThickness;
        }
        /// <summary>
        /// Unlike ApplyProperties, this copies every value regardless of IsSet. Size, Thickness and
        /// Color are value types, so the copy holds its own values rather than references into this
        /// instance.
        /// </summary>
        protected internal override ItemStyle Clone() => new TimeIndicatorStyle() {
            LineHeight = LineHeight,
            MarkerSize = MarkerSize,
            BackgroundColor = BackgroundColor,
            BorderColor = BorderColor,
            BorderThickness = BorderThickness
        };
    }
}
