// Stands in for Xamarin.CommunityToolkit.Effects.ShadowEffect (Xamarin.CommunityToolkit): the shadow's
// attached properties. Setting a colour attaches the effect to the element, and the default colour
// takes it off again; the platform side that draws the shadow resolves it by its effect id.
using System.Linq;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public class ShadowEffect : RoutingEffect
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.CreateAttached("Color", typeof(Color), typeof(ShadowEffect), Color.Default, propertyChanged: TryGenerateEffect);

        public static readonly BindableProperty RadiusProperty =
            BindableProperty.CreateAttached("Radius", typeof(double), typeof(ShadowEffect), -1.0, propertyChanged: TryGenerateEffect);

        public static readonly BindableProperty OffsetXProperty =
            BindableProperty.CreateAttached("OffsetX", typeof(double), typeof(ShadowEffect), 0.0, propertyChanged: TryGenerateEffect);

        public static readonly BindableProperty OffsetYProperty =
            BindableProperty.CreateAttached("OffsetY", typeof(double), typeof(ShadowEffect), 0.0, propertyChanged: TryGenerateEffect);

        public ShadowEffect()
            : base("Xamarin.CommunityToolkit.ShadowEffect")
        {
        }

        // The getters also give XAML each attached property's type.
        public static Color GetColor(BindableObject bindable) => (Color)bindable.GetValue(ColorProperty);

        public static double GetRadius(BindableObject bindable) => (double)bindable.GetValue(RadiusProperty);

        public static double GetOffsetX(BindableObject bindable) => (double)bindable.GetValue(OffsetXProperty);

        public static double GetOffsetY(BindableObject bindable) => (double)bindable.GetValue(OffsetYProperty);

        static void TryGenerateEffect(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is VisualElement view))
                return;

            var shadowEffects = view.Effects.OfType<ShadowEffect>().ToArray();
            if (GetColor(view) == Color.Default)
            {
                foreach (var effect in shadowEffects)
                    view.Effects.Remove(effect);
                return;
            }

            if (shadowEffects.Length == 0)
                view.Effects.Add(new ShadowEffect());
        }
    }
}
