namespace DalneTor.Drawing
{
	using System;
	using System.Drawing.Drawing2D;

	public static class DrawCanvasUtilities
	{
		// boundingRectCentreX and boundingRectCentreY are the centre of the bounding circle
		// the intersect points lie on lines from the centre through the ends of the arc
		public static void CalculateArcAngles(double boundingRectCentreX, double boundingRectCentreY, double intersectCanvasX1, double intersectCanvasY1, double intersectCanvasX2, double intersectCanvasY2, out double startAngle, out double sweepAngle, out string debugErrorMessage)
		{
			// Only the first problem found is kept, since each later check assigns with ??.
			debugErrorMessage = null;

			bool outOfRange1;
			// Both points are measured from the same centre, so the two angles share one reference
			// and their difference gives the sweep.
			var angle1 = CalculateIntersectAngle(intersectCanvasX1, intersectCanvasY1, boundingRectCentreX, boundingRectCentreY, out outOfRange1);
			if (outOfRange1)
			{
				debugErrorMessage = debugErrorMessage ?? "Angle 1 out of range";
			}

			bool outOfRange2;
			var angle2 = CalculateIntersectAngle(intersectCanvasX2, intersectCanvasY2, boundingRectCentreX, boundingRectCentreY, out outOfRange2);
			if (outOfRange2)
			{
				debugErrorMessage = debugErrorMessage ?? "Angle 2 out of range";
			}

			// - convert to degrees - 0 to 360
			// - ensure start angle is positive, and sweep angle is a positive angle (add 360 as necessary)

			double sa = -angle1 * 180 / System.Math.PI;
			if (sa < 0)
			{
				sa += 360;
			}
			if (sa < 0 || sa > 360)
			{
				debugErrorMessage = debugErrorMessage ?? "Angle 1 out of range";
			}

			double ea = -angle2 * 180 / System.Math.PI;
			if (ea < 0)
			{
				ea += 360;
			}
			if (ea < 0 || ea > 360)
			{
				debugErrorMessage = debugErrorMessage ?? "Angle 2 out of range";
			}

			// Flipping back with 360 - x and swapping the ends makes the arc run from the second
			// intersect point to the first.
			sa = 360 - sa;
			ea = 360 - ea;

			// swap
			var oldSa = sa;
			sa = ea;
			ea = oldSa;

			// A negative difference means the arc crosses 0 degrees; e.g. start 300 and end 30
			// gives -270, corrected to a sweep of 90.
			var sw = ea - sa;
			if (sw < 0)
			{
				sw += 360;
			}

			if (sa < 0 || sa > 360)
			{
				debugErrorMessage = debugErrorMessage ?? "Start angle out of range";
			}
			if (sw < 0 || sw > 360)
			{
				debugErrorMessage = debugErrorMessage ?? "Sweep angle out of range";
			}

			startAngle = sa;
			sweepAngle = sw;
		}

		// - returns angles between 0 and 2 PI (pi radians being equivalent to 180)
		// - Math.Atan() is applied to the absolute vector, and the angle is then amended as if atan2 were being used
		// - debugOutOfRange will be true if the intermediate Math.Atan() angle or the result is outside the expected range
		private static double CalculateIntersectAngle(double intersectCanvasX, double intersectCanvasY, double boundingRectCentreX, double boundingRectCentreY, out bool debugOutOfRange)
		{
			debugOutOfRange = false;

			// Atan is applied to the absolute vector so its result always lies in 0..PI/2, and the
			// quadrant is restored from these flags afterwards.
			bool inverted_x = false;
			double vector_x = intersectCanvasX - boundingRectCentreX;
			if (vector_x < 0)
			{
				vector_x = -vector_x;
				inverted_x = true;
			}

			bool inverted_y = false;
			double vector_y = intersectCanvasY - boundingRectCentreY;
			if (vector_y < 0)
			{
				vector_y = -vector_y;
				inverted_y = true;
			}

			// When both points coincide, 0/0 yields NaN, and none of the range checks below catch
			// a NaN.
			var angle = System.Math.Atan(vector_y / vector_x);
			if (angle < 0 || angle > System.Math.PI / 2)
			{
				debugOutOfRange = true;
			}

			if (inverted_x)
			{
				// A negative x reflects the angle into the second quadrant, e.g. PI/6 becomes
				// 5*PI/6.
				angle = System.Math.PI - angle;
				if (angle < 0)
				{
					angle += System.Math.PI * 2;
				}
			}

			if (inverted_y)
			{
				// A negative y reflects across the x axis into the lower half, so the result stays
				// within 0..2*PI.
				angle = System.Math.PI * 2 - angle;
			}

			if (angle < 0 || angle > System.Math.PI * 2)
			{
				debugOutOfRange = true;
			}

			return angle;
		}
	}
}
