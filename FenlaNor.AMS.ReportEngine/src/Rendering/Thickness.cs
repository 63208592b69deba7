namespace FenlaNor.AMS.ReportEngine.Rendering
{
	/// <summary>
	/// The widths of the four sides of a border or padding. All four zero is the default, which
	/// renderers leave to the platform.
	/// </summary>
	public struct Thickness
	{
		public Thickness(double uniformSize)
			: this(uniformSize, uniformSize, uniformSize, uniformSize)
		{
		}

		public Thickness(double left, double top, double right, double bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public double Left { get; set; }

		public double Top { get; set; }

		public double Right { get; set; }

		public double Bottom { get; set; }

		public bool IsDefault
		{
			get { return Left == 0 && Top == 0 && Right == 0 && Bottom == 0; }
		}
	}
}
