/*
 * Builds the row template for this page's match list and the converter its color bindings share.
 * Each row is a fresh Grid whose labels, images, colour stripes and check box bind by property
 * name to a MatchItem, so the row's BindingContext is expected to be a MatchItem. Integer ARGB
 * values reach the views through the shared converter. The tap command is taken from the page's
 * own BindingContext, so that view model needs a SelectItemCommand, which gets the tapped item as
 * its parameter.
 */
using System;
using System.Globalization;
using AMSApp.Helpers.GameAnalysis;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    public partial class SelectMatchPage : FPContentPage
    {
        /// <summary>
        /// The converter keeps no fields, so this one instance serves every binding in every row.
        /// </summary>
        private static readonly IValueConverter ColorValueConverter = new IntToColorConverter();

        /// <summary>
        /// DataTemplate runs this factory each time it creates a row, so every row gets its own set
        /// of views and bindings.
        /// </summary>
        private DataTemplate CreateMatchItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var selectedCheckBox = new CheckBox();
                // TwoWay means ticking the box writes IsSelected back into the MatchItem rather
                // than only showing it.
                selectedCheckBox.SetBinding(CheckBox.IsCheckedProperty, nameof(MatchItem.IsSelected), BindingMode.TwoWay);

                var dateLabel = new Label { FontAttributes = FontAttributes.Bold };
                dateLabel.SetBinding(Label.TextProperty, nameof(MatchItem.DateText));

                var timezoneLabel = new Label { FontSize = 12 };
                timezoneLabel.SetBinding(Label.TextProperty, nameof(MatchItem.TimezoneOffsetDescription));

                var seriesLogo = new Image { HeightRequest = 32, WidthRequest = 32, Aspect = Aspect.AspectFit };
                seriesLogo.SetBinding(Image.SourceProperty, nameof(MatchItem.SeriesLogo));

                var clubALogo = new Image { HeightRequest = 32, WidthRequest = 32, Aspect = Aspect.AspectFit };
                clubALogo.SetBinding(Image.SourceProperty, nameof(MatchItem.ClubALogo));

                var clubBLogo = new Image { HeightRequest = 32, WidthRequest = 32, Aspect = Aspect.AspectFit };
                clubBLogo.SetBinding(Image.SourceProperty, nameof(MatchItem.ClubBLogo));

                var clubANameLabel = new Label();
                clubANameLabel.SetBinding(Label.TextProperty, nameof(MatchItem.ClubAName));

                var clubAColorBox = new BoxView { WidthRequest = 6 };
                // A six-wide stripe whose colour comes from the item's integer ClubAColor through
                // the converter.
                clubAColorBox.SetBinding(BoxView.ColorProperty, nameof(MatchItem.ClubAColor), converter: ColorValueConverter);

                var clubBNameLabel = new Label();
                clubBNameLabel.SetBinding(Label.TextProperty, nameof(MatchItem.ClubBName));

                var clubBColorBox = new BoxView { WidthRequest = 6 };
                clubBColorBox.SetBinding(BoxView.ColorProperty, nameof(MatchItem.ClubBColor), converter: ColorValueConverter);

                var clubAScoreLabel = new Label { FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.End };
                clubAScoreLabel.SetBinding(Label.TextProperty, nameof(MatchItem.ClubAScore));

                var clubBScoreLabel = new Label { FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.End };
                clubBScoreLabel.SetBinding(Label.TextProperty, nameof(MatchItem.ClubBScore));

                var seriesLabel = new Label { FontSize = 12 };
                seriesLabel.SetBinding(Label.TextProperty, nameof(MatchItem.SeriesText));

                var venueLabel = new Label { FontSize = 12 };
                venueLabel.SetBinding(Label.TextProperty, nameof(MatchItem.VenueText));

                var officialLabel = new Label { FontSize = 12 };
                officialLabel.SetBinding(Label.TextProperty, nameof(MatchItem.OfficialText));

                var clubARow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { clubAColorBox, clubALogo, clubANameLabel }
                };

                var clubBRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { clubBColorBox, clubBLogo, clubBNameLabel }
                };

                // Columns are check box, logo, a Star column that takes the remaining width for
                // club names, and scores. Rows are date, club A, club B, series and details.
                var grid = new Grid
                {
                    Padding = new Thickness(8),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                // If the bound value is not a boxed int, for example null, the converter gives
                // Color.Default.
                grid.SetBinding(VisualElement.BackgroundColorProperty, nameof(MatchItem.BackgroundColor), converter: ColorValueConverter);
                // A tap hands the row's match to the page's model: single select opens it, multi select ticks it.
                var tap = new TapGestureRecognizer();
                // The source is the page, not the row, because the row's BindingContext is the
                // MatchItem. The path then reaches the page's view model. If that command is
                // missing, the binding yields no command and a tap does nothing.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectItemCommand", source: this));
                // The "." path passes the whole row context, the MatchItem itself, as the command
                // parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                grid.GestureRecognizers.Add(tap);

                grid.Children.Add(selectedCheckBox, 0, 0);
                // The check box spans all five rows of column 0.
                Grid.SetRowSpan(selectedCheckBox, 5);

                grid.Children.Add(seriesLogo, 1, 0);
                // The series logo fills column 1 for rows 0 and 1. The date and club rows start at
                // column 2, so they sit beside it.
                Grid.SetRowSpan(seriesLogo, 2);

                var dateRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { dateLabel, timezoneLabel }
                };
                grid.Children.Add(dateRow, 2, 0);
                Grid.SetColumnSpan(dateRow, 2);

                grid.Children.Add(clubARow, 2, 1);
                grid.Children.Add(clubAScoreLabel, 3, 1);

                grid.Children.Add(clubBRow, 2, 2);
                grid.Children.Add(clubBScoreLabel, 3, 2);

                // Series and details start at column 1 and span to column 3, running under the
                // logo.
                grid.Children.Add(seriesLabel, 1, 3);
                Grid.SetColumnSpan(seriesLabel, 3);

                var detailsRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { venueLabel, officialLabel }
                };
                grid.Children.Add(detailsRow, 1, 4);
                Grid.SetColumnSpan(detailsRow, 3);

                return grid;
            });
        }

        /// <summary>
        /// Converts between a packed 0xAARRGGBB int and a Xamarin.Forms Color in both directions.
        /// </summary>
        private sealed class IntToColorConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value is int argb)
                {
                    // The unchecked cast keeps the bits unchanged. An opaque colour has its top
                    // bit set, so it arrives as a negative int: -13408615 becomes 0xFF336699,
                    // which is alpha 255 and RGB 33/66/99 hex.
                    return Color.FromUint(unchecked((uint)argb));
                }
                return Color.Default;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Color components are doubles from 0 to 1. Each is scaled to 0–255, rounded and
                // packed. For example, (0.2, 0.4, 0.6, alpha 1) gives 51, 102, 153, 255. 255 << 24
                // spills into the sign bit, so the result is -13408615, the same int that Convert
                // accepts.
                if (value is Color color)
                {
                    var a = (int)Math.Round(color.A * 255);
                    var r = (int)Math.Round(color.R * 255);
                    var g = (int)Math.Round(color.G * 255);
                    var b = (int)Math.Round(color.B * 255);
                    return (a << 24) | (r << 16) | (g << 8) | b;
                }
                // Input that is not a Color packs to 0, meaning all channels zero, including
                // alpha.
                return 0;
            }
        }
    }
}
