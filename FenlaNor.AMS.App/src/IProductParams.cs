/*
 * Product-specific settings: product number, period label and character, a cricket flag and
 * playlist camera angle support.
 */
using DalneTor.GameAnalysis;

namespace FenlaNor.AMS.App
{
    public interface IProductParams
    {
        string PeriodStringUL { get; }
        bool IsCricket { get; }
        ProductNumber ProductNumber { get; }
        char PeriodChar { get; }
        bool SupportsPlaylistCameraAngle { get; }
    }
}
