/*
 * Turns an attached integer Value into the presence or absence of a ZIndexEffect on a visual
 * element. A non-zero value makes sure exactly one effect is attached. Zero strips every
 * ZIndexEffect. The platform-side effect is expected to read the number back through GetValue.
 */
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.Xamarin.Core;
using Xamarin.Forms;

namespace AMSApp.Effects
{
    public class ZIndexEffect : RoutingEffect
    {
        /// <summary>
        /// A default of 0 means no effect, and this callback runs on every change to keep the
        /// Effects list in step with the value.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.CreateAttached("Value", typeof(int), typeof(ZIndexEffect), 0, propertyChanged: TryGenerateEffect);

        public const string ValuePropertyName = "Value";

        public ZIndexEffect() : base("AMSApp.ZIndexEffect")
        {
        }

        public static int GetValue(BindableObject bindable)
        {
            return (int)bindable.GetValue(ValueProperty);
        }

        /// <summary>
        /// Despite its name, this writes ValueProperty and so triggers TryGenerateEffect.
        /// </summary>
        public static void SetColor(BindableObject bindable, int value)
        {
            bindable.SetValue(ValueProperty, value);
        }

        private static void TryGenerateEffect(BindableObject bindable, object oldValue, object newValue)
        {
            VisualElement view = bindable as VisualElement;

            if (view == null)
                return;
            // OfType is lazy, so effects is re-evaluated against the live Effects list each time
            // it is enumerated.
            IEnumerable<ZIndexEffect> effects = view.Effects.OfType<ZIndexEffect>();
            var value = GetValue(view);
            if (value == 0)
            {
                // The ToArray snapshot is needed because removing items from view.Effects while
                // enumerating it directly would throw.
                foreach (var effect in effects.ToArray())
                {
                    view.Effects.Remove(effect);
                }
                return;
            }
            // Adding only when none exists keeps one instance even when the value moves between
            // non-zero numbers, for example from 3 to 5.
            if (!effects.Any())
                view.Effects.Add(new ZIndexEffect());
        }
    }
}
