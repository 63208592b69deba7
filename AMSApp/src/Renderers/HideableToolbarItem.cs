/*
 * A toolbar item whose IsVisible property adds it to or removes it from its parent page's
 * ToolbarItems collection. Setting ToolbarItemParent registers the item once in the page's
 * AllToolbarItems list. Visibility changes, the constructor and OnParentSet all route to a static
 * helper. That helper does the add or remove on the main thread through a resolved device service.
 * While the collection is being edited, a flag makes the item ignore visibility notifications, and
 * the two events fire before and after each actual change.
 */
using System;
using System.Linq;
using AMSApp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace AMSApp.Renderers
{
    public class HideableToolbarItem : ToolbarItem
    {
        private FPContentPage _toolbarItemParent;
        /// <summary>
        /// This is true only around the ToolbarItems Add or Remove call, so any IsVisible
        /// notification raised during that edit is ignored.
        /// </summary>
        private bool _skip;
        public HideableToolbarItem() : base()
        {
            // ToolbarItemParent is still null here, so the helper returns at once.
            InitVisibility();
        }

        private void InitVisibility()
        {
            OnIsVisibleChanged(this, false, this.IsVisible);
        }

        /// <summary>
        /// Re-applies the current visibility once the item gets a parent; this has an effect only
        /// if ToolbarItemParent is already set.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            this.InitVisibility();
        }

        public FPContentPage ToolbarItemParent
        {
            get => _toolbarItemParent;
            set
            {
                _toolbarItemParent = value;
                // The Contains check stops AllToolbarItems from gaining duplicates when the parent
                // is assigned more than once. Setting this property does not apply visibility by
                // itself.
                if (value != null && !value.AllToolbarItems.Contains(this))
                {
                    value.AllToolbarItems.Add(this);
                    
                }
            }
        }


        public static readonly BindableProperty BadgeProperty = BindableProperty.CreateAttached("Badge", typeof(string), typeof(HideableToolbarItem), string.Empty);

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }
        /// <summary>
        /// With a default of false, an item stays off the toolbar until IsVisible becomes true.
        /// </summary>
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create("IsVisible", typeof(bool), typeof(HideableToolbarItem), false, propertyChanged: OnIsVisibleChanged);
        public bool IsRotating
        {
            get => (bool)GetValue(IsRotatingProperty);
            set => SetValue(IsRotatingProperty, value);
        }
        public static readonly BindableProperty IsRotatingProperty = BindableProperty.Create("IsRotating", typeof(bool), typeof(HideableToolbarItem), false);

        public string Badge
        {
            get => (string)GetValue(BadgeProperty);
            set => SetValue(BadgeProperty, value);
        }

        private static void OnIsVisibleChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var item = (HideableToolbarItem)bindable;

            if (!item._skip)
            {
                OnIsVisibleChanged(item, (bool)newvalue);
            }
        }

        public event EventHandler<EventArgs> BeforeAddRemoveEventHandler;
        public event EventHandler<EventArgs> AddRemoveEventHandler;


        /// <summary>
        /// Without a parent page this does nothing. Otherwise it queues the edit on the main
        /// thread, and the Contains checks turn repeated calls with the same value into no-ops, so
        /// both events fire only when the collection really changes.
        /// </summary>
        private static void OnIsVisibleChanged(HideableToolbarItem item, bool newvalue)
        {
            if (item.ToolbarItemParent == null)
            {
                return;
            }

            Resolver.Resolve<IFPDevice>().BeginInvokeOnMainThread(() =>
            {
                var sourceToolbarItems = item.ToolbarItemParent.ToolbarItems;
                if (newvalue)
                {
                    if (!sourceToolbarItems.Contains(item))
                    {
                        item.BeforeAddRemoveEventHandler?.Invoke(item, new EventArgs());
                        item._skip = true;
                        sourceToolbarItems.Add(item);
                        item._skip = false;
                        item.AddRemoveEventHandler?.Invoke(item, new EventArgs());
                    }
                }
                else
                {
                    if (sourceToolbarItems.Contains(item))
                    {
                        item.BeforeAddRemoveEventHandler?.Invoke(item, new EventArgs());
                        item._skip = true;
                        sourceToolbarItems.Remove(item);
                        item._skip = false;
                        item.AddRemoveEventHandler?.Invoke(item, new EventArgs());
                    }
                }
            });
        }
    }
}
