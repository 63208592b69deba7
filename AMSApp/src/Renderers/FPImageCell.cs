/*
 * Extends an ImageCell with a bindable BackgroundColor, which defaults to transparent. Each time
 * the binding context changes, it also removes every FPMenuItem context action whose IsVisible is
 * false.
 */
using System.Linq;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class FPImageCell : ImageCell
    {
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create("BackgroundColor", typeof(Color), typeof(FPImageCell), Color.Transparent, BindingMode.OneWay);

        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The check lets cells that have no context actions skip the filtering pass.
            if (HasContextActions)
            {
                // The matches are copied into a list first, because removing items from
                // ContextActions while it is being enumerated would throw.
                var list = this.ContextActions.Where(a => a is FPMenuItem && !((FPMenuItem)a).IsVisible).ToList();

                foreach (var item in list.OfType<FPMenuItem>())
                {
                    // The removed items are not put back by this class, even if a later binding
                    // context would make them visible.
                    this.ContextActions.Remove(item);
                }
            }

        }

    }
}
