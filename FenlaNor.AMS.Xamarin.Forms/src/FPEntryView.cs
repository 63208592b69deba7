/*
 * Extends Entry with bindable styling and two command hooks. BorderColor, BorderThickness and
 * Padding are only stored as bindable values here. Font, SpellCheck and AutoCorrect are passed on
 * to the entry's own properties by their change handlers. The Completed event runs
 * CompletedCommand with the text, and FocusCommand gives out a command that focuses this entry.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace FenlaNor.AMS.Xamarin.Forms
{
    /// <summary>
    /// Entry with a border, inner padding and a Font, as layouts and the sign-in pages style it.
    /// FocusCommand goes the other way from the other commands: the entry hands a command that
    /// focuses it to its view model, which runs it to move the cursor here.
    /// </summary>
    public class FPEntryView : Entry
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(FPEntryView), Color.Default, BindingMode.OneWay);
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create("BorderThickness", typeof(Thickness), typeof(FPEntryView), new Thickness(0), BindingMode.OneWay);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(FPEntryView), new Thickness(0), BindingMode.OneWay);
        public static readonly BindableProperty FontProperty = BindableProperty.Create("Font", typeof(Font), typeof(FPEntryView), Font.Default, BindingMode.OneWay, propertyChanged: OnFontChanged);
        /// <summary>
        /// The change handlers copy the value to IsSpellCheckEnabled and IsTextPredictionEnabled.
        /// They fire only on a change, so the default of true is never pushed, and the entry keeps
        /// its own setting until a different value is set.
        /// </summary>
        public static readonly BindableProperty SpellCheckProperty = BindableProperty.Create("SpellCheck", typeof(bool), typeof(FPEntryView), true, BindingMode.OneWay, propertyChanged: (b, o, n) => ((FPEntryView)b).IsSpellCheckEnabled = (bool)n);
        public static readonly BindableProperty AutoCorrectProperty = BindableProperty.Create("AutoCorrect", typeof(bool), typeof(FPEntryView), true, BindingMode.OneWay, propertyChanged: (b, o, n) => ((FPEntryView)b).IsTextPredictionEnabled = (bool)n);
        public static readonly BindableProperty CompletedCommandProperty = BindableProperty.Create("CompletedCommand", typeof(ICommand), typeof(FPEntryView), null, BindingMode.OneWay);
        /// <summary>
        /// OneWayToSource with a default value creator. The property is never set; its own value is
        /// a command that calls Focus on this entry, and a binding carries that command out to the
        /// view model's property, where running it puts the cursor here.
        /// </summary>
        public static readonly BindableProperty FocusCommandProperty = BindableProperty.Create("FocusCommand", typeof(ICommand), typeof(FPEntryView), null, BindingMode.OneWayToSource,
            defaultValueCreator: b => new Command(() => ((FPEntryView)b).Focus()));

        public FPEntryView()
        {
            // The command gets the text as it stands when the user presses return. It is skipped
            // when CanExecute refuses that text.
            Completed += (sender, e) =>
            {
                if (CompletedCommand != null && CompletedCommand.CanExecute(Text))
                {
                    CompletedCommand.Execute(Text);
                }
            };
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        public Font Font
        {
            get { return (Font)GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        public bool SpellCheck
        {
            get { return (bool)GetValue(SpellCheckProperty); }
            set { SetValue(SpellCheckProperty, value); }
        }

        public bool AutoCorrect
        {
            get { return (bool)GetValue(AutoCorrectProperty); }
            set { SetValue(AutoCorrectProperty, value); }
        }

        public ICommand CompletedCommand
        {
            get { return (ICommand)GetValue(CompletedCommandProperty); }
            set { SetValue(CompletedCommandProperty, value); }
        }

        /// <summary>
        /// No setter, so the value comes only from the default value creator.
        /// </summary>
        public ICommand FocusCommand
        {
            get { return (ICommand)GetValue(FocusCommandProperty); }
        }

        /// <summary>
        /// A Font set as a whole is spread over the entry's own font properties.
        /// </summary>
        private static void OnFontChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (FPEntryView)bindable;
            var font = (Font)newValue;
            entry.FontFamily = font.FontFamily;
            entry.FontAttributes = font.FontAttributes;
            // Family and attributes are always copied. A size of zero or less leaves FontSize as
            // it was, so a Font with no positive size keeps the entry's current size, while a Font
            // of size 18 sets FontSize to 18.
            if (FontExtensions.GetSize(font) > 0)
            {
                entry.FontSize = FontExtensions.GetSize(font);
            }
        }
    }
}
