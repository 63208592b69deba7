/*
 * Declares a routing effect with three independent attached ICommand slots, each with its own get,
 * set and call method. Code that knows how to relayout a view stores a command on it. Other code
 * then triggers that command through CallDoInvalidateLayout, CallDoInvalidateLayout2 or
 * CallDoInvalidateLayout3. Each call runs synchronously on the calling thread, passes a null
 * parameter, and does nothing when its slot is unset.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace AMSApp.Effects
{
    public class ViewInvalidateLayoutEffect : RoutingEffect
    {
        /// <summary>
        /// All three properties default to null, so a view with no command assigned ignores calls
        /// until a command is set.
        /// </summary>
        public static readonly BindableProperty DoInvalidateLayoutProperty = BindableProperty.CreateAttached("DoInvalidateLayout", typeof(ICommand), typeof(ViewInvalidateLayoutEffect), default(ICommand));
        public static readonly BindableProperty DoInvalidateLayout2Property = BindableProperty.CreateAttached("DoInvalidateLayout2", typeof(ICommand), typeof(ViewInvalidateLayoutEffect), default(ICommand));
        public static readonly BindableProperty DoInvalidateLayout3Property = BindableProperty.CreateAttached("DoInvalidateLayout3", typeof(ICommand), typeof(ViewInvalidateLayoutEffect), default(ICommand));


        public ViewInvalidateLayoutEffect() : base("AMSApp.ViewInvalidateLayoutEffect")
        {
        }

        public static ICommand GetDoInvalidateLayout(BindableObject view)
        {
            return (ICommand)view.GetValue(DoInvalidateLayoutProperty);
        }

        public static void SetDoInvalidateLayout(BindableObject view, ICommand value)
        {
            view.SetValue(DoInvalidateLayoutProperty, value);
        }

        /// <summary>
        /// The command is read at call time, so replacing the stored command takes effect on the
        /// next call. CanExecute is not consulted before Execute.
        /// </summary>
        public static void CallDoInvalidateLayout(BindableObject view)
        {
            ICommand command = GetDoInvalidateLayout(view);
            command?.Execute(null);
        }

        public static ICommand GetDoInvalidateLayout2(BindableObject view)
        {
            return (ICommand)view.GetValue(DoInvalidateLayout2Property);
        }

        public static void SetDoInvalidateLayout2(BindableObject view, ICommand value)
        {
            view.SetValue(DoInvalidateLayout2Property, value);
        }

        /// <summary>
        /// Uses only the second slot, so it never triggers the command stored under
        /// DoInvalidateLayout or DoInvalidateLayout3.
        /// </summary>
        public static void CallDoInvalidateLayout2(BindableObject view)
        {
            ICommand command = GetDoInvalidateLayout2(view);
            command?.Execute(null);
        }

        public static ICommand GetDoInvalidateLayout3(BindableObject view)
        {
            return (ICommand)view.GetValue(DoInvalidateLayout3Property);
        }

        public static void SetDoInvalidateLayout3(BindableObject view, ICommand value)
        {
            view.SetValue(DoInvalidateLayout3Property, value);
        }

        /// <summary>
        /// Uses only the third slot and follows the same null-safe, synchronous pattern as the
        /// other two call methods.
        /// </summary>
        public static void CallDoInvalidateLayout3(BindableObject view)
        {
            ICommand command = GetDoInvalidateLayout3(view);
            command?.Execute(null);
        }

        static void OnHasInvalidateLayoutChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }
    }
}
