// Stand-in for DevExpress.XamarinForms.Charts' Legend (position, orientation, style) and Hint
// (tooltip behaviour and style) of a chart view.
using Xamarin.Forms;

namespace DevExpress.XamarinForms.Charts
{
    public enum LegendOrientation
    {
        Vertical,
        Horizontal,
    }

    public enum LegendHorizontalPosition
    {
        LeftOutside,
        Left,
        Center,
        Right,
        RightOutside,
    }

    public enum LegendVerticalPosition
    {
        TopOutside,
        Top,
        Center,
        Bottom,
        BottomOutside,
    }

    public class LegendStyle
    {
        public TextStyle TextStyle { get; set; }

        public int MarkerSize { get; set; }

        public Color BackgroundColor { get; set; } = Color.Default;
    }

    public class Legend
    {
        public LegendStyle Style { get; set; }

        public LegendHorizontalPosition HorizontalPosition { get; set; } = LegendHorizontalPosition.RightOutside;

        public LegendVerticalPosition VerticalPosition { get; set; } = LegendVerticalPosition.Top;

        public LegendOrientation Orientation { get; set; } = LegendOrientation.Vertical;

        public bool Visible { get; set; } = true;
    }

    public abstract class HintBehavior
    {
    }

    /// <summary>Shows the hint as a tooltip: per series, per point, or both.</summary>
    public class TooltipHintBehavior : HintBehavior
    {
        public bool ShowSeriesTooltip { get; set; } = true;

        public bool ShowPointTooltip { get; set; } = true;
    }

    public class HintStyle
    {
        public int MarkerSize { get; set; }
    }

    public class Hint
    {
        public HintBehavior Behavior { get; set; }

        public HintStyle Style { get; set; }
    }
}
