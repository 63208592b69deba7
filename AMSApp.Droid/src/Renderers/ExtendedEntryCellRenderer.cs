/*
 * Android renderer for ExtendedEntryCell that lets the stock entry cell build its view and then
 * restyles it: padding, password masking, text alignment, colours, fonts, length limit, keyboard
 * input type and minimum height. GetCellCore does all of this on each cell request and keeps the
 * view and context in fields. SetRenderHeight later reads those fields when the cell's
 * RenderHeight changes. The label and editor are taken to be the first and second children of the
 * EntryCellView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AMSApp.Droid.Renderers;
using FenlaNor.AMS.Xamarin.Android;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;

[assembly: ExportRenderer(typeof(ExtendedEntryCell), typeof(ExtendedEntryCellRenderer))]

namespace AMSApp.Droid.Renderers
{
    /// <summary>
    /// MaxLength, TextAlignment, FontSize, FontFamily, TextColor
    /// </summary>
    public class ExtendedEntryCellRenderer : EntryCellRenderer
    {
        /// <summary>
        /// Set by every GetCellCore call, so OnCellPropertyChanged and SetRenderHeight act on
        /// whichever view was stored last.
        /// </summary>
        private EntryCellView _view;
        private Context _context;

        /// <summary>
        /// Minimum height in dp, used when RenderHeight is -1.
        /// </summary>
        public const double DefaultMinHeight2 = 44.0;

        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
        {
            _context = context;

            var cell = base.GetCellCore(item, convertView, parent, context);

            if (cell == null)
                return cell;

            var xEntry = (ExtendedEntryCell)item;

            _view = cell as EntryCellView;

            // Padding in dp is converted to pixels: 15 on the left, 8 on the right, and none at
            // the top or bottom.
            int rightPadding = (int)context.ToPixels(8);
            _view.SetPadding((int)context.ToPixels(15), 0, rightPadding, 0);

            var label = _view.GetChildAt(0) as TextView;
            var entryField = _view.GetChildAt(1) as EditText;

            // The password transformation is assigned only when it is not already in place.
            if (xEntry.IsPassword && entryField != null && entryField.TransformationMethod != PasswordTransformationMethod.Instance)
            {
                entryField.TransformationMethod = PasswordTransformationMethod.Instance;
            }

            entryField.UpdateHorizontalAlignment(xEntry.HorizontalTextAlignment, _view.Context.HasRtlSupport());

            entryField.SetTextColor(xEntry.TextColor.ToAndroid(FenlaNor.AMS.Xamarin.Android.ColorExtensions.DefaultSecondaryTextColor));
            label.SetTextColor(xEntry.LabelColor.ToAndroid(FenlaNor.AMS.Xamarin.Android.ColorExtensions.DefaultTextColor));

            cell.SetBackgroundColor(xEntry.BackgroundColor.ToAndroid(FenlaNor.AMS.Xamarin.Android.ColorExtensions.CellBackgroundColor));

            UpdateFont(xEntry, label);
            UpdateFont(xEntry, entryField);
            UpdateMaxLength(entryField, xEntry);
            UpdateInputType(xEntry, entryField);
            UpdateHeight();

            return cell;
        }

        /// <summary>
        /// Returns before the base handler when the stored view is no longer alive, so property
        /// changes on a discarded cell are ignored.
        /// </summary>
        protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!_view.IsAlive())
                return;

            base.OnCellPropertyChanged(sender, e);

            if (e.PropertyName == "RenderHeight")
            {
                UpdateHeight();
            }
        }

        private void UpdateHeight()
        {
            SetRenderHeight(Cell.RenderHeight);
        }

        public void SetRenderHeight(double height)
        {
            // A value of -1 means no explicit height, so 44 dp is used instead. For example,
            // RenderHeight 60 on a display of density 2 gives a minimum of 120 pixels.
            _view.SetMinimumHeight((int)_context.ToPixels(height == -1 ? DefaultMinHeight2 : height));
        }

        /// <summary>
        /// Builds the input type in steps whose order matters. The base type comes from the
        /// keyboard, then the no-suggestions flag is added, then Numeric gets the digit key
        /// listener, and finally the password variation bits are added.
        /// </summary>
        private void UpdateInputType(ExtendedEntryCell model, EditText Control)
        {
            Keyboard keyboard = model.Keyboard;
            Control.InputType = keyboard.ToInputType();
            if (!(keyboard is CustomKeyboard))
            {
                // Suggestions are turned off only when IsSpellCheckEnabled was explicitly set to
                // false and the flag is missing. An unset property keeps the keyboard's default,
                // and custom keyboards skip this step.
                if (model.IsSet(InputView.IsSpellCheckEnabledProperty) && ((int)Control.InputType & (int)InputTypes.TextFlagNoSuggestions) != (int)InputTypes.TextFlagNoSuggestions && !model.IsSpellCheckEnabled)
                {
                    Control.InputType |= InputTypes.TextFlagNoSuggestions;
                }
            }
            if (keyboard == Keyboard.Numeric)
            {
                // The listener is built from the input type as it stands here, before any password
                // variation is added.
                Control.KeyListener = GetDigitsKeyListener(Control.InputType);
            }
            // The password variation that matches the input class, text or number, is OR'd into
            // the type.
            if (model.IsPassword && ((int)Control.InputType & (int)InputTypes.ClassText) == (int)InputTypes.ClassText)
            {
                Control.InputType = Control.InputType | InputTypes.TextVariationPassword;
            }
            if (model.IsPassword && ((int)Control.InputType & (int)InputTypes.ClassNumber) == (int)InputTypes.ClassNumber)
            {
                Control.InputType = Control.InputType | InputTypes.NumberVariationPassword;
            }
        }

        /// <summary>
        /// Replaces the length filter rather than adding another, so repeated calls on the same
        /// editor do not stack limits. Other filters keep their order, and the new one goes last.
        /// </summary>
        private static void UpdateMaxLength(EditText control, ExtendedEntryCell element)
        {
            var currentFilters = new List<Android.Text.IInputFilter>(control?.GetFilters() ?? new Android.Text.IInputFilter[0]);
            for (int i = 0; i < currentFilters.Count; i++)
            {
                if (currentFilters[i] is Android.Text.InputFilterLengthFilter)
                {
                    currentFilters.RemoveAt(i);
                    // Only the first length filter found is removed.
                    break;
                }
            }

            currentFilters.Add(new Android.Text.InputFilterLengthFilter(element.MaxLength));
            control?.SetFilters(currentFilters.ToArray());

            // Trim existing text if it is longer than max length.
            var control_Text = control?.Text;
            // For example, MaxLength 5 with existing text "abcdefg" leaves "abcde".
            if (control_Text.Length > element.MaxLength)
                control.Text = control_Text.Substring(0, element.MaxLength);
        }

        /// <summary>
        /// A non-empty FontName loads the typeface through TrySetFont. A FontSize of zero or less
        /// leaves the current size alone.
        /// </summary>
        private void UpdateFont(ExtendedEntryCell view, TextView control)
        {
            if (!String.IsNullOrEmpty(view.FontName))
            {
                control.Typeface = ExtendedTextCellRenderer.TrySetFont(_context.Assets, view.FontName);
            }

            if (view.FontSize > 0)
            {
                control.TextSize = (float)view.FontSize;
            }
        }
    }
}
