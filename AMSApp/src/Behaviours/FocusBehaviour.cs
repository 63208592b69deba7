/*
 * Binds keyboard focus to a view-model flag through two attached properties. AttachBehaviour
 * subscribes a static handler to the view's PropertyChanged, which copies IsFocused into HasFocus
 * whenever focus changes; HasFocus is two-way by default, so that write reaches the source. In the
 * other direction, setting HasFocus to true calls Focus on the view, while setting it to false
 * does not unfocus it.
 */
using Xamarin.Forms;

namespace AMSApp.Behaviours
{
    public static class FocusBehaviour
    {
        public static readonly BindableProperty AttachBehaviourProperty =
            BindableProperty.CreateAttached("AttachBehaviour", typeof(bool), typeof(FocusBehaviour), false,
                propertyChanged: OnAttachBehaviourChanged);


        public static readonly BindableProperty HasFocusProperty =
            BindableProperty.CreateAttached("HasFocus", typeof(bool), typeof(FocusBehaviour), false,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnFocusChanged);

        static void OnFocusChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as View;
            if (view == null)
            {
                return;
            }

            bool hasFocus = (bool)newValue;
            // Only true acts; a false value, including the one written back when the view loses
            // focus, leaves focus alone.
            if (hasFocus)
            {
                view.Focus();
            }
        }

        public static bool GetHasFocus(BindableObject view)
        {
            return (bool)view.GetValue(HasFocusProperty);
        }

        public static bool GetAttachBehaviour(BindableObject view)
        {
            return (bool)view.GetValue(AttachBehaviourProperty);
        }

        public static void SetHasFocus(BindableObject view, bool value)
        {
            view.SetValue(HasFocusProperty, value);
        }



        static void OnAttachBehaviourChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as View;
            if (view == null)
            {
                return;
            }

            bool attachBehaviour = (bool)newValue;
            if (attachBehaviour)
            {
                // Removing before adding keeps one subscription when the flag is set true
                // repeatedly.
                view.PropertyChanged -= Entry_PropertyChanged;
                view.PropertyChanged += Entry_PropertyChanged;
            }
            else
            {
                view.PropertyChanged -= Entry_PropertyChanged;
            }
        }

        static void Entry_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
            {
                var view = (View) sender;
                var hasFocus = GetHasFocus(view);
                var isFocused = view.IsFocused;
                // Writing only on a mismatch avoids a redundant set; when focus is gained, writing
                // true also runs OnFocusChanged and so calls Focus on a view that is already
                // focused.
                if (hasFocus != isFocused)
                {
                    SetHasFocus(view, isFocused);
                }
            }
        }
    }
}
