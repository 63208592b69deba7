using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// Attached visibility for a table section: layout tables hide a section whose cells are all
    /// hidden. The default is visible.
    /// </summary>
    public static class TableSectionExtensions
    {
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.CreateAttached("IsVisible", typeof(bool), typeof(TableSectionExtensions), true);

        public static bool GetIsVisible(this TableSection section)
        {
            return (bool)section.GetValue(IsVisibleProperty);
        }

        public static void SetIsVisible(this TableSection section, bool value)
        {
            section.SetValue(IsVisibleProperty, value);
        }
    }
}
