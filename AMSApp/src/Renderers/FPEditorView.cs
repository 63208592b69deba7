/*
 * An Editor whose bindable properties carry its look, size limits and commands. MaxHeight,
 * MaxWidth and MaxWidthOffset take effect only in OnMeasure, so each change to them invalidates
 * the measure; Font is copied into FontFamily, FontAttributes and FontSize when it changes;
 * AutoGrow sets the Editor's AutoSize. The constructor wires the Focused, Unfocused and
 * TextChanged events to the commands and to KeepOpen, reading their current values at each event,
 * so a rebinding takes effect on the next one.
 */
using System.Windows.Input;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// Editor with a border, inner padding and a Font, that can grow with its text up to MaxHeight
    /// and keep within MaxWidth less MaxWidthOffset. FocusCommand is handed to the view model (it
    /// focuses this editor); FocusedCommand and TextChangedCommand are run by the editor.
    /// </summary>
    public class FPEditorView : Editor
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(FPEditorView), Color.Default, BindingMode.OneWay);
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create("BorderThickness", typeof(Thickness), typeof(FPEditorView), new Thickness(0), BindingMode.OneWay);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(FPEditorView), new Thickness(0), BindingMode.OneWay);
        /// <summary>
        /// OnFontChanged runs only when the value changes, so the default Font never touches the
        /// font properties.
        /// </summary>
        public static readonly BindableProperty FontProperty = BindableProperty.Create("Font", typeof(Font), typeof(FPEditorView), Font.Default, BindingMode.OneWay, propertyChanged: OnFontChanged);
        /// <summary>
        /// True makes the editor re-measure as its text changes; false turns that off.
        /// </summary>
        public static readonly BindableProperty AutoGrowProperty = BindableProperty.Create("AutoGrow", typeof(bool), typeof(FPEditorView), false, BindingMode.OneWay,
            propertyChanged: (b, o, n) => ((FPEditorView)b).AutoSize = (bool)n ? EditorAutoSizeOption.TextChanges : EditorAutoSizeOption.Disabled);
        /// <summary>
        /// The default -1, like any value of zero or less, means no limit; OnMeasure skips such
        /// values.
        /// </summary>
        public static readonly BindableProperty MaxHeightProperty = BindableProperty.Create("MaxHeight", typeof(double), typeof(FPEditorView), -1d, BindingMode.OneWay, propertyChanged: OnSizeLimitChanged);
        public static readonly BindableProperty MaxWidthProperty = BindableProperty.Create("MaxWidth", typeof(double), typeof(FPEditorView), -1d, BindingMode.OneWay, propertyChanged: OnSizeLimitChanged);
        public static readonly BindableProperty MaxWidthOffsetProperty = BindableProperty.Create("MaxWidthOffset", typeof(double), typeof(FPEditorView), 0d, BindingMode.OneWay, propertyChanged: OnSizeLimitChanged);
        /// <summary>
        /// While set, the editor takes focus back when it loses it, so the keyboard stays up (e.g.
        /// between two messages).
        /// </summary>
        public static readonly BindableProperty KeepOpenProperty = BindableProperty.Create("KeepOpen", typeof(bool), typeof(FPEditorView), false, BindingMode.OneWay);
        /// <summary>
        /// Read by the Android renderer: whether the window resizes for the soft keyboard.
        /// </summary>
        public static readonly BindableProperty AndroidSoftInputDoResizeProperty = BindableProperty.Create("AndroidSoftInputDoResize", typeof(bool), typeof(FPEditorView), false, BindingMode.OneWay);
        /// <summary>
        /// Run with a null parameter each time the editor gains focus, if CanExecute(null) allows.
        /// </summary>
        public static readonly BindableProperty FocusedCommandProperty = BindableProperty.Create("FocusedCommand", typeof(ICommand), typeof(FPEditorView), null, BindingMode.OneWay);
        /// <summary>
        /// Run with the new text as parameter after each change; CanExecute gets the same text, so
        /// the command can refuse a value.
        /// </summary>
        public static readonly BindableProperty TextChangedCommandProperty = BindableProperty.Create("TextChangedCommand", typeof(ICommand), typeof(FPEditorView), null, BindingMode.OneWay);
        /// <summary>
        /// OneWayToSource: the default value is a command made per editor that calls Focus on it,
        /// and the binding hands it to the view model; there is no property accessor for it here.
        /// </summary>
        public static readonly BindableProperty FocusCommandProperty = BindableProperty.Create("FocusCommand", typeof(ICommand), typeof(FPEditorView), null, BindingMode.OneWayToSource,
            defaultValueCreator: b => new Command(() => ((FPEditorView)b).Focus()));

        public FPEditorView()
        {
            Focused += (sender, e) =>
            {
                if (FocusedCommand != null && FocusedCommand.CanExecute(null))
                {
                    FocusedCommand.Execute(null);
                }
            };
            Unfocused += (sender, e) =>
            {
                if (KeepOpen)
                {
                    // Focusing again inside Unfocused brings focus straight back, so while
                    // KeepOpen is set, leaving the editor returns focus to it.
                    Focus();
                }
            };
            TextChanged += (sender, e) =>
            {
                if (TextChangedCommand != null && TextChangedCommand.CanExecute(e.NewTextValue))
                {
                    TextChangedCommand.Execute(e.NewTextValue);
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

        public bool KeepOpen
        {
            get { return (bool)GetValue(KeepOpenProperty); }
            set { SetValue(KeepOpenProperty, value); }
        }

        public double MaxHeight
        {
            get { return (double)GetValue(MaxHeightProperty); }
            set { SetValue(MaxHeightProperty, value); }
        }

        public double MaxWidth
        {
            get { return (double)GetValue(MaxWidthProperty); }
            set { SetValue(MaxWidthProperty, value); }
        }

        public double MaxWidthOffset
        {
            get { return (double)GetValue(MaxWidthOffsetProperty); }
            set { SetValue(MaxWidthOffsetProperty, value); }
        }

        public ICommand FocusedCommand
        {
            get { return (ICommand)GetValue(FocusedCommandProperty); }
            set { SetValue(FocusedCommandProperty, value); }
        }

        public ICommand TextChangedCommand
        {
            get { return (ICommand)GetValue(TextChangedCommandProperty); }
            set { SetValue(TextChangedCommandProperty, value); }
        }

        /// <summary>
        /// The measured size is capped by MaxHeight and by MaxWidth less MaxWidthOffset; a limit
        /// of zero or less means none.
        /// </summary>
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var size = base.OnMeasure(widthConstraint, heightConstraint);
            var request = size.Request;
            // Example: MaxHeight 120 and a measured height of 200 give 120.
            if (MaxHeight > 0 && request.Height > MaxHeight)
            {
                request.Height = MaxHeight;
            }
            // The width limit is MaxWidth less MaxWidthOffset. Example: 300 less 40 cuts a width
            // of 280 to 260; an offset of 350 would give -50, which Math.Max raises to 0.
            if (MaxWidth > 0 && request.Width > MaxWidth - MaxWidthOffset)
            {
                request.Width = System.Math.Max(0, MaxWidth - MaxWidthOffset);
            }
            // Only the request is capped; the base's minimum size is passed on as it was.
            return new SizeRequest(request, size.Minimum);
        }

        /// <summary>
        /// The limits are read only in OnMeasure, so the layout must be told to measure again for a
        /// new limit to show.
        /// </summary>
        private static void OnSizeLimitChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((FPEditorView)bindable).InvalidateMeasure();
        }

        /// <summary>
        /// A Font set as a whole is spread over the editor's own font properties.
        /// </summary>
        private static void OnFontChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var editor = (FPEditorView)bindable;
            var font = (Font)newValue;
            editor.FontFamily = font.FontFamily;
            editor.FontAttributes = font.FontAttributes;
            // A size of zero or less counts as none, so the current FontSize is kept; family and
            // attributes are copied in every case.
            if (FontExtensions.GetSize(font) > 0)
            {
                editor.FontSize = FontExtensions.GetSize(font);
            }
        }
    }
}
