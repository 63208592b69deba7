using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
    /// <summary>
    /// Plain counterpart of ReportControl_SharedHelper.DataGridHeaderLink: the link of a grid
    /// header cell and those of the header cells beneath it.
    /// </summary>
    public class DataGridHeaderLinkExternal
    {
        // Properties
        public ReportLinkParamsExternal Value { get; set; }
        public DataGridHeaderLinkExternal[] Children { get; set; } = new DataGridHeaderLinkExternal[0];

        // Static Methods
        public static DataGridHeaderLinkExternal ToDataGridHeaderLinkExternal(ReportControl_SharedHelper.DataGridHeaderLink value)
        {
            var result = new DataGridHeaderLinkExternal();
            result.Value = value.Value == null ? null : ReportLinkParamsExternal.ToReportLinkParamsExternal(value.Value);
            result.Children = value.Children == null
                ? new DataGridHeaderLinkExternal[0]
                : value.Children.Select(x => x == null ? null : ToDataGridHeaderLinkExternal(x)).ToArray();
            return result;
        }
    }
}
