/*
 * Abstract base for scheduler cell styles, holding border thicknesses and the background, border
 * and today colors as bindable values. ApplyProperties copies each value explicitly set on another
 * cell style over this one. The class has no Clone of its own, so each subclass's Clone must list
 * these five values itself.
 */
using DevExpress.Utils;
using DevExpress.XamarinForms.Core.Internal;
using Xamarin.Forms;
namespace DevExpress.XamarinForms.Scheduler {
	public abstract class CellStyle : ItemStyle {
		/// <summary>
		/// Thicknesses default to 0 and colors to DXColor.Default until set.
		/// </summary>
		public static readonly BindableProperty LeftBorderThicknessProperty = BindingUtils.Instance.CreateBindableProperty<CellStyle, double>(o => o.LeftBorderThickness, 0);
		public static readonly BindableProperty BottomBorderThicknessProperty = BindingUtils.Instance.CreateBindableProperty<CellStyle, double>(o => o.BottomBorderThickness, 0);
		public static readonly BindableProperty BackgroundColorProperty = BindingUtils.Instance.CreateBindableProperty<CellStyle, Color>(o => o.BackgroundColor, DXColor.Default);
		public static readonly BindableProperty BorderColorProperty = BindingUtils.Instance.CreateBindableProperty<CellStyle, Color>(o => o.BorderColor, DXColor.Default);
		public static readonly BindableProperty TodayBackgroundColorProperty = BindingUtils.Instance.CreateBindableProperty<CellStyle, Color>(o => o.TodayBackgroundColor, DXColor.Default);
		public double LeftBorderThickness {
			get { return (double)GetValue(LeftBorderThicknessProperty); }
			set { SetValue(LeftBorderThicknessProperty, value); }
		}
		public double BottomBorderThickness {
			get { return (double)GetValue(BottomBorderThicknessProperty); }
			set { SetValue(BottomBorderThicknessProperty, value); }
		}
		public Color BackgroundColor {
			get { return (Color)GetValue(BackgroundColorProperty); }
			set { SetValue(BackgroundColorProperty, value); }
		}
		public Color BorderColor {
			get { return (Color)GetValue(BorderColorProperty); }
			set { SetValue(BorderColorProperty, value); }
		}
		public Color TodayBackgroundColor {
			get { return (Color)GetValue(TodayBackgroundColorProperty); }
			set { SetValue(TodayBackgroundColorProperty, value); }
		}
		#region ItemStyle
		/// <summary>
		/// Expects a non-null CellStyle, because the result of the as-cast is used directly.
		/// Subclasses call this first and then do their own type check.
		/// </summary>
		protected internal override void ApplyProperties(ItemStyle style) {
			var cellStyle = style as CellStyle;
			if(cellStyle.IsSet(LeftBorderThicknessProperty))
				LeftBorderThickness = cellStyle.LeftBorderThickness;
			if(cellStyle.IsSet(BottomBorderThicknessProperty))
				BottomBorderThickness = cellStyle.BottomBorderThickness;
			// The order of these assignments does not matter, as each one touches a separate
			// property.
			if(cellStyle.IsSet(TodayBackgroundColorProperty))
				TodayBackgroundColor = cellStyle.TodayBackgroundColor;
			if(cellStyle.IsSet(BackgroundColorProperty))
				BackgroundColor = cellStyle.BackgroundColor;
			if(cellStyle.IsSet(BorderColorProperty))
				BorderColor = cellStyle.BorderColor;
		}
		#endregion
	}
}
