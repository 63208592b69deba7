// Stand-in for DevExpress.XamarinForms.Charts.DefaultBoolean: the charts library's own three-state
// flag (a separate type from DevExpress.Utils.DefaultBoolean), used by SeriesLabel.Visible.
namespace DevExpress.XamarinForms.Charts
{
    public enum DefaultBoolean
    {
        Default,
        True,
        False,
    }
}
