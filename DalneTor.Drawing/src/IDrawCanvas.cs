namespace DalneTor.Drawing
{
	public enum DrawCanvasTextAlignment
	{
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight,
	}

	public enum DrawCanvasDashStyle
	{
		Solid,
		Dash,
		Dot,
	}

	public enum DrawCanvasClipMode
	{
		ShrinkToFit,
		Clip,
		NoClip,
	}

	public interface IDrawCanvas
	{
		// coordinate systems for the implementor may be different - this is an abstracted interface

		void DrawBegin(int callerContext);

		void DrawLine(
			int callerContext,
			// canvas between 0 and 1
			double x1, double y1, double x2, double y2,
			int lineColorArgb, int lineThickness,
			DrawCanvasDashStyle dashStyle);

		void DrawRectangle(
			int callerContext,
			// canvas between 0 and 1
			double x1, double y1, double x2, double y2,
			int lineColorArgb, int lineThickness,
			DrawCanvasDashStyle dashStyle,
			bool isFilled, int fillColorArgb,
			string hyperlink);

		void DrawEllipse(
			int callerContext,
			// canvas between 0 and 1
			double x1, double y1, double x2, double y2,
			int lineColorArgb, int lineThickness,
			DrawCanvasDashStyle dashStyle,
			bool isFilled, int fillColorArgb,
			string hyperlink);

		void DrawPolygon(
			int callerContext,
			// canvas between 0 and 1
			double[] x, double[] y,
			int lineColorArgb, int lineThickness,
			DrawCanvasDashStyle dashStyle,
			bool isFilled, int fillColorArgb);

		/// <summary>
		/// Intersect points lie on lines from the centre of the x1..y2 bounding box through the arc
		/// ends; see CalculateArcAngles.
		/// </summary>
		void DrawArc(
			int callerContext,
			// canvas between 0 and 1
			double x1, double y1, double x2, double y2,
			double intersectX1, double intersectY1,
			double intersectX2, double intersectY2,
			int lineColorArgb, int lineThickness,
			DrawCanvasDashStyle dashStyle,
			bool isFilled, int fillColorArgb);

		/// <summary>
		/// Angles are in degrees, as produced by CalculateArcAngles.
		/// </summary>
		void DrawArc(
			int callerContext,
			// canvas between 0 and 1
			double x1, double y1, double x2, double y2,
			float startAngle,
			float sweepAngle,
			int lineColorArgb, int lineThickness,
			DrawCanvasDashStyle dashStyle,
			bool isFilled, int fillColorArgb);

		/// <summary>
		/// ShrinkToFit reduces the font size to fit the box, while Clip keeps the size and cuts the
		/// text off. NoClip keeps the size and lets the text run past the box.
		/// </summary>
		void DrawText(
			int callerContext,
			// canvas between 0 and 1
			double x1, double y1, double x2, double y2,
			int textColorArgb, string text,
			string fontName, float fontSize,
			bool fontBold, bool fontItalic, bool fontUnderline,
			DrawCanvasTextAlignment alignment,
			string hyperlink,
			DrawCanvasClipMode clipMode, bool wordWrap);

		void DrawImage(
			int callerContext,
			// canvas between 0 and 1
			double x1, double y1, double x2, double y2,
			string fileName);

		void DrawEnd(int callerContext);
	}
}
