// Stands in for Xamarin.CommunityToolkit.Behaviors.EventToCommandBehavior (Xamarin.CommunityToolkit):
// runs Command whenever the attached view raises the event named by EventName.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null,
                propertyChanged: (bindable, oldValue, newValue) => ((EventToCommandBehavior)bindable).RegisterEvent());

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        static readonly MethodInfo onEventMethod =
            typeof(EventToCommandBehavior).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);

        VisualElement view;
        EventInfo eventInfo;
        Delegate eventHandler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Takes the view's binding context, so Command binds against the view's view model, and
        /// listens to the named event.
        /// </summary>
        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            view = bindable;
            SetBinding(BindingContextProperty, new Binding(BindingContextProperty.PropertyName, source: bindable));
            RegisterEvent();
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            UnregisterEvent();
            RemoveBinding(BindingContextProperty);
            view = null;
            base.OnDetachingFrom(bindable);
        }

        void RegisterEvent()
        {
            UnregisterEvent();
            if (view == null || string.IsNullOrWhiteSpace(EventName))
                return;

            eventInfo = view.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{nameof(EventToCommandBehavior)}: no event '{EventName}' on {view.GetType().Name}");
            // Every event handler type here takes (object sender, some EventArgs), which binds to
            // OnEvent(object, object).
            eventHandler = onEventMethod.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(view, eventHandler);
        }

        void UnregisterEvent()
        {
            if (eventInfo != null && eventHandler != null)
                eventInfo.RemoveEventHandler(view, eventHandler);
            eventInfo = null;
            eventHandler = null;
        }

        /// <summary>As in the toolkit, the command runs with no parameter, and only when it can execute.</summary>
        void OnEvent(object sender, object eventArgs)
        {
            var command = Command;
            if (command != null && command.CanExecute(null))
                command.Execute(null);
        }
    }
}
