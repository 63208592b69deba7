namespace AMSApp.Renderers
{
    /// <summary>
    /// A page's binding context that handles the page becoming the one shown to accessibility
    /// services itself, instead of the app-wide accessibility helper.
    /// </summary>
    public interface IAccessibilityPageChanged
    {
        void OnAccessibilityPageChanged();
    }
}
