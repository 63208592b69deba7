/*
 * Style for all-day area cells: it adds a customizer to the cell values inherited from CellStyle,
 * merges the set values of another style into itself and copies itself.
 */
using DevExpress.XamarinForms.Core.Internal;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms;
namespace DevExpress.XamarinForms.Scheduler {
	public class AllDayAreaCellStyle : CellStyle {
		public static readonly BindableProperty CustomizerProperty = BindingUtils.Instance.CreateBindableProperty<AllDayAreaCellStyle, IAllDayAreaCellCustomizer>(o => o.Customizer, null);
		public IAllDayAreaCellCustomizer Customizer {
			get { return (IAllDayAreaCellCustomizer)GetValue(CustomizerProperty); }
			set { SetValue(CustomizerProperty, value); }
		}
		#region ItemStyle
		protected internal override void ApplyProperties(ItemStyle style) {
			base.ApplyProperties(style);
			var allDayAreaCellStyle = style as AllDayAreaCellStyle;
			if(allDayAreaCellStyle == null)
				return;
			// Only values explicitly set on the source override this style, so the source's unset
			// defaults leave local values alone.
			if(allDayAreaCellStyle.IsSet(CustomizerProperty))
				Customizer = allDayAreaCellStyle.Customizer;
		}
		protected internal override ItemStyle Clone() {
			// Each value is assigned, so in the copy every one of them counts as set for a later
			// merge.
			return new AllDayAreaCellStyle {
				Customizer = Customizer,
				BackgroundColor = BackgroundColor,
				BorderColor = BorderColor,
				LeftBorderThickness = LeftBorderThickness,
				BottomBorderThickness = BottomBorderThickness,
				TodayBackgroundColor = TodayBackgroundColor,
			};
		}
		#endregion
	}
}
