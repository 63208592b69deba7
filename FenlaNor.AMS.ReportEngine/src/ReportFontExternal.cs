/*
 * Maps font settings between the XML font type and a plain external object with name, size, bold
 * and italic. Inward conversion goes through ReportFontXml.CreateFromParams; outward conversion
 * reads the four properties back one by one.
 */
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
    public class ReportFontExternal
    {
        // Properties
        public string Name { get; set; }
        public double Size { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }

        // Static Methods
        public static ReportFontXml ToReportFontXml(ReportFontExternal value)
        {
            return ReportFontXml.CreateFromParams(value.Name, value.Size, value.Bold, value.Italic);
        }

        public static ReportFontExternal ToReportFontExternal(ReportFontXml value)
        {
            var result = new ReportFontExternal();
            result.Name = value.Name;
            result.Size = value.Size;
            result.Bold = value.Bold;
            result.Italic = value.Italic;
            return result;
        }
    }
}
