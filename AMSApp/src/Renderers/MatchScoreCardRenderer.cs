/*
 * Setting ScoreboardInnings rebuilds the whole card. Render clears every child, adds the title,
 * then hands the batting and bowling lists to AddLines. AddLines stacks each line's top border,
 * its row or gap, and its bottom border as separate children. CreateRow lays a line out as a grid,
 * and CreateValue makes each cell a label, wiring a tap to SelectedCommand when the value carries
 * link parameters. Changing SelectedCommand does not re-render; each tap reads the current
 * command, so it may be set before or after the innings.
 */
using System.Collections.Generic;
using System.Windows.Input;
using FenlaNor.AMS.AMSData;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// One innings of a match score card: its title, then the batting lines and the bowling lines.
    /// A line shows the batter or bowler, how they were out and the figures, in the line's colours
    /// (an ARGB int, -1 for none) with its top and bottom borders; a blank line is a gap. Tapping a
    /// value that links somewhere runs SelectedCommand with its link parameters.
    /// </summary>
    public class MatchScoreCardRenderer : StackLayout
    {
        public static readonly BindableProperty ScoreboardInningsProperty =
            BindableProperty.Create(nameof(ScoreboardInnings), typeof(ScoreboardInnings), typeof(MatchScoreCardRenderer), null,
                propertyChanged: (b, o, n) => ((MatchScoreCardRenderer)b).Render());

        public static readonly BindableProperty SelectedCommandProperty =
            BindableProperty.Create(nameof(SelectedCommand), typeof(ICommand), typeof(MatchScoreCardRenderer), null);

        public MatchScoreCardRenderer()
        {
            // No space between children, so border strips, rows and gaps touch and the borders
            // read as solid lines.
            Spacing = 0;
        }

        public ScoreboardInnings ScoreboardInnings
        {
            get => (ScoreboardInnings)GetValue(ScoreboardInningsProperty);
            set => SetValue(ScoreboardInningsProperty, value);
        }

        public ICommand SelectedCommand
        {
            get => (ICommand)GetValue(SelectedCommandProperty);
            set => SetValue(SelectedCommandProperty, value);
        }

        private void Render()
        {
            // Clearing first means a new innings replaces the old card, and setting null leaves
            // the card empty.
            Children.Clear();
            var innings = ScoreboardInnings;
            if (innings == null)
            {
                return;
            }

            Children.Add(new Label { Text = innings.Title, FontAttributes = FontAttributes.Bold, FontSize = 16, Margin = new Thickness(10, 10, 10, 5) });
            AddLines(innings.Batting);
            AddLines(innings.Bowling);
        }

        private void AddLines(IList<ScoreboardLine> lines)
        {
            if (lines == null)
            {
                return;
            }

            foreach (var line in lines)
            {
                if (line.BorderTopWidth > 0)
                {
                    // A width of zero or less adds no strip; otherwise the border width becomes
                    // the strip's height.
                    Children.Add(new BoxView { HeightRequest = line.BorderTopWidth, Color = ToColor(line.BorderTopColor) });
                }

                if (line.IsBlankLine)
                {
                    // A blank line is a fixed 10-unit strip in the line's background colour, with
                    // no text.
                    Children.Add(new BoxView { HeightRequest = 10, Color = ToColor(line.BackColor) });
                }
                else
                {
                    Children.Add(CreateRow(line));
                }

                if (line.BorderBottomWidth > 0)
                {
                    Children.Add(new BoxView { HeightRequest = line.BorderBottomWidth, Color = ToColor(line.BorderBottomColor) });
                }
            }
        }

        /// <summary>
        /// The name takes the room left over (all of it for a full-width line); how out and each
        /// figure get their own column.
        /// </summary>
        private View CreateRow(ScoreboardLine line)
        {
            var grid = new Grid { Padding = new Thickness(10, 4), ColumnSpacing = 8, BackgroundColor = ToColor(line.BackColor) };
            // The name's star column takes all the room on a full-width line; with a how-out
            // column the two share the star room equally, after the fixed figure columns are taken
            // out.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // Counts the columns filled so far; each cell takes the current index, then moves it
            // on by one.
            var column = 0;
            grid.Children.Add(CreateValue(line.BatterBowler, line, TextAlignment.Start), column++, 0);
            if (!line.IsFullWidth)
            {
                if (line.HowOut != null)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    grid.Children.Add(CreateValue(line.HowOut, line, TextAlignment.Start), column++, 0);
                }
                foreach (var field in line.DataFields)
                {
                    // Each figure is 40 units wide and right-aligned, so figures line up between
                    // rows with the same number of fields.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                    grid.Children.Add(CreateValue(field, line, TextAlignment.End), column++, 0);
                }
            }
            return grid;
        }

        private View CreateValue(ScoreboardLineElement element, ScoreboardLine line, TextAlignment alignment)
        {
            var label = new Label
            {
                Text = element?.Value,
                TextColor = ToColor(line.TextColor),
                FontAttributes = line.IsBold ? FontAttributes.Bold : FontAttributes.None,
                HorizontalTextAlignment = alignment,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            if (element?.LinkParams != null)
            {
                // Held in a local so the tap runs with this element's parameters.
                var linkParams = element.LinkParams;
                label.TextDecorations = TextDecorations.Underline;
                label.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() =>
                    {
                        // The command is read at tap time; if none is set, or it refuses the
                        // parameters, the tap does nothing.
                        if (SelectedCommand != null && SelectedCommand.CanExecute(linkParams))
                        {
                            SelectedCommand.Execute(linkParams);
                        }
                    })
                });
            }
            return label;
        }

        private static Color ToColor(int argb)
        {
            // -1 means no colour; any other int is reinterpreted bit for bit as an ARGB uint, e.g.
            // -16776961 is 0xFF0000FF, opaque blue. Opaque white, 0xFFFFFFFF, is also -1, so it
            // gives Color.Default.
            return argb == -1 ? Color.Default : Color.FromUint(unchecked((uint)argb));
        }
    }
}
