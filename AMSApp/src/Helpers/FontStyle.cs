using System;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Styles of text that a report expression can ask for; they combine.
    /// </summary>
    [Flags]
    public enum FontStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4
    }
}
