/*
 * Builds the page's view tree in code: a header with a status-colored photo and date-of-birth and
 * age rows, a layout image, a busy spinner and a pull-to-refresh list, all filled through bindings
 * to the BindingContext.
 */
using AMSApp.Classes.Common;
using static FenlaNor.AMS.Metadata.AntecedentDetails;
using AMSApp.Helpers;
using AMSApp.Interfaces;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Controls;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static FenlaNor.AMS.App.ListPage;
using static FenlaNor.AMS.App.MultistageListPage;
using DevExpress.XamarinForms.Grid;
using DevExpress.XamarinForms.CollectionView;
using DevExpress.XamarinForms.Navigation;
using DevExpress.XamarinForms.Scheduler;
using FenlaNor.AMS.Core;
using AMSApp.Services;
using Microsoft.Identity.Client;

namespace AMSApp.Views
{
    public partial class MedicalLayoutPage: FPContentPage
    {
        private global::Xamarin.Forms.CollectionView CollectionView;

        private void InitializeComponent()
        {
            SetBinding(TitleProperty, "Title");
            SetBinding(IconImageSourceProperty, "TabBarImageUrl");

            var addItem = new ToolbarItem();
            addItem.SetBinding(MenuItem.CommandProperty, "AddCommand");
            addItem.SetBinding(MenuItem.TextProperty, "AddText");
            addItem.SetBinding(MenuItem.IsEnabledProperty, "CanAdd");
            addItem.SetBinding(AutomationProperties.NameProperty, "AddText");
            ToolbarItems.Add(addItem);

            var statusFrame = new Frame
            {
                Padding = 3,
                HasShadow = false,
                CornerRadius = 43,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            statusFrame.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding("InjuryStatusCache.InjuryStatusColor", converter: new InjuryStatusColorConverter()));

            var photo = new Image
            {
                WidthRequest = 80,
                HeightRequest = 80,
                Aspect = Aspect.AspectFill
            };
            photo.SetBinding(Image.SourceProperty, "ImageUrl");
            statusFrame.Content = photo;

            var dobLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            dobLayout.SetBinding(IsVisibleProperty, "Header.HasDOB");
            var dobCaption = new Label { FontAttributes = FontAttributes.Bold };
            dobCaption.SetBinding(Label.TextProperty, "Header.DOBText");
            var dobValue = new Label();
            dobValue.SetBinding(Label.TextProperty, "Header.DOB");
            dobLayout.Children.Add(dobCaption);
            dobLayout.Children.Add(dobValue);

            var ageLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            ageLayout.SetBinding(IsVisibleProperty, "Header.HasDOB");
            var ageCaption = new Label { FontAttributes = FontAttributes.Bold };
            ageCaption.SetBinding(Label.TextProperty, "Header.AgeText");
            var ageValue = new Label();
            ageValue.SetBinding(Label.TextProperty, "Header.Age");
            ageLayout.Children.Add(ageCaption);
            ageLayout.Children.Add(ageValue);

            var headerDetails = new StackLayout { VerticalOptions = LayoutOptions.Center };
            headerDetails.Children.Add(dobLayout);
            headerDetails.Children.Add(ageLayout);

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10)
            };
            header.Children.Add(statusFrame);
            header.Children.Add(headerDetails);

            var layoutImage = new Image
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center
            };
            layoutImage.SetBinding(Image.SourceProperty, "LayoutImageUrl");

            SetBinding(IsBusyProperty, "IsBusy");

            var busyIndicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center };
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyIndicator.SetBinding(IsVisibleProperty, "IsBusy");

            var refreshView = new RefreshView { VerticalOptions = LayoutOptions.FillAndExpand };
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing", BindingMode.OneWay);
            refreshView.SetBinding(RefreshView.CommandProperty, "DoRefreshCommand");

            CollectionView = new global::Xamarin.Forms.CollectionView();
            CollectionView.SetBinding(InputTransparentProperty, "IsBusy");
            CollectionView.SetBinding(ItemsView.ItemsSourceProperty, "Items");
            CollectionView.SetBinding(ItemsView.EmptyViewProperty, "NoItemsFoundText");
            refreshView.Content = CollectionView;

            var root = new StackLayout();
            root.Children.Add(header);
            root.Children.Add(layoutImage);
            root.Children.Add(busyIndicator);
            root.Children.Add(refreshView);
            Content = root;
        }

        private sealed class InjuryStatusColorConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Only an int is read as packed color bits; the unchecked cast keeps the bits of
                // negative values, so -1 becomes 0xFFFFFFFF.
                if (value is int color)
                    return Color.FromUint(unchecked((uint)color));
                // Null or non-int values leave the photo frame with no visible background.
                return Color.Transparent;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Conversion runs one way only, so changes on the frame never reach the source.
                return Binding.DoNothing;
            }
        }
    }
}
