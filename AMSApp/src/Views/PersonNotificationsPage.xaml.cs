/*
 * Builds the notifications page in code: converters and the incoming/outgoing bubble template
 * selector are registered as resources, then toolbar items, the bubble list, message bar,
 * recipients bar and busy overlay are layered in one AbsoluteLayout and bound to the view model by
 * path.
 */
using System.Linq;

using AMSApp.Converters;
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using AMSApp.Renderers;
using AMSApp.ViewModels;

using DevExpress.XamarinForms.Scheduler;

using FenlaNor.AMS.Xamarin.Forms;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PersonNotificationsPage : FPContentPage
	{
		/// <summary>
		/// Set to this page during InitializeComponent; holds the page reference alongside the
		/// named controls built there.
		/// </summary>
		private PersonNotificationsPage @this;
		/// <summary>
		/// Root layout; the message editor's maximum width follows its Width.
		/// </summary>
		private AbsoluteLayout Container;
		private FPListView NotificationsList;
		private FPEditorView MessageEditor;

		public PersonNotificationsPage()
		{
			// Runs the builder below, which sets Content; the named fields stay null until it
			// returns.
			InitializeComponent();
		}

		/// <summary>
		/// Builds the whole page in code; resources must exist before bindings use their
		/// converters.
		/// </summary>
		private void InitializeComponent()
		{
			var invBoolToThicknessConverter = new InvBoolToThicknessConverter();
			var useIsBusyConverter = new UseIsBusyConverter();
			var columnCountConverter = new DeviceWidthToColumnCountConverter();
			var cnvInvert = new InvertBoolenConverter();
			var incoming = new DataTemplate(CreateIncomingNotificationCell);
			var outgoing = new DataTemplate(CreateOutgoingNotificationCell);
			var bubbleCellDataTemplateSelector = new BubbleCellDataTemplateSelector
			{
				Incoming = incoming,
				Outgoing = outgoing
			};

			Resources = new ResourceDictionary
			{
				{ "invBoolToThicknessConverter", invBoolToThicknessConverter },
				{ "useIsBusyConverter", useIsBusyConverter },
				{ "columnCountConverter", columnCountConverter },
				{ "cnvInvert", cnvInvert },
				{ "incoming", incoming },
				{ "outgoing", outgoing },
				{ "bubbleCellDataTemplateSelector", bubbleCellDataTemplateSelector }
			};

			@this = this;

			this.SetAppThemeColor(BackgroundColorProperty, Color.FromHex("#F2F2F2"), Color.FromHex("#010101"));
			SetBinding(TitleProperty, new Binding("Title"));
			SetBinding(IsBusyProperty, new Binding("DALContainer.IsSyncInProgress", converter: useIsBusyConverter));
			SetValue(ResizeToFitKeyboardProperty, true);
			SetValue(StatusBarStyleProperty, StatusBarStyleConstants.StatusBarStyle);

			// Toolbar
			var editItem = new HideableToolbarItem { Order = ToolbarItemOrder.Primary, Priority = 0 };
			editItem.SetBinding(MenuItem.CommandProperty, new Binding("EditCommand"));
			editItem.SetBinding(MenuItem.TextProperty, new Binding("EditText"));
			editItem.SetValue(MenuItem.IconProperty, (FileImageSource)"quickaction_icon_compose.png");
			editItem.ToolbarItemParent = this;
			editItem.SetBinding(HideableToolbarItem.IsVisibleProperty, new Binding("IsInEditMode", converter: cnvInvert));
			AutomationProperties.SetIsInAccessibleTree(editItem, true);
			editItem.SetBinding(AutomationProperties.NameProperty, new Binding("EditText"));
			ToolbarItems.Add(editItem);

			var cancelItem = new HideableToolbarItem { Order = ToolbarItemOrder.Primary, Priority = 1 };
			cancelItem.SetBinding(MenuItem.CommandProperty, new Binding("CancelCommand"));
			cancelItem.SetBinding(MenuItem.TextProperty, new Binding("CancelText"));
			cancelItem.SetValue(MenuItem.IconProperty, (FileImageSource)"quickaction_icon_stop.png");
			cancelItem.ToolbarItemParent = this;
			cancelItem.SetBinding(HideableToolbarItem.IsVisibleProperty, new Binding("IsInEditMode"));
			AutomationProperties.SetIsInAccessibleTree(cancelItem, true);
			cancelItem.SetBinding(AutomationProperties.NameProperty, new Binding("CancelText"));
			ToolbarItems.Add(cancelItem);

			var deleteItem = new HideableToolbarItem { Order = ToolbarItemOrder.Primary, Priority = 2 };
			deleteItem.SetBinding(MenuItem.CommandProperty, new Binding("DeleteCommand"));
			deleteItem.SetBinding(MenuItem.IsEnabledProperty, new Binding("HasSelectedItems"));
			deleteItem.SetBinding(MenuItem.TextProperty, new Binding("DeleteText"));
			deleteItem.SetValue(MenuItem.IconProperty, (FileImageSource)"trash.png");
			deleteItem.ToolbarItemParent = this;
			deleteItem.SetBinding(HideableToolbarItem.IsVisibleProperty, new Binding("IsInEditMode"));
			AutomationProperties.SetIsInAccessibleTree(deleteItem, true);
			deleteItem.SetBinding(AutomationProperties.NameProperty, new Binding("DeleteText"));
			ToolbarItems.Add(deleteItem);

			// Content
			Container = new AbsoluteLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			var contentLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0
			};
			AbsoluteLayout.SetLayoutBounds(contentLayout, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(contentLayout, AbsoluteLayoutFlags.All);
			contentLayout.SetBinding(View.MarginProperty, new Binding("RecipientsSelected", converter: invBoolToThicknessConverter, converterParameter: "0, 50, 0, 0"));

			var listHolder = new ContentView { VerticalOptions = LayoutOptions.FillAndExpand };

			NotificationsList = new FPListView
			{
				ItemTemplate = bubbleCellDataTemplateSelector,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				SeparatorVisibility = SeparatorVisibility.None,
				HasUnevenRows = true,
				RowHeight = -1,
				Margin = new Thickness(10, 0, 10, 0),
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			NotificationsList.SetBinding(FPListView.ItemClickCommandProperty, new Binding("SelectItemCommand"));
			NotificationsList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("Items"));
			NotificationsList.SetBinding(FPListView.SelectedItemsProperty, new Binding("SelectedItems"));
			NotificationsList.SetBinding(FPListView.EditingProperty, new Binding("IsInEditMode"));
			NotificationsList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: cnvInvert));
			NotificationsList.SetBinding(FPListView.ScrollToItemEndCommandProperty, new Binding("ScrollToItemEndCommand"));
			listHolder.Content = NotificationsList;
			contentLayout.Children.Add(listHolder);

			var messageBar = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			messageBar.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanSend"));

			var messageBorder = new Border
			{
				Padding = new Thickness(2),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex("#FAFAFA")
			};
			messageBorder.SetValue(Border.MultiCornerRadiusProperty, new CornerRadiusTypeConverter().ConvertFromInvariantString("15"));
			messageBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1));
			messageBorder.SetValue(Border.BorderColorProperty, Color.FromHex("#C7C7CC"));

			MessageEditor = new FPEditorView
			{
				FontSize = 14,
				TextColor = Color.Black,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex("#FAFAFA"),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(10, 0, 10, 0)
			};
			MessageEditor.SetValue(FPEditorView.MaxHeightProperty, 100d);
			MessageEditor.SetValue(FPEditorView.AutoGrowProperty, true);
			MessageEditor.SetBinding(FPEditorView.KeepOpenProperty, new Binding("KeepMessageEditorOpen"));
			MessageEditor.SetBinding(Editor.TextProperty, new Binding("Message"));
			MessageEditor.SetBinding(Editor.PlaceholderProperty, new Binding("MessagePlaceholder"));
			MessageEditor.SetBinding(FPEditorView.MaxWidthProperty, new Binding("Width", source: Container));
			MessageEditor.SetValue(FPEditorView.MaxWidthOffsetProperty, 70d);
			MessageEditor.SetBinding(FPEditorView.AndroidSoftInputDoResizeProperty, new Binding("AndroidSoftInputDoResize"));
			MessageEditor.SetBinding(FPEditorView.FocusCommandProperty, new Binding("FocusCommand"));
			MessageEditor.SetBinding(FPEditorView.FocusedCommandProperty, new Binding("MessageEditorFocusedCommand"));
			messageBorder.Content = MessageEditor;
			messageBar.Children.Add(messageBorder);

			var sendButton = new FPImageView
			{
				Source = "ic_send.png",
				BackgroundColor = Color.Transparent,
				HeightRequest = 30,
				WidthRequest = 30,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(5, 0, 10, 0)
			};
			sendButton.SetBinding(FPImageView.ClickCommandProperty, new Binding("SendCommand"));
			sendButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasMessage"));
			AutomationProperties.SetIsInAccessibleTree(sendButton, true);
			sendButton.SetBinding(AutomationProperties.NameProperty, new Binding("SendText"));
			messageBar.Children.Add(sendButton);

			contentLayout.Children.Add(messageBar);
			Container.Children.Add(contentLayout);

			var recipientsBar = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				BackgroundColor = Color.FromHex("#FAFAFA"),
				Padding = new Thickness(10, 5, 10, 0)
			};
			AbsoluteLayout.SetLayoutBounds(recipientsBar, new Rectangle(0, 0, 1, 50));
			AbsoluteLayout.SetLayoutFlags(recipientsBar, AbsoluteLayoutFlags.WidthProportional);
			recipientsBar.SetBinding(VisualElement.IsVisibleProperty, new Binding("RecipientsSelected", converter: cnvInvert));

			var toLabel = new ExtendedLabel
			{
				FontSize = 14,
				TextColor = Color.Gray,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				WidthRequest = 40
			};
			toLabel.SetBinding(Label.TextProperty, new Binding("ToText"));
			recipientsBar.Children.Add(toLabel);

			var recipientsLabel = new ExtendedLabel
			{
				FontSize = 14,
				TextColor = Color.FromHex("#007AFF"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.TailTruncation
			};
			recipientsLabel.SetBinding(Label.TextProperty, new Binding("RecipientsText"));
			recipientsBar.Children.Add(recipientsLabel);

			var addRecipientsButton = new FPImageView
			{
				Source = "add_blue.png",
				BackgroundColor = Color.Transparent,
				HeightRequest = 26,
				WidthRequest = 26,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			addRecipientsButton.SetBinding(FPImageView.ClickCommandProperty, new Binding("SelectRecipientsCommand"));
			AutomationProperties.SetIsInAccessibleTree(addRecipientsButton, true);
			addRecipientsButton.SetBinding(AutomationProperties.NameProperty, new Binding("AddText"));
			recipientsBar.Children.Add(addRecipientsButton);

			Container.Children.Add(recipientsBar);

			var busyLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			busyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
			AbsoluteLayout.SetLayoutBounds(busyLayout, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(busyLayout, AbsoluteLayoutFlags.All);

			var busyIndicator = new ActivityIndicator
			{
				Color = Color.Black,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				WidthRequest = 50,
				HeightRequest = 50
			};
			busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
			busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
			AbsoluteLayout.SetLayoutBounds(busyIndicator, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(busyIndicator, AbsoluteLayoutFlags.All);
			busyLayout.Children.Add(busyIndicator);

			Container.Children.Add(busyLayout);

			Content = Container;
		}
	}
}
