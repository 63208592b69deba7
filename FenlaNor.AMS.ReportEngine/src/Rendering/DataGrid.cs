using System.Collections.Generic;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.ReportEngine.Rendering
{
	public class DataGrid : Control
	{
		public DataGrid()
		{
			Type = FPControlType.DataGrid;
		}

		public ReportGridExternal Definition { get; set; }

		//
		// Links - rows by cells; a null entry is a cell without a link.
		//
		public ReportLinkParamsExternal[][] Links { get; set; } = new ReportLinkParamsExternal[0][];

		public DataGridHeaderLinkExternal[] HeaderLinks { get; set; } = new DataGridHeaderLinkExternal[0];

		public List<ReportControl_SharedHelper.StoredFileIdToImageItem> Images { get; set; } = new List<ReportControl_SharedHelper.StoredFileIdToImageItem>();
	}
}
