/*
 * Builds the row template for a list of conversation items on the video analysis page. Each row
 * shows either read-only text with an options icon or a bordered editor; both are bound to the
 * item's IsInEditMode, with the read-only part's binding passed through the resource converter
 * "cnvInvert". Commands and localized strings are bound against cv's BindingContext or the page's
 * BindingContext, not against the row item. PlatformTextHeight and FindResourceConverter are
 * helpers called while each row is built.
 */
using AMSApp.Behaviours;
using AMSApp.Helpers.ListItems;
using AMSApp.Renderers;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Views
{
    public partial class GameAnalysisVideoViewerPage : FPContentPage
	{
        #region Templates

        /// <summary>
        /// Returns a template whose factory runs once per realized row, so every row gets its own
        /// control tree and bindings. Properties bound by name, such as Text, CanEdit and
        /// IsInEditMode, resolve against the row's ConversationItem once the cell's BindingContext
        /// is set.
        /// </summary>
        private DataTemplate CreateExistingConversationTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new FPViewCell();
                cell.StyleId = "ExistingConversationCell";
                // Selecting the row draws no highlight colour.
                cell.SetValue(FPViewCell.SelectedBackgroundColorProperty, Color.Transparent);

                var border = new Border();
                // Thickness takes left, top, right, bottom, so only the bottom edge gets a 10-unit
                // band in the dark colour, which separates consecutive rows.
                border.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 0, 10));
                border.SetValue(Border.BorderColorProperty, Color.FromRgb(26, 30, 36));

                var outerLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                var innerLayout = new StackLayout
                {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                var rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Margin = new Thickness(10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                // spacer on the left of the conversation text
                var spacerLabel = new Label
                {
                    HeightRequest = 25,
                    WidthRequest = 30,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                };

                // The container asks for zero width while holding a label that asks for 30 by 25.
                var spacerView = new ContentView
                {
                    WidthRequest = 0,
                    VerticalOptions = LayoutOptions.Start,
                    MinimumWidthRequest = 0,
                    Content = spacerLabel,
                };
                rowLayout.Children.Add(spacerView);

                // read only display of the conversation
                var displayLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                };
                // Visibility goes through the converter found under "cnvInvert", while the edit
                // layout below binds IsInEditMode directly. If the lookup finds nothing, the
                // binding gets a null converter and uses the raw value.
                displayLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(ConversationItem.IsInEditMode), converter: this.FindResourceConverter("cnvInvert")));
                // Passes the name "IsVisible" to the size behaviour, the same property the binding
                // above changes.
                displayLayout.SetValue(CellUpdateSizeBehaviour.ElementPropertyChangedProperty, "IsVisible");

                var textLayout = new StackLayout
                {
                    Spacing = 0,
                };

                var textLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Margin = new Thickness(0, 0, 0, 10),
                    HeightRequest = PlatformTextHeight(),
                };
                textLabel.SetBinding(Label.TextProperty, new Binding(nameof(ConversationItem.Text)));
                textLayout.Children.Add(textLabel);
                displayLayout.Children.Add(textLayout);

                var optionsLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                };

                var optionsImage = new FPImageView
                {
                    Source = "options.png",
                    WidthRequest = 25,
                    HeightRequest = 25,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                };
                // The options icon appears only for items whose CanEdit is true.
                optionsImage.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(ConversationItem.CanEdit)));
                // The path starts at cv, not at the row item, so the command comes from cv's
                // BindingContext.
                optionsImage.SetBinding(FPImageView.ClickCommandProperty, new Binding("BindingContext.ShowConversationContextMenu", source: this.cv));
                // The "." path passes the row's ConversationItem itself as the command parameter.
                optionsImage.SetBinding(FPImageView.ClickCommandParameterProperty, new Binding("."));
                AutomationProperties.SetIsInAccessibleTree(optionsImage, true);
                // The accessible name is read from cv's AMSStrings, not from the row item.
                optionsImage.SetBinding(AutomationProperties.NameProperty, new Binding("AMSStrings.Options", source: this.cv));
                optionsLayout.Children.Add(optionsImage);
                displayLayout.Children.Add(optionsLayout);
                rowLayout.Children.Add(displayLayout);

                // editor shown whilst the conversation is being edited
                var editLayout = new StackLayout
                {
                    Spacing = 10,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                editLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(ConversationItem.IsInEditMode)));
                editLayout.SetValue(CellUpdateSizeBehaviour.ElementPropertyChangedProperty, "IsVisible");

                var editor = new FPEditorView
                {
                    TextColor = Color.White,
                    FontSize = 16,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromRgb(43, 52, 59),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                editor.SetBinding(FPEditorView.TextChangedCommandProperty, new Binding("BindingContext.UpdateConversationTextCommand", source: this.cv));
                // AttachBehaviours and the command above both come from cv's BindingContext, while
                // HasFocus below follows the row item's IsFocused.
                editor.SetBinding(FocusBehaviour.AttachBehaviourProperty, new Binding("BindingContext.ConversationsViewModel.AttachBehaviours", source: this.cv));
                editor.SetBinding(FocusBehaviour.HasFocusProperty, new Binding(nameof(ConversationItem.IsFocused)));
                editor.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(ConversationItem.IsInEditMode)));
                editor.SetValue(FPEditorView.MaxWidthOffsetProperty, 10d);
                // Display label and editor bind the same Text property, so edits show in the
                // read-only label once edit mode ends, provided the binding writes back.
                editor.SetBinding(Editor.TextProperty, new Binding(nameof(ConversationItem.Text)));
                // The editor both reports size changes and names "IsVisible" to the size
                // behaviour, because AutoGrow can change its height while typing.
                editor.SetValue(CellUpdateSizeBehaviour.ViewSizeChangedProperty, true);
                editor.SetValue(CellUpdateSizeBehaviour.ElementPropertyChangedProperty, "IsVisible");
                editor.SetValue(FPEditorView.AutoGrowProperty, true);
                editor.SetValue(FPEditorView.BorderThicknessProperty, new Thickness(1));
                editor.SetValue(FPEditorView.BorderColorProperty, Color.Gray);
                editor.SetValue(FPEditorView.PaddingProperty, new Thickness(4));
                editLayout.Children.Add(editor);
                rowLayout.Children.Add(editLayout);

                innerLayout.Children.Add(rowLayout);
                outerLayout.Children.Add(innerLayout);
                border.Content = outerLayout;
                cell.View = border;

                // context actions
                var editItem = new FPMenuItem
                {
                    IsDestructive = false,
                };
                editItem.SetBinding(MenuItem.TextProperty, new Binding("AMSStrings.Edit"));
                // Rebinding the menu item's BindingContext to the page's BindingContext makes the
                // Text, Command and accessibility paths resolve there instead of on the row item.
                editItem.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: this));
                editItem.SetBinding(MenuItem.CommandProperty, new Binding("EditConversationCommand"));
                editItem.IconImageSource = "quickaction_icon_compose.png";
                // Visibility and the parameter use the cell as source, because the item's own
                // BindingContext now points at the page's BindingContext.
                editItem.SetBinding(FPMenuItem.IsVisibleProperty, new Binding("BindingContext.CanEdit", source: cell));
                // The command receives the row's ConversationItem, so the page command knows which
                // conversation to edit.
                editItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("BindingContext", source: cell));
                AutomationProperties.SetIsInAccessibleTree(editItem, true);
                editItem.SetBinding(AutomationProperties.NameProperty, new Binding("AMSStrings.Edit"));
                cell.ContextActions.Add(editItem);

                var deleteItem = new FPMenuItem
                {
                    IsDestructive = false,
                };
                // Same binding pattern as the edit item; only the strings, command and icon
                // differ.
                deleteItem.SetBinding(MenuItem.TextProperty, new Binding("AMSStrings.Delete"));
                deleteItem.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: this));
                deleteItem.SetBinding(MenuItem.CommandProperty, new Binding("DeleteConversationCommand"));
                deleteItem.IconImageSource = "trash.png";
                deleteItem.SetBinding(FPMenuItem.IsVisibleProperty, new Binding("BindingContext.CanEdit", source: cell));
                deleteItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("BindingContext", source: cell));
                AutomationProperties.SetIsInAccessibleTree(deleteItem, true);
                deleteItem.SetBinding(AutomationProperties.NameProperty, new Binding("AMSStrings.Delete"));
                cell.ContextActions.Add(deleteItem);

                return cell;
            });
        }

        /// <summary>
        /// Gives the height request for the conversation label: 25 on macOS; -1 on iOS, Android and
        /// UWP, which is the Xamarin.Forms value for no explicit request; 0 on any other platform.
        /// </summary>
        private static double PlatformTextHeight()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.macOS:
                    return 25;
                case Device.iOS:
                case Device.Android:
                case Device.UWP:
                    return -1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Looks in the page's resources first, then in the application's. If the page holds the
        /// key but the value is not an IValueConverter, "as" gives null, and that null is returned
        /// without checking the application resources. A missing key in both places also gives
        /// null.
        /// </summary>
        private IValueConverter FindResourceConverter(string key)
        {
            object value;

            if (this.Resources != null && this.Resources.TryGetValue(key, out value))
                return value as IValueConverter;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;

            return null;
        }

        #endregion
    }
}
