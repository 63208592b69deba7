/*
 * Extends the switch cell with a bindable visibility flag, its own bindable background colour, and
 * a command that runs with the new switch state on each toggle. Height and render height pass
 * straight through to the base cell for callers that use ICell.
 */
using AMSApp.Helpers;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class ExtendedSwitchCell : SwitchCell, ICell
    {
        #region SCells Properties Binding

        /// <summary>
        /// Defaults to true and binds two-way by default, so the cell starts visible.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(ExtendedSwitchCell), defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay);

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        /// <summary>
        /// Defaults to null, so no command runs until one is bound.
        /// </summary>
        public static readonly BindableProperty OnChangeCommandProperty =
            BindableProperty.Create(nameof(OnChangeCommand), typeof(ICommand<bool>), typeof(ExtendedSwitchCell), default(ICommand<bool>), BindingMode.TwoWay);

        public ICommand<bool> OnChangeCommand
        {
            get => (ICommand<bool>) GetValue(OnChangeCommandProperty);
            set => SetValue(OnChangeCommandProperty, value);
        }


        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(ExtendedSwitchCell), NamedColors.Default, BindingMode.TwoWay);

        /// <summary>
        /// Hides the base property with new: code that holds this cell as a base cell type reads
        /// the base BackgroundColor, not this one.
        /// </summary>
        public new Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        #endregion

        public ExtendedSwitchCell()
        {
            base.OnChanged += ExtendedSwitchCell_OnChanged;
        }

        private void ExtendedSwitchCell_OnChanged(object sender, ToggledEventArgs e)
        {
            // The command gets the switch's new state, for example true right after it is switched
            // on.
            OnChangeCommand?.Execute(e.Value);
        }

        /// <summary>
        /// Explicit implementation, so this member is reachable only through an ICell reference.
        /// </summary>
        double ICell.Height => base.Height;

        double ICell.RenderHeight => base.RenderHeight;
    }
}
