namespace AMSApp.Helpers
{
    /// <summary>
    /// Where a scrolled-to item ends up, as view models ask for it; the behaviour that scrolls
    /// maps it onto Xamarin.Forms' ScrollToPosition, which has the same members.
    /// </summary>
    public enum FPScrollToPosition
    {
        MakeVisible,
        Start,
        Center,
        End,
    }
}
