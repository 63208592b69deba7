/*
 * Adapts DevExpress chart axes, strips and constant lines to the reporting chart interfaces, so
 * layout code can configure a chart without touching the library types. DevExpressAxis wraps one
 * AxisBase and uses runtime type checks to route each member to NumericAxisX, NumericAxisY or
 * DateTimeAxisX; other axes get fixed defaults or silent no-ops. AddConstantLine and AddStrip
 * create a library object, add it to the axis collection and return a wrapper over that same
 * object, so later property sets on the wrapper change the chart directly. Colors cross the
 * interfaces as ints and are reinterpreted as uints in both directions.
 */
using System;
using AMSApp.ViewModels;
using DevExpress.XamarinForms.Charts;
using FenlaNor.AMS.Reporting;
using Xamarin.Forms;

namespace AMSApp.Helpers.Reporting
{
	public class DevExpressAxis : IChartAxis
	{
		/// <summary>
		/// The wrapped axis; its concrete type decides which members do real work, and a null here
		/// makes every forwarding member throw.
		/// </summary>
		private AxisBase _axis;

		public DevExpressAxis (AxisBase axisBase)
		{
			_axis = axisBase;
		}

		public bool LabelStaggered {
			get {
				return _axis.Label.Staggered;
			}
			set {
				_axis.Label.Staggered = value;
			}
		}

		public double LabelAngle {
			get {
				return _axis.Label.Angle;
			}
			set {
				_axis.Label.Angle = value;
			}
		}

		public string LabelFormat {
			get {
				return _axis.Label.TextFormat;
			}
			set {
				_axis.Label.TextFormat = value;
			}
		}

		/// <summary>
		/// Applies to numeric X, numeric Y and date-time X axes only; other axes read 0 and ignore
		/// writes.
		/// </summary>
		public double GridOffset {
			get {
				if (_axis is NumericAxisX)
				   return ((NumericAxisX)_axis).GridOffset;
				else if (_axis is NumericAxisY)
					return ((NumericAxisY)_axis).GridOffset;
				else if (_axis is DateTimeAxisX)
					return ((DateTimeAxisX)_axis).GridOffset;
				else
					return 0;
			}
			set {
				if (_axis is NumericAxisX)
					((NumericAxisX)_axis).GridOffset = value;
				else if (_axis is NumericAxisY)
					((NumericAxisY)_axis).GridOffset = value;
				else if (_axis is DateTimeAxisX)
					((DateTimeAxisX)_axis).GridOffset = Convert.ToInt32(value);
			}
		}

		/// <summary>
		/// One interface value maps to GridAlignment on numeric axes but to GridSpacing on the
		/// date-time axis.
		/// </summary>
		public double MajorStep {
			get {
				if (_axis is NumericAxisX)
					return ((NumericAxisX)_axis).GridAlignment;
				else if (_axis is NumericAxisY)
					return ((NumericAxisY)_axis).GridAlignment;
				else if (_axis is DateTimeAxisX)
					return ((DateTimeAxisX)_axis).GridSpacing;
				else
					return 0;
			}
			set {
				if (_axis is NumericAxisX)
					((NumericAxisX)_axis).GridAlignment = value;
				else if (_axis is NumericAxisY)
					((NumericAxisY)_axis).GridAlignment = value;
				else if (_axis is DateTimeAxisX)
					((DateTimeAxisX)_axis).GridSpacing = Convert.ToInt32( value);
			}
		}

		/// <summary>
		/// The getter reports Unset for every axis; only the setter reaches the library, and only
		/// for a date-time X axis.
		/// </summary>
		public TimeInterval MajorStepUnit {
			get {
				return TimeInterval.Unset;
			}
			set {
				if (_axis is DateTimeAxisX)
				{
					// Each TimeInterval maps to the same-named DateTimeMeasureUnit; a value with
					// no case leaves MeasureUnit unchanged.
					switch (value)
					{
						case TimeInterval.Unset:
							((DateTimeAxisX)_axis).MeasureUnit = DateTimeMeasureUnit.Unset;
							break;
						case TimeInterval.Year:
							((DateTimeAxisX)_axis).MeasureUnit = DateTimeMeasureUnit.Year;
							break;
						case TimeInterval.Quarter:
							((DateTimeAxisX)_axis).MeasureUnit = DateTimeMeasureUnit.Quarter;
							break;
						case TimeInterval.Month:
							((DateTimeAxisX)_axis).MeasureUnit = DateTimeMeasureUnit.Month;
							break;
						case TimeInterval.Week:
							((DateTimeAxisX)_axis).MeasureUnit = DateTimeMeasureUnit.Week;
							break;
						case TimeInterval.Day:
							((DateTimeAxisX)_axis).MeasureUnit = DateTimeMeasureUnit.Day;
							break;
						case TimeInterval.Hour:
							((DateTimeAxisX)_axis).MeasureUnit = DateTimeMeasureUnit.Hour;
							break;
						case TimeInterval.Minute:
							((DateTimeAxisX)_axis).MeasureUnit = DateTimeMeasureUnit.Minute;
							break;
						case TimeInterval.Second:
							((DateTimeAxisX)_axis).MeasureUnit = DateTimeMeasureUnit.Second;
							break;
						case TimeInterval.Millisecond:
							((DateTimeAxisX)_axis).MeasureUnit = DateTimeMeasureUnit.Millisecond;
							break;
					}
				}
			}
		}

		public string Title {
			get {
				return _axis.Title.Text;
			}
			set {
				_axis.Title.Text = value;
			}
		}

		public bool ShowTitle {
			get {
				return _axis.Title.Visible;
			}
			set {
				_axis.Title.Visible = value;
			}
		}

		/// <summary>
		/// AutoSideMargins, SideMarginsValue and Auto are fixed values with empty setters, so
		/// assignments to them have no effect on the chart.
		/// </summary>
		public bool AutoSideMargins {
			get {
				return false;
			}
			set {
			}
		}

		public double SideMarginsValue {
			get {
				return 0;
			}

			set {
			}
		}

		public bool Auto {
			get {
				return false;
			}
			set {
			}
		}

		public bool IsVisible {
			get {
				return _axis.Visible;
			}
			set {
				_axis.Visible = value;
			}
		}

		public double LabelFontSize {
			get {
				return _axis.Label.Style.TextStyle.Size;
			}

			set {
				// Convert.ToSingle narrows the double to float, so very precise sizes lose digits.
				_axis.Label.Style.TextStyle.Size = Convert.ToSingle(value);
			}
		}

		public int LabelForeColor {
			get {
				// The casts between int and uint keep the bits, so opaque black 0xFF000000 reads
				// back as -16777216 and a negative int written here becomes the matching uint
				// color.
				return (int)LayoutBuilder.ToUint(_axis.Label.Style.TextStyle.Color);
			}

			set {
				_axis.Label.Style.TextStyle.Color = Color.FromUint((uint)value);
			}
		}

		public int LineColor {
			get {
				return (int)LayoutBuilder.ToUint(_axis.Style.LineColor);
			}

			set {
				_axis.Style.LineColor = Color.FromUint((uint)value);
			}
		}

		public DateTime MinDateValue {
			get {
				// Falls back to DateTime.MinValue when the axis is not date-time or has no Range
				// yet; MaxDateValue falls back to DateTime.MaxValue the same way.
				return (_axis as DateTimeAxisX)?.Range?.Min ?? DateTime.MinValue;
			}
		}

		public DateTime MaxDateValue {
			get {
				return (_axis as DateTimeAxisX)?.Range?.Max ?? DateTime.MaxValue;
			}
		}

		public double MinNumericValue {
			get {
				// Only NumericAxisX is checked, so a NumericAxisY, or an axis without a Range,
				// reads the defaults 0 and 1.
				return (_axis as NumericAxisX)?.Range?.Min ?? 0;
			}
		}

		public double MaxNumericValue {
			get {
				return (_axis as NumericAxisX)?.Range?.Max ?? 1;
			}
		}

		/// <summary>
		/// NumericAxisX and NumericAxisY both report Numerical; any axis type not tested here
		/// reports Qualitative.
		/// </summary>
		public ReportChartSeriesArgumentScaleType ScaleType {
			get {
				if (_axis is NumericAxisX || _axis is NumericAxisY)
					return ReportChartSeriesArgumentScaleType.Numerical;
				else if (_axis is DateTimeAxisX)
					return ReportChartSeriesArgumentScaleType.DateTime;
				else return ReportChartSeriesArgumentScaleType.Qualitative;
			}
		}

		public void SetMinMaxValues (DateTime min, DateTime max)
		{
			// Min, Max, VisualMin and VisualMax all get the same values, so the visible window
			// covers the whole range.
			if (_axis is DateTimeAxisX)
				((DateTimeAxisX)_axis).Range = new DevExpress.XamarinForms.Charts.DateTimeRange () { Min = min, Max = max, VisualMin = min, VisualMax = max };
		}

		public void SetMinMaxValues (double min, double max)
		{
			if (_axis is NumericAxisX)
				((NumericAxisX)_axis).Range = new DevExpress.XamarinForms.Charts.NumericRange () { Min = min, Max = max, VisualMin = min, VisualMax = max };
			else if (_axis is NumericAxisY)
			{
				((NumericAxisY)_axis).Range = new DevExpress.XamarinForms.Charts.NumericRange () { Min = min, Max = max, VisualMin = min, VisualMax = max };
				((NumericAxisY)_axis).AlwaysShowZeroLevel = (min <= 0 && max >=0);
			}

		}

		/// <summary>
		/// Returns null for a date-time or other non-numeric axis, since only numeric axes get a
		/// line.
		/// </summary>
		public IChartConstantLine AddConstantLine ()
		{
			ConstantLineBase constantLine = null;
			IChartConstantLine result = null;
			if (_axis is NumericAxisX)
			{
				constantLine = new NumericConstantLine ();
				((NumericAxisX)_axis).ConstantLines.Add ((NumericConstantLine)constantLine);
				result = new DevExpressConstantLine ((NumericConstantLine)constantLine);
			}
			else if (_axis is NumericAxisY)
			{
				constantLine = new NumericConstantLine ();
				((NumericAxisY)_axis).ConstantLines.Add ((NumericConstantLine)constantLine);
				result = new DevExpressConstantLine ((NumericConstantLine)constantLine);
			}
			if (constantLine != null)
			{
				//design
				constantLine.Title = new ConstantLineTitle () { Text = string.Empty };
				constantLine.Style = new ConstantLineStyle ();
			}
			return result;
		}

		public void ClearConstantLines ()
		{
			if (_axis is NumericAxisX)
				((NumericAxisX)_axis).ConstantLines.Clear ();
			else if (_axis is NumericAxisY)
				((NumericAxisY)_axis).ConstantLines.Clear ();
		}

		/// <summary>
		/// Returns null for axes that are neither numeric nor date-time; the date-time check is a
		/// separate if rather than an else-if.
		/// </summary>
		public IChartStrip AddStrip ()
		{
			StripBase strip = null;
			IChartStrip result = null;
			if (_axis is NumericAxisX)
			{
				strip = new NumericStrip ();
				((NumericAxisX)_axis).Strips.Add ((NumericStrip)strip);
				result = new DevExpressNumericStrip ((NumericStrip)strip);
			}
			else if (_axis is NumericAxisY)
			{
				strip = new NumericStrip ();
				((NumericAxisY)_axis).Strips.Add ((NumericStrip)strip);
				result = new DevExpressNumericStrip ((NumericStrip)strip);
			}
			if (_axis is DateTimeAxisX)
			{
				strip = new DateTimeStrip ();
				((DateTimeAxisX)_axis).Strips.Add ((DateTimeStrip)strip);
				result = new DevExpressDateTimeStrip ((DateTimeStrip)strip);

			}
			if (strip != null) //design
			{
				// Style and AxisLabel are created here because the strip wrapper reads and writes
				// through both.
				strip.Style = new StripStyle ();
				strip.AxisLabel = new StripAxisLabel ();
			}
			return result;
		}

		public void ClearStrips ()
		{
			if (_axis is NumericAxisX)
				((NumericAxisX)_axis).Strips.Clear ();
			else if (_axis is NumericAxisY)
				((NumericAxisY)_axis).Strips.Clear ();
			else if (_axis is DateTimeAxisX)
				((DateTimeAxisX)_axis).Strips.Clear ();

		}
	}

	/// <summary>
	/// Holds the shared strip members; the subclasses set _strip in their constructors, and this
	/// class has no way to set it itself.
	/// </summary>
	public class DevExpressStrip : IChartStrip
	{
		internal StripBase _strip;
		public string AxisLabelText {
			get {
				return _strip.AxisLabel.Text;
			}
			set {
				_strip.AxisLabel.Text = value;
			}
		}

		public bool ShowAxisLabel {
			get {
				return _strip.AxisLabel.Visible;
			}
			set {
				_strip.AxisLabel.Visible = value;
			}
		}

		public bool ShowInLegend {
			get {
				return _strip.VisibleInLegend;
			}
			set {
				_strip.VisibleInLegend = value;
			}
		}

		public int Color {
			get {
				return (int)LayoutBuilder.ToUint(_strip.Style.Fill);
			}
			set {
				_strip.Style.Fill = Xamarin.Forms.Color.FromUint((uint)value);
			}
		}

		/// <summary>
		/// The getter always reports the same mode and the setter discards its value.
		/// </summary>
		public ReportChartOverlayStripFillMode FillMode {
			get {
				//not supported for dx strips
				return ReportChartOverlayStripFillMode.FillAxisLabelAreaBackground;
			}

			set {
			}
		}


	}

	public class DevExpressNumericStrip : DevExpressStrip, IChartNumericStrip
	{
		private NumericStrip TypedStrip {
			get {
				return _strip as NumericStrip;
			}
		}

		public DevExpressNumericStrip (NumericStrip numericStrip)
		{
			_strip = numericStrip;
		}

		public double MaxLimit {
			get {
				return TypedStrip.MaxLimit;
			}

			set {
				// double.MaxValue works as "no upper limit": it disables the limit, yet the value
				// is still stored, so the getter returns double.MaxValue back. Any other value,
				// such as 100, enables the limit.
				if (value == double.MaxValue)
					_strip.MaxLimitEnabled = false;
				else
					_strip.MaxLimitEnabled = true;
				TypedStrip.MaxLimit = value;
			}
		}

		public double MinLimit {
			get {
				return TypedStrip.MinLimit;
			}

			set {
				// Mirrors MaxLimit with double.MinValue as the "no lower limit" value.
				if (value == double.MinValue)
					_strip.MinLimitEnabled = false;
				else
					_strip.MinLimitEnabled = true;
				TypedStrip.MinLimit = value;
			}
		}
	}

	public class DevExpressDateTimeStrip : DevExpressStrip, IChartDateTimeStrip
	{
		private DateTimeStrip TypedStrip {
			get {
				return _strip as DateTimeStrip;
			}
		}

		public DevExpressDateTimeStrip (DateTimeStrip numericStrip)
		{
			_strip = numericStrip;
		}

		/// <summary>
		/// Date-time limits are stored as given, with no enable flag toggled as the numeric strip
		/// does.
		/// </summary>
		public DateTime MaxLimit {
			get {
				return TypedStrip.MaxLimit;
			}

			set {
				TypedStrip.MaxLimit = value;
			}
		}

		public DateTime MinLimit {
			get {
				return TypedStrip.MinLimit;
			}

			set {
				TypedStrip.MinLimit = value;
			}
		}
	}

	public class DevExpressConstantLine : IChartNumericConstantLine
	{
		NumericConstantLine _constantLine;
		public DevExpressConstantLine (NumericConstantLine constantLine)
		{
			_constantLine = constantLine;
		}

		/// <summary>
		/// Only Near and Far are mapped; any other library alignment, or any other interface value
		/// in the setter, throws NotImplementedException.
		/// </summary>
		public ReportChartOverlayLineTitleAlignment TitleAlignment {
			get {
				if (_constantLine.Title.Alignment == ConstantLineTitleAlignment.Near)
					return ReportChartOverlayLineTitleAlignment.Near;
				else if (_constantLine.Title.Alignment == ConstantLineTitleAlignment.Far)
					return ReportChartOverlayLineTitleAlignment.Far;
				else
					throw new NotImplementedException ("Unknown Title Alignment");
			}

			set {
				switch (value)
				{
					case ReportChartOverlayLineTitleAlignment.Near:
						_constantLine.Title.Alignment = ConstantLineTitleAlignment.Near;
						break;
					case ReportChartOverlayLineTitleAlignment.Far:
						_constantLine.Title.Alignment = ConstantLineTitleAlignment.Far;
						break;
					default:
						throw new NotImplementedException ("Unknown Title Alignment");
				}
			}
		}

		public bool TitleShowBelowLine {
			get {
				return _constantLine.Title.ShowBelowLine;
			}

			set {
				_constantLine.Title.ShowBelowLine = value;
			}
		}

		/// <summary>
		/// The getter always reports Solid whatever was set.
		/// </summary>
		public ReportLineDashStyle LineStyleDashStyle {
			get {
				return ReportLineDashStyle.Solid;
			}

			set {
				switch (value)
				{
					// Solid is written as an empty dash array; an enum value without a case leaves
					// Dashes unchanged.
					case ReportLineDashStyle.Solid:
						_constantLine.Style.Dashes = new float[0];
						break;
					case ReportLineDashStyle.DashDot:
						_constantLine.Style.Dashes = new float[] { 1 };
						break;
					case ReportLineDashStyle.Dot:
						_constantLine.Style.Dashes = new float[] { 5, 5 };
						break;
					case ReportLineDashStyle.FineDot:
						_constantLine.Style.Dashes = new float[] { 1, 5 };
						break;
				}
			}
		}

		public int LineStyleThickness {
			get {
				// The checked cast drops any fraction toward zero, so 2.7 reads as 2, and it
				// throws OverflowException when the thickness lies outside the int range.
				return checked((int)_constantLine.Style.Thickness);
			}

			set {
				_constantLine.Style.Thickness = value;
			}
		}

		public string TitleText {
			get {
				return _constantLine.Title.Text;
			}

			set {
				_constantLine.Title.Text = value;
			}
		}

		public double AxisValue {
			get {
				return _constantLine.AxisValue;
			}

			set {
				_constantLine.AxisValue = value;
			}
		}

		public int Color {
			get {
				return (int)LayoutBuilder.ToUint(_constantLine.Style.Stroke);
			}

			set {
				// Uses the same int-to-uint bit reinterpretation as the axis colors, so the value
				// round-trips through the Color getter.
				_constantLine.Style.Stroke = Xamarin.Forms.Color.FromUint((uint)value);
			}
		}

		public bool ShowInLegend {
			get {
				return _constantLine.VisibleInLegend;
			}

			set {
				_constantLine.VisibleInLegend = value;
			}
		}

		public bool ShowBehind {
			get {
				return _constantLine.ShowBehind;
			}

			set {
				_constantLine.ShowBehind = value;
			}
		}
	}
}
