using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.Helpers
{
    /// <summary>
    /// One field of a layout and the bordered view built for it by LayoutBuilder; the view's
    /// Content is the field's control.
    /// </summary>
    public class LayoutFieldView
    {
        public LayoutField LayoutField { get; set; }
        public Border View { get; set; }
    }
}
