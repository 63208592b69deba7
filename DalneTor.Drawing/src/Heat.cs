namespace DalneTor.Drawing
{
	using System;

	public sealed class Heat
	{
		private readonly int[] _argbs;
		private readonly double[] _valueLos;

		// alpha: 0..255    (255 is opaque)
		// Creates 5 colours, one starting at each quartile boundary between 0 and maximum
		public static Heat CreateQuartiles(int maximum, byte lightnessLo, byte lightnessHi, byte alpha)
		{
			// Equal thresholds can arise, e.g. with maximum 0, and are merged by TrimRanges.
			var valueLos = new double[] { 0, maximum / 4d, maximum / 2d, 3d * maximum / 4d, maximum };
			// Colours run blue, cyan, green, yellow, red as values rise.
			var colorArgbs = new int[] { FPColor.ComponentsToArgb(alpha, lightnessLo, lightnessLo, lightnessHi), FPColor.ComponentsToArgb(alpha, lightnessLo, lightnessHi, lightnessHi), FPColor.ComponentsToArgb(alpha, lightnessLo, lightnessHi, lightnessLo), FPColor.ComponentsToArgb(alpha, lightnessHi, lightnessHi, lightnessLo), FPColor.ComponentsToArgb(alpha, lightnessHi, lightnessLo, lightnessLo) };
			return new Heat(colorArgbs, valueLos);
		}

		// argbs will have count + 1 entries created - each item is the starting point for each value range
		public Heat(double valueLo, double valueHi, int count, int argbFrom, float gradientFactor, bool doInvert)
		{
			if (count <= 0)
			{
				throw new ArgumentException(String.Format("Invalid count={0}", count), "Heat.CreateNIles()");
			}

			int fromA, fromR, fromG, fromB;
			FPColor.ComponentsFromArgb(argbFrom, out fromA, out fromR, out fromG, out fromB);

			int toA, toR, toG, toB;
			FPColor.ComponentsFromArgb(FPColor.Pastellize(argbFrom, gradientFactor), out toA, out toR, out toG, out toB);

			_valueLos = new double[count + 1];
			_argbs = new int[count + 1];
			for (int i = 0; i <= count; i++)
			{
				// With valueLo 0, valueHi 10 and count 4 the thresholds are 0, 2.5, 5, 7.5, 10.
				_valueLos[i] = valueLo + (valueHi - valueLo) * i / count;

				// Integer division truncates each interpolated component towards zero.
				int a = fromA + (toA - fromA) * i / count;
				int r = fromR + (toR - fromR) * i / count;
				int g = fromG + (toG - fromG) * i / count;
				int b = fromB + (toB - fromB) * i / count;
				// Inverting reverses the colours while the value thresholds stay ascending.
				int j = doInvert ? (count - i) : i;
				_argbs[j] = FPColor.ComponentsToArgb(a, r, g, b);
			}
		}

		// Note:
		// - for the highest value range, the value is inclusive at the top
		// - for values below valueLos[0], colorArgbLo[0] is used
		public Heat(int[] colorArgbLo, double[] valueLos)
		{
			if (colorArgbLo == null)
			{
				throw new ArgumentNullException("rangeColorArgbLo");
			}
			if (valueLos == null)
			{
				throw new ArgumentNullException("rangeValueLo");
			}
			if (colorArgbLo.Length == 0)
			{
				throw new ArgumentException("No colors supplied", "rangeColorArgbLo");
			}
			if (colorArgbLo.Length != valueLos.Length)
			{
				throw new ArgumentException("Inconsistent color and value count");
			}
			// GetColorArgb relies on ascending thresholds for its linear scan.
			for (int i = 1; i < valueLos.Length; i++)
			{
				if (valueLos[i] < valueLos[i - 1])
				{
					throw new ArgumentException("Values not in order", "rangeValueLo");
				}
			}
			TrimRanges(colorArgbLo, valueLos, out _argbs, out _valueLos);
		}

		private static void TrimRanges(
				int[] colorArgbLos, double[] valueLos, out int[] trimmedColorArgbLos, out double[] trimmedValueLos)
		{
			trimmedColorArgbLos = new int[valueLos.Length];
			trimmedValueLos = new double[valueLos.Length];
			int j = 0;
			for (int i = 0; i < valueLos.Length; i++)
			{
				// Only the last of a run of equal thresholds survives (plus the first entry), so
				// duplicates collapse to one band.
				if (i == 0 || i == valueLos.Length - 1 || valueLos[i] != valueLos[i + 1])
				{
					// Always include the first and last entry, and any entry that is different to its neighbour
					trimmedColorArgbLos[j] = colorArgbLos[i];
					trimmedValueLos[j] = valueLos[i];
					j++;
				}
			}
			Array.Resize(ref trimmedColorArgbLos, j);
			Array.Resize(ref trimmedValueLos, j);
		}

		public int GetColorArgb(int value)
		{
			return GetColorArgb((double)value);
		}

		public int GetColorArgb(double value)
		{
			int i;
			for (i = 0; i < _valueLos.Length; i++)
			{
				if (value < _valueLos[i])
				{
					break;
				}
			}
			// The loop stops at the first threshold above the value; stepping back picks the band
			// containing it. A value at or above the last threshold gets the last colour.
			i--;
			// Values below the first threshold fall back to the first colour.
			if (i < 0)
			{
				return _argbs[0];
			}
			return _argbs[i];
		}
	}
}
