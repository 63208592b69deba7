/*
 * Adds visibility, a selected background colour and a tap command to ViewCell as bindable
 * properties; the Tapped handler runs Command with a null parameter when CanExecute(null) allows,
 * and ICell's Height and RenderHeight pass through to the Cell's own.
 */
using System.Windows.Input;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// ViewCell that can be hidden (layout tables hide cells whose field is hidden), has its own
    /// highlight colour when selected, and runs Command when tapped.
    /// </summary>
    public class FPViewCell : ViewCell, ICell
    {
        /// <summary>
        /// Two-way and true by default, so a cell shows until something sets it to false, and a
        /// value set on the cell flows back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(FPViewCell), defaultValue: true, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(FPViewCell), NamedColors.Default, BindingMode.OneWay);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(FPViewCell), null, BindingMode.OneWay);

        public FPViewCell()
        {
            Tapped += (sender, e) =>
            {
                if (Command != null && Command.CanExecute(null))
                {
                    Command.Execute(null);
                }
            };
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public Color SelectedBackgroundColor
        {
            get => (Color)GetValue(SelectedBackgroundColorProperty);
            set => SetValue(SelectedBackgroundColorProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Explicit, so these are reached only through ICell; both return the Cell's base values.
        /// </summary>
        double ICell.Height => base.Height;

        double ICell.RenderHeight => base.RenderHeight;
    }
}
