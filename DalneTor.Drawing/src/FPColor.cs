/*
 * Holds fixed opaque colours and helpers that split a packed ARGB int into four byte components,
 * pack them back, and blend a colour toward zero or full intensity. Pastellize unpacks with
 * ComponentsFromArgb, scales each component including alpha, and repacks with ComponentsToArgb.
 */
namespace DalneTor.Drawing
{
	using System.Drawing;

	public static class FPColor
	{
		public static readonly System.Drawing.Color Pink = System.Drawing.Color.FromArgb(255, 192, 192);
		public static readonly System.Drawing.Color PaleGreen = System.Drawing.Color.FromArgb(192, 255, 192);
		public static readonly System.Drawing.Color LightGreen = System.Drawing.Color.FromArgb(128, 255, 128);
		public static readonly System.Drawing.Color LightYellow = System.Drawing.Color.FromArgb(255, 255, 192);
		public static readonly System.Drawing.Color DarkGreen = System.Drawing.Color.FromArgb(0, 128, 0);
		public static readonly System.Drawing.Color Black = System.Drawing.Color.FromArgb(0, 0, 0);

		//============================================================================
		//== Pastellize:
		//==     Adjusts an ARGB value according to a GradientFactor, between
		//==     -1 (all components scaled down to 0), 0 (unadjusted) and
		//==     +1 (all components raised to 255).  The alpha component is
		//==     adjusted in the same way as the colour components.
		//============================================================================
		public static int Pastellize(int argb, float gradientFactor)
		{
			int a, r, g, b;

			//-------------------------------------------
			ComponentsFromArgb(argb, out a, out r, out g, out b);

			// A negative factor scales each component toward 0: a factor of -0.5 becomes 0.5, so
			// red 200 gives 100. A non-negative factor moves each component toward 255 by that
			// fraction: 0.5 with red 100 gives 155 × 0.5 + 100 = 177.5, truncated to 177.
			if (gradientFactor < 0)
			{
				gradientFactor = (1 + gradientFactor);
				float newA = a * gradientFactor;
				float newR = r * gradientFactor;
				float newG = g * gradientFactor;
				float newB = b * gradientFactor;
				return ComponentsToArgb((int)newA, (int)newR, (int)newG, (int)newB);
			}
			else
			{
				float newA = (255 - a) * gradientFactor + a;
				float newR = (255 - r) * gradientFactor + r;
				float newG = (255 - g) * gradientFactor + g;
				float newB = (255 - b) * gradientFactor + b;
				return ComponentsToArgb((int)newA, (int)newR, (int)newG, (int)newB);
			}
		}

		public static void ComponentsFromArgb(int argb, out int a, out int r, out int g, out int b)
		{
			// Each byte is shifted down and masked, so a negative argb, whose alpha is 128 or
			// more, still yields components in 0..255.
			a = ((argb >> 24) & 0xff);
			r = ((argb >> 16) & 0xff);
			g = ((argb >> 8) & 0xff);
			b = ((argb >> 0) & 0xff);
		}

		public static int ComponentsToArgb(int a, int r, int g, int b)
		{
			// Components are expected in 0..255; alpha 255 shifted left by 24 sets the sign bit,
			// so opaque colours pack to negative ints.
			return (a << 24 | r << 16 | g << 8 | b);
		}
	}
}
