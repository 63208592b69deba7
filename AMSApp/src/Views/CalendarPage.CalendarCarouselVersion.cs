/*
 * Builds the calendar selector for the calendar page as a data template that shows the page's
 * calendars in a swipeable carousel. Each instance of the template creates a container that takes
 * the page's binding context, so the nested carousel binds its items, selection and visibility to
 * the page's view model. The platform picks which item template the carousel uses, with UWP
 * getting its own calendar item layout.
 */
using AMSApp.Helpers;
using AMSApp.Helpers.Calendar;
using AMSApp.Models;
using AMSApp.Models.Calendar;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using DevExpress.XamarinForms.Scheduler;
using DevExpress.XamarinForms.Scheduler.Internal;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class CalendarPage : FPContentPage
  {
    private DataTemplate CreateCalendarSelectorTemplate()
    {
      return new DataTemplate(() =>
      {
        var container = new StackLayout
        {
          VerticalOptions = LayoutOptions.FillAndExpand,
          HorizontalOptions = LayoutOptions.FillAndExpand
        };
        // Setting the container's context to the page's context means the relative carousel
        // bindings resolve against the page's view model.
        container.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: this));
        container.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: RelativeBindingSource.Self));

        var platformView = new OnPlatform<View>();
        // The object initializers call CreateCalendarCarouselHost for both entries whenever the
        // template is instantiated, so two hosts are built and only the one for the running
        // platform is shown.
        platformView.Platforms.Add(new On
        {
          Platform = new List<string> { Device.iOS, Device.Android, Device.macOS },
          Value = CreateCalendarCarouselHost(new DataTemplate(CreateCalendarItem))
        });
        platformView.Platforms.Add(new On
        {
          Platform = new List<string> { Device.UWP },
          Value = CreateCalendarCarouselHost(new DataTemplate(CreateUwpCalendarItem))
        });

        container.Children.Add(platformView);
        return container;
      });
    }

    private StackLayout CreateCalendarCarouselHost(DataTemplate itemTemplate)
    {
      var host = new StackLayout
      {
        VerticalOptions = LayoutOptions.FillAndExpand,
        HorizontalOptions = LayoutOptions.FillAndExpand
      };

      var carousel = new CarouselLayout
      {
        VerticalOptions = LayoutOptions.FillAndExpand,
        HorizontalOptions = LayoutOptions.FillAndExpand
      };
      // The source is the page itself, so this binding does not depend on the inherited context.
      carousel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.ShowDefaultCalendar", source: this));
      // These relative paths resolve against the container's context, which is set in the selector
      // template.
      carousel.SetBinding(CarouselLayout.ItemsSourceProperty, new Binding("Calendars"));
      carousel.SetBinding(CarouselLayout.SelectedItemProperty, new Binding("SelectedCalendar"));
      carousel.ItemTemplate = itemTemplate;

      host.Children.Add(carousel);
      return host;
    }
  }
}
