/*
 * Defines a routing effect and two attached command properties through which shared code can ask a
 * view to take accessibility focus or to announce a screen change. The setters store an ICommand
 * on the view. CallDoAccessibilityFocus and CallDoScreenChanged later look that command up and
 * execute it with a null parameter, optionally after a delay. If no command was set, the call does
 * nothing.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace AMSApp.Effects
{
    public class ViewAccessibilityFocusEffect : RoutingEffect
    {
        public static readonly BindableProperty DoAccessibilityFocusProperty = BindableProperty.CreateAttached("DoAccessibilityFocus", typeof(ICommand), typeof(ViewAccessibilityFocusEffect), default(ICommand));

        public static readonly BindableProperty DoScreenChangedProperty = BindableProperty.CreateAttached("DoScreenChanged", typeof(ICommand), typeof(ViewAccessibilityFocusEffect), default(ICommand));

        public ViewAccessibilityFocusEffect() : base("AMSApp.ViewAccessibilityFocusEffect")
        {
        }

        public static ICommand GetDoAccessibilityFocus(BindableObject view)
        {
            return (ICommand)view.GetValue(DoAccessibilityFocusProperty);
        }

        public static void SetDoScreenChanged(BindableObject view, ICommand value)
        {
            view.SetValue(DoScreenChangedProperty, value);
        }

        public static ICommand GetDoScreenChanged(BindableObject view)
        {
            return (ICommand)view.GetValue(DoScreenChangedProperty);
        }

        public static void SetDoAccessibilityFocus(BindableObject view, ICommand value)
        {
            view.SetValue(DoAccessibilityFocusProperty, value);
        }

        /// <summary>
        /// This is async void, so the caller returns straight away while the delay runs, and cannot
        /// await or catch anything Execute throws. A delayMs of zero or less skips the wait. The
        /// command is read only after the delay, so whatever is set on the view at that point is
        /// what runs.
        /// </summary>
        public static async void CallDoScreenChanged(BindableObject view, int delayMs)
        {
            if (delayMs > 0)
                await Task.Delay(delayMs);
            ICommand command = GetDoScreenChanged(view);
            command?.Execute(null);
        }

        /// <summary>
        /// Follows the same timing as CallDoScreenChanged: fire-and-forget, no wait for a delayMs
        /// of zero or less, and the command is looked up after the delay.
        /// </summary>
        public static async void CallDoAccessibilityFocus(BindableObject view, int delayMs)
        {
            if (delayMs > 0)
                await Task.Delay(delayMs);
            ICommand command = GetDoAccessibilityFocus(view);
            command?.Execute(null);
        }


        static void OnHasAccessibilityFocusChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }
    }
}
