using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// A code as a row of a picker or list: its text, its id as the value, and the colours and
    /// image it is shown with (the code's own colours unless set otherwise).
    /// </summary>
    public class CodeListItem : IListItem
    {
        public CodeListItem(Code code)
        {
            Code = code;
            BackgroundColorArgb = code.BackgroundColor == 0 ? FPColor.White : code.BackgroundColor;
            ForegroundColorArgb = code.ForegroundColor == 0 ? FPColor.Black : code.ForegroundColor;
        }

        public Code Code { get; }

        public int Value => Code.CodeId;

        public string Text => Code.Text;

        public string Description => Code.Description ?? string.Empty;

        public string Tooltip => string.Empty;

        public string ImageUrl { get; set; } = string.Empty;

        public int BackgroundColorArgb { get; set; }

        public int ForegroundColorArgb { get; set; }

        public int SelectedBackgroundColorArgb => FPColor.LightBlue;

        public int SelectedForegroundColorArgb => FPColor.White;

        public IFPImageSource ImageSource => null;

        public bool IsEnabled => true;

        public override string ToString()
        {
            return Text;
        }
    }
}
