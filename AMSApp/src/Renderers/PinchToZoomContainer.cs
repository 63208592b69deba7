/*
 * Wraps one content view so the user can pinch to scale it and drag it while it is enlarged, with
 * both kept inside the container's bounds. Gesture recognizers are attached only while AllowZoom
 * is true, and they are rebuilt when that property or the binding context changes. The pinch and
 * pan events go to static handlers that read and update a shared PinchToZoomState, which carries
 * the scale and offsets from one gesture to the next. Each new size allocation resets the scale
 * and offsets.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// Zoom container.
    /// Use this control if want to have zoom feature in your app.
    /// </summary>
    public class PinchToZoomContainer : ContentView
    {
        public bool AllowZoom
        {
            get { return (bool)GetValue(AllowZoomProperty); }
            set { SetValue(AllowZoomProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so a new container has no gesture recognizers until this is set to
        /// true.
        /// </summary>
        public static readonly BindableProperty AllowZoomProperty =
            BindableProperty.Create("AllowZoom", typeof(bool), typeof(PinchToZoomContainer), false);

        public PinchToZoomContainer()
        {
            UpdateHandlers();
        }

        /// <summary>
        /// Removes this container's handlers from each existing recognizer before clearing the
        /// list, so no discarded recognizer stays subscribed. It then adds one pan and one pinch
        /// recognizer, but only when AllowZoom is true.
        /// </summary>
        private void UpdateHandlers()
        {
            foreach (var g in GestureRecognizers)
            {
                var pinch = g as PanGestureRecognizer;
                if (pinch != null)
                {
                    pinch.PanUpdated -= OnPanUpdated;
                }
                var pan = g as PinchGestureRecognizer;
                if (pan != null)
                {
                    pan.PinchUpdated -= OnPinchUpdated2;
                }
            }

            GestureRecognizers.Clear();

            if (AllowZoom)
            {
                var pan = new PanGestureRecognizer();
                pan.PanUpdated += OnPanUpdated;
                GestureRecognizers.Add(pan);

                var pinch = new PinchGestureRecognizer();
                pinch.PinchUpdated += OnPinchUpdated2;
                GestureRecognizers.Add(pinch);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            UpdateHandlers();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only a change to AllowZoom rebuilds the recognizers.
            if (propertyName == AllowZoomProperty.PropertyName)
            {
                UpdateHandlers();
            }
        }

        public double MinScale { get; set; } = 1;

        public double MaxScale { get; set; } = 4;

        /// <summary>
        /// Shared by the pan and pinch handlers; its offsets carry the translation from one gesture
        /// into the next.
        /// </summary>
        public PinchToZoomState State { get; set; } = new PinchToZoomState();


        private void OnPinchUpdated2(object sender, PinchGestureUpdatedEventArgs e)
        {
            OnPinchUpdated((sender as ContentView), e, State);
            // The static handler only updates State and the translation, so the new scale is
            // applied to the content here while the pinch runs.
            if (e.Status == GestureStatus.Running)
            {
                var view = (sender as ContentView).Content;
                view.Scale = State.currentScale;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // A new size resets the zoom and puts the anchor back at the centre; the gesture
            // handlers move the anchor to the top-left corner when a gesture starts.
            RestoreScaleValues();
            this.Content.AnchorX = 0.5;
            this.Content.AnchorY = 0.5;
            base.OnSizeAllocated(width, height);
        }

        /// <summary>
        /// Restore Current Scale to the Minimum Scale (1)
        /// </summary>
        private void RestoreScaleValues()
        {
            this.Content.ScaleTo(this.MinScale, 250, Easing.CubicInOut);
            this.Content.TranslateTo(0, 0, 250, Easing.CubicInOut);
            // State and translation are set right away, while the 250 ms animations started above
            // move toward the same values.
            this.State.currentScale = this.MinScale;
            this.State.xOffset = this.Content.TranslationX = 0;
            this.State.yOffset = this.Content.TranslationY = 0;
        }

        public void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            OnPanUpdated2(this, e, State);
        }

        private static void EndGesture(PinchToZoomContainer.PinchToZoomState state, ContentView view)
        {
            state.xOffset = view.Content.TranslationX;
            state.yOffset = view.Content.TranslationY;
        }

        /// <summary>
        /// The pan translation is the offset saved after the last gesture plus the finger's travel
        /// since this pan started.
        /// </summary>
        public static void OnPanUpdated2(ContentView view, PanUpdatedEventArgs e, PinchToZoomContainer.PinchToZoomState state)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    state.startX = e.TotalX;
                    state.startY = e.TotalY;
                    view.Content.AnchorX = 0;
                    view.Content.AnchorY = 0;
                    break;
                case GestureStatus.Running:
                    // Calculate the X boundaries
                    double maxTranslationX = view.Content.Scale * view.Content.Width - view.Content.Width;
                    // The content may move left only by the amount its scaled width exceeds its
                    // own width, and never right of zero. For example, width 200 at scale 2 allows
                    // translations from -200 to 0, and at scale 1 the range is just 0.
                    view.Content.TranslationX = Math.Min(0, Math.Max(-maxTranslationX, state.xOffset + e.TotalX - state.startX));

                    // Calculate the Y boundaries
                    double maxTranslationY = view.Content.Scale * view.Content.Height - view.Content.Height;
                    view.Content.TranslationY = Math.Min(0, Math.Max(-maxTranslationY, state.yOffset + e.TotalY - state.startY));
                    break;
                // Saving the final translation lets the next pan or pinch continue from where this
                // one left the content.
                case GestureStatus.Completed:
                    EndGesture(state, view);
                    break;
            }
        }

        public static void OnPinchUpdated(ContentView view, PinchGestureUpdatedEventArgs e, PinchToZoomContainer.PinchToZoomState state)
        {
            if (e.Status == GestureStatus.Started)
            {
                state.startScale = view.Content.Scale;
                // Anchoring at the top-left makes the translation formulas below measure from the
                // content's origin.
                view.Content.AnchorX = 0;
                view.Content.AnchorY = 0;
            }

            // Each Running event's Scale is relative to the previous event, so its change is
            // added, weighted by the scale at gesture start. For example, with startScale 2, an
            // e.Scale of 1.05 adds 0.1.
            if (e.Status == GestureStatus.Running)
            {
                // Calculate the scale factor to be applied.
                state.currentScale += (e.Scale - 1) * state.startScale;
                // The scale never drops below 1.
                state.currentScale = Math.Max(1, state.currentScale);

                // The ScaleOrigin is in relative coordinates to the wrapped user interface element,
                // so get the X pixel coordinate.
                double renderedX = (view.Content.X + state.xOffset);
                double deltaX = renderedX / view.Width;
                double deltaWidth = view.Width / (view.Content.Width * state.startScale);
                double originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;

                // The ScaleOrigin is in relative coordinates to the wrapped user interface element,
                // so get the Y pixel coordinate.
                double renderedY = (view.Content.Y + state.yOffset);
                double deltaY = renderedY / view.Height;
                double deltaHeight = view.Height / (view.Content.Height * state.startScale);
                double originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;

                // Calculate the transformed element pixel coordinates.
                double targetX = state.xOffset - (originX * view.Content.Width) * (state.currentScale - state.startScale);
                // The targets shift the content so the pinch origin stays under the fingers. For
                // example, with content and container both 200 wide, no offsets and startScale 1,
                // an origin X of 0.5 gives originX 0.5. At currentScale 1.5, targetX is 0 - 0.5 *
                // 200 * 0.5 = -50, which is inside the clamp range of -100 to 0.
                double targetY = state.yOffset - (originY * view.Content.Height) * (state.currentScale - state.startScale);

                // Apply translation based on the change in origin.
                view.Content.TranslationX = targetX.Clamp(-view.Content.Width * (state.currentScale - 1), 0);
                view.Content.TranslationY = targetY.Clamp(-view.Content.Height * (state.currentScale - 1), 0);

                // Unlike the plain fields, setting Scale raises PropertyChanged, so bindings can
                // follow the zoom level.
                state.Scale = state.currentScale;
            }

            if (e.Status == GestureStatus.Completed)
            {
                state.xOffset = view.Content.TranslationX;
                state.yOffset = view.Content.TranslationY;
            }
        }

        public class PinchToZoomState : INotifyPropertyChanged
        {
            public double currentScale = 1;
            public double startScale = 1;
            public double xOffset = 0;
            public double yOffset = 0;
            public double startX = 0;
            public double startY = 0;

            private double _scale = 1;

            public double Scale
            {
                get { return _scale; }
                set
                {
                    _scale = value;
                    OnPropertyChanged(nameof(Scale));
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
            {
                PropertyChangedEventHandler changed = PropertyChanged;
                changed?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Double extensions.
    /// </summary>
    public static class DoubleExtensions
    {
        /// <summary>
        /// Clamps a double between to range of [min, max].
        /// </summary>
        /// <param name="self">Self.</param>
        /// <param name="min">Minimum value, inclusive.</param>
        /// <param name="max">Maximum value, inclusive.</param>
        public static double Clamp(this double self, double min, double max)
        {
            return (Math.Min(max, Math.Max(self, min)));
        }
    }
}
