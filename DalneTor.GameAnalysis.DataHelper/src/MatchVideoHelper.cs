/*
 * Builds the suffix for a match video file name. Productivity products get an add-on letter
 * followed by an angle letter; every other product takes a fixed per-angle suffix from the call
 * type settings.
 */
namespace DalneTor.GameAnalysis.DataHelper
{
	public static class MatchVideoHelper
	{
		public static string GetVideoFileNameSuffix(ProductParams productParams, CallTypeParams callTypeParams, int addOnIndex, int angleIndex)
		{
			if (productParams.ProductNumber == ProductNumber.Productivity)
			{
				return GetSuffixString('A', productParams.VideoFileNameAddOnMaxCount, addOnIndex) + GetSuffixString(productParams.VideoFileNameCameraAngleCharBase, productParams.VideoFileNameCameraAngleMaxCount, angleIndex);
			}

			return callTypeParams.VideoFilenameSuffixes[angleIndex];
		}

		private static string GetSuffixString(char charBase, int maxCount, int index)
		{
			// The index is 1-based: with charBase 'A', index 3 gives "C". Zero, a negative index
			// or one above maxCount gives an empty string.
			if (index <= 0)
			{
				return string.Empty;
			}

			if (maxCount < index)
			{
				return string.Empty;
			}

			return checked((char)(charBase + index - 1)).ToString();
		}
	}
}
