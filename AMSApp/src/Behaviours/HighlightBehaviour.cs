/*
 * Gives a view a brief flash on tap while AttachBehaviour is true. Each change of the flag first
 * removes any tap recognizer this class added earlier, then, if the flag is true, adds a fresh one
 * whose command fades the view to transparent and back. The recognizers are tracked per view in a
 * ConditionalWeakTable, which does not keep the views alive.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace AMSApp.Behaviours
{
    public static class HighlightBehaviour
    {
        public static readonly BindableProperty AttachBehaviourProperty =
            BindableProperty.CreateAttached("AttachBehaviour", typeof(bool), typeof(HighlightBehaviour), false,
                propertyChanged: OnPropertyChanged);

        private static readonly ConditionalWeakTable<BindableObject, TapGestureRecognizer> _dict =
            new ConditionalWeakTable<BindableObject, TapGestureRecognizer>();

        public static bool GetAttachBehaviour(BindableObject view)
        {
            return (bool)view.GetValue(AttachBehaviourProperty);
        }

        static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is View entry))
            {
                return;
            }

            // Removing the old recognizer first means setting true twice leaves exactly one
            // recognizer, and setting false leaves none.
            if (_dict.TryGetValue(entry, out var recognizer))
            {
                _dict.Remove(entry);
                entry.GestureRecognizers.Remove(recognizer);
            }

            bool attachBehaviour = (bool)newValue;
            if (attachBehaviour)
            {
                var tgr = new TapGestureRecognizer();

                tgr.Command = new Command(async o =>
                {
                    try
                    {
                        // Opacity drops to 0 over 100 ms and returns to 1 over 1 ms.
                        await entry.FadeTo(0, 100);
                        await entry.FadeTo(1, 1);
                    }
                    catch (System.Exception)
                    {
                        // View is not longer attached
                    }
                });
                _dict.Add(entry, tgr);
                entry.GestureRecognizers.Add(tgr);
            }
        }
    }
}
