/*
 * Tallies how many of each score type two teams have recorded and turns those counts into points.
 * The constructor fixes the list of score types and the points each is worth. Add adjusts a count
 * by a signed amount, GetTotalPoints multiplies counts by points, and GetScoreTypeIndex maps a
 * type name to the index the other methods take. All arithmetic is checked, so overflow throws
 * OverflowException instead of wrapping.
 */
using System;

namespace DalneTor.GameAnalysis
{
	public sealed class Scores
	{
		public const int TeamCount = 2;
		private readonly string[] _scoreTypes;
		private readonly int[] _scoreTypePoints;
		private readonly int[,] _counts;

		/// <summary>
		/// Both arrays are kept by reference, not copied. A points array longer than the type list
		/// is accepted and its extra entries are never read; a shorter one is rejected.
		/// </summary>
		public Scores(string[] scoreTypes, int[] scoreTypePoints)
		{
			if (scoreTypes == null)
				throw new ArgumentNullException("scoreTypes");
			if (scoreTypePoints == null)
				throw new ArgumentNullException("scoreTypePoints");
			if (scoreTypes.Length > scoreTypePoints.Length)
				throw new ArgumentException("Argument length mismatch", "scoreTypePoints");
			_scoreTypes = scoreTypes;
			_scoreTypePoints = scoreTypePoints;
			_counts = new int[TeamCount, _scoreTypes.Length];
		}

		public int GetScoreTypeCount()
		{
			return _scoreTypes.Length;
		}

		public int GetCount(int teamIndex, int scoreTypeIndex)
		{
			if (teamIndex < 0 || teamIndex >= TeamCount)
				throw new ArgumentOutOfRangeException("teamIndex", "Team index out of range = " + teamIndex);
			if (scoreTypeIndex < 0 || scoreTypeIndex >= _scoreTypes.Length)
				throw new ArgumentOutOfRangeException("scoreTypeIndex", "Score type index out of range = " + scoreTypeIndex);
			return _counts[teamIndex, scoreTypeIndex];
		}

		/// <summary>
		/// For example, types {"T","G"} worth {4,2} with team counts 3 and 2 give 3*4 + 2*2 = 16.
		/// </summary>
		public int GetTotalPoints(int teamIndex)
		{
			if (teamIndex < 0 || teamIndex >= TeamCount)
				throw new ArgumentOutOfRangeException("teamIndex", "Team index out of range = " + teamIndex);
			int total = 0;
			for (int scoreTypeIndex = 0; scoreTypeIndex < _scoreTypes.Length; scoreTypeIndex = checked(scoreTypeIndex + 1))
				total = checked(total + _counts[teamIndex, scoreTypeIndex] * _scoreTypePoints[scoreTypeIndex]);
			return total;
		}

		/// <summary>
		/// Returns -1 for an unknown name, which the index-taking methods reject with
		/// ArgumentOutOfRangeException; with duplicate names the first match wins.
		/// </summary>
		public int GetScoreTypeIndex(string scoreType)
		{
			return Array.IndexOf(_scoreTypes, scoreType);
		}

		/// <summary>
		/// sign is added as given, so -1 undoes a +1 and larger values step by more; counts are not
		/// floored at zero.
		/// </summary>
		public void Add(int teamIndex, int scoreTypeIndex, int sign)
		{
			if (teamIndex < 0 || teamIndex >= TeamCount)
				throw new ArgumentOutOfRangeException("teamIndex", "Team index out of range = " + teamIndex);
			if (scoreTypeIndex < 0 || scoreTypeIndex >= _scoreTypes.Length)
				throw new ArgumentOutOfRangeException("scoreTypeIndex", "Score type index out of range = " + scoreTypeIndex);
			_counts[teamIndex, scoreTypeIndex] = checked(_counts[teamIndex, scoreTypeIndex] + sign);
		}

		/// <summary>
		/// Skips Add's range checks, so an invalid index surfaces as IndexOutOfRangeException from
		/// the array.
		/// </summary>
		private void AddInternal(int teamIndex, int scoreTypeIndex)
		{
			_counts[teamIndex, scoreTypeIndex] = checked(_counts[teamIndex, scoreTypeIndex] + 1);
		}

		/// <summary>
		/// Zeroes this score type for both teams at once, leaving other types untouched.
		/// </summary>
		public void ClearScoreByTypeIndex(int scoreTypeIndex)
		{
			if (scoreTypeIndex < 0 || scoreTypeIndex >= _scoreTypes.Length)
				throw new ArgumentOutOfRangeException("scoreTypeIndex", "Score type index out of range = " + scoreTypeIndex);
			for (int teamIndex = 0; teamIndex < TeamCount; teamIndex = checked(teamIndex + 1))
				_counts[teamIndex, scoreTypeIndex] = 0;
		}
	}
}
