using System.ComponentModel;
using Xamarin.Forms;

namespace AMSApp.Behaviours
{
    /// <summary>
    /// Lets a view inside a list or table row make the row re-measure itself, so rows with uneven
    /// heights grow and shrink with their content. ViewSizeChanged does it whenever the view's
    /// size changes; ElementPropertyChanged names a property (e.g. "IsVisible" or "Text") whose
    /// changes do it.
    /// </summary>
    public static class CellUpdateSizeBehaviour
    {
        public static readonly BindableProperty ViewSizeChangedProperty =
            BindableProperty.CreateAttached("ViewSizeChanged", typeof(bool), typeof(CellUpdateSizeBehaviour), false,
                propertyChanged: OnViewSizeChangedChanged);

        public static readonly BindableProperty ElementPropertyChangedProperty =
            BindableProperty.CreateAttached("ElementPropertyChanged", typeof(string), typeof(CellUpdateSizeBehaviour), null,
                propertyChanged: OnElementPropertyChangedChanged);

        public static bool GetViewSizeChanged(BindableObject view)
        {
            return (bool)view.GetValue(ViewSizeChangedProperty);
        }

        public static void SetViewSizeChanged(BindableObject view, bool value)
        {
            view.SetValue(ViewSizeChangedProperty, value);
        }

        public static string GetElementPropertyChanged(BindableObject view)
        {
            return (string)view.GetValue(ElementPropertyChangedProperty);
        }

        public static void SetElementPropertyChanged(BindableObject view, string value)
        {
            view.SetValue(ElementPropertyChangedProperty, value);
        }

        static void OnViewSizeChangedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement view)
            {
                view.SizeChanged -= View_SizeChanged;
                if ((bool)newValue)
                {
                    view.SizeChanged += View_SizeChanged;
                }
            }
        }

        static void OnElementPropertyChangedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            bindable.PropertyChanged -= Element_PropertyChanged;
            if (!string.IsNullOrEmpty((string)newValue))
            {
                bindable.PropertyChanged += Element_PropertyChanged;
            }
        }

        static void View_SizeChanged(object sender, System.EventArgs e)
        {
            UpdateCellSize(sender as Element);
        }

        static void Element_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is BindableObject bindable && e.PropertyName == GetElementPropertyChanged(bindable))
            {
                UpdateCellSize(sender as Element);
            }
        }

        /// <summary>
        /// The nearest cell above the element is asked to measure again; an element outside any
        /// cell is left alone.
        /// </summary>
        static void UpdateCellSize(Element element)
        {
            var parent = element?.Parent;
            while (parent != null && !(parent is Cell))
            {
                parent = parent.Parent;
            }
            (parent as Cell)?.ForceUpdateSize();
        }
    }
}
