#pragma warning disable 1591

namespace AMSApp.Views {
    
    
    public partial class EnterPasswordPage : global::AMSApp.Renderers.FPContentPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled) {
                global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery query = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery();
                query.AssemblyName = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::AMSApp.Views.EnterPasswordPage)).Assembly.GetName();
                query.ResourcePath = "Views/EnterPasswordPage.xaml";
                query.Instance = this;
                if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(query)) {
                    this.__InitComponentRuntime();
                    return;
                }
            }
            if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null) {
                if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null) {
                    this.__InitComponentRuntime();
                    return;
                }
            }

            global::Xamarin.Forms.Internals.INameScope nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this);
            if (nameScope == null) {
                nameScope = new global::Xamarin.Forms.Internals.NameScope();
            }
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("this", this);
            if (this.StyleId == null) {
                this.StyleId = "this";
            }
            this.@this = this;

            global::AMSApp.Converters.BoolToGridLengthConverter boolToGridLengthConverter = new global::AMSApp.Converters.BoolToGridLengthConverter();
            global::Xamarin.Forms.ResourceDictionary resources = new global::Xamarin.Forms.ResourceDictionary();
            this.Resources = resources;
            resources.Add("textConverter", new global::AMSApp.Converters.ListControlValueTextConverter());
            resources.Add("cnvInvert", new global::AMSApp.Converters.InvertBoolenConverter());
            resources.Add("intToColorConverter", new global::AMSApp.Converters.IntToColorConverter());
            resources.Add("boolToGridLengthConverter", boolToGridLengthConverter);
            resources.Add("storedFileIdToImageSourceConverter", new global::AMSApp.Converters.StoredFileIdToImageSourceConverter());

            this.SetBinding(global::AMSApp.Renderers.FPContentPage.BackButtonTextProperty, new global::Xamarin.Forms.Binding("BackText"));
            this.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "SignInPageBackgroundColor");
            this.SetDynamicResource(global::AMSApp.Renderers.FPContentPage.NavTextColorProperty, "SignInButtonTextColor");
            this.SetDynamicResource(global::AMSApp.Renderers.FPContentPage.NavBackgroundColorProperty, "SignInPageBackgroundColor");
            this.SetDynamicResource(global::AMSApp.Renderers.FPContentPage.StatusBarStyleProperty, "SignInStatusBarStyle");

            global::Xamarin.Forms.AbsoluteLayout rootLayout = new global::Xamarin.Forms.AbsoluteLayout();
            rootLayout.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            rootLayout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;

            global::Xamarin.Forms.ScrollView mainScroll = new global::Xamarin.Forms.ScrollView();
            global::Xamarin.Forms.AbsoluteLayout.SetLayoutBounds(mainScroll, new global::Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 1.0));
            mainScroll.Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, 30);
            global::Xamarin.Forms.AbsoluteLayout.SetLayoutFlags(mainScroll, global::Xamarin.Forms.AbsoluteLayoutFlags.All);
            mainScroll.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            mainScroll.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;

            global::Xamarin.Forms.ContentView content = new global::Xamarin.Forms.ContentView();

            global::Xamarin.Forms.Grid grid = new global::Xamarin.Forms.Grid();
            grid.WidthRequest = 300.0;
            grid.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
            grid.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            grid.RowSpacing = 5.0;
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(1, global::Xamarin.Forms.GridUnitType.Star) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(125) });
            global::Xamarin.Forms.RowDefinition externalProvidersRow = new global::Xamarin.Forms.RowDefinition();
            externalProvidersRow.SetBinding(global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.Binding("SiteSupportsExternalProviders", converter: boolToGridLengthConverter, converterParameter: "135"));
            grid.RowDefinitions.Add(externalProvidersRow);
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(90) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(44) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(2, global::Xamarin.Forms.GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(300) });

            // Header: logo, title and download progress
            global::Xamarin.Forms.StackLayout headerStack = new global::Xamarin.Forms.StackLayout();
            global::Xamarin.Forms.Grid.SetRow(headerStack, 1);
            global::Xamarin.Forms.Grid.SetColumn(headerStack, 0);
            headerStack.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;

            global::Xamarin.Forms.ContentView logoView = new global::Xamarin.Forms.ContentView();
            logoView.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            global::FFImageLoading.Forms.CachedImage logo = new global::FFImageLoading.Forms.CachedImage();
            logo.DownsampleToViewSize = true;
            logo.SetDynamicResource(global::FFImageLoading.Forms.CachedImage.SourceProperty, "SignInLogoImage");
            logo.HeightRequest = 50.0;
            logo.WidthRequest = 50.0;
            logo.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
            logo.VerticalOptions = global::Xamarin.Forms.LayoutOptions.End;
            logoView.Content = logo;
            headerStack.Children.Add(logoView);

            global::Xamarin.Forms.Label titleLabel = new global::Xamarin.Forms.Label();
            titleLabel.SetDynamicResource(global::Xamarin.Forms.Label.TextProperty, "SignInTitleText");
            titleLabel.TextColor = global::Xamarin.Forms.Color.White;
            titleLabel.FontSize = 26;
            titleLabel.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
            titleLabel.HeightRequest = 30.0;
            headerStack.Children.Add(titleLabel);

            global::Xamarin.Forms.StackLayout downloadStack = new global::Xamarin.Forms.StackLayout();
            downloadStack.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
            downloadStack.HeightRequest = 45.0;
            downloadStack.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;

            global::Xamarin.Forms.Label downloadLabel = new global::Xamarin.Forms.Label();
            downloadLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("DownloadingMessage"));
            downloadLabel.TextColor = global::Xamarin.Forms.Color.White;
            downloadLabel.Margin = new global::Xamarin.Forms.Thickness(10.0, 0);
            downloadLabel.FontSize = 12;
            downloadLabel.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("ShowDownloading"));
            downloadLabel.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
            downloadLabel.HeightRequest = 20.0;
            downloadStack.Children.Add(downloadLabel);

            global::Xamarin.Forms.ProgressBar downloadProgress = new global::Xamarin.Forms.ProgressBar();
            downloadProgress.SetBinding(global::Xamarin.Forms.ProgressBar.ProgressProperty, new global::Xamarin.Forms.Binding("DALContainer.Manager.ServiceIO.Progress"));
            downloadProgress.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
            downloadProgress.HeightRequest = 5.0;
            downloadProgress.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("ShowDownloading"));
            downloadProgress.WidthRequest = 100.0;
            downloadStack.Children.Add(downloadProgress);

            headerStack.Children.Add(downloadStack);
            grid.Children.Add(headerStack);

            // External identity providers
            global::Xamarin.Forms.StackLayout externalSignInPanel = new global::Xamarin.Forms.StackLayout();
            externalSignInPanel.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
            global::Xamarin.Forms.Grid.SetRow(externalSignInPanel, 2);
            global::Xamarin.Forms.Grid.SetColumn(externalSignInPanel, 0);
            externalSignInPanel.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("SiteSupportsExternalProviders"));

            global::Xamarin.Forms.StackLayout providerList = new global::Xamarin.Forms.StackLayout();
            providerList.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
            providerList.SetBinding(global::Xamarin.Forms.BindableLayout.ItemsSourceProperty, new global::Xamarin.Forms.Binding("Response"));
            global::AMSApp.Views.EnterPasswordPage.ProviderTemplate providerTemplateLoader = new global::AMSApp.Views.EnterPasswordPage.ProviderTemplate();
            providerTemplateLoader.root = this;
            global::Xamarin.Forms.DataTemplate providerTemplate = new global::Xamarin.Forms.DataTemplate(providerTemplateLoader.LoadDataTemplate);
            providerTemplateLoader.parentValues = new object[] { providerTemplate, providerList, externalSignInPanel, grid, content, mainScroll, rootLayout, this };
            global::Xamarin.Forms.BindableLayout.SetItemTemplate(providerList, providerTemplate);
            externalSignInPanel.Children.Add(providerList);

            global::FenlaNor.AMS.Xamarin.Forms.FPButtonView btnToggleLocalSignIn = new global::FenlaNor.AMS.Xamarin.Forms.FPButtonView();
            btnToggleLocalSignIn.SetBinding(global::Xamarin.Forms.VisualElement.IsEnabledProperty, new global::Xamarin.Forms.Binding("AllowSignIn"));
            btnToggleLocalSignIn.SetBinding(global::Xamarin.Forms.Button.TextProperty, new global::Xamarin.Forms.Binding("InternalSignInText"));
            btnToggleLocalSignIn.SetBinding(global::Xamarin.Forms.Button.CommandProperty, new global::Xamarin.Forms.Binding("ToggleShowLocalSignInCommand"));
            btnToggleLocalSignIn.FontSize = 14;
            btnToggleLocalSignIn.HeightRequest = 44.0;
            btnToggleLocalSignIn.SetDynamicResource(global::Xamarin.Forms.Button.TextColorProperty, "SignInButtonTextColor");
            btnToggleLocalSignIn.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "SignInButtonBackgroundColor");
            btnToggleLocalSignIn.CornerRadius = 2;
            btnToggleLocalSignIn.BorderWidth = 0;
            externalSignInPanel.Children.Add(btnToggleLocalSignIn);
            grid.Children.Add(externalSignInPanel);

            // Password entry
            global::Xamarin.Forms.StackLayout passwordPanel = new global::Xamarin.Forms.StackLayout();
            passwordPanel.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
            passwordPanel.Spacing = 0.0;
            global::Xamarin.Forms.Grid.SetRow(passwordPanel, 3);
            global::Xamarin.Forms.Grid.SetColumn(passwordPanel, 0);
            passwordPanel.HeightRequest = 90.0;
            passwordPanel.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("ShowAMSAccountSignIn"));

            global::FenlaNor.AMS.Xamarin.Forms.ExtendedLabel lblPasswordText = new global::FenlaNor.AMS.Xamarin.Forms.ExtendedLabel();
            lblPasswordText.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("EnterPasswordText"));
            lblPasswordText.FontSize = 24;
            lblPasswordText.HeightRequest = 44.0;
            lblPasswordText.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
            lblPasswordText.TextColor = global::Xamarin.Forms.Color.White;
            lblPasswordText.SetValue(global::Xamarin.Forms.Label.PaddingProperty, new global::Xamarin.Forms.Thickness(10, 3, 10, 3));
            passwordPanel.Children.Add(lblPasswordText);

            global::Xamarin.Forms.BoxView line = new global::Xamarin.Forms.BoxView();
            line.BackgroundColor = new global::Xamarin.Forms.Color(0.9176470637321472, 0.9176470637321472, 0.9176470637321472, 1);
            line.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            line.HeightRequest = 1.0;
            passwordPanel.Children.Add(line);

            global::FenlaNor.AMS.Xamarin.Forms.FPEntryView txtPassword = new global::FenlaNor.AMS.Xamarin.Forms.FPEntryView();
            txtPassword.SetBinding(global::FenlaNor.AMS.Xamarin.Forms.FPEntryView.FocusCommandProperty, new global::Xamarin.Forms.Binding("FocusPasswordCommand"));
            txtPassword.SetBinding(global::Xamarin.Forms.VisualElement.IsEnabledProperty, new global::Xamarin.Forms.Binding("AllowSignIn"));
            txtPassword.SetBinding(global::Xamarin.Forms.Entry.TextProperty, new global::Xamarin.Forms.Binding("Password"));
            txtPassword.SetValue(global::Xamarin.Forms.Entry.FontSizeProperty, 14.0);
            txtPassword.SetBinding(global::Xamarin.Forms.Entry.PlaceholderProperty, new global::Xamarin.Forms.Binding("PasswordText"));
            txtPassword.HeightRequest = 44.0;
            txtPassword.SetBinding(global::FenlaNor.AMS.Xamarin.Forms.FPEntryView.CompletedCommandProperty, new global::Xamarin.Forms.Binding("SignInCommand"));
            txtPassword.SetValue(global::FenlaNor.AMS.Xamarin.Forms.FPEntryView.SpellCheckProperty, false);
            txtPassword.BackgroundColor = global::Xamarin.Forms.Color.White;
            txtPassword.SetValue(global::Xamarin.Forms.Entry.TextColorProperty, global::Xamarin.Forms.Color.Black);
            txtPassword.SetValue(global::FenlaNor.AMS.Xamarin.Forms.FPEntryView.BorderThicknessProperty, new global::Xamarin.Forms.Thickness(0));
            txtPassword.SetValue(global::FenlaNor.AMS.Xamarin.Forms.FPEntryView.BorderColorProperty, global::Xamarin.Forms.Color.Black);
            txtPassword.SetValue(global::FenlaNor.AMS.Xamarin.Forms.FPEntryView.PaddingProperty, new global::Xamarin.Forms.Thickness(10, 3, 10, 3));
            txtPassword.SetValue(global::Xamarin.Forms.Entry.IsPasswordProperty, true);
            passwordPanel.Children.Add(txtPassword);
            grid.Children.Add(passwordPanel);

            // Sign-in button with busy indicator
            global::Xamarin.Forms.AbsoluteLayout signInPanel = new global::Xamarin.Forms.AbsoluteLayout();
            global::Xamarin.Forms.Grid.SetRow(signInPanel, 4);
            global::Xamarin.Forms.Grid.SetColumn(signInPanel, 0);
            signInPanel.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("ShowAMSAccountSignIn"));

            global::FenlaNor.AMS.Xamarin.Forms.FPButtonView btnSignIn = new global::FenlaNor.AMS.Xamarin.Forms.FPButtonView();
            btnSignIn.SetBinding(global::Xamarin.Forms.VisualElement.IsEnabledProperty, new global::Xamarin.Forms.Binding("AllowSignIn"));
            btnSignIn.FontSize = 14;
            global::Xamarin.Forms.AbsoluteLayout.SetLayoutBounds(btnSignIn, new global::Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 1.0));
            global::Xamarin.Forms.AbsoluteLayout.SetLayoutFlags(btnSignIn, global::Xamarin.Forms.AbsoluteLayoutFlags.All);
            btnSignIn.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            btnSignIn.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            btnSignIn.SetBinding(global::Xamarin.Forms.Button.TextProperty, new global::Xamarin.Forms.Binding("SignInText"));
            btnSignIn.BorderWidth = 0;
            btnSignIn.SetBinding(global::Xamarin.Forms.Button.CommandProperty, new global::Xamarin.Forms.Binding("SignInCommand"));
            btnSignIn.SetDynamicResource(global::Xamarin.Forms.Button.TextColorProperty, "SignInButtonTextColor");
            btnSignIn.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "SignInButtonBackgroundColor");
            btnSignIn.CornerRadius = 2;
            btnSignIn.HeightRequest = 44.0;
            btnSignIn.Padding = new global::Xamarin.Forms.Thickness(0);
            signInPanel.Children.Add(btnSignIn);

            global::Xamarin.Forms.ContentView progressFrame = new global::Xamarin.Forms.ContentView();
            global::Xamarin.Forms.AbsoluteLayout.SetLayoutBounds(progressFrame, new global::Xamarin.Forms.Rectangle(1.0, 0.5, -1.0, -1.0));
            global::Xamarin.Forms.AbsoluteLayout.SetLayoutFlags(progressFrame, global::Xamarin.Forms.AbsoluteLayoutFlags.PositionProportional);
            progressFrame.WidthRequest = 44.0;
            progressFrame.HeightRequest = 44.0;
            progressFrame.Margin = new global::Xamarin.Forms.Thickness(5.0);

            global::Xamarin.Forms.ActivityIndicator busyControl = new global::Xamarin.Forms.ActivityIndicator();
            busyControl.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsBusy"));
            busyControl.SetBinding(global::Xamarin.Forms.ActivityIndicator.IsRunningProperty, new global::Xamarin.Forms.Binding("IsBusy"));
            busyControl.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
            busyControl.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
            busyControl.WidthRequest = 30.0;
            busyControl.HeightRequest = 30.0;
            busyControl.SetDynamicResource(global::Xamarin.Forms.ActivityIndicator.ColorProperty, "SignInActivityIndicatorColor");
            progressFrame.Content = busyControl;
            signInPanel.Children.Add(progressFrame);
            grid.Children.Add(signInPanel);

            // Keep me signed in and forgot password
            global::Xamarin.Forms.ContentView rememberMeRow = new global::Xamarin.Forms.ContentView();
            global::Xamarin.Forms.Grid.SetRow(rememberMeRow, 5);
            global::Xamarin.Forms.Grid.SetColumn(rememberMeRow, 0);

            global::Xamarin.Forms.StackLayout rememberMeContainer = new global::Xamarin.Forms.StackLayout();
            rememberMeContainer.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;

            global::Xamarin.Forms.StackLayout accountOptions = new global::Xamarin.Forms.StackLayout();
            accountOptions.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
            accountOptions.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("ShowAMSAccountSignIn"));

            global::Xamarin.Forms.StackLayout rememberMePanel = new global::Xamarin.Forms.StackLayout();
            rememberMePanel.Orientation = global::Xamarin.Forms.StackOrientation.Horizontal;
            rememberMePanel.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
            rememberMePanel.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
            rememberMePanel.Spacing = 5.0;

            global::Xamarin.Forms.CheckBox rememberMe = new global::Xamarin.Forms.CheckBox();
            rememberMe.SetBinding(global::Xamarin.Forms.CheckBox.IsCheckedProperty, new global::Xamarin.Forms.Binding("KeepMeSignedIn"));
            rememberMe.SetBinding(global::Xamarin.Forms.VisualElement.IsEnabledProperty, new global::Xamarin.Forms.Binding("AllowSignIn"));
            rememberMe.HeightRequest = 30.0;
            rememberMe.WidthRequest = 30.0;
            global::Xamarin.Forms.OnPlatform<bool> rememberMeVisibility = new global::Xamarin.Forms.OnPlatform<bool>();
            rememberMeVisibility.Platforms.Add(new global::Xamarin.Forms.On { Platform = new global::System.Collections.Generic.List<string> { "iOS", "Android", "MacOS" }, Value = false });
            rememberMeVisibility.Platforms.Add(new global::Xamarin.Forms.On { Platform = new global::System.Collections.Generic.List<string> { "UWP" }, Value = true });
            rememberMe.IsVisible = rememberMeVisibility;

            global::Xamarin.Forms.VisualStateGroup commonStateGroup = new global::Xamarin.Forms.VisualStateGroup();
            commonStateGroup.Name = "CommonStates";
            global::Xamarin.Forms.VisualState normalState = new global::Xamarin.Forms.VisualState();
            normalState.Name = "Normal";
            normalState.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.CheckBox.ColorProperty, Value = global::Xamarin.Forms.Color.White });
            commonStateGroup.States.Add(normalState);
            global::Xamarin.Forms.VisualState checkedState = new global::Xamarin.Forms.VisualState();
            checkedState.Name = "IsChecked";
            checkedState.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.CheckBox.ColorProperty, Value = new global::Xamarin.Forms.Color(0.0, 0.47058823704719543, 0.843137264251709, 1) });
            commonStateGroup.States.Add(checkedState);
            global::Xamarin.Forms.VisualStateManager.GetVisualStateGroups(rememberMe).Add(commonStateGroup);
            rememberMePanel.Children.Add(rememberMe);

            global::Xamarin.Forms.CheckBox rememberMe2 = new global::Xamarin.Forms.CheckBox();
            rememberMe2.SetBinding(global::Xamarin.Forms.CheckBox.IsCheckedProperty, new global::Xamarin.Forms.Binding("KeepMeSignedIn"));
            rememberMe2.SetBinding(global::Xamarin.Forms.VisualElement.IsEnabledProperty, new global::Xamarin.Forms.Binding("AllowSignIn"));
            rememberMe2.HeightRequest = 30.0;
            rememberMe2.WidthRequest = 30.0;
            rememberMe2.Color = global::Xamarin.Forms.Color.White;
            global::Xamarin.Forms.OnPlatform<bool> rememberMe2Visibility = new global::Xamarin.Forms.OnPlatform<bool>();
            rememberMe2Visibility.Platforms.Add(new global::Xamarin.Forms.On { Platform = new global::System.Collections.Generic.List<string> { "iOS", "Android", "MacOS" }, Value = true });
            rememberMe2Visibility.Platforms.Add(new global::Xamarin.Forms.On { Platform = new global::System.Collections.Generic.List<string> { "UWP" }, Value = false });
            rememberMe2.IsVisible = rememberMe2Visibility;
            rememberMePanel.Children.Add(rememberMe2);

            global::Xamarin.Forms.Label rememberMeText = new global::Xamarin.Forms.Label();
            rememberMeText.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("KeepMeSignedInText"));
            rememberMeText.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "SignInButtonTextColor");
            rememberMeText.FontSize = 14;
            rememberMeText.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Start;
            rememberMeText.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
            rememberMeText.HeightRequest = 30.0;
            rememberMePanel.Children.Add(rememberMeText);
            accountOptions.Children.Add(rememberMePanel);

            global::FenlaNor.AMS.Xamarin.Forms.FPButtonView btnForgotPassword = new global::FenlaNor.AMS.Xamarin.Forms.FPButtonView();
            btnForgotPassword.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
            btnForgotPassword.SetBinding(global::Xamarin.Forms.VisualElement.IsEnabledProperty, new global::Xamarin.Forms.Binding("AllowSignIn"));
            btnForgotPassword.FontSize = 12;
            btnForgotPassword.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
            btnForgotPassword.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            btnForgotPassword.SetBinding(global::Xamarin.Forms.Button.TextProperty, new global::Xamarin.Forms.Binding("ForgotYourPasswordText"));
            btnForgotPassword.BorderWidth = 0;
            btnForgotPassword.SetBinding(global::Xamarin.Forms.Button.CommandProperty, new global::Xamarin.Forms.Binding("ForgotYourPasswordCommand"));
            btnForgotPassword.SetDynamicResource(global::Xamarin.Forms.Button.TextColorProperty, "SignInButtonTextColor");
            btnForgotPassword.HeightRequest = 30.0;
            btnForgotPassword.Padding = new global::Xamarin.Forms.Thickness(0);
            accountOptions.Children.Add(btnForgotPassword);

            rememberMeContainer.Children.Add(accountOptions);
            rememberMeRow.Content = rememberMeContainer;
            grid.Children.Add(rememberMeRow);

            content.Content = grid;
            mainScroll.Content = content;
            rootLayout.Children.Add(mainScroll);

            // Footer
            global::Xamarin.Forms.ContentView versionId = new global::Xamarin.Forms.ContentView();
            versionId.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "SignInPageBackgroundColor");
            global::Xamarin.Forms.AbsoluteLayout.SetLayoutBounds(versionId, new global::Xamarin.Forms.Rectangle(1.0, 1.0, 1.0, 40.0));
            global::Xamarin.Forms.AbsoluteLayout.SetLayoutFlags(versionId, global::Xamarin.Forms.AbsoluteLayoutFlags.XProportional | global::Xamarin.Forms.AbsoluteLayoutFlags.YProportional | global::Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
            versionId.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            versionId.Padding = new global::Xamarin.Forms.Thickness(0.0, 0.0, 20.0, 20.0);

            global::Xamarin.Forms.Label versionLabel = new global::Xamarin.Forms.Label();
            versionLabel.Text = "Powered by DalneTor AMS";
            versionLabel.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "SignInButtonTextColor");
            versionLabel.FontSize = 17;
            versionLabel.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.End;
            versionLabel.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
            versionLabel.HeightRequest = 20.0;
            versionLabel.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.EndAndExpand;
            versionId.Content = versionLabel;
            rootLayout.Children.Add(versionId);

            this.Content = rootLayout;
        }
    }
}
