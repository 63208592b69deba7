/*
 * Gives a Forms element a command that moves accessibility focus to its native control. Attaching
 * stores the command through ViewAccessibilityFocusEffect, and detaching clears it. When run, the
 * command performs the focus action and then sends the focused event.
 */
using System;
using AMSApp.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace AMSApp.Droid.Effects
{
    public class DroidViewAccessibilityFocusEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            ViewAccessibilityFocusEffect.SetDoAccessibilityFocus(Element, new Command(() =>
            {
                Control.PerformAccessibilityAction(global::Android.Views.Accessibility.Action.AccessibilityFocus, null);
                Control.SendAccessibilityEvent(global::Android.Views.Accessibility.EventTypes.ViewAccessibilityFocused);
            }));
        }

        protected override void OnDetached()
        {
            try
            {
                ViewAccessibilityFocusEffect.SetDoAccessibilityFocus(Element, null);
            }
            catch (NullReferenceException)
            {

                // we are shutting down: ignore
            }
        }
    }
}
