/*
 * Code-behind for a Xamarin.Forms video player view: it narrows the slider on macOS and passes pan
 * and pinch gestures, together with the view model's ZoomState, to PinchToZoomContainer helpers
 * that act on VideoPlayerContentView.
 */
using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.Storage;
using AMSApp.ViewModels;
using DalneTor.GameAnalysis.Core;
using FenlaNor.AMS.AMSData.Storage;
using DalneTor.Video;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPlayerView : ContentView
    {
        /// <summary>
        /// Field initializers run before the constructor body, so _device is already resolved when
        /// the platform check reads it.
        /// </summary>
        IFPDevice _device = Resolver.Resolve<IFPDevice>();
        public VideoPlayerView()
        {
            InitializeComponent();
            if(_device.RuntimePlatform == "macOS")
            {
                Slider.WidthRequest = 100;
            }
        }
        
        private void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            // BindingContext must be a VideoPlayerViewModel, or the cast throws; both gesture
            // handlers pass the same ZoomState object.
            PinchToZoomContainer.OnPanUpdated2(VideoPlayerContentView, e, ((VideoPlayerViewModel)BindingContext).ZoomState);
        }
        private void PinchGestureRecognizer_PinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            PinchToZoomContainer.OnPinchUpdated(VideoPlayerContentView, e, ((VideoPlayerViewModel)BindingContext).ZoomState);
        }
    }
}
