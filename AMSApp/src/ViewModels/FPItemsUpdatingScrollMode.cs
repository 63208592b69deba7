namespace AMSApp.ViewModels
{
    /// <summary>
    /// How a list keeps its place when items are added, named as the Xamarin.Forms modes that
    /// ItemsUpdatingScrollModeConverter turns them into.
    /// </summary>
    public enum FPItemsUpdatingScrollMode
    {
        KeepItemsInView,
        KeepScrollOffset,
        KeepLastItemInView
    }
}
