/*
 * Serves as a base for behaviours that need their own bindings: it remembers the view it is
 * attached to and keeps the behaviour's BindingContext equal to that view's, so properties
 * declared on a subclass bind against the same view model. Attaching copies any current context
 * and subscribes to later changes, and detaching unsubscribes and clears AssociatedObject.
 */
using System;
using Xamarin.Forms;

namespace AMSApp.Behaviours
{
    public class BehaviorBase<T> : Behavior<T> where T : BindableObject
    {
        public T AssociatedObject { get; private set; }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);

            AssociatedObject = bindable;

            if (bindable.BindingContext != null)
            {
                BindingContext = bindable.BindingContext;
            }

            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            AssociatedObject = null;
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
