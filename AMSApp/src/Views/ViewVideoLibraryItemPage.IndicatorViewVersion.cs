/*
 * Builds the page in code: a media carousel with dots, creator details, text, comments and a
 * comment box, all bound to the binding context's Item, under a busy spinner.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AMSApp.Renderers;
using AMSApp.Dependencies;
using Xamarin.CommunityToolkit.Extensions;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using DevExpress.Data.Helpers;
using FenlaNor.AMS.AMSData;
using DalneTor.GameAnalysis.MatchView;
using FenlaNor.AMS.DataAccess;

namespace AMSApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewVideoLibraryItemPage : FPContentPage
	{
		private CarouselView carousel;

		public ViewVideoLibraryItemPage ()
		{
			InitializeComponent();
			this.BindingContextChanged += ViewVideoLibraryItemPage_BindingContextChanged;
		}

		/// <summary>
		/// Carousel and indicator both bind Item.Position so they stay in step; the Grid places the
		/// spinner over the layout in the same cell.
		/// </summary>
		private void InitializeComponent()
		{
			carousel = new CarouselView();
			carousel.SetBinding(ItemsView.ItemsSourceProperty, "Item.MediaItems");
			carousel.SetBinding(CarouselView.PositionChangedCommandProperty, "Item.PositionChangedCommand");
			carousel.SetBinding(CarouselView.PositionProperty, "Item.Position");

			var indicator = new IndicatorView();
			indicator.SetBinding(IndicatorView.PositionProperty, "Item.Position");
			carousel.IndicatorView = indicator;

			var creatorImage = new Image();
			creatorImage.SetBinding(Image.SourceProperty, "Item.CreatorImageUrl");

			var creatorLabel = new Label();
			creatorLabel.SetBinding(Label.TextProperty, "Item.Creator");

			var timeAgoLabel = new Label();
			timeAgoLabel.SetBinding(Label.TextProperty, "Item.TimeAgoText");

			var textLabel = new Label();
			textLabel.SetBinding(Label.TextProperty, "Item.Text");

			var peopleAndTagsLabel = new Label();
			peopleAndTagsLabel.SetBinding(Label.TextProperty, "Item.PeopleAndTags");

			var comments = new CollectionView();
			comments.SetBinding(ItemsView.ItemsSourceProperty, "Item.CommentItems");

			var commentEntry = new Entry();
			commentEntry.SetBinding(Entry.PlaceholderProperty, "AMSStrings.Comment");

			var creatorLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children = { creatorImage, creatorLabel, timeAgoLabel }
			};

			var mainLayout = new StackLayout
			{
				Children =
				{
					carousel,
					indicator,
					creatorLayout,
					textLabel,
					peopleAndTagsLabel,
					comments,
					commentEntry
				}
			};

			var busyIndicator = new ActivityIndicator
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");

			Content = new Grid
			{
				Children = { mainLayout, busyIndicator }
			};
		}
	}
}
