/*
 * Builds the player's controls in code and binds each one to view-model properties and commands by
 * name.
 */
using Xamarin.Forms;
using AMSApp.ViewModels;

namespace AMSApp.Views
{
    public partial class VideoPlayerView : ContentView
    {
        public VideoPlayerView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var anglePickerTap = new TapGestureRecognizer();
            anglePickerTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(VideoPlayerViewModel.OpenAnglePicker));

            var angleTitleLabel = new Label { FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
            angleTitleLabel.SetBinding(Label.TextProperty, nameof(VideoPlayerViewModel.UIAngle));

            var angleLabel = new Label { VerticalOptions = LayoutOptions.Center };
            angleLabel.SetBinding(Label.TextProperty, nameof(VideoPlayerViewModel.UIAngle));

            var anglePanel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { angleTitleLabel, angleLabel }
            };
            anglePanel.GestureRecognizers.Add(anglePickerTap);

            var angleButton = new Button();
            angleButton.SetBinding(Button.CommandProperty, nameof(VideoPlayerViewModel.OpenAnglePicker));
            angleButton.SetBinding(Button.TextProperty, nameof(VideoPlayerViewModel.UIAngle));

            var rotateButton = new Button { Text = "Rotate" };
            rotateButton.SetBinding(VisualElement.IsVisibleProperty, nameof(VideoPlayerViewModel.ShowRotateAngles));
            rotateButton.SetBinding(Button.CommandProperty, nameof(VideoPlayerViewModel.RotateAnglesCommand));

            var rateButton = new Button();
            rateButton.SetBinding(Button.TextProperty, nameof(VideoPlayerViewModel.SelectedRateText));
            rateButton.SetBinding(Button.CommandProperty, nameof(VideoPlayerViewModel.ShowRateOptions));

            var rateNameLabel = new Label { VerticalOptions = LayoutOptions.Center };
            rateNameLabel.SetBinding(Label.TextProperty, nameof(VideoPlayerViewModel.SelectedRateName));

            var behavioursSwitch = new Switch { VerticalOptions = LayoutOptions.Center };
            behavioursSwitch.SetBinding(Switch.IsToggledProperty, nameof(VideoPlayerViewModel.AttachBehaviours), BindingMode.TwoWay);

            var fullscreenButton = new Button();
            fullscreenButton.SetBinding(Button.CommandProperty, nameof(VideoPlayerViewModel.ToggleFullScreen));
            fullscreenButton.SetBinding(Button.TextProperty, nameof(VideoPlayerViewModel.FullscreenText));

            var topBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { anglePanel, angleButton, rotateButton, rateButton, rateNameLabel, behavioursSwitch, fullscreenButton }
            };

            var progressSlider = new Slider();
            progressSlider.SetBinding(Slider.ValueProperty, nameof(VideoPlayerViewModel.Progress), BindingMode.TwoWay);

            // A user's drag of the time slider pauses the video while it lasts and seeks it to the thumb's time at its end
            // (playing again if it was playing); the player's own time reports only move the thumb.
            var timeSlider = new Slider();
            timeSlider.SetBinding(Slider.DragStartedCommandProperty, nameof(VideoPlayerViewModel.DragStartedCommand));
            timeSlider.SetBinding(Slider.DragCompletedCommandProperty, nameof(VideoPlayerViewModel.DragCompletedCommand));
            timeSlider.DragStarted += (s, e) => ((VideoPlayerViewModel)BindingContext).ValueChangingCommand.Execute(null);
            timeSlider.DragCompleted += (s, e) => ((VideoPlayerViewModel)BindingContext).ValueChangedCommand.Execute(timeSlider.Value);
            timeSlider.SetBinding(Slider.MaximumProperty, nameof(VideoPlayerViewModel.Duration), BindingMode.TwoWay);
            timeSlider.SetBinding(Slider.ValueProperty, nameof(VideoPlayerViewModel.CurrentTime), BindingMode.TwoWay);
            timeSlider.SetBinding(AutomationProperties.NameProperty, nameof(VideoPlayerViewModel.ProgressBarName));

            Content = new StackLayout
            {
                Children = { topBar, progressSlider, timeSlider }
            };
        }
    }
}
