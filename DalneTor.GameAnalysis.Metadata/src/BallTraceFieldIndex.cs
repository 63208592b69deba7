namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
	/// Column positions of a tblTrace record, in the order BallTraceMetadata defines them; the
	/// first three form the key.
	/// </summary>
	public enum BallTraceFieldIndex
	{
		fldMatch = 0,
		fldPeriod = 1,
		fldMilliSecs = 2,
		fldMode = 3,
		fldPitchX = 4,
		fldPitchY = 5,
		/// <summary>
		/// Count is 6, one past fldPitchY.
		/// </summary>
		Count = 6
	}
}
