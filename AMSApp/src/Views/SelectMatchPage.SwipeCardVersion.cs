/*
 * Builds in code the row view for each match in the page's match lists and handles the page's
 * selection, appearing and disappearing events. Each row is a swipe view whose tap and download
 * swipe item bind to commands on the page's view model. Its content is a bordered seven-by-seven
 * grid that shows date, logos, club names, scores, series, venue and official, all bound to the
 * row's match. Small helpers build cells, logos and labels, and FindConverter looks up converters
 * by resource key for their bindings.
 */
using AMSApp.Helpers;
using AMSApp.Helpers.GameAnalysis;
using AMSApp.ViewModels;
using DevExpress.XamarinForms.Grid;
using FenlaNor.AMS.Xamarin.Forms;
using FFImageLoading.Forms;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectMatchPage : Renderers.FPContentPage
    {
        private async void OnSelectMatch(object sender, SelectionChangedEventArgs args)
        {
            try
            {
                // GetSelectedMatches is called twice, and an empty or null selection returns
                // without scrolling.
                if (this.GetSelectedMatches() == null || this.GetSelectedMatches().Count <= 0) return;
                // Brings the first item of ComingSoonListView to the top of the view after a
                // selection.
                await this.ComingSoonListView.ScrollTo(0, position: ScrollToPosition.Start);
            }
            catch (Exception ex)
            {

            }
        }

        private void chkCheckedChanged(object sender, CheckedChangedEventArgs args)
        {
        }

        protected override async Task OnAppearingAsync()
        {
            // Runs on every appearance, so the matches are fetched again each time the page comes
            // back into view.
            await this.ReloadMatches();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Removes any subscription this page holds for the video download status message while
            // the page is hidden.
            MessagingCenter.Unsubscribe<string>(this, GameAnalysisService.VIDEO_DOWNLOADSTATUS_OBSERVER_ID);
            // DeviceHelper is a singleton, so leaving ChangeBorderWidth attached would keep it
            // holding and calling this page after it disappears.
            DeviceHelper.Instance.OrientationChanged -= ChangeBorderWidth;
        }

        private bool isDownloadingAllVideos = false;

        private View CreateMatchItemView()
        {
            var swipeView = new SwipeView();

            var tapGesture = new TapGestureRecognizer();
            // With source set to the page, this path resolves against the page's view model, not
            // against the row. The "." binding on the next line passes the row's own match as the
            // command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectItemCommand", source: this));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            swipeView.GestureRecognizers.Add(tapGesture);

            // The download item appears only on a right swipe. Its text, accessible name and
            // command all come from the page's view model, and its parameter is the row's match.
            var downloadItem = new SwipeItem
            {
                IconImageSource = "download.png",
                BackgroundColor = Color.LightPink
            };
            AutomationProperties.SetIsInAccessibleTree(downloadItem, true);
            downloadItem.SetBinding(AutomationProperties.NameProperty, new Binding("BindingContext.ManageVideoText", source: this));
            downloadItem.SetBinding(MenuItem.TextProperty, new Binding("BindingContext.ManageVideoText", source: this));
            downloadItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.DownloadCommand", source: this));
            downloadItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            // Hides the download action whenever the view model reports no network.
            downloadItem.SetBinding(SwipeItem.IsVisibleProperty, new Binding("BindingContext.IsNetworkAvailable", source: this));
            var rightItems = new SwipeItems();
            rightItems.Add(downloadItem);
            swipeView.RightItems = rightItems;

            // A fixed height of 190 leaves 61 units for the star and auto rows, since the fixed
            // rows take 30 + 42 + 17 + 20 + 20 = 129.
            var container = new ContentView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 190
            };

            var border = new Border
            {
                BorderThickness = new Thickness(0, 0, 0, 1),
                BorderColor = Color.FromRgb(242, 242, 242),
                HorizontalOptions = LayoutOptions.Center
            };
            // The width follows the device's scaled display width, passed through the
            // maxWidthConverter resource with parameter "800". The border is centred in the row.
            border.SetBinding(VisualElement.WidthRequestProperty, new Binding("Display.ScaledWidth", converter: FindConverter("maxWidthConverter"), converterParameter: "800", source: DeviceHelper.Instance));
            // The background comes from the match's BackgroundColor, turned into a color by the
            // intToColorConverter resource.
            border.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor", converter: FindConverter("intToColorConverter")));

            // The columns are symmetric: 85 + 40 + 50 + 40 + 85 = 300 fixed units in the middle,
            // and the two star columns split whatever width is left. Club A uses columns 1–2, the
            // series logo uses column 3 and club B uses columns 4–5. Row 0 holds the date, rows
            // 1–4 hold the logos, scores and names, row 5 holds the series and row 6 the details.
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = 30 },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = 42 },
                    new RowDefinition { Height = 17 },
                    new RowDefinition { Height = 20 },
                    new RowDefinition { Height = 20 },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 85 },
                    new ColumnDefinition { Width = 40 },
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = 40 },
                    new ColumnDefinition { Width = 85 },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            // The checkbox strip takes the left star column across all seven rows. It shows only
            // when the view model allows multi-select, and each checkbox binds to its match's
            // IsSelected.
            var selectionLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(selectionLayout, 0);
            Grid.SetColumn(selectionLayout, 0);
            Grid.SetRowSpan(selectionLayout, 7);
            selectionLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.AllowMultiSelect", source: this));
            selectionLayout.Children.Add(new BoxView { WidthRequest = 10 });
            var selectCheckBox = new CheckBox { Color = Color.FromRgb(0, 120, 215) };
            selectCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected"));
            selectionLayout.Children.Add(selectCheckBox);
            grid.Children.Add(selectionLayout);

            var dateLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(5)
            };
            // The date and timezone span all seven columns of the 30-high top row.
            Grid.SetRow(dateLayout, 0);
            Grid.SetColumn(dateLayout, 0);
            Grid.SetColumnSpan(dateLayout, 7);
            var dateLabel = new Label
            {
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                HeightRequest = 18
            };
            dateLabel.SetBinding(Label.TextProperty, new Binding("DateText"));
            dateLayout.Children.Add(dateLabel);
            var timezoneLabel = new Label
            {
                TextColor = Color.Gray,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                FontSize = 10,
                HeightRequest = 12
            };
            timezoneLabel.SetBinding(Label.TextProperty, new Binding("TimezoneOffsetDescription"));
            dateLayout.Children.Add(timezoneLabel);
            grid.Children.Add(dateLayout);

            var seriesLogo = CreateLogoImage("SeriesLogo");
            seriesLogo.WidthRequest = 50;
            seriesLogo.HorizontalOptions = LayoutOptions.Center;
            seriesLogo.VerticalOptions = LayoutOptions.Fill;
            // Spans rows 2 to 4 of the 50-wide centre column, a height of 42 + 17 + 20 = 79.
            grid.Children.Add(CreateCell(seriesLogo, 2, 3, 3));

            var clubALogo = CreateLogoImage("ClubALogo");
            clubALogo.HeightRequest = 50;
            clubALogo.WidthRequest = 50;
            // The 17 side margins give 17 + 50 + 17 = 84, which fits the 85-wide column. The top
            // margin of 30 pushes the logo down within the star row and row 2.
            clubALogo.Margin = new Thickness(17, 30, 17, 2);
            grid.Children.Add(CreateCell(clubALogo, 1, 1, 2));

            var clubBLogo = CreateLogoImage("ClubBLogo");
            clubBLogo.HeightRequest = 50;
            clubBLogo.WidthRequest = 50;
            clubBLogo.Margin = new Thickness(17, 30, 17, 2);
            grid.Children.Add(CreateCell(clubBLogo, 1, 5, 2));

            // The names sit in rows 3–4 under their logos, and their text color is converted from
            // the match's color value.
            grid.Children.Add(CreateCell(CreateClubNameLabel("ClubAName", "ClubAColor"), 3, 1, 2));
            grid.Children.Add(CreateCell(CreateClubNameLabel("ClubBName", "ClubBColor"), 3, 5, 2));

            // Club A's score is right-aligned in column 2 and club B's is left-aligned in column
            // 4. Both hug the series logo, with 5 units of padding on the inner side.
            var clubAScoreCell = CreateCell(CreateScoreLabel("ClubAScore", TextAlignment.End), 2, 2, 1);
            clubAScoreCell.Padding = new Thickness(0, 0, 5, 0);
            grid.Children.Add(clubAScoreCell);

            var clubBScoreCell = CreateCell(CreateScoreLabel("ClubBScore", TextAlignment.Start), 2, 4, 1);
            clubBScoreCell.Padding = new Thickness(5, 0, 0, 0);
            grid.Children.Add(clubBScoreCell);

            var seriesLabel = CreateInfoLabel("SeriesText");
            Grid.SetRow(seriesLabel, 5);
            Grid.SetColumn(seriesLabel, 0);
            Grid.SetColumnSpan(seriesLabel, 7);
            grid.Children.Add(seriesLabel);

            var detailsLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical
            };
            // Row 6 is auto-sized, so hiding the official label shrinks it to the venue line.
            Grid.SetRow(detailsLayout, 6);
            Grid.SetColumn(detailsLayout, 0);
            Grid.SetColumnSpan(detailsLayout, 7);
            detailsLayout.Children.Add(CreateInfoLabel("VenueText"));
            var officialLabel = CreateInfoLabel("OfficialText");
            // The official line is shown only when the page's view model enables it.
            officialLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.SupportsOfficialTextOnSelectMatchUI", source: this));
            detailsLayout.Children.Add(officialLabel);
            grid.Children.Add(detailsLayout);

            border.Content = grid;
            container.Content = border;
            // The row nests from the outside in: swipe view, fixed-height container, border, then
            // grid.
            swipeView.Content = container;
            return swipeView;
        }

        /// <summary>
        /// Wraps a view so it can be placed and span rows as a single grid child. The wrapped view
        /// keeps its own size and alignment inside the cell.
        /// </summary>
        private ContentView CreateCell(View content, int row, int column, int rowSpan)
        {
            var cell = new ContentView { Content = content };
            Grid.SetRow(cell, row);
            Grid.SetColumn(cell, column);
            Grid.SetRowSpan(cell, rowSpan);
            return cell;
        }

        private CachedImage CreateLogoImage(string path)
        {
            // Shows blank.png while loading and decodes the image at the view's size. AspectFit
            // keeps the whole logo visible.
            var image = new CachedImage
            {
                LoadingPlaceholder = ImageSource.FromFile("blank.png"),
                DownsampleToViewSize = true,
                Aspect = Aspect.AspectFit
            };
            // The bound property holds a stored file id, which the
            // storedFileIdToImageSourceConverter resource turns into an image source.
            image.SetBinding(CachedImage.SourceProperty, new Binding(path, converter: FindConverter("storedFileIdToImageSourceConverter")));
            return image;
        }

        private Label CreateClubNameLabel(string namePath, string colorPath)
        {
            var label = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 13,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                WidthRequest = 85
            };
            label.SetBinding(Label.TextProperty, new Binding(namePath));
            label.SetBinding(Label.TextColorProperty, new Binding(colorPath, converter: FindConverter("intToColorConverter")));
            return label;
        }

        private Label CreateScoreLabel(string path, TextAlignment alignment)
        {
            var label = new Label
            {
                TextColor = Color.Gray,
                HorizontalTextAlignment = alignment,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 28,
                VerticalTextAlignment = TextAlignment.Center,
                WidthRequest = 35
            };
            label.SetBinding(Label.TextProperty, new Binding(path));
            return label;
        }

        private Label CreateInfoLabel(string path)
        {
            var label = new Label
            {
                TextColor = Color.Gray,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 14,
                HeightRequest = 18
            };
            label.SetBinding(Label.TextProperty, new Binding(path));
            return label;
        }

        private IValueConverter FindConverter(string key)
        {
            // Page resources are checked first, so a page-level converter overrides one in the
            // application resources with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            // With a null converter the binding passes the source value through unchanged.
            return null;
        }
    }
}
