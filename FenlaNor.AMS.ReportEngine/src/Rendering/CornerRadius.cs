namespace FenlaNor.AMS.ReportEngine.Rendering
{
	/// <summary>
	/// The radius of each of the four corners of a control; zero is a square corner.
	/// </summary>
	public struct CornerRadius
	{
		public CornerRadius(double uniformRadius)
			: this(uniformRadius, uniformRadius, uniformRadius, uniformRadius)
		{
		}

		public CornerRadius(double topLeft, double topRight, double bottomLeft, double bottomRight)
		{
			TopLeft = topLeft;
			TopRight = topRight;
			BottomLeft = bottomLeft;
			BottomRight = bottomRight;
		}

		public double TopLeft { get; set; }

		public double TopRight { get; set; }

		public double BottomLeft { get; set; }

		public double BottomRight { get; set; }
	}
}
