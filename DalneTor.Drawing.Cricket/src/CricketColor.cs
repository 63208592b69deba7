/*
 * Static helpers that turn a delivery's outcome into ARGB colors for drawing: GetWWheelColorArgb
 * gives text and line colors, GetImpactColorArgb gives outline and fill colors. Both methods first
 * test batterOutId, and a dismissal overrides any score.
 */
using DalneTor.Core;

namespace DalneTor.Drawing.Cricket
{
    public sealed class CricketColor
    {
        /// <summary>
        /// The values exceed int.MaxValue as unsigned hex, so unchecked is needed to store them as
        /// int ARGB.
        /// </summary>
        public const int PinkArgb = unchecked((int)0xFFFFC0C0);    // Pink               
        public const int PitchArgb = unchecked((int)0xFFF0DAB8);
        public const int OutFieldArgb = unchecked((int)0xFFC0FFC0);
        public const int InFieldArgb = unchecked((int)0xFFA0FFA0);
        public const int BlackArgb = unchecked((int)0xFF000000);   // Black              
        public const int WhiteArgb = unchecked((int)0xFFFFFFFF);   // White              
        public const int GrayArgb = unchecked((int)0xFF808080);    // Gray               
        public const int RedArgb = unchecked((int)0xFFFF0000);     // Red                
        public const int BlueArgb = unchecked((int)0xFF0000FF);    // Blue               
        public const int DarkOrangeArgb = unchecked((int)0xFFFF8C00);    // DarkOrange                
        public const int YellowArgb = unchecked((int)0xFFFFFF00);    // Yellow               

        /// <summary>
        /// The text is always black. The line color comes from the score: blue for 1 to 3, red for
        /// 4 to 6, and black for 0, for any other value, or when the batter is out. For example, a
        /// score of 4 with batterOutId 0 gives red.
        /// </summary>
        public static void GetWWheelColorArgb(int score, int batterOutId, out int textColorArgb, out int lineColorArgb)
        {
            textColorArgb = BlackArgb;

            // A batterOutId of zero or less, or equal to FP.UnknownId, counts as not out.
            if (batterOutId > 0 && batterOutId != FP.UnknownId)
            {
                lineColorArgb = BlackArgb;
                return;
            }

            switch (score)
            {
                case 0: lineColorArgb = BlackArgb; break;
                case 1: case 2: case 3: lineColorArgb = BlueArgb; break;
                case 4: case 5: case 6: lineColorArgb = RedArgb; break;
                default: lineColorArgb = BlackArgb; break;
            }
        }

        /// <summary>
        /// Returns the colors to be applied to a ball's impact on the field of play.
        /// The colors returned depend on the runs off the bat, no-ball and wide runs, and whether the batter was out.
        /// </summary>
        public static void GetImpactColorArgb(int batScore, int noBallRunCount, int wideRunCount, int byeRunCount, int legByeRunCount, int penaltyRunCount, int batterOutId, out int outlineColorArgb, out int fillColorArgb)
        {
            // The outline is always black, and a dismissal always gives a white fill.
            outlineColorArgb = BlackArgb;

            if(batterOutId > 0 && batterOutId != FP.UnknownId)
            {
                fillColorArgb = WhiteArgb;
                return;
            }

            switch (batScore)
            {
                // The sum is checked, so it throws OverflowException on overflow. For example,
                // noBallRunCount 1 and wideRunCount 0 sum to 1, giving pink.
                case 0: fillColorArgb = checked(noBallRunCount + wideRunCount) > 0 ? PinkArgb : RedArgb; break;
                case 1: case 2: case 3: fillColorArgb = BlueArgb; break;
                case 4: case 5: case 6: fillColorArgb = YellowArgb; break;
                // Negative scores and scores above 6 fall back to red.
                default:
                    fillColorArgb = RedArgb; break;
            }
        }
    }
}
