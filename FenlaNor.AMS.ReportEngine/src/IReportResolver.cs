using System;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// The rows a report part is drawn from: the current row is chosen by ItemIndex, and values of
	/// that row are resolved by key.
	/// </summary>
	public interface IReportResolver
	{
		int ItemCount { get; }

		int ItemIndex { get; set; }

		ReportResolverItemFlags Flags { get; }

		ReportResolverValueType ResolveValue(string displayKey, string dataKey, out object value, int benchmarkSetId, out ReportBenchmarkInfo benchmarkInfo, ReportAggregateFunction overrideAggregateFunction, int overrideAggregateOffset);

		int ChildResolverCount { get; }

		IReportResolver GetChildResolver(int childDataSourceIndex);

		Benchmark GetBestBenchmarkBySetId(int benchmarkSetId, DateTime? asAtDateDefault);

		int[] GetReferencedStoredFileIds();
	}

	/// <summary>
	/// The colours and text of the benchmark band (or code) a resolved value fell in.
	/// </summary>
	public sealed class ReportBenchmarkInfo
	{
		public ReportBenchmarkInfo(int? foregroundColorArgb, int? backgroundColorArgb, int? foregroundColorHoverArgb, int? backgroundColorHoverArgb, string description, bool loadedFromCodeColors)
		{
			ForegroundColorArgb = foregroundColorArgb;
			BackgroundColorArgb = backgroundColorArgb;
			ForegroundColorHoverArgb = foregroundColorHoverArgb;
			BackgroundColorHoverArgb = backgroundColorHoverArgb;
			Description = description;
			LoadedFromCodeColors = loadedFromCodeColors;
		}

		public int? ForegroundColorArgb { get; }

		public int? BackgroundColorArgb { get; }

		public int? ForegroundColorHoverArgb { get; }

		public int? BackgroundColorHoverArgb { get; }

		public string Description { get; }

		public bool LoadedFromCodeColors { get; }
	}

	/// <summary>
	/// Whether a report link shows only current group members: yes, no, or as the report that
	/// holds the link says.
	/// </summary>
	public enum CurrentGroupMembersOnly
	{
		Inherit,
		False,
		True,
	}
}
