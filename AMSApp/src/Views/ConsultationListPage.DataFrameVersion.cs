/*
 * Runs a consultation list page: it builds a ConsultationListPageViewModel from a DataFrame and
 * page context, reloads that model when the context's current record points at a different
 * consultation, and forwards row taps to view-model actions. Rows are built in code as 45-high
 * cells holding two alternative layouts chosen by the item's IsLatest flag: a latest row with an
 * expand toggle, and an indented older row. Row commands bind to the CollectionView's
 * BindingContext and receive the row item from the cell's BindingContext. Converters are looked up
 * by key in page resources first, then in application resources.
 */
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using AMSApp.ViewModels;
using DevExpress.XamarinForms.CollectionView;
using FenlaNor.AMS.Xamarin.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsultationListPage : Renderers.FPContentPage
    {
        private ConsultationListPageViewModel viewmodel;
        public ConsultationListPage(FenlaNor.AMS.Xamarin.Core.DataFrame data, FenlaNor.AMS.Xamarin.Core.MasterDetailPageContext context)
        {


            // The view model is created and assigned before InitializeComponent, so it is already
            // in place when the XAML-defined elements are built.
            viewmodel = new ConsultationListPageViewModel(data, context);
            this.ViewModel = viewmodel;

            InitializeComponent();

        }

        /// <summary>
        /// Reloads the shared data first, then loads a single consultation only when the selected
        /// record changed. For example, if the current record's consultation has ID 7 and the view
        /// model holds 5, the view model stores 7 and loads it. A later reload with ID 7 skips the
        /// load.
        /// </summary>
        public override void OnReloadData()
        {
            
            (ViewModel as FPPublishedDataPageViewModel).OnReloadData();

            // Any current record that is not a ConsultationListItem, including null, leaves the
            // loaded consultation unchanged.
            if (PageContext.CurrentRecord != null && PageContext.CurrentRecord is ConsultationListItem)
            {
                if((PageContext.CurrentRecord as ConsultationListItem).Consultation.ID != (ViewModel as ConsultationListPageViewModel).ConsultationID)
                {
                    var consultation = ((PageContext.CurrentRecord as ConsultationListItem).Consultation as FenlaNor.AMS.Xamarin.Core.Consultation);
                    (ViewModel as ConsultationListPageViewModel).ConsultationID = consultation.ID;
                    (ViewModel as ConsultationListPageViewModel).OnLoadData(consultation);
                }
            }            

            // ItemsSource is reassigned after the loads so the list shows whatever Data refers to
            // once reloading is done.
            CollectionView.ItemsSource = (ViewModel as FPPublishedDataPageViewModel).Data;            
        }

        public override void OnSelectCurrentRecord()
        {
            base.OnSelectCurrentRecord();
            
        }

        private void CollectionView_ItemTapped(object sender, ItemTapEventArgs e)
        {
            
            var data = e.Item as ConsultationListItem;
            var consultation = data.Consultation as FenlaNor.AMS.Xamarin.Core.Consultation;
        }

        private void CollectionViewHeader_Tapped(object sender, EventArgs e)
        {
            // The tapped view's BindingContext is the row item. If it is not a
            // ConsultationListItem, null is passed on to the view model.
            var data = (sender as View).BindingContext as ConsultationListItem;
            (ViewModel as ConsultationListPageViewModel).OnToggleRow(data);
        }

        private void Follow_Tapped(object sender, ClickEventArgs e)
        {
            var data = (sender as View).BindingContext as ConsultationListItem;
            (ViewModel as ConsultationListPageViewModel).OnFollowUp(data);
        }

        private void Repeat_Tapped(object sender, ClickEventArgs e)
        {
            var data = (sender as View).BindingContext as ConsultationListItem;
            (ViewModel as ConsultationListPageViewModel).OnRepeat(data);
        }

        /// <summary>
        /// This colour shows through the grid's 1-unit column spacing and padding, drawing the
        /// lines between cells that paint their own background.
        /// </summary>
        private static readonly Color GridLineColor = Color.FromRgb(195, 195, 195);

        private Renderers.FPViewCell CreateConsultationCell()
        {
            // The selected background is transparent so that tapping a row does not tint it.
            var cell = new Renderers.FPViewCell { Height = 45 };
            cell.SetValue(Renderers.FPViewCell.SelectedBackgroundColorProperty, Color.Transparent);

            var latestRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            // The latest row shows when IsLatest is true. The older grid binds the same flag
            // through cnvInvert, so the two layouts take turns in the same cell.
            latestRow.SetBinding(VisualElement.IsVisibleProperty, "IsLatest");

            // A 45x45 square that stacks the disclosure image under a transparent button. Both are
            // shown only when CanExpand is set, and both invoke ToggleCommand.
            var toggleGrid = new Grid
            {
                WidthRequest = 45,
                HeightRequest = 45,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };

            var disclosureImage = new Renderers.FPImageView
            {
                BackgroundColor = Color.White,
                WidthRequest = 45,
                HeightRequest = 45,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            disclosureImage.SetBinding(Image.SourceProperty, new Binding("IsExpanded", converter: GetConverter("boolToDisclosureImageConverter")));
            // The command comes from the CollectionView's BindingContext because the cell's own
            // BindingContext is the row item, which is passed as the parameter instead.
            disclosureImage.SetBinding(Renderers.FPImageView.ClickCommandProperty, new Binding("BindingContext.ToggleCommand", source: CollectionView));
            disclosureImage.SetBinding(Renderers.FPImageView.ClickCommandParameterProperty, new Binding("BindingContext", source: cell));
            disclosureImage.SetBinding(VisualElement.IsVisibleProperty, "CanExpand");
            toggleGrid.Children.Add(disclosureImage);

            var toggleButton = new FPButtonView
            {
                BorderWidth = 0,
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent
            };
            toggleButton.SetBinding(VisualElement.IsVisibleProperty, "CanExpand");
            toggleButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.ToggleCommand", source: CollectionView));
            toggleButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: cell));
            toggleGrid.Children.Add(toggleButton);

            latestRow.Children.Add(toggleGrid);

            // The Information column starts at the same x in both layouts. The latest row has 45
            // (toggle) + 110 (date) = 155. The older row has a 55 margin + 100 (date) = 155.
            var latestGrid = CreateConsultationGrid(110);
            latestGrid.Children.Add(CreateCellLabel(0, "Date", TextAlignment.Center));
            latestGrid.Children.Add(CreateCellLabel(1, "Information", TextAlignment.Start));
            latestGrid.Children.Add(CreateCellLabel(2, "ConsultedBy", TextAlignment.Start));
            latestGrid.Children.Add(CreateActionsPanel(cell));
            latestRow.Children.Add(latestGrid);

            var olderGrid = CreateConsultationGrid(100);
            olderGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLatest", converter: GetConverter("cnvInvert")));
            olderGrid.Margin = new Thickness(55, 0, 0, 0);
            olderGrid.Children.Add(CreateCellLabel(0, "Date", TextAlignment.Center));
            olderGrid.Children.Add(CreateCellLabel(1, "Information", TextAlignment.Start));
            olderGrid.Children.Add(CreateCellLabel(2, "ConsultedBy", TextAlignment.Start));
            olderGrid.Children.Add(CreateActionsPanel(cell));

            var content = new StackLayout { Spacing = 0, Padding = new Thickness(0) };
            content.Children.Add(latestRow);
            content.Children.Add(olderGrid);

            cell.View = content;
            return cell;
        }

        /// <summary>
        /// Builds a one-row, four-column grid: the given date width, a star-sized Information
        /// column, 100 for ConsultedBy and 150 for actions. Padding of 1 left, right and bottom,
        /// plus ColumnSpacing 1, leaves the GridLineColor background visible as borders.
        /// </summary>
        private Grid CreateConsultationGrid(double dateColumnWidth)
        {
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 44,
                Padding = new Thickness(1, 0, 1, 1),
                ColumnSpacing = 1,
                BackgroundColor = GridLineColor
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(44) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(dateColumnWidth) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
            return grid;
        }

        /// <summary>
        /// The label paints BackgroundColorArgb through intToColorConverter so that it covers the
        /// grid's line colour except in the gaps. Long text is cut off at the tail within the
        /// 5-unit side padding.
        /// </summary>
        private ExtendedLabel CreateCellLabel(int column, string textPath, TextAlignment horizontalAlignment)
        {
            var label = new ExtendedLabel
            {
                Padding = new Thickness(5, 0, 5, 0),
                TextColor = Color.Black,
                HorizontalTextAlignment = horizontalAlignment,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12,
                HeightRequest = 45,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            label.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColorArgb", converter: GetConverter("intToColorConverter")));
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        /// <summary>
        /// Placed in column 3, the 150-wide column. The two buttons share it and appear according
        /// to each item's CanFollowUp and CanRepeat flags.
        /// </summary>
        private StackLayout CreateActionsPanel(Renderers.FPViewCell cell)
        {
            var panel = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            Grid.SetRow(panel, 0);
            Grid.SetColumn(panel, 3);
            panel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColorArgb", converter: GetConverter("intToColorConverter")));

            panel.Children.Add(CreateActionButton("Follow Up", "CanFollowUp", "BindingContext.FollowUpCommand", cell));
            panel.Children.Add(CreateActionButton("Repeat", "CanRepeat", "BindingContext.RepeatCommand", cell));
            return panel;
        }

        /// <summary>
        /// The command path is resolved against the CollectionView's BindingContext, and the cell's
        /// BindingContext (the row item) is bound as the parameter. A tap therefore runs the
        /// page-level command for that row.
        /// </summary>
        private FPButtonView CreateActionButton(string text, string visiblePath, string commandPath, Renderers.FPViewCell cell)
        {
            var button = new FPButtonView
            {
                Padding = new Thickness(5, 0, 5, 0),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12,
                HeightRequest = 45,
                Text = text
            };
            button.SetValue(FPButtonView.HorizontalTextAlignmentProperty, TextAlignment.Center);
            button.SetValue(FPButtonView.VerticalTextAlignmentProperty, TextAlignment.Center);
            button.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: CollectionView));
            button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: cell));
            return button;
        }

        /// <summary>
        /// Page resources take precedence over application resources for the same key. The method
        /// returns null when the key is found in neither place or its value is not an
        /// IValueConverter; a binding given a null converter passes the raw value through.
        /// </summary>
        private IValueConverter GetConverter(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
