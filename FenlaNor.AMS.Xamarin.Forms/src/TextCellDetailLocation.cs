namespace FenlaNor.AMS.Xamarin.Forms
{
    /// <summary>
    /// Where a text cell shows its detail text: under the main text, at the right edge, or
    /// beside it, centred vertically.
    /// </summary>
    public enum TextCellDetailLocation
    {
        Below,
        Right,
        InlineVerticalCenter
    }
}
