/*
 * Wires a view event to a command by reflection. When the behavior is attached, or EventName
 * changes, RegisterEvent removes any earlier handler, looks the event up on the view's runtime
 * type and adds a delegate built over OnEvent. Detaching removes that handler again. _eventInfo
 * and _eventHandler keep the exact event and delegate that were added, so the same pair can be
 * removed later.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace AMSApp.Behaviours
{
    /// <summary>
    /// Runs Command whenever the attached view raises the event named by EventName. The command
    /// gets the event's arguments, or, with a Converter, what the converter makes of them (with
    /// ConverterParameter), e.g. the time slot or appointment that a scheduler tap hit. It runs
    /// only when it can execute with that parameter.
    /// </summary>
    public class EventToCommandBehavior : BehaviorBase<VisualElement>
    {
        /// <summary>
        /// Changing EventName re-registers at once, so the command follows the new event. When no
        /// view is associated yet, RegisterEvent returns early, and OnAttachedTo registers the
        /// event later.
        /// </summary>
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null,
                propertyChanged: (bindable, oldValue, newValue) => ((EventToCommandBehavior)bindable).RegisterEvent());

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty ConverterProperty =
            BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty ConverterParameterProperty =
            BindableProperty.Create(nameof(ConverterParameter), typeof(object), typeof(EventToCommandBehavior), null);

        /// <summary>
        /// OnEvent is a private instance method, so the lookup needs Instance and NonPublic. It is
        /// done once and shared by every instance.
        /// </summary>
        static readonly MethodInfo OnEventMethod =
            typeof(EventToCommandBehavior).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);

        EventInfo _eventInfo;
        Delegate _eventHandler;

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

        public IValueConverter Converter
        {
            get => (IValueConverter)GetValue(ConverterProperty);
            set => SetValue(ConverterProperty, value);
        }

        public object ConverterParameter
        {
            get => GetValue(ConverterParameterProperty);
            set => SetValue(ConverterParameterProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            RegisterEvent();
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            UnregisterEvent();
            base.OnDetachingFrom(bindable);
        }

        void RegisterEvent()
        {
            // Unregistering first keeps a second call, such as after an EventName change, from
            // leaving the earlier event still wired to the command.
            UnregisterEvent();
            var view = AssociatedObject;
            if (view == null || string.IsNullOrWhiteSpace(EventName))
            {
                return;
            }

            // GetRuntimeEvent also finds public events inherited from base types. A name it cannot
            // find throws rather than silently never running the command.
            _eventInfo = view.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{nameof(EventToCommandBehavior)}: no event '{EventName}' on {view.GetType().Name}");
            // Every event handler type used here takes (object sender, some EventArgs), which
            // binds to OnEvent(object, object).
            _eventHandler = OnEventMethod.CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(view, _eventHandler);
        }

        void UnregisterEvent()
        {
            // The handler can only be removed while the view it was added to is still associated.
            // The fields are cleared either way, so a later RegisterEvent starts fresh.
            if (_eventInfo != null && _eventHandler != null && AssociatedObject != null)
            {
                _eventInfo.RemoveEventHandler(AssociatedObject, _eventHandler);
            }
            _eventInfo = null;
            _eventHandler = null;
        }

        void OnEvent(object sender, object eventArgs)
        {
            var command = Command;
            if (command == null)
            {
                return;
            }

            // The converter is asked for object as its target type and uses the current UI
            // culture. Without a converter, the raw event arguments are the parameter.
            var parameter = Converter != null
                ? Converter.Convert(eventArgs, typeof(object), ConverterParameter, CultureInfo.CurrentUICulture)
                : eventArgs;
            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
