/*
 * Describes a button for rendering: the constructor marks the control with the button type, and
 * the properties hold its text (empty by default), horizontal text alignment, integer text colour
 * and font.
 */
using System.ComponentModel;

namespace FenlaNor.AMS.ReportEngine.Rendering
{
    public class Button : Control
    {
        public Button()
        {
            Type = FenlaNor.AMS.Metadata.FPControlType.Button;
        }

        //
        // Text - the button text
        //
        [DefaultValue("")]
        public string Text { get; set; } = string.Empty;

        public ReportControlAlignmentX HorizontalTextAlignment { get; set; }

        public int TextColor { get; set; }

        //
        // Font
        //
        public ReportFontExternal Font { get; set; } = new ReportFontExternal();
    }
}
