/*
 * Builds the exercise page's view tree in code and binds each control by property path to the
 * page's binding context, so the view model drives visibility, text, colours, selection and
 * commands. BuildLayout assembles a media button bar, an image carousel with linked thumbnails, a
 * video area and date and creator labels into one vertical stack that becomes DetailView's
 * content. CreateMediaButton makes each media button from four binding paths, and the nested
 * IntToColorConverter turns integer colour values from those paths into Xamarin colours.
 */
using AMSApp.Renderers;
using AMSApp.ViewModels;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace AMSApp.Views
{
    public partial class SCExercisePage : FPContentPage
    {
        /// <summary>
        /// Every path here is resolved at runtime against the inherited binding context, and a path
        /// that does not resolve fails silently rather than throwing. Because the last step assigns
        /// DetailView.Content, calling this again replaces the whole tree with a fresh one.
        /// </summary>
        private void BuildLayout()
        {
            @this.SetBinding(Page.TitleProperty, nameof(ExerciseViewModel.Title));
            // The dotted path goes through VideoPlayerViewModel, so the navigation bar setting
            // follows that object, not the exercise itself.
            @this.SetBinding(NavigationPage.HasNavigationBarProperty, "VideoPlayerViewModel.ShowNavigationBar");

            var mediaBar = new StackLayout { Orientation = StackOrientation.Horizontal };
            mediaBar.SetBinding(VisualElement.IsVisibleProperty, nameof(ExerciseViewModel.HasMedia));

            // The options row sits inside mediaBar, so a button shows only when HasMedia,
            // ShowMediaOptions and that button's own Has flag are all true.
            var mediaOptions = new StackLayout { Orientation = StackOrientation.Horizontal };
            mediaOptions.SetBinding(VisualElement.IsVisibleProperty, nameof(ExerciseViewModel.ShowMediaOptions));
            // Five buttons in fixed order: the four video slots, then the images button.
            mediaOptions.Children.Add(CreateMediaButton(nameof(ExerciseViewModel.Video1Color), nameof(ExerciseViewModel.VideoName1), nameof(ExerciseViewModel.ShowVideo1Command), nameof(ExerciseViewModel.HasVideo1)));
            mediaOptions.Children.Add(CreateMediaButton(nameof(ExerciseViewModel.Video2Color), nameof(ExerciseViewModel.VideoName2), nameof(ExerciseViewModel.ShowVideo2Command), nameof(ExerciseViewModel.HasVideo2)));
            mediaOptions.Children.Add(CreateMediaButton(nameof(ExerciseViewModel.Video3Color), nameof(ExerciseViewModel.VideoName3), nameof(ExerciseViewModel.ShowVideo3Command), nameof(ExerciseViewModel.HasVideo3)));
            mediaOptions.Children.Add(CreateMediaButton(nameof(ExerciseViewModel.Video4Color), nameof(ExerciseViewModel.VideoName4), nameof(ExerciseViewModel.ShowVideo4Command), nameof(ExerciseViewModel.HasVideo4)));
            mediaOptions.Children.Add(CreateMediaButton(nameof(ExerciseViewModel.ImagesColor), nameof(ExerciseViewModel.ImagesText), nameof(ExerciseViewModel.ShowImagesCommand), nameof(ExerciseViewModel.HasImages)));
            mediaBar.Children.Add(mediaOptions);

            var imagesView = new StackLayout();
            imagesView.SetBinding(VisualElement.IsVisibleProperty, nameof(ExerciseViewModel.ShowImages), BindingMode.TwoWay);

            // The carousel and the thumbnail list both build their items from the same
            // LoadDataTemplate factory.
            var imagesCarousel = new CarouselView { ItemTemplate = new DataTemplate(LoadDataTemplate) };
            imagesCarousel.SetBinding(VisualElement.IsVisibleProperty, nameof(ExerciseViewModel.ShowImages), BindingMode.TwoWay);

            var imageThumbnails = new global::Xamarin.Forms.CollectionView { SelectionMode = SelectionMode.Single, ItemTemplate = new DataTemplate(LoadDataTemplate) };
            imageThumbnails.SetBinding(VisualElement.IsVisibleProperty, nameof(ExerciseViewModel.ShowImages), BindingMode.TwoWay);

            // Both views share ImageViewModels and SelectedItem two-way, so swiping the carousel
            // updates SelectedItem and the thumbnail selection follows, and tapping a thumbnail
            // moves the carousel the same way.
            imagesCarousel.SetBinding(ItemsView.ItemsSourceProperty, nameof(ExerciseViewModel.ImageViewModels), BindingMode.TwoWay);
            imagesCarousel.SetBinding(CarouselView.CurrentItemProperty, nameof(ExerciseViewModel.SelectedItem), BindingMode.TwoWay);
            imageThumbnails.SetBinding(ItemsView.ItemsSourceProperty, nameof(ExerciseViewModel.ImageViewModels), BindingMode.TwoWay);
            imageThumbnails.SetBinding(SelectableItemsView.SelectedItemProperty, nameof(ExerciseViewModel.SelectedItem), BindingMode.TwoWay);
            imagesView.Children.Add(imagesCarousel);
            imagesView.Children.Add(imageThumbnails);

            var videoArea = new StackLayout();
            videoArea.SetBinding(VisualElement.IsVisibleProperty, nameof(ExerciseViewModel.ShowVideo), BindingMode.TwoWay);

            var fullScreenSwitch = new Switch();
            // The switch sits outside videoPlayerView, so it still sees the exercise context and
            // needs the dotted path to reach IsFullScreen.
            fullScreenSwitch.SetBinding(Switch.IsToggledProperty, "VideoPlayerViewModel.IsFullScreen", BindingMode.TwoWay);

            // The player hands its play, pause and source commands to the player view model, as
            // GameAnalysisVideoViewerPage's player does, and shows the platform's own controls.
            var player = new CustomMediaElementXamarin { ShowsPlaybackControls = true };
            // These short paths resolve against VideoPlayerViewModel, since the player inherits
            // the narrowed context set on its wrapper below; a binding set before its context
            // arrives resolves once the context is set.
            player.SetBinding(CustomMediaElementXamarin.PlayCommandProperty, nameof(VideoPlayerViewModel.PlayCommand));
            player.SetBinding(CustomMediaElementXamarin.PauseCommandProperty, nameof(VideoPlayerViewModel.PauseCommand));
            player.SetBinding(CustomMediaElementXamarin.SetSourcesCommandProperty, nameof(VideoPlayerViewModel.SetSourcesCommand));
            var videoPlayerView = new ContentView { Content = player };
            // Only this wrapper and the player inside it get the narrowed context; their siblings
            // keep the exercise context.
            videoPlayerView.SetBinding(BindableObject.BindingContextProperty, nameof(ExerciseViewModel.VideoPlayerViewModel), BindingMode.TwoWay);
            videoArea.Children.Add(fullScreenSwitch);
            videoArea.Children.Add(videoPlayerView);

            DetailView.SetBinding(VisualElement.HeightRequestProperty, nameof(ExerciseViewModel.DetailHeight));
            videoArea.SetBinding(VisualElement.WidthRequestProperty, nameof(ExerciseViewModel.VideoWidth));

            var thumbnail = new Image { Aspect = Aspect.AspectFit };
            thumbnail.SetBinding(Image.SourceProperty, nameof(ExerciseViewModel.ThumbnailImageUrl), BindingMode.TwoWay);

            var titleEntry = new Entry();
            // Two-way, so edits in the entry are written back to the Title of the Exercise object.
            titleEntry.SetBinding(Entry.TextProperty, "Exercise.Title", BindingMode.TwoWay);

            // Date and creator each appear twice, once in the horizontal header and once as
            // standalone labels, all bound to the same properties.
            var headerDate = new Label();
            headerDate.SetBinding(Label.TextProperty, nameof(ExerciseViewModel.DateText));
            var detailDate = new Label();
            detailDate.SetBinding(Label.TextProperty, nameof(ExerciseViewModel.DateText));

            var headerCreator = new Label();
            headerCreator.SetBinding(Label.TextProperty, nameof(ExerciseViewModel.Creator));
            var detailCreator = new Label();
            detailCreator.SetBinding(Label.TextProperty, nameof(ExerciseViewModel.Creator));

            var header = new StackLayout { Orientation = StackOrientation.Horizontal };
            header.Children.Add(headerDate);
            header.Children.Add(headerCreator);

            // The order of adding children is the top-to-bottom order on screen.
            var detail = new StackLayout();
            detail.Children.Add(mediaBar);
            detail.Children.Add(imagesView);
            detail.Children.Add(videoArea);
            detail.Children.Add(thumbnail);
            detail.Children.Add(titleEntry);
            detail.Children.Add(header);
            detail.Children.Add(detailDate);
            detail.Children.Add(detailCreator);

            DetailView.Content = detail;
        }

        /// <summary>
        /// The arguments are binding paths, not values; for example Video1Color, VideoName1,
        /// ShowVideo1Command and HasVideo1 give a button coloured, labelled, wired and shown by
        /// video slot 1.
        /// </summary>
        private static Button CreateMediaButton(string colorPath, string textPath, string commandPath, string visiblePath)
        {
            var button = new Button();
            button.SetBinding(VisualElement.BackgroundColorProperty, colorPath, converter: new IntToColorConverter());
            button.SetBinding(Button.TextProperty, textPath);
            button.SetBinding(Button.CommandProperty, commandPath);
            button.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            return button;
        }

        private class IntToColorConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Example: the int -16776961 is 0xFF0000FF; the unchecked cast yields 4278190335,
                // which Color.FromUint reads as ARGB, giving opaque blue. Any non-int value, null
                // included, becomes Color.Default.
                return value is int argb ? Color.FromUint(unchecked((uint)argb)) : Color.Default;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Binding.DoNothing tells the binding engine to leave the source value unchanged.
                return Binding.DoNothing;
            }
        }
    }
}
