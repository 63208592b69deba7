namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>Identifies the function of an individual ReportExpressionNameTable instance.</summary>
	public enum ReportExpressionNameTableMode
	{
		/// <summary>No mode specified.</summary>
		None = 0,

		/// <summary>Returns the value of a field, or a line of a multivalue field.</summary>
		ResolvedValue,

		/// <summary>Indicates that if a designated field value matches a benchmark in a benchmark set,
		/// that the description of the benchmark shall be returned.</summary>
		BenchmarkDescription,

		/// <summary>Indicates that if a designated field value matches a benchmark in a benchmark set,
		/// that the desired back colour of the benchmark shall be returned.</summary>
		BenchmarkBackColorArgb,

		/// <summary>Indicates that if a designated field value matches a benchmark in a benchmark set,
		/// that the desired fore colour of the benchmark shall be returned.</summary>
		BenchmarkForeColorArgb,
	}
}
