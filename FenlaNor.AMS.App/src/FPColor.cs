namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Colours as int ARGB values, as list items and report controls hold them. The two defaults
    /// stand for "leave the view's own colour": DefaultBackgroundColor is fully transparent.
    /// </summary>
    public static class FPColor
    {
        public const int Black = unchecked((int)0xFF000000);
        public const int White = unchecked((int)0xFFFFFFFF);
        public const int Gray = unchecked((int)0xFF808080);
        public const int Red = unchecked((int)0xFFFF0000);
        public const int Blue = unchecked((int)0xFF0000FF);
        public const int LightBlue = unchecked((int)0xFFADD8E6);
        public const int Transparent = 0x00FFFFFF;
        public const int DefaultBackgroundColor = 0;
        public const int DefaultTextColor = Black;
    }
}
