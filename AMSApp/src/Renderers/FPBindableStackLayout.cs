using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// FPGridButtons respond dynamically to changes in ItemsSource by recreating from that collection of objects.
    /// If the contents of the button layout drive the layout of the current parent then we need a way to delay
    /// updating the layout until the button layout is complete. Otherwise you see things like the text being
    /// clipped rather than expanding to fit the available area.
    /// 
    /// This subclasses StackLayout to introduce a SuppressLayout flag. This allows the class that hosts the
    /// FPGridButtons to allow itself time to complete the collection update before it performs layout.
    /// </summary>
    public class FPBindableStackLayout : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", 
                typeof(IEnumerable), typeof(FPBindableStackLayout), default(IEnumerable),
                BindingMode.OneWay, propertyChanged: OnItemsSourceChanged);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create("ItemTemplate",
                typeof(DataTemplate), typeof(FPBindableStackLayout), default(DataTemplate),
                BindingMode.OneWay);

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public bool SuppressLayout { get; set; }

        /// <summary>
        /// While SuppressLayout is true the children keep their previous bounds; no layout pass is
        /// run at all.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            if (!SuppressLayout)
            {
                base.LayoutChildren(x, y, width, height);
            }
        }

        /// <summary>
        /// This only runs when the new value is a non-null IEnumerable. Setting ItemsSource to null
        /// leaves the existing rows in place.
        /// </summary>
        static void OnItemsSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            FPBindableStackLayout itempicker = bindable as FPBindableStackLayout;
            IEnumerable newitems = newvalue as IEnumerable;
            if (itempicker != null && newitems != null)
            {
                OnItemsSourceChanged(itempicker, newitems);
            }
        }

        /// <summary>
        /// This rebuilds every row. ItemTemplate must already be set, and its content must be a
        /// View. SuppressLayout stays true while rows are added, so the layout is not redone row by
        /// row.
        /// </summary>
        static void OnItemsSourceChanged(FPBindableStackLayout picker, IEnumerable newvalue)
        {
            picker.SuppressLayout = true;
            picker.Children.Clear();
            foreach (object item in newvalue)
            {
                View rb = picker.ItemTemplate.CreateContent() as View;
                rb.BindingContext = item;
                picker.Children.Add(rb);
            }
            // The flag is cleared before ForceLayout; otherwise the single forced pass would be
            // skipped.
            picker.SuppressLayout = false;
            picker.ForceLayout();
        }
    }
}
