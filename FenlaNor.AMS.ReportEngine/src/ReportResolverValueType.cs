using System;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>Identifies the type of a value beingg transferred between the report resolver and a data source.</summary>
	public enum ReportResolverValueType
	{
		/// <summary>No value supplied.</summary>
		None,

		/// <summary>String value.</summary>
		String,

		/// <summary>Double floating point value.</summary>
		Double,

		/// <summary>32-bit integer value.</summary>
		Int32,

		/// <summary>Date/time value.</summary>
		DateTime,

		/// <summary>Benchmark number value.</summary>
		BenchmarkNumber,
	}
}
