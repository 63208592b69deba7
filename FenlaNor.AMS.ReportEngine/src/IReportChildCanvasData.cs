using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// Prepares the data of a nested canvas (a chart's strip or line canvas, a grid cell) for the
	/// rows of the current item range.
	/// </summary>
	public interface IReportChildCanvasDataSource
	{
		IReportChildCanvasData PrepareChildCanvasData(ReportCanvasType canvasType, string canvasName);
	}

	/// <summary>
	/// A nested canvas bound to the item range from ItemIndexLo to ItemIndexHi of its resolver.
	/// </summary>
	public interface IReportChildCanvasData
	{
		int ItemIndexLo { get; }

		int ItemIndexHi { get; }

		IReportResolver Resolver { get; }

		ReportExpressionNameTable ResolveCurrentItemValues();

		ReportLinkParams ResolveCurrentItemLinkParams(string controlName, IReportResolver resolver, ReportExpressionNameTable nameTable);
	}
}
