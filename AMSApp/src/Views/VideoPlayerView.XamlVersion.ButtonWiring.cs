/*
 * Connects the video player view's named controls to a VideoPlayerViewModel, so overlay text
 * styling, visibility, enablement and tap commands follow the view model's properties and
 * commands. Each helper call pairs one control property with a view model member named through
 * nameof, so renaming a view model member also updates the binding path. Both methods take the
 * view model as an explicit binding source rather than relying on BindingContext, and they must
 * run only once the XAML-declared controls exist.
 */
using Xamarin.Forms;
using AMSApp.ViewModels;

namespace AMSApp.Views
{
    public partial class VideoPlayerView : ContentView
    {
        private void WireupOverlayControlButtons(VideoPlayerViewModel vm)
        {
            // The outer grid controls whether the overlay shows at all, and the inner grid
            // controls whether the options panel inside it shows.
            OverlayOptionsOuterGrid.IsVisibleBindingExtended(vm, nameof(vm.ShowOverlay));
            OverlayOptionsInnerGrid.IsVisibleBindingExtended(vm, nameof(vm.IsShowingOptions));

            // This is the only binding here requested as two-way; every other binding only reads
            // from the view model.
            OverlayTextLabel.TextBindingExtended(vm, nameof(vm.OverlayText), twoWay: true);
            OverlayTextLabel.FontFamilyBindingExtended(vm, nameof(vm.FontType));
            OverlayTextLabel.FontSizeBindingExtended(vm, nameof(vm.FontSize));
            OverlayTextLabel.FontAttributesBindingExtended(vm, nameof(vm.BoldText));
            OverlayTextLabel.BackgroundColorBindingExtended(vm, nameof(vm.BackgroundColor));
            OverlayTextLabel.TextColorBindingExtended(vm, nameof(vm.ForegroundColor));
            // A plain Binding with no converter is used here, so OverlayPosFromTop has to supply a
            // value that LayoutBounds accepts as a rectangle.
            OverlayTextLabel.SetBinding(AbsoluteLayout.LayoutBoundsProperty, new Binding(nameof(vm.OverlayPosFromTop), source: vm));
        }

        private void WireupVideoDisplayControlButtons(VideoPlayerViewModel vm)
        {
            // Visibility and enablement come from separate view model flags, so the button can be
            // visible but disabled.
            ShowOptionsButton.IsVisibleBindingExtended(vm, nameof(vm.ShowControls));
            ShowOptionsButton.CommandBindingExtended(vm, nameof(vm.ShowOptions));
            ShowOptionsButton.IsEnabledBindingExtended(vm, nameof(vm.SupportsOptions));

            SupportsOverlayOptionsButton.CommandBindingExtended(vm, nameof(vm.ShowOverlayOptionsCommand));
            SupportsOverlayOptionsButton.IsVisibleBindingExtended(vm, nameof(vm.ShowOverlayOptions));

            QualityButton.IsVisibleBindingExtended(vm, nameof(vm.SupportsQuality));
            QualityButton.IsEnabledBindingExtended(vm, nameof(vm.LocalVideoExistsForRow));
            QualityButton.CommandBindingExtended(vm, nameof(vm.OpenQualityPicker));

            // The button text and its icon read the same property, so they always show the same
            // value.
            QualityButtonText.TextBindingExtended(vm, nameof(vm.QualityText));
            QualityButtonIcon.TextBindingExtended(vm, nameof(vm.QualityText));

            // The text and icon controls carry the same command as the button, so tapping any of
            // them opens the quality picker.
            QualityText.CommandBindingExtended(vm, nameof(vm.OpenQualityPicker));
            QualityText.TextBindingExtended(vm, nameof(vm.QualityStateText));

            QualityIcon.TextBindingExtended(vm, nameof(vm.QualityText));
            QualityIcon.CommandBindingExtended(vm, nameof(vm.OpenQualityPicker));
            QualityIconState.TextBindingExtended(vm, nameof(vm.QualityStateText));

            AngleButton.IsVisibleBindingExtended(vm, nameof(vm.SupportsSelectAngle));
            AngleButton.CommandBindingExtended(vm, nameof(vm.OpenAnglePicker));

            AngleButtonText.TextBindingExtended(vm, nameof(vm.AngleText));
            AngleButtonIcon.TextBindingExtended(vm, nameof(vm.AngleText));

            AngleText.CommandBindingExtended(vm, nameof(vm.OpenAnglePicker));
            AngleText.TextBindingExtended(vm, nameof(vm.UIAngle));

            AngleIcon.TextBindingExtended(vm, nameof(vm.AngleText));
            AngleIcon.CommandBindingExtended(vm, nameof(vm.OpenAnglePicker));
            AngleIconText.TextBindingExtended(vm, nameof(vm.UIAngle));

            ContinuousButton.IsVisibleBindingExtended(vm, nameof(vm.SupportsContinuous));
            ContinuousButton.CommandBindingExtended(vm, nameof(vm.ToggleContinuous));

            ContinuousButtonText.TextBindingExtended(vm, nameof(vm.ContinuousText));
            ContinuousButtonIcon.TextBindingExtended(vm, nameof(vm.ContinuousText));

            ContinuousText.CommandBindingExtended(vm, nameof(vm.ToggleContinuous));
            ContinuousText.TextBindingExtended(vm, nameof(vm.ContinuousStateText));

            ContinuousIcon.TextBindingExtended(vm, nameof(vm.ContinuousText));
            ContinuousIcon.CommandBindingExtended(vm, nameof(vm.ToggleContinuous));
            ContinuousIconState.TextBindingExtended(vm, nameof(vm.ContinuousStateText));

            // The stop-after button gets only a visibility binding in this method.
            StopAfterButton.IsVisibleBindingExtended(vm, nameof(vm.SupportsStopAfterMarkOut));
        }
    }
}
