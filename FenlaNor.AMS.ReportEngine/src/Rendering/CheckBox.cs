using System.ComponentModel;

namespace FenlaNor.AMS.ReportEngine.Rendering
{
    /// <summary>
    /// Created enabled and unchecked; the DefaultValue attributes match the initial values.
    /// </summary>
    public class CheckBox : Control
    {
        public CheckBox()
        {
            Type = FenlaNor.AMS.Metadata.FPControlType.CheckBox;
        }

        //
        // Text - the checkbox object text
        //
        [DefaultValue("")]
        public string Text { get; set; } = string.Empty;

        //
        // Enabled - whether the checkbox is enabled or not
        //
        [DefaultValue(true)]
        public bool Enabled { get; set; } = true;

        //
        // Checked - whether the checkbox is checked or not
        //
        public bool Checked { get; set; }

        public ReportControlAlignmentX HorizontalTextAlignment { get; set; }

        public int TextColor { get; set; }

        //
        // Font
        //
        public ReportFontExternal Font { get; set; } = new ReportFontExternal();
    }
}
