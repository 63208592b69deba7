/*
 * Wraps an angle combination and a caption as an always-enabled list row with fixed colors and no
 * image. It also offers static helpers that build a readable label for a combination. The label
 * text is not produced by the instance itself: both Text and Description return the caption passed
 * to the constructor.
 */
namespace AMSApp.Helpers;

using System.Collections.Generic;
using System.Text;
using AMSApp.Renderers;
using FenlaNor.AMS.App;

public class AngleItem : IListItemBase
{
    private string _text;

    public bool IsEnabled => true;

    public AngleCombination Angle { get; }

    public AngleItem(AngleCombination value, string text)
    {
        Angle = value;
        _text = text;
    }
    public int BackgroundColorArgb => FPColor.DefaultBackgroundColor;

    public string Description => _text;

    /// <summary>
    /// A non-empty Name wins outright. Otherwise the main angle comes first, then " + " and each
    /// additional angle, then " - " and each excluded angle. For example, Main "1", Additional
    /// ["*"], Exclude ["3"] with no matching names gives "Angle 1 + All Angles - Angle 3".
    /// </summary>
    public static string GetDescription(AngleCombination value, Dictionary<string, string> angleNames)
    {
        if (string.IsNullOrEmpty(value.Name))
        {
            var sb = new StringBuilder();
            sb.Append(GetAngleLongName(value.Main, angleNames));
            foreach (var additional in value.Additional)
            {
                sb.Append(" + ").Append(GetAngleLongName(additional, angleNames));
            }
            foreach (var exclusion in value.Exclude)
            {
                sb.Append(" - ").Append(GetAngleLongName(exclusion, angleNames));
            }

            return sb.ToString();
        }

        return value.Name;
    }

    public int ForegroundColorArgb => FPColor.DefaultTextColor;

    public string ImageUrl => string.Empty;

    public int SelectedBackgroundColorArgb => FPColor.LightBlue;

    public int SelectedForegroundColorArgb => FPColor.White;

    public string Text => _text;

    public string Tooltip => string.Empty;

    public IFPImageSource ImageSource => null;

    public static string GetAngleLongName(string angle, Dictionary<string, string> angleNames)
    {
        var angleDescription = string.Empty;
        // A dictionary entry overrides the "*" and "=" tokens. A null dictionary skips the lookup
        // and falls through to the built-in wording.
        if (angleNames != null && angleNames.TryGetValue(angle, out string description))
        {
            angleDescription = description;
        }
        else if (angle == "*")
        {
            angleDescription = "All Angles";
        }
        else if (angle == "=")
        {
            angleDescription = "Standard Angle";
        }
        else
        {
            // Any other code is shown with an "Angle " prefix, so "7" becomes "Angle 7".
            angleDescription = $"Angle {angle}";
        }

        return angleDescription;
    }
}
