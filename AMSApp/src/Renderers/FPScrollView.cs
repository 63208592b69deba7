/*
 * Adds a bindable IsScrollEnabled flag, true by default, to the Forms ScrollView. It also lets
 * callers holding IContentView get and set the inherited Content.
 */
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class FPScrollView : Xamarin.Forms.ScrollView, IContentView
    {
        public static readonly BindableProperty IsScrollEnabledProperty =
            BindableProperty.Create(nameof(IsScrollEnabled),
                                    typeof(bool),
                                    typeof(FPScrollView),
                                    true);

        public bool IsScrollEnabled
        {
            get => (bool)GetValue(IsScrollEnabledProperty);
            set => SetValue(IsScrollEnabledProperty, value);
        }

        /// <summary>
        /// Explicit interface implementation whose accessors pass straight to base.Content, so the
        /// interface and the class share one child view.
        /// </summary>
        View IContentView.Content 
        {
            get
            {
                return base.Content; 
            }
            set
            {
                base.Content = value;
            }
        }
    }
}
