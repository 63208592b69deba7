/*
 * Style for day-view cells that adds a customizer, a work-time background and a slot border color
 * to the CellStyle values. ApplyProperties first lets CellStyle merge the shared values, then
 * merges its own three, each only when it is set on the source. Clone copies all eight values into
 * a new instance.
 */
using DevExpress.Utils;
using DevExpress.XamarinForms.Core.Internal;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;
namespace DevExpress.XamarinForms.Scheduler {
	public class DayViewCellStyle : CellStyle {
		#region static
		public static readonly BindableProperty CustomizerProperty = BindingUtils.Instance.CreateBindableProperty<DayViewCellStyle, IDayViewCellCustomizer>(o => o.Customizer, null);
		/// <summary>
		/// Both colors default to DXColor.Default until set.
		/// </summary>
		public static readonly BindableProperty WorkTimeBackgroundColorProperty =
			BindingUtils.Instance.CreateBindableProperty<DayViewCellStyle, Color>(o => o.WorkTimeBackgroundColor, DXColor.Default);
		public static readonly BindableProperty SlotBorderColorProperty =
			BindingUtils.Instance.CreateBindableProperty<DayViewCellStyle, Color>(o => o.SlotBorderColor, DXColor.Default);
		#endregion
		public IDayViewCellCustomizer Customizer {
			get { return (IDayViewCellCustomizer)GetValue(CustomizerProperty); }
			set { SetValue(CustomizerProperty, value); }
		}
		public Color WorkTimeBackgroundColor {
			get { return (Color)GetValue(WorkTimeBackgroundColorProperty); }
			set { SetValue(WorkTimeBackgroundColorProperty, value); }
		}
		public Color SlotBorderColor {
			get { return (Color)GetValue(SlotBorderColorProperty); }
			set { SetValue(SlotBorderColorProperty, value); }
		}
		#region ItemStyle
		protected internal override void ApplyProperties(ItemStyle style) {
			// This runs before the type check, so the shared cell values of any CellStyle source
			// are merged even when it is not a DayViewCellStyle.
			base.ApplyProperties(style);
			var dayViewCellStyle = style as DayViewCellStyle;
			if(dayViewCellStyle == null)
				return;
			if(dayViewCellStyle.IsSet(CustomizerProperty))
				Customizer = dayViewCellStyle.Customizer;
			if(dayViewCellStyle.IsSet(WorkTimeBackgroundColorProperty))
				WorkTimeBackgroundColor = dayViewCellStyle.WorkTimeBackgroundColor;
			if(dayViewCellStyle.IsSet(SlotBorderColorProperty))
				SlotBorderColor = dayViewCellStyle.SlotBorderColor;
		}
		protected internal override ItemStyle Clone() {
			// Unset values are copied too, so the clone holds every value as set; any new property
			// must also be added to this list.
			return new DayViewCellStyle {
				TodayBackgroundColor = TodayBackgroundColor,
				LeftBorderThickness = LeftBorderThickness,
				BottomBorderThickness = BottomBorderThickness,
				BorderColor = BorderColor,
				SlotBorderColor = SlotBorderColor,
				Customizer = Customizer,
				BackgroundColor = BackgroundColor,
				WorkTimeBackgroundColor = WorkTimeBackgroundColor,
			};
		}
		#endregion
	}
}
