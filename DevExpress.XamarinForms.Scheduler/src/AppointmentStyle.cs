/*
 * Style for appointments, made of bindable values for borders, padding, status width, text, icon
 * tint and a customizer. ApplyProperties merges another AppointmentStyle into this one value by
 * value, skipping anything not explicitly set on the source. Clone builds a new style from the
 * current values.
 */
using DevExpress.Utils;
using DevExpress.XamarinForms.Core.Internal;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;
namespace DevExpress.XamarinForms.Scheduler {
	public class AppointmentStyle : ItemStyle {
		public static readonly BindableProperty CustomizerProperty = BindingUtils.Instance.CreateBindableProperty<AppointmentStyle, IAppointmentCustomizer>(o => o.Customizer, null);
		/// <summary>
		/// Colors start as DXColor.Default and thicknesses as default(Thickness), which is zero on
		/// every side, until a value is set.
		/// </summary>
		public static readonly BindableProperty BorderColorProperty = BindingUtils.Instance.CreateBindableProperty<AppointmentStyle, Color>(o => o.BorderColor, DXColor.Default);
		public static readonly BindableProperty BorderThicknessProperty = BindingUtils.Instance.CreateBindableProperty<AppointmentStyle, Thickness>(o => o.BorderThickness, default(Thickness));
		public static readonly BindableProperty ContentPaddingProperty = BindingUtils.Instance.CreateBindableProperty<AppointmentStyle, Thickness>(o => o.ContentPadding, default(Thickness));
		/// <summary>
		/// Internal, so only code inside this assembly can read or set it; it defaults to 0.
		/// </summary>
		internal static readonly BindableProperty StatusWidthProperty = BindingUtils.Instance.CreateBindableProperty<AppointmentStyle, double>(o => o.StatusWidth, 0);
		public static readonly BindableProperty TextStyleProperty = BindingUtils.Instance.CreateBindableProperty<AppointmentStyle, TextStyle>(o => o.TextStyle, null);
		/// <summary>
		/// Registered through BindableRegistrar instead of BindingUtils, which the other properties
		/// use.
		/// </summary>
		public static readonly BindableProperty IconTintColorProperty = BindableRegistrar<AppointmentStyle>.Register(it => it.IconTintColor).AsProperty();
		public IAppointmentCustomizer Customizer {
			get { return (IAppointmentCustomizer)GetValue(CustomizerProperty); }
			set { SetValue(CustomizerProperty, value); }
		}
		public Color BorderColor {
			get { return (Color)GetValue(BorderColorProperty); }
			set { SetValue(BorderColorProperty, value); }
		}
		public Thickness BorderThickness {
			get { return (Thickness)GetValue(BorderThicknessProperty); }
			set { SetValue(BorderThicknessProperty, value); }
		}
		public Thickness ContentPadding {
			get { return (Thickness)GetValue(ContentPaddingProperty); }
			set { SetValue(ContentPaddingProperty, value); }
		}
		internal double StatusWidth {
			get { return (double)GetValue(StatusWidthProperty); }
			set { SetValue(StatusWidthProperty, value); }
		}
		public TextStyle TextStyle {
			get { return (TextStyle)GetValue(TextStyleProperty); }
			set { SetValue(TextStyleProperty, value); }
		}
		public Color IconTintColor {
			get { return (Color)GetValue(IconTintColorProperty); }
			set { SetValue(IconTintColorProperty, value); }
		}
		#region ItemStyle
		protected internal override void ApplyProperties(ItemStyle style) {
			// There is no base call here, unlike in the cell styles; a null or
			// non-AppointmentStyle source returns before anything changes.
			var appointmentStyle = style as AppointmentStyle;
			if(appointmentStyle == null) return;
			if(appointmentStyle.IsSet(CustomizerProperty))
				Customizer = appointmentStyle.Customizer;
			if(appointmentStyle.IsSet(BorderColorProperty))
				BorderColor = appointmentStyle.BorderColor;
			if(appointmentStyle.IsSet(BorderThicknessProperty))
				BorderThickness = appointmentStyle.BorderThickness;
			if(appointmentStyle.IsSet(ContentPaddingProperty))
				ContentPadding = appointmentStyle.ContentPadding;
			if(appointmentStyle.IsSet(StatusWidthProperty))
				StatusWidth = appointmentStyle.StatusWidth;
			// The text style is merged into the existing TextStyle, not replaced; if this style
			// has no TextStyle, the source's text settings are dropped.
			if(appointmentStyle.IsSet(TextStyleProperty))
				TextStyle?.ApplyProperties(appointmentStyle.TextStyle);
			if(appointmentStyle.IsSet(IconTintColorProperty))
				IconTintColor = appointmentStyle.IconTintColor;
		}
		/// <summary>
		/// Customizer is assigned as the same reference, while TextStyle goes through its own
		/// Clone; a null TextStyle stays null.
		/// </summary>
		protected internal override ItemStyle Clone() {
			return new AppointmentStyle {
				Customizer = Customizer,
				BorderColor = BorderColor,
				BorderThickness = BorderThickness,
				ContentPadding = ContentPadding,
				StatusWidth = StatusWidth,
				TextStyle = (TextStyle)TextStyle?.Clone(),
				IconTintColor = IconTintColor,
			};
		}
		#endregion
	}
}
