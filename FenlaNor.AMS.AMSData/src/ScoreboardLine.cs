/*
 * Describes one scoreboard row: its colours, border widths, bold, full-width and blank flags, and
 * its cells.
 */
namespace FenlaNor.AMS.AMSData
{
    public sealed class ScoreboardLine
    {
        /// <summary>
        /// The colour properties start at -1 until set, except TextColor, which has its own
        /// default.
        /// </summary>
        public int BackColor { get; set; } = -1;
        public int BorderBottomColor { get; set; } = -1;
        public int BorderBottomWidth { get; set; }
        public int BorderTopColor { get; set; } = -1;
        public int BorderTopWidth { get; set; }
        public System.Collections.Generic.List<ScoreboardLineElement> DataFields { get; set; }
        public int TextColor { get; set; } = -16777216;
        public ScoreboardLineElement BatterBowler { get; set; }
        public ScoreboardLineElement HowOut { get; set; }
        public bool IsBold { get; set; }
        public bool IsFullWidth { get; set; }
        public bool IsBlankLine { get; set; }

        /// <summary>
        /// Creating DataFields here lets callers add cells without a null check, though the setter
        /// can still replace it with null.
        /// </summary>
        public ScoreboardLine() => DataFields = new System.Collections.Generic.List<ScoreboardLineElement>();
    }
}
