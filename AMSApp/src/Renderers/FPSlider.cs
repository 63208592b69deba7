/*
 * Extends the Forms Slider with bindable settings (a step, a continuous flag and a value-changed
 * interval in milliseconds) and two commands for value-changing and value-changed notifications.
 * Each addition is a plain BindableProperty with a CLR wrapper. The class keeps these values for
 * bindings and styles but raises no command and applies no step itself.
 */
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class FPSlider : Slider
    {
        /// <summary>
        /// Specifies the frequency at which ValueChanged events are raised.
        /// </summary>
        public static readonly BindableProperty ValueChangedFrequencyMillisecondsProperty = BindableProperty.Create("ValueChangedFrequencyMilliseconds", typeof(int), typeof(FPSlider), 0);
        /// <summary>
        /// Step is registered under the literal name "Step", as the frequency property is under its
        /// own string, so each string must stay equal to its wrapper's name when renamed. The cast
        /// keeps the default a double to match typeof(double).
        /// </summary>
        public static readonly BindableProperty StepProperty = BindableProperty.Create("Step", typeof(double), typeof(FPSlider), (double)0);
        public static readonly BindableProperty ContinuousProperty = BindableProperty.Create(nameof(Continuous), typeof(bool), typeof(FPSlider), default(bool));

        /// <summary>
        /// Allows us to extend the Slider forms control to add some more reactive behavior, specifically notifying the view model
        /// of periodic updates to its value.
        /// </summary>
        public static readonly BindableProperty ValueChangedCommandProperty =
            BindableProperty.Create(nameof(ValueChangedCommand),
                                    typeof(Command),
                                    typeof(FPSlider),
                                    null);
        /// <summary>
        /// Typed as the concrete Command class, so an ICommand that is not a Command cannot be
        /// stored here.
        /// </summary>
        public Command ValueChangedCommand
        {
            get => (Command)GetValue(ValueChangedCommandProperty);
            set => SetValue(ValueChangedCommandProperty, value);
        }

        public int ValueChangedFrequencyMilliseconds
        {
            get => (int)GetValue(ValueChangedFrequencyMillisecondsProperty);
            set => SetValue(ValueChangedFrequencyMillisecondsProperty, value);
        }

        public double Step
        {
            get => (double)GetValue(StepProperty);
            set => SetValue(StepProperty, value);
        }

        public bool Continuous
        {
            get => (bool)GetValue(ContinuousProperty);
            set => SetValue(ContinuousProperty, value);
        }

        /// <summary>
        /// This counterpart of ValueChangedCommand is also typed as Command and defaults to null,
        /// so it stays unset until bound.
        /// </summary>
        public static readonly BindableProperty ValueChangingCommandProperty =
            BindableProperty.Create(nameof(ValueChangingCommand),
                                    typeof(Command),
                                    typeof(FPSlider),
                                    null);
        public Command ValueChangingCommand
        {
            get => (Command)GetValue(ValueChangingCommandProperty);
            set => SetValue(ValueChangingCommandProperty, value);
        }

    }
}
