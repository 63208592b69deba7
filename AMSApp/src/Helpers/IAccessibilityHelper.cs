using Xamarin.Forms;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The device's accessibility services: whether a screen reader runs or a large font is set,
    /// and telling the screen reader that the page or its layout changed.
    /// </summary>
    public interface IAccessibilityHelper
    {
        bool IsScreenReaderActive();

        bool IsFontSizeLarge();

        /// <summary>
        /// The screen reader starts over on the new page, at the given element if there is one.
        /// </summary>
        void PageChanged(Element focusElement);

        void LayoutChanged();
    }
}
