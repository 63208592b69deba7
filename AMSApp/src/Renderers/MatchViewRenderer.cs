/*
 * Renders a match analysis card as a bordered view whose entire content is rebuilt from
 * MatchViewData whenever that bindable property or the binding context changes. Update clears
 * Content, then, for non-null data, builds a header that places both teams' long names around the
 * score, date and referee text. Below the header it adds one three-column grid per summary table
 * and one six-column bar-chart grid per detail table. AddTableCell is the shared helper that
 * places a styled label into a grid cell for both kinds of table.
 */
using FenlaNor.AMS.Xamarin.Forms;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class MatchViewRenderer : Border
    {
        public static readonly BindableProperty SelectedCommandProperty = BindableProperty.Create(nameof(SelectedCommand), typeof(Command), typeof(MatchViewRenderer));
        /// <summary>
        /// A change to MatchViewDataProperty is caught in OnPropertyChanged and triggers a full
        /// rebuild.
        /// </summary>
        public static readonly BindableProperty MatchViewDataProperty = BindableProperty.Create(nameof(MatchViewData), typeof(Helpers.GameAnalysis.MatchViewData), typeof(MatchViewRenderer));

        public Command SelectedCommand
        {
            get { return (Command)GetValue(SelectedCommandProperty); }
            set { SetValue(SelectedCommandProperty, value); }
        }

        public Helpers.GameAnalysis.MatchViewData MatchViewData
        {
            get { return (Helpers.GameAnalysis.MatchViewData)GetValue(MatchViewDataProperty); }
            set { SetValue(MatchViewDataProperty, value); }
        }

        /// <summary>
        /// A new binding context can change bound values, so the view is rebuilt after the base
        /// class has propagated the context.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            Update();
        }

        /// <summary>
        /// Creates one label with the given styling and places it at row and column, spanning
        /// colspan columns. It does not add a RowDefinition. Summary tables add their row
        /// definitions before the cells, and detail tables add them after.
        /// </summary>
        private void AddTableCell(string text, int row, int column, Grid table, Color backgroundColor, FontAttributes attributes, TextAlignment alignment, Color textColor, int colspan, Thickness padding)
        {
            var label = new ExtendedLabel
            {
                Text = text,
                BackgroundColor = backgroundColor,
                FontAttributes=attributes,
                HorizontalTextAlignment=alignment,
                TextColor=textColor,
                Padding=padding
            };

            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            Grid.SetColumnSpan(label, colspan);

            table.Children.Add(label);
        }

        /// <summary>
        /// Discards the previous tree and builds a new one, instead of patching existing children.
        /// Clearing Content first means a null MatchViewData leaves the view empty rather than
        /// still showing the previous match.
        /// </summary>
        private void Update()
        {
            Content = null;

            if (MatchViewData != null)
            {
                var contentView = new Border
                {
                    BorderColor = Helpers.AppColorHelper.FromArgb("#CCCCCC"),         
                    BorderThickness=2,
                    BackgroundColor=Helpers.AppColorHelper.FromArgb("#0b0d0c"),
                    Padding=10
                };

                var mainStack = new StackLayout() { Spacing=10, HorizontalOptions=LayoutOptions.FillAndExpand };

                // The order of the Children.Add calls fixes the left-to-right order: team A's
                // name, then the vertical score/date/referee stack, then team B's name.
                var headerStack = new StackLayout() { Orientation=StackOrientation.Horizontal, HorizontalOptions=LayoutOptions.FillAndExpand };

                headerStack.Children.Add(new ExtendedLabel
                {
                    Text = MatchViewData.TeamALong,
                    FontSize=24,
                    HorizontalTextAlignment=TextAlignment.Start,
                    TextColor=Color.White
                });

                var titleStack = new StackLayout() { Orientation=StackOrientation.Vertical, HorizontalOptions=LayoutOptions.FillAndExpand };

                titleStack.Children.Add(new ExtendedLabel
                {
                    Text = MatchViewData.Score,
                    FontSize=24,
                    FontAttributes=FontAttributes.Bold,
                    TextColor=Color.White,
                    HorizontalTextAlignment=TextAlignment.Center
                });

                titleStack.Children.Add(new ExtendedLabel
                {
                    Text = MatchViewData.MatchDateTime,
                    TextColor=Color.White,
                    HorizontalTextAlignment=TextAlignment.Center
                });

                titleStack.Children.Add(new ExtendedLabel
                {
                    Text = MatchViewData.RefereeText,
                    TextColor=Color.White,
                    HorizontalTextAlignment=TextAlignment.Center
                });

                headerStack.Children.Add(titleStack);

                headerStack.Children.Add(new ExtendedLabel
                {
                    Text = MatchViewData.TeamBLong,
                    FontSize=24,
                    HorizontalTextAlignment=TextAlignment.End,
                    TextColor=Color.White
                });

                mainStack.Children.Add(headerStack);

                // Shared background for the header cells of both summary and detail tables.
                var dataCell = Helpers.AppColorHelper.FromArgb("#999999");

                // Each summary table becomes its own grid. Row 0 holds the table title and the two
                // short team names, and data row j sits at grid row j + 1.
                if (MatchViewData.SummaryData.Count > 0)
                {
                    for (int i = 0; i < MatchViewData.SummaryData.Count; i ++)
                    {
                        // Star widths of 0.35, 0.3 and 0.35 split the width 35%/30%/35% between
                        // the row title and the two team value columns.
                        Grid grid = new Grid
                        {
                            ColumnSpacing = 0,
                            RowSpacing = 0,
                            ColumnDefinitions = new ColumnDefinitionCollection
                            {
                                new ColumnDefinition {  Width=new GridLength(0.35, GridUnitType.Star)},
                                new ColumnDefinition {  Width=new GridLength(0.3, GridUnitType.Star)},
                                new ColumnDefinition {  Width=new GridLength(0.35, GridUnitType.Star)},
                            },
                        };

                        var data = MatchViewData.SummaryData[i];

                        // The row 0 definition is added before its cells, and each data row adds
                        // its own definition inside the loop. The grid therefore ends with
                        // Rows.Count + 1 auto-height rows.
                        grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });

                        AddTableCell(data.Title, 0, 0, grid, dataCell, FontAttributes.Bold, TextAlignment.Start, Color.Black, 1, new Thickness(8, 2));

                        AddTableCell(MatchViewData.TeamAShort, 0, 1, grid, dataCell, FontAttributes.None, TextAlignment.End, Color.Black, 1, new Thickness(8, 2));
                        AddTableCell(MatchViewData.TeamBShort, 0, 2, grid, dataCell, FontAttributes.None, TextAlignment.End, Color.Black, 1, new Thickness(8, 2));

                        for (int j = 0; j < data.Rows.Count; j ++)
                        {
                            var rowNum = j + 1;

                            var row = data.Rows[j];

                            var backgroundColor = Helpers.AppColorHelper.FromArgb("#434343");

                            // Striping alternates by row and is offset by the table index, so
                            // consecutive tables start on different shades. For example, table 0
                            // row 0 gets #4c4c4c, while table 1 row 0 keeps #434343.
                            if ((j + i) % 2 == 0)
                            {
                                backgroundColor=Helpers.AppColorHelper.FromArgb("#4c4c4c");
                            }

                            grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });

                            AddTableCell(row.Title, rowNum, 0, grid, backgroundColor, FontAttributes.None, TextAlignment.Start, Color.White, 1, new Thickness(8, 0));

                            AddTableCell(row.TeamAValue, rowNum, 1, grid, backgroundColor, FontAttributes.None, TextAlignment.End, Color.White, 1, new Thickness(8, 0));
                            AddTableCell(row.TeamBValue, rowNum, 2, grid, backgroundColor, FontAttributes.None, TextAlignment.End, Color.White, 1, new Thickness(8, 0));
                        }

                        mainStack.Children.Add(grid);
                    }
                }

                if (MatchViewData.DetailData.Count > 0)
                {
                    for (int i = 0; i < MatchViewData.DetailData.Count; i ++)
                    {
                        var data = MatchViewData.DetailData[i];

                        // The columns are 0.4, four of 0.05, then 0.4. Each bar area spans three
                        // columns, which is half the width. The text row pairs the columns
                        // differently: 0.45 for each team's text and 0.1 for the centred title.
                        var grid = new Grid
                        {
                            ColumnDefinitions = new ColumnDefinitionCollection
                            {
                                new ColumnDefinition { Width=new GridLength(0.4, GridUnitType.Star) },
                                new ColumnDefinition { Width=new GridLength(0.05, GridUnitType.Star) },
                                new ColumnDefinition { Width=new GridLength(0.05, GridUnitType.Star) },
                                new ColumnDefinition { Width=new GridLength(0.05, GridUnitType.Star) },
                                new ColumnDefinition { Width=new GridLength(0.05, GridUnitType.Star) },
                                new ColumnDefinition { Width=new GridLength(0.4, GridUnitType.Star) },
                            },
                            ColumnSpacing=0,
                            RowSpacing=0
                        };

                        grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });

                        // The title row spans all six columns.
                        AddTableCell(data.Title, 0, 0, grid, dataCell, FontAttributes.Bold, TextAlignment.Center, Color.Black, 6, new Thickness(0));

                        for (int j = 0; j < data.Rows.Count; j ++)
                        {
                            var row = data.Rows[j];

                            // Each detail row uses two grid rows after the title at row 0: a bar
                            // row at rowNum and a text row at rowNum + 1. For example, j = 0 uses
                            // rows 1 and 2, and j = 1 uses rows 3 and 4.
                            var rowNum = (j * 2) + 1;

                            // These flags pick each bar's colour: a flagged team's bar is red and
                            // the other is green, and equal values leave both flags false so both
                            // bars are green. With BiggerIsBetter set and A greater than B,
                            // teamBWins is the flag set, so team B's bar turns red and A's stays
                            // green. Without BiggerIsBetter, the flags swap.
                            var teamAWins = false;
                            var teamBWins = false;

                            if (row.TeamAValue > row.TeamBValue)
                            {
                                if (row.BiggerIsBetter)
                                {
                                    teamBWins=true;
                                }
                                else
                                {
                                    teamAWins=true;
                                }
                            }
                            else if (row.TeamAValue < row.TeamBValue)
                            {
                                if (row.BiggerIsBetter)
                                {
                                    teamAWins=true;
                                }
                                else
                                {
                                    teamBWins=true;
                                }
                            }

                            // A positive MaxValue is used as given. Otherwise the scale defaults
                            // to 100, widened to 5% above the larger value when that value exceeds
                            // 100. For example, values 150 and 90 give maxValue 157.5, so the bars
                            // fill about 0.95 and 0.57 of their halves.
                            var maxValue = row.MaxValue;

                            if (maxValue <= 0)
                            {
                                maxValue=100;

                                if (System.Math.Max(row.TeamAValue, row.TeamBValue) > 100)
                                {
                                    maxValue=System.Math.Max(row.TeamAValue, row.TeamBValue) * 1.05;
                                }
                            }

                            var teamAWidth = row.TeamAValue / maxValue;

                            var valueALayout = new AbsoluteLayout { BackgroundColor=Helpers.AppColorHelper.FromArgb("#102332") };

                            Grid.SetRow(valueALayout, rowNum);
                            Grid.SetColumn(valueALayout, 0);
                            Grid.SetColumnSpan(valueALayout, 3);

                            Border valueBar = new Border
                            {
                                BackgroundColor=teamAWins ? Color.Red : Color.Green
                            };

                            // Proportional X = 1 anchors team A's bar to the right edge of its
                            // half, so it grows leftwards from the centre line. Only X and width
                            // are proportional, so Y = 0 and the height of 14 stay in absolute
                            // units.
                            AbsoluteLayout.SetLayoutBounds(valueBar, new Rect(1, 0, teamAWidth, 14));
                            AbsoluteLayout.SetLayoutFlags(valueBar, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);


                            valueALayout.Children.Add(valueBar);

                            var teamBWidth = row.TeamBValue / maxValue;

                            var valueBLayout = new AbsoluteLayout { BackgroundColor=Helpers.AppColorHelper.FromArgb("#102332") };

                            Grid.SetRow(valueBLayout, rowNum);
                            Grid.SetColumn(valueBLayout, 3);
                            Grid.SetColumnSpan(valueBLayout, 3);

                            var valueBBar = new Border
                            {
                                BackgroundColor=teamBWins ? Color.Red : Color.Green
                            };

                            // X = 0 pins team B's bar to the left edge of its half, so it grows
                            // rightwards from the centre and mirrors team A's bar.
                            AbsoluteLayout.SetLayoutBounds(valueBBar, new Rect(0, 0, teamBWidth, 14));
                            AbsoluteLayout.SetLayoutFlags(valueBBar, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

                            valueBLayout.Children.Add(valueBBar);

                            grid.Children.Add(valueALayout);
                            grid.Children.Add(valueBLayout);

                            // This is the text row under the bars. Team A's text is right-aligned
                            // toward the centre, the row title is centred over the two narrow
                            // middle columns, and team B's text is left-aligned.
                            AddTableCell(row.TeamAText, rowNum + 1, 0, grid, Helpers.AppColorHelper.FromArgb("#2c2c2c"), FontAttributes.Bold, TextAlignment.End, Color.White, 2, new Thickness(0));
                            AddTableCell(row.Title, rowNum + 1, 2, grid, Helpers.AppColorHelper.FromArgb("#2c2c2c"), FontAttributes.Bold, TextAlignment.Center, Color.White, 2, new Thickness(0));
                            AddTableCell(row.TeamBText, rowNum + 1, 4, grid, Helpers.AppColorHelper.FromArgb("#2c2c2c"), FontAttributes.Bold, TextAlignment.Start, Color.White, 2, new Thickness(0));

                            // Two auto-height definitions per data row match the bar row and the
                            // text row placed above.
                            grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
                            grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
                        }

                        mainStack.Children.Add(grid);
                    }
                }

                contentView.Content = mainStack;

                // The finished card is assigned in one step at the end, so the view shows either
                // nothing or the complete tree.
                Content = contentView;
            }
        }

        /// <summary>
        /// Only MatchViewData triggers a rebuild; changes to SelectedCommand or other properties go
        /// to the base handler alone.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == MatchViewDataProperty.PropertyName)
            {
                Update();
            }
        }
    }
}
