using System;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// The person a benchmark is chosen for: id, gender, date of birth, and the date the benchmark
	/// must be valid on.
	/// </summary>
	public sealed class ResolveBenchmarkParams
	{
		public ResolveBenchmarkParams(int personId, int genderId, DateTime dob, DateTime asAtDate)
		{
			PersonId = personId;
			GenderId = genderId;
			DOB = dob;
			AsAtDate = asAtDate;
		}

		public int PersonId { get; }

		public int GenderId { get; }

		public DateTime DOB { get; }

		public DateTime AsAtDate { get; }
	}
}
