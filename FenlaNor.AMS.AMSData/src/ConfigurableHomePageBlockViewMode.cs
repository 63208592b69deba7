/*
 * Whether a configurable home page block is shown as a grid or as cards.
 */
namespace FenlaNor.AMS.AMSData
{
    public enum ConfigurableHomePageBlockViewMode
    {
        GridView,
        CardView
    }
}
