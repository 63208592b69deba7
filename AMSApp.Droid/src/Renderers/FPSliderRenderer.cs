/*
 * Slider renderer that reports value changes through the element's commands while the thumb is
 * dragged, either throttled by a timer or on every progress change. Starting a drag sets the
 * dragging flag and runs ValueChangingCommand with the current value. Releasing reports the final
 * value and clears the flag. With a positive ValueChangedFrequencyMilliseconds, a repeating timer
 * reports at that interval on the main thread; otherwise each native progress change during a drag
 * reports. RaiseValueChanged converts seek bar progress into the element's range and snaps it to
 * Step when Step is positive.
 */
using System;
using AMSApp.Renderers;
using Android.Content;
using Android.Views;
using Xamarin.Forms.Platform.Android;

namespace AMSApp.Droid.Renderers
{
    public class FPSliderRenderer : SliderRenderer
    {
        System.Timers.Timer _timer;
        /// <summary>
        /// Set by StartTrackingTouch and cleared by StopTrackingTouch. It is read on the timer's
        /// thread and again on the main thread.
        /// </summary>
        bool _dragging;
        public FPSlider TypedElement { get { return Element as FPSlider; } }

        public FPSliderRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Slider> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                //disables touching in neighboring views when slider is touched
                SetClipChildren(false);
                SetClipToPadding(false);
                // Removing before adding keeps a single subscription for each tracking event.
                Control.StopTrackingTouch -= Control_StopTrackingTouch;
                Control.StartTrackingTouch -= Control_StartTrackingTouch;
                Control.StopTrackingTouch += Control_StopTrackingTouch;
                Control.StartTrackingTouch += Control_StartTrackingTouch;
                if (TypedElement.ValueChangedFrequencyMilliseconds > 0)
                {
                    // Any earlier timer is detached and stopped before it is replaced, so only one
                    // timer reports.
                    if (_timer != null)
                    {
                        _timer.Elapsed -= _timer_Elapsed;
                        _timer.Stop();
                        _timer = null;
                    }
                    // Timer events arrive on a thread-pool thread, so each tick is posted to the
                    // UI thread before RaiseValueChanged touches Control.
                    _timer = new System.Timers.Timer();
                    _timer.Elapsed += _timer_Elapsed;
                    _timer.Enabled = true;
                    _timer.Interval = TypedElement.ValueChangedFrequencyMilliseconds;
                    _timer.AutoReset = true;
                    _timer.Start();
                }
                else
                {
                    // Used only when no timer is configured. The handler itself reports only when
                    // the frequency is exactly 0 and a drag is in progress, so value changes made
                    // outside a drag are not reported.
                    Control.ProgressChanged -= Control_ProgressChanged;
                    Control.ProgressChanged += Control_ProgressChanged;
                }
            }

        }
        private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (_dragging)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    // Checked again because the drag may end between the tick and the main-thread
                    // run. Without this check, a stale report could follow the final one sent by
                    // StopTrackingTouch.
                    if (_dragging)
                    {
                        RaiseValueChanged();
                    }
                });
            }
        }
        void Control_ProgressChanged(object sender, Android.Widget.SeekBar.ProgressChangedEventArgs e)
        {
            if (TypedElement.ValueChangedFrequencyMilliseconds == 0)
            {
                if (_dragging)
                {
                    RaiseValueChanged();
                }
            }
        }
        /// <summary>
        /// Handlers are removed before base disposal while Control is still reachable.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Control != null)
            {
                Control.StopTrackingTouch -= Control_StopTrackingTouch;
                Control.StartTrackingTouch -= Control_StartTrackingTouch;
                Control.ProgressChanged -= Control_ProgressChanged;
            }
            if (_timer != null)
            {
                _timer.Elapsed -= _timer_Elapsed;
            }

            base.Dispose(disposing);
        }

        private void Control_StartTrackingTouch(object sender, Android.Widget.SeekBar.StartTrackingTouchEventArgs e)
        {
            _dragging = true;
            if (TypedElement != null && TypedElement.ValueChangingCommand != null)
                TypedElement?.ValueChangingCommand.Execute((Element as Xamarin.Forms.Slider).Value);
        }
        /// <summary>
        /// Reports the released position once, then clears the flag so queued timer callbacks skip.
        /// </summary>
        private void Control_StopTrackingTouch(object sender, Android.Widget.SeekBar.StopTrackingTouchEventArgs e)
        {
            RaiseValueChanged();
            _dragging = false;
        }

        /// <summary>
        /// Example: Max 1000, Progress 250, range 0 to 10 gives 2.5. With Step 1, Math.Round uses
        /// round-half-to-even, so 2.5 becomes 2. The element's Value is set to 2, the bar moves to
        /// 200, and the command receives 2. With no step, only the command receives the raw value;
        /// this branch does not set Value.
        /// </summary>
        void RaiseValueChanged()
        {
            double progress = ((double)Control.Progress / (double)Control.Max) * (Element.Maximum - Element.Minimum) + (Element.Minimum);

            if (TypedElement.Step > 0)
            {
                var steppedValue = Math.Round(progress / TypedElement.Step) * TypedElement.Step;
                ((Xamarin.Forms.IElementController)Element).SetValueFromRenderer(Xamarin.Forms.Slider.ValueProperty, steppedValue);

                Control.Progress = (int)((steppedValue - Element.Minimum) / (Element.Maximum - Element.Minimum) * Control.Max);

                if (TypedElement != null && TypedElement.ValueChangedCommand != null)
                    TypedElement?.ValueChangedCommand.Execute(steppedValue);
            }
            else
            {
                if (TypedElement != null && TypedElement.ValueChangedCommand != null)
                    TypedElement?.ValueChangedCommand.Execute(progress);
            }
        }
    }
}
