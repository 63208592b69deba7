/*
 * Keeps an Editor's enclosing ScrollView scrolled to the bottom while text is being appended,
 * switched on and off through the attached AttachBehavior flag. Setting the flag hooks or unhooks
 * a shared static TextChanged handler, which compares the old and new text and scrolls only the
 * Editor's direct parent, and only when that parent is a ScrollView.
 */
using System;
using Xamarin.Forms;

namespace AMSApp.Behaviours
{
    public static class AttachedEditorScrollBehaviour
    {
        public static readonly BindableProperty AttachBehaviorProperty =
            BindableProperty.CreateAttached("AttachBehavior", typeof(bool), typeof(AttachedEditorScrollBehaviour),
                false,
                propertyChanged: OnAttachBehaviorChanged);

        public static bool GetAttachBehavior(BindableObject view)
        {
            return (bool)view.GetValue(AttachBehaviorProperty);
        }

        public static void SetAttachBehavior(BindableObject view, bool value)
        {
            view.SetValue(AttachBehaviorProperty, value);
        }
        static void OnAttachBehaviorChanged(BindableObject view, object oldValue, object newValue)
        {
            var editor = view as Editor;
            if (editor == null)
            {
                return;
            }

            bool attachBehavior = (bool)newValue;
            if (attachBehavior)
            {
                // Removing first keeps a single subscription when the flag is set true more than
                // once, since removing a handler that was never added does nothing.
                editor.TextChanged -= Editor_TextChangedChanged;
                editor.TextChanged += Editor_TextChangedChanged;
            }
            else
            {
                editor.TextChanged -= Editor_TextChangedChanged;
            }
        }

        static void Editor_TextChangedChanged(object sender, TextChangedEventArgs e)
        {
            var editor = sender as Editor;

            if (editor != null)
            {
                var scrollView = editor.Parent as ScrollView;
                if (scrollView != null)
                {
                    // Only pure appends scroll: "abc" to "abcd" does, while a deletion or a middle
                    // edit such as "abc" to "aXbc" does not, and null old or new text also skips.
                    if (e.NewTextValue != null && e.OldTextValue != null &&
                        e.NewTextValue.Length > e.OldTextValue.Length &&
                        e.NewTextValue.StartsWith(e.OldTextValue))
                    {
                        // Scrolls to the content's full height with no animation; the returned
                        // task is not awaited, so the handler returns before scrolling finishes.
                        scrollView.ScrollToAsync(0, scrollView.ContentSize.Height, false);
                    }
                }
            }
        }
    }
}
