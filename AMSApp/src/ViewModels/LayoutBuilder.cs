/*
 * Turns layout metadata into positioned Xamarin.Forms controls and moves field values in and out
 * of them. GetLayoutFieldViews walks the fields and works out a permission level or page action
 * for each. It then hands the field to an edit-mode or view-mode builder, which wraps a control
 * chosen by field type in a Border and runs a fixed series of Set* steps for styling, scaling,
 * data binding and frame. Border-level steps take the Border, and content steps take its Content.
 * GetTypedValue and the SetValue overloads read and write values by casting to the concrete
 * classes GetControl built, so list controls need SetBindingValues to fill ItemsSource first.
 */
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.AMS.Metadata;
using AMSApp.Converters;
using AMSApp.Effects;
using AMSApp.Helpers;
using AMSApp.Renderers;
using Xamarin.Forms;
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using Color = Xamarin.Forms.Color;
using Aspect = FenlaNor.AMS.Metadata.Aspect;
using Layout = FenlaNor.AMS.Metadata.Layout;
using FPValueType = FenlaNor.AMS.Metadata.FPValueType;
using FPControlType = FenlaNor.AMS.Metadata.FPControlType;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Every LayoutBuilder method is static, so results depend only on the arguments, on
    /// DefaultDarkModeOptions and on services fetched through Resolver at call time.
    /// </summary>
    public class LayoutBuilder
    {
        /// <summary>
        /// A shared default options object. Because it is a public static field that can be
        /// reassigned, any change is seen by every caller that reads it.
        /// </summary>
        public static DarkModeOptions DefaultDarkModeOptions = new DarkModeOptions();

        /// <summary>
        /// Equals 4/3. SetFont multiplies every metadata font size by this and by the layout scale,
        /// so a size of 9 at scale 1.0 becomes 12, and at scale 0.75 becomes 9.
        /// </summary>
        public const double FontMultiplier = 1.3333333333333333;

        /// <summary>
        /// A pair of factors that turn layout units into screen units, one per axis. Frames,
        /// padding and corner radii are multiplied by them, and fonts use one of the two.
        /// </summary>
        public class LayoutScale
        {
            public double Horizontal { get; set; }
            public double Vertical { get; set; }

            public LayoutScale()
            {
                Horizontal = 1.0;
                Vertical = 1.0;
            }

            /// <summary>
            /// Fill (square from width) scales each axis on its own, so the layout stretches to fill both
            /// dimensions. The other two aspects use the width ratio on both axes, which keeps
            /// proportions but may run past or fall short of the height. Any other aspect leaves
            /// both factors at 1.0.
            /// </summary>
            public static LayoutScale Create(double width, double height, FenlaNor.AMS.Metadata.Layout layout, Aspect aspect)
            {
                LayoutScale result = new LayoutScale();

                if (aspect == Aspect.Fill)
                {
                    // Example: a 1024 by 768 layout shown in 512 by 600 gives Horizontal 0.5 and
                    // Vertical 0.78125, so fields stretch more vertically than horizontally.
                    result.Horizontal = LayoutBuilder.GetScale(width, layout.LayoutWidth);
                    result.Vertical = LayoutBuilder.GetScale(height, layout.LayoutHeight);
                }
                else if (aspect == Aspect.AspectFill)
                {
                    // Example: width 512 over LayoutWidth 1024 gives 0.5 on both axes, so a
                    // 768-high layout takes 384 units and leaves the rest of a 600 height unused.
                    result.Horizontal = LayoutBuilder.GetScale(width, layout.LayoutWidth);
                    result.Vertical = LayoutBuilder.GetScale(width, layout.LayoutWidth);
                }
                else if (aspect == Aspect.AspectFit)
                {
                    // This is the same width-based factor as AspectFill, so within this method the
                    // two aspects give identical scales.
                    result.Horizontal = LayoutBuilder.GetScale(width, layout.LayoutWidth);
                    result.Vertical = LayoutBuilder.GetScale(width, layout.LayoutWidth);
                }

                return result;
            }
        }

        /// <summary>
        /// Reads the stored colour through Color.FromUint as a packed ARGB value, with alpha in the
        /// top byte. ToUint below packs a colour the same way.
        /// </summary>
        public static Color GetLayoutBackgroundColor(FenlaNor.AMS.Metadata.Layout layout, DarkModeOptions options)
        {
            Color result = Color.FromUint((uint)layout.LayoutBackColor);

            if (options.IsDarkModeConvertTestingEnabled)
            {
                // Only opaque white is swapped. Color equality compares all four components, so
                // white with partial alpha is left alone.
                if (result == Color.White)
                {
                    // Making white fully transparent lets GetLayoutView skip the background when
                    // dark mode is supported, so the theme's page colour shows through.
                    result = Color.FromRgba(255, 255, 255, 0);
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the root container that the field Borders are placed in by SetFrame,
        /// SetFrameViewMode or SetFrame2.
        /// </summary>
        public static Xamarin.Forms.AbsoluteLayout GetLayoutView(FenlaNor.AMS.Metadata.Layout layout, DarkModeOptions options)
        {
            Xamarin.Forms.AbsoluteLayout result = new Xamarin.Forms.AbsoluteLayout();
            // Proportional flags with bounds 0, 0, 1, 1 make the container fill its own
            // AbsoluteLayout parent entirely.
            Xamarin.Forms.AbsoluteLayout.SetLayoutFlags(result, AbsoluteLayoutFlags.All);
            Xamarin.Forms.AbsoluteLayout.SetLayoutBounds(result, new Rectangle(0.0, 0.0, 1.0, 1.0));

            // Hide page color if transparent.
            Color pageColor = LayoutBuilder.GetLayoutBackgroundColor(layout, options);

            // Without dark mode support the colour is applied even when it is transparent. With
            // dark mode support, a fully transparent colour leaves BackgroundColor unset so the
            // theme decides.
            if (!options.IsDarkModeSupported || pageColor.GetAlpha() != 0.0)
            {
                result.BackgroundColor = pageColor;
            }

            // Clipping stops fields whose scaled frames run past the page, which width-based
            // aspects can cause, from drawing outside the container.
            result.IsClippedToBounds = true;
            return result;
        }

        /// <summary>
        /// Builds one editable field. GetControl picks the control, then the Set* steps style,
        /// bind, size and place it. Callers get null back when GetControl has no control for the
        /// type.
        /// </summary>
        public static Border GetLayoutFieldViewEditMode(FenlaNor.AMS.Metadata.Layout layout, LayoutField layoutField, double width, double height, EntityDictionary entityDictionary, StoredFileImageUrlResolver imageResolver, Benchmark benchmark, Aspect aspect, PageAction pageAction, LayoutControlDatasource layoutControlDatasource, SiteParametersContext store, DarkModeOptions options,
            PreferencesHelper prefs, LayoutRenderMode layoutRenderMode)
        {
            // A VisibleExpression of exactly "0" hides the field. Any other text, including empty
            // or null, leaves it visible. The flag is applied late, through SetVisible on the
            // Border.
            bool isVisible = true;

            if (layoutField.VisibleExpression == "0")
            {
                isVisible = false;
            }

            // Both colours are packed ARGB values, read the same way as the layout background.
            Color backgroundColor = Color.FromUint((uint)layoutField.BackColor);
            Color foreColor = Color.FromUint((uint)layoutField.ForeColor);

            if (options.IsDarkModeConvertTestingEnabled)
            {
                // Black text on white or transparent is the default look. Making both colours
                // fully transparent lets SetForeColor and SetBackgroundColor skip them when dark
                // mode is also supported, so the theme colours set in GetControl and CreateLabel
                // stay in effect.
                if (backgroundColor == Color.White || backgroundColor.GetAlpha() == 0.0)
                {
                    if (foreColor == Color.Black)
                    {
                        foreColor = Color.FromRgba(0, 0, 0, 0);
                        backgroundColor = Color.FromRgba(255, 255, 255, 0);
                    }
                }
            }

            // GetControl returns null for types it does not build, and every step below is skipped
            // in that case.
            Border result = GetControl(layoutField, options, layoutRenderMode);

            if (result != null)
            {
                // The scale is computed once here and shared by corner radius, padding, font and
                // frame, so these stay consistent for one field.
                LayoutScale scale = LayoutScale.Create(width, height, layout, aspect);

                // Border-level steps take the Border itself. Steps for text, values, ranges and
                // images take result.Content, the inner control GetControl built.
                SetHideControlBorder(result.Content, layoutField);
                SetBorderColour(layoutField.ControlType, result, Color.FromUint((uint)layoutField.BorderColor));
                SetBorderWidth(layoutField.ControlType, layoutField.BorderWidthLeft, layoutField.BorderWidthTop, layoutField.BorderWidthRight, layoutField.BorderWidthBottom, result);
                SetCornerRadius(layoutField, result, scale.Horizontal, scale.Vertical);
                // pageAction is passed through so that a field shown as a label in view mode gets
                // an extra top offset. In this edit path the control type always equals the
                // field's own type, so SetPadding adds no offset.
                SetPadding(layoutField.ControlType, layoutField.PaddingLeft, layoutField.PaddingTop, layoutField.PaddingRight, layoutField.PaddingBottom, result, scale.Horizontal, scale.Vertical, pageAction, layoutField);
                SetFormatString(result.Content, layoutField);
                SetForeColor(layoutField.ControlType, result.Content, foreColor, options);
                SetMinMaxValues(result.Content, layoutField);
                SetStepValue(result.Content, layoutField);
                SetAspect(result.Content, layoutField);
                SetBackgroundColor(result, backgroundColor, options);
                SetTextAlignment(layoutField.ControlType, layoutField.HorizontalAlign, result.Content, pageAction);
                SetPlaceholderText(layoutField, result.Content);

                double scalarToUse;

                // Fonts get a single factor, taken from whichever axis limits the fit.
                // Convert.ToInt32 first rounds the view sizes to the nearest integer, with halves
                // going to the even number.
                if (LayoutHelper.WidthIsLimitingFactor(layout.LayoutWidth, layout.LayoutHeight, Convert.ToInt32(width), Convert.ToInt32(height)))
                {
                    scalarToUse = scale.Horizontal;
                }
                else
                {
                    scalarToUse = scale.Vertical;
                }

                SetFont(layoutField.ControlType, layoutField.FontSize, layoutField.FontItalic, layoutField.FontBold, layoutField.FontFamily, result.Content, scalarToUse);

                // List controls get their ItemsSource here, before callers set a value, because
                // the SetValue overloads for lists select from ItemsSource.
                SetBindingValues(layoutField, result.Content, entityDictionary, benchmark, layoutControlDatasource, store, options);

                // Runs after binding and affects only display-only types, which have no bound
                // list. Their text comes from DefaultStringValue.
                SetNonDataFieldDefaultValue(layoutField, result.Content);

                SetImageSource(layoutField.ControlType, layoutField.DefaultStringValue, result.Content, imageResolver, prefs);

                SetDisplayMode(layoutField.ControlType, layoutField.DisplayMode, result.Content);

                // Visibility is set on the Border, so a hidden field keeps its frame but draws
                // nothing, not even its border.
                SetVisible(result, isVisible);

                // Places the Border in the page's AbsoluteLayout. The frame comes from the field's
                // layout coordinates, not from the control's own measured size.
                SetFrameInternal(layout, layoutField, width, height, aspect, result, scale);

                // Accessibility and tab order depend on which form the control took (button,
                // scrollable label or plain control), so they run after GetControl has made that
                // choice.
                SetAccessibilityText(layoutField, result.Content, layoutRenderMode);
                SetTabIndex(layoutField, result.Content);
                SetAccessibilityFocus(layoutField, result.Content);

                // NOTE: Allowing auto scaling does not scale the font properly in edit mode. Forcing it to false.
                SetFontAutoScalingEnabled(layoutField.ControlType, result.Content, false);
            }

            return result;
        }

        /// <summary>
        /// Fill (square from width) recomputes per-axis scales from the layout; every other aspect uses the
        /// scale passed in. Both paths end in the same frame logic.
        /// </summary>
        public static void SetFrameInternal(FenlaNor.AMS.Metadata.Layout layout, LayoutField layoutField, double width, double height, Aspect aspect, Border result, LayoutScale scale)
        {
            if (aspect == Aspect.Fill)
            {
                // SetFrame recomputes per-axis factors from width and height. Under Fill these
                // equal the ones already in scale, so both branches place the field with the same
                // factors.
                SetFrame(layout, layoutField, width, height, result);
            }
            else
            {
                SetFrameViewMode(layoutField.Left, layoutField.Top, layoutField.Width, layoutField.Height, result, scale.Horizontal, scale.Vertical, width, height);
            }
        }

        /// <summary>
        /// Attaches the focus effect to the inner control rather than the Border, whatever the
        /// field type. Each call adds a new effect, so calling this twice on one control attaches
        /// two.
        /// </summary>
        private static void SetAccessibilityFocus(LayoutField layoutField, View control)
        {
            control.Effects.Add(new ViewAccessibilityFocusEffect());
        }

        /// <summary>
        /// Clears the inner control's own border only when the field asks for it. The Border
        /// wrapper keeps the width and colour set by SetBorderWidth and SetBorderColour.
        /// </summary>
        private static void SetHideControlBorder(View control, LayoutField layoutField)
        {
            if (layoutField.HideControlBorder)
            {
                SetHideControlBorderInternal(control, layoutField);
            }
        }

        /// <summary>
        /// Only TextBox, DropDownList and InjuryCodePicker have an inner border to clear.
        /// Every other type is left unchanged. Each branch type-checks the control and does nothing
        /// on a mismatch.
        /// </summary>
        public static void SetHideControlBorderInternal(View control, LayoutField layoutField)
        {
            FPControlType controlType = layoutField.ControlType;

            if (controlType != FPControlType.TextBox)
            {
                if (controlType != FPControlType.DropDownList)
                {
                    if (controlType != FPControlType.InjuryCodePicker)
                    {
                    }
                    else
                    {
                        InjuryCodePicker injuryCodePicker = control as InjuryCodePicker;

                        if (injuryCodePicker != null)
                        {
                            injuryCodePicker.Picker.BorderColor = Color.Transparent;
                            injuryCodePicker.Picker.BorderWidth = 0;
                        }
                    }
                }
                else
                {
                    FPPickerView fpPicker = control as FPPickerView;

                    if (fpPicker != null)
                    {
                        fpPicker.BorderColor = Color.Transparent;
                        fpPicker.BorderWidth = 0;
                    }
                }
            }
            else
            {
                // Tall text boxes are editors and short ones are entries, as in GetControl, so
                // this same test picks the class to cast to.
                if (LayoutBuilder.RenderTextBoxAsTextView(layoutField))
                {
                    FPEditorView fpEditor = control as FPEditorView;

                    if (fpEditor != null)
                    {
                        fpEditor.BorderColor = Color.Transparent;
                        fpEditor.BorderThickness = new Thickness(0);
                    }
                }
                else
                {
                    FPEntryView fpEntry = control as FPEntryView;

                    if (fpEntry != null)
                    {
                        fpEntry.BorderColor = Color.Transparent;
                        fpEntry.BorderThickness = new Thickness(0);
                    }
                }
            }
        }

        /// <summary>
        /// Computes per-axis factors from the page size, as the Fill aspect does, and uses them
        /// whatever the layout's aspect is. GetEditModeControl's None branch and SetFrameInternal's
        /// Fill branch both rely on it.
        /// </summary>
        private static void SetFrame(FenlaNor.AMS.Metadata.Layout layout, LayoutField layoutField, double width, double height, Xamarin.Forms.View result)
        {
            double horizontal = GetScale(width, layout.LayoutWidth);
            double vertical = GetScale(height, layout.LayoutHeight);

            LayoutBuilder.SetFrame(layoutField.Left, layoutField.Top, layoutField.Width, layoutField.Height, result, width, height, horizontal, vertical);
        }

        /// <summary>
        /// In view mode only file pickers and attachments stay enabled. Every other view-mode
        /// control is disabled by GetLayoutFieldViewViewMode.
        /// </summary>
        public static bool IsEnabledInViewMode(FPControlType controlType)
        {
            bool result = false;

            if (controlType == FPControlType.FilePicker || controlType == FPControlType.Attachment)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Builds a read-only version of a field. Most types become a label showing text; only
        /// CheckBox, Image, FilePicker and Attachment keep their own kind of control. Unlike the
        /// edit path it never returns null, because GetViewModelControl always builds a control.
        /// </summary>
        public static Border GetLayoutFieldViewViewMode(FenlaNor.AMS.Metadata.Layout layout, LayoutField layoutField, double width, double height, EntityDictionary entityDictionary, StoredFileImageUrlResolver imageResolver, LayoutControlDatasource layoutControlDatasource,
           SiteParametersContext store, DarkModeOptions options, PreferencesHelper prefs, Aspect aspect, LayoutRenderMode layoutRenderMode)
        {
            // From here on controlType, not layoutField.ControlType, drives the styling steps. For
            // example, a DropDownList field is styled and fonted as a Label.
            FPControlType controlType = GetViewModeControlType(layoutField.ControlType);

            Border result = GetViewModelControl(layoutField, options, layoutRenderMode);

            // Disables the inner control, not the Border.
            result.Content.IsEnabled = IsEnabledInViewMode(controlType);

            LayoutScale scale = LayoutScale.Create(width, height, layout, aspect);

            SetBorderColour(controlType, result, Color.FromUint((uint)layoutField.BorderColor));
            SetBorderWidth(controlType, layoutField.BorderWidthLeft, layoutField.BorderWidthTop, layoutField.BorderWidthRight, layoutField.BorderWidthBottom, result);
            SetCornerRadius(layoutField, result, scale.Horizontal, scale.Vertical);
            // PageAction.View together with a field type that is not Label makes SetPadding add
            // the font-based top offset. For example, a TextBox field of font size 10 gets 7 extra
            // layout units before scaling.
            SetPadding(controlType, layoutField.PaddingLeft, layoutField.PaddingTop, layoutField.PaddingRight, layoutField.PaddingBottom, result, scale.Horizontal, scale.Vertical, PageAction.View, layoutField);
            SetForeColor(controlType, result.Content, Color.FromUint((uint)layoutField.ForeColor), options);
            // Unlike edit mode, the stored field colours are used as they are, with no dark-mode
            // testing swap.
            SetBackgroundColor(result, Color.FromUint((uint)layoutField.BackColor), options);
            SetTextAlignment(controlType, layoutField.HorizontalAlign, result.Content, PageAction.View);

            double scalarToUse;

            if (LayoutHelper.WidthIsLimitingFactor(layout.LayoutWidth, layout.LayoutHeight, Convert.ToInt32(width), Convert.ToInt32(height)))
            {
                scalarToUse = scale.Horizontal;
            }
            else
            {
                scalarToUse = scale.Vertical;
            }

            SetFont(controlType, layoutField.FontSize, layoutField.FontItalic, layoutField.FontBold, layoutField.FontFamily, result.Content, scalarToUse);

            SetImageSource(controlType, layoutField.DefaultStringValue, result.Content, imageResolver, prefs);

            // Same visibility rule as edit mode: exactly "0" hides the field.
            SetVisible(result, layoutField.VisibleExpression != "0");

            // Passes both the field and the mapped type. Text is written only when the mapped type
            // is CheckBox or Label.
            SetViewModeText(result.Content, layoutField, entityDictionary, controlType, layoutControlDatasource, store, options);

            SetFrameViewMode(layoutField.Left, layoutField.Top, layoutField.Width, layoutField.Height, result, scale.Horizontal, scale.Vertical, width, height);

            // Auto scaling is forced off here too. SetFontAutoScalingEnabled acts only for some
            // types, and the mapped Image type is not one of them.
            SetFontAutoScalingEnabled(controlType, result.Content, false);

            return result;
        }

        /// <summary>
        /// Assigns the slider range from metadata. The order of the two assignments depends on
        /// where the new range lies relative to the current one.
        /// </summary>
        private static void SetMinMaxValues(View control, LayoutField layoutField)
        {
            switch (layoutField.ControlType)
            {
                case FPControlType.Slider:

                    if (control is FPSlider)
                    {
                        FPSlider fpSlider = (FPSlider)(object)control;

                        // The new range lies wholly below the current minimum. Lowering Minimum
                        // first keeps it under the current Maximum, then Maximum comes down.
                        // Example: current 10..20, new 0..5 sets Minimum 0, then Maximum 5.
                        if (layoutField.MaxValue < fpSlider.Minimum)
                        {
                            fpSlider.Minimum = layoutField.MinValue;
                            fpSlider.Maximum = layoutField.MaxValue;
                        }
                        else if (layoutField.MinValue >= fpSlider.Maximum)
                        {
                            fpSlider.Maximum = layoutField.MaxValue;
                            fpSlider.Minimum = layoutField.MinValue;
                        }
                        else
                        {
                            // Overlapping ranges use the same Maximum-first order. At each step
                            // Minimum stays under Maximum, as long as the field's own MinValue is
                            // below its MaxValue.
                            fpSlider.Maximum = layoutField.MaxValue;
                            fpSlider.Minimum = layoutField.MinValue;
                        }
                    }

                    break;
            }
        }

        private static void SetStepValue(View control, LayoutField layoutField)
        {
            if (layoutField.ControlType == FPControlType.Slider)
            {
                if (control is FPSlider)
                {
                    FPSlider fpSlider = (FPSlider)(object)control;

                    if (layoutField.StepValue > 0)
                    {
                        fpSlider.Step = layoutField.StepValue;
                    }
                    else
                    {
                        // Without a positive step, ranges narrower than 100 get fine steps of
                        // 0.01; a 0..10 range is one example. Ranges of 100 or more, such as
                        // 0..100, keep the slider's existing step.
                        if (layoutField.MaxValue - layoutField.MinValue < 100)
                        {
                            fpSlider.Step = 0.01;
                        }
                    }
                }
            }
        }

        private static void SetAspect(View control, LayoutField layoutField)
        {
            // Only Image fields whose control is a CachedImage are touched. Other types fall
            // through the switch unchanged.
            switch (layoutField.ControlType)
            {
                case FPControlType.Image:
                    {
                        if (control is FFImageLoading.Forms.CachedImage)
                        {
                            FFImageLoading.Forms.CachedImage image = (FFImageLoading.Forms.CachedImage)control;

                            // This maps metadata aspect to image scaling: fit-preserve
                            // letterboxes, fill stretches to fill, and
                            // aspect-fill crops to fill. Other values leave the image's
                            // default aspect.
                            switch (layoutField.Aspect)
                            {
                                case Aspect.AspectFit:
                                    image.Aspect = Xamarin.Forms.Aspect.AspectFit;
                                    break;
                                case Aspect.Fill:
                                    image.Aspect = Xamarin.Forms.Aspect.Fill;
                                    break;
                                case Aspect.AspectFill:
                                    image.Aspect = Xamarin.Forms.Aspect.AspectFill;
                                    break;
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// DatePicker and TimePicker fields may hold any of three picker classes, because
        /// GetControl chooses by DateTimeEntryStyle. Each class is tested in turn, and the first
        /// match gets the format string.
        /// </summary>
        private static void SetFormatString(View control, LayoutField layoutField)
        {
            switch (layoutField.ControlType)
            {
                case FPControlType.DatePicker:
                case FPControlType.TimePicker:

                    if (control is FPDatePickerView)
                    {
                        FPDatePickerView fpDateTimePicker = (FPDatePickerView)(object)control;
                        fpDateTimePicker.Format = layoutField.FormatString;
                    }
                    else if (control is DateTimePicker)
                    {
                        DateTimePicker dateTimePicker = (DateTimePicker)(object)control;
                        dateTimePicker.StringFormat = layoutField.FormatString;
                    }
                    else if (control is FPTimePickerView)
                    {
                        FPTimePickerView timePicker = (FPTimePickerView)(object)control;
                        timePicker.Format = layoutField.FormatString;
                    }

                    break;
            }
        }

        /// <summary>
        /// Fills a view-mode control with text. The value passed on is always FP.UnknownId, so list
        /// fields show only the text of an item whose Value equals that id, and otherwise an empty
        /// string.
        /// </summary>
        public static void SetViewModeText(View control, LayoutField layoutField, EntityDictionary entityDictionary,
           FPControlType controlType, LayoutControlDatasource layoutControlDatasource, SiteParametersContext store, DarkModeOptions options)
        {
            int value = FP.UnknownId; // Unknown

            string text = GetViewModeText(layoutField, entityDictionary, value, layoutControlDatasource, store, options);

            SetViewModeText(controlType, text, control);
        }

        /// <summary>
        /// Only DropDownList uses the display mode. A value of 4 makes the picker searchable, and
        /// any other value turns search off.
        /// </summary>
        public static void SetDisplayMode(FPControlType controlType, int displayMode, View control)
        {
            if (controlType == FPControlType.DropDownList)
            {
                FPPickerView picker = control as FPPickerView;

                if (picker != null)
                {
                    picker.Searchable = displayMode == 4;
                }
            }
        }

        /// <summary>
        /// Uses the placeholder stored on the field. The overload below accepts any text.
        /// </summary>
        public static void SetPlaceholderText(LayoutField layoutField, View control)
        {
            string placeholderText = layoutField.PlaceholderText;

            SetPlaceholderText(layoutField, control, placeholderText);
        }

        /// <summary>
        /// Only text boxes, multiselect dropdowns and date pickers take placeholders. A null or
        /// empty text leaves the control's placeholder as it was, and a control of an unexpected
        /// class is left alone by the as-casts.
        /// </summary>
        public static void SetPlaceholderText(LayoutField layoutField, View control, string placeholderText)
        {
            FPControlType controlType = layoutField.ControlType;

            if (controlType == FPControlType.TextBox || controlType == FPControlType.MultiselectDropdown)
            {
                if (!string.IsNullOrEmpty(placeholderText))
                {
                    // Same editor-versus-entry test as GetControl, so the cast matches the control
                    // built for a tall or short TextBox.
                    if (RenderTextBoxAsTextView(layoutField))
                    {
                        FPEditorView fpEditor = control as FPEditorView;

                        if (fpEditor != null)
                        {
                            fpEditor.Placeholder = placeholderText;
                        }
                    }
                    else
                    {
                        FPEntryView fpEntry = control as FPEntryView;

                        if (fpEntry != null)
                        {
                            fpEntry.Placeholder = placeholderText;
                        }
                    }
                }
            }
            else if (controlType == FPControlType.DatePicker)
            {
                if (!string.IsNullOrEmpty(placeholderText))
                {
                    if (control is FPDatePickerView)
                    {
                        FPDatePickerView fpDateTimePicker = (FPDatePickerView)(object)control;
                        fpDateTimePicker.PlaceHolder = placeholderText;
                    }
                }
            }
        }

        /// <summary>
        /// Puts TabOrder on whichever view actually takes focus for the field's rendered form.
        /// </summary>
        public static void SetTabIndex(LayoutField layoutField, View control)
        {
            switch (layoutField.ControlType)
            {
                case FPControlType.Label:
                case FPControlType.DataLabel:
                case FPControlType.Header:
                case FPControlType.Button:
                case FPControlType.MultiselectDropdown:
                case FPControlType.Panel:

                    // Buttons are checked first, as in GetControl, so a label with a navigation
                    // formula gets its index on the button itself.
                    if (RenderAsButton(layoutField))
                    {
                        control.SetTabIndex(layoutField.TabOrder);
                    }
                    else if (RenderTextBoxAsTextView(layoutField))
                    {
                        ScrollView scrollView = control as ScrollView;

                        if (scrollView != null)
                        {
                            scrollView.Content.SetTabIndex(layoutField.TabOrder);
                        }
                    }
                    else
                    {
                        control.SetTabIndex(layoutField.TabOrder);
                    }

                    break;
                // Every other type, including pickers and composite views, gets the index on the
                // content view itself.
                default:
                    control.SetTabIndex(layoutField.TabOrder);
                    break;
            }
        }

        /// <summary>
        /// The flags are combined in order, and the control-type switch has the last word. A
        /// CheckBox outside table view and a RadioButtonList are always left out, even with an
        /// accessibility name or tooltip. Images, file pickers, match pickers and sliders keep
        /// whatever the name, tooltip and button checks decided.
        /// </summary>
        public static void SetAccessibilityText(LayoutField layoutField, View control, LayoutRenderMode layoutRenderMode)
        {
            bool includeInAccessibility = false;

            // Resolved on each call. The service applies the description and hint to the control.
            IFPAccessibilityProperties b = Resolver.Resolve<IFPAccessibilityProperties>();

            // A field drawn as a button starts out included, before the name, tooltip and type
            // checks run.
            if (RenderAsButton(layoutField))
            {
                includeInAccessibility = true;
            }

            if (!string.IsNullOrEmpty(layoutField.AccessibilityName))
            {
                b.SetDescription(control, layoutField.AccessibilityName);
                includeInAccessibility = true;
            }

            if (!string.IsNullOrEmpty(layoutField.ToolTipString))
            {
                b.SetHint(control, layoutField.ToolTipString);
                includeInAccessibility = true;
            }

            switch (layoutField.ControlType)
            {
                case FPControlType.CheckBox:

                    // In table view GetControl builds a bare CheckBox, which is included here.
                    // Otherwise it builds a CheckBoxWithLabel, which is left out.
                    if (layoutRenderMode == LayoutRenderMode.TableView)
                    {
                        includeInAccessibility = true;
                    }
                    else
                    {
                        includeInAccessibility = false;
                    }

                    break;
                case FPControlType.Label:
                case FPControlType.DataLabel:
                case FPControlType.Header:
                case FPControlType.Button:
                case FPControlType.MultiselectDropdown:
                case FPControlType.Panel:

                    if (RenderAsButton(layoutField))
                    {
                        includeInAccessibility = true;
                    }
                    else
                    {
                        // A non-button label is included when it has fixed text. With no fixed
                        // text, the flag keeps whatever the name and tooltip checks gave.
                        if (!string.IsNullOrEmpty(layoutField.DefaultStringValue))
                        {
                            includeInAccessibility = true;
                        }
                    }

                    break;
                case FPControlType.TextBox:
                case FPControlType.DropDownList:
                case FPControlType.DatePicker:
                case FPControlType.TimePicker:
                case FPControlType.BodyAreaPicker:
                case FPControlType.InjuryCodePicker:
                case FPControlType.PersonPicker:
                case FPControlType.VideoPicker:

                    // Input controls are always included, whether or not they have a name or
                    // tooltip.
                    includeInAccessibility = true;
                    break;
                case FPControlType.RadioButtonList:

                    includeInAccessibility = false;
                    break;
                case FPControlType.Image:
                case FPControlType.SVG:
                case FPControlType.FilePicker:
                case FPControlType.Attachment:
                case FPControlType.MatchPicker:
                case FPControlType.Slider:
                    break;

                // Any type not listed, such as WebLink, is included.
                default:
                    includeInAccessibility = true;
                    break;
            }

            // Applied to the inner control. The Border wrapper's own accessibility setting is not
            // changed here.
            AutomationProperties.SetIsInAccessibleTree(control, includeInAccessibility);
        }

        /// <summary>
        /// Returns the label whether it stands alone or sits inside one ScrollView, as CreateLabel
        /// builds it for tall fields. Anything else gives null.
        /// </summary>
        private static ExtendedLabel GetLabelFromView(View view)
        {
            ExtendedLabel result = view as ExtendedLabel;

            if (result == null)
            {
                ScrollView scrollView = view as ScrollView;

                if (scrollView != null)
                {
                    result = scrollView.Content as ExtendedLabel;
                }
            }

            return result;
        }

        /// <summary>
        /// Same unwrapping as GetLabelFromView, but for any control that implements ITextView,
        /// whether it stands alone or sits inside one ScrollView.
        /// </summary>
        private static ITextView GetFPView(View view)
        {
            ITextView result = view as ITextView;

            if (result == null)
            {
                ScrollView scrollView = view as ScrollView;

                if (scrollView != null)
                {
                    result = scrollView.Content as ITextView;
                }
            }

            return result;
        }

        /// <summary>
        /// Gives extra top space, in layout units, for a field shown as a label in view mode. The
        /// amount depends on the original control type and font size, and SetPadding adds it before
        /// scaling.
        /// </summary>
        public static int GetViewModeLabel_PaddingTopOffset(LayoutField layoutField)
        {
            int result;

            switch (layoutField.ControlType)
            {
                case FPControlType.CheckBox:
                case FPControlType.Label:
                case FPControlType.Button:
                case FPControlType.PersonPicker:
                case FPControlType.Panel:
                case FPControlType.Slider:
                case FPControlType.VideoPicker:
                    result = 0;
                    break;

                case FPControlType.TextBox:
                case FPControlType.Attachment:
                case FPControlType.RemoteLookupControl:
                case FPControlType.MultiselectDropdown:
                case FPControlType.PathologyDiagnosedFavouriteEditor:
                case FPControlType.WebLink:

                    // The font-size bands are half-open: a size of exactly 8 gives 6, exactly 9
                    // gives 7, and exactly 11 gives 8.
                    if (layoutField.FontSize < 7)
                    {
                        result = 2;
                    }
                    else if (layoutField.FontSize < 8)
                    {
                        result = 4;
                    }
                    else if (layoutField.FontSize < 9)
                    {
                        result = 6;
                    }
                    else if (layoutField.FontSize < 11)
                    {
                        result = 7;
                    }
                    else
                    {
                        result = 8;
                    }

                    break;

                case FPControlType.DropDownList:
                case FPControlType.RadioButtonList:
                case FPControlType.DatePicker:
                case FPControlType.TimePicker:

                    // Only a size of exactly 7.5 gets the smaller offset; sizes such as 7.4 or 8
                    // both give 6. The test is an exact floating-point equality.
                    if (layoutField.FontSize == 7.5)
                    {
                        result = 4;
                    }
                    else
                    {
                        result = 6;
                    }

                    break;

                default:
                    result = 0;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Applies padding as the Margin of the Border's content, scaled per axis. Nothing happens
        /// unless control is a Border that already has content.
        /// </summary>
        public static void SetPadding(FPControlType controlType, int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, View control, double horizontalScale, double verticalScale, PageAction pageAction, LayoutField layoutField)
        {
            Border border = control as Border;

            if (border != null && border.Content != null)
            {
                // Labels take no bottom margin, and their bottom padding is ignored.
                if (controlType == FPControlType.Label)
                {
                    // The offset applies only when a field of another type is being shown as a
                    // label in view mode, which is when GetLayoutFieldViewViewMode passes the
                    // mapped type.
                    if (pageAction == PageAction.View && controlType != layoutField.ControlType)
                    {
                        paddingTop = paddingTop + GetViewModeLabel_PaddingTopOffset(layoutField);
                    }

                    // Example: left padding 4 and top padding 2 plus an offset of 7, with both
                    // scales at 0.5, give a margin of 2 on the left, 4.5 on top and 0 at the
                    // bottom.
                    Thickness padding = new Thickness(paddingLeft * horizontalScale, paddingTop * verticalScale, paddingRight * horizontalScale, 0);

                    border.Content.Margin = padding;
                }
                else
                {
                    Thickness padding = new Thickness(paddingLeft * horizontalScale, paddingTop * verticalScale, paddingRight * horizontalScale, paddingBottom * verticalScale);

                    border.Content.Margin = padding;
                }
            }
        }

        /// <summary>
        /// Returns the most restrictive level present, ordered Invisible &gt; None &gt;
        /// ViewOnly &gt; Full. Duplicates make no difference. An empty list, or one
        /// holding only Unknown, gives Unknown, which GetEditModeControl turns into no view.
        /// </summary>
        public static LayoutFieldRolePermissionLevel GetLowestLevel(IList<LayoutFieldRolePermissionLevel> levels)
        {
            LayoutFieldRolePermissionLevel result = LayoutFieldRolePermissionLevel.Unknown;

            if (levels.Contains(LayoutFieldRolePermissionLevel.Invisible))
            {
                result = LayoutFieldRolePermissionLevel.Invisible;
            }
            else if (levels.Contains(LayoutFieldRolePermissionLevel.None))
            {
                result = LayoutFieldRolePermissionLevel.None;
            }
            else if (levels.Contains(LayoutFieldRolePermissionLevel.ViewOnly))
            {
                result = LayoutFieldRolePermissionLevel.ViewOnly;
            }
            else if (levels.Contains(LayoutFieldRolePermissionLevel.Full))
            {
                result = LayoutFieldRolePermissionLevel.Full;
            }
            return result;
        }

        /// <summary>
        /// Builds edit views for the current wizard page and leaves out fields whose permission
        /// gives no view.
        /// </summary>
        public static IList<AMSApp.Helpers.LayoutFieldView> GetLayoutFieldViews(WizardModel model, int width, int height, DarkModeOptions options)
        {
            List<AMSApp.Helpers.LayoutFieldView> result = new List<AMSApp.Helpers.LayoutFieldView>();

            // Sorting by ZIndex ascending puts lower fields first in the result. OrderBy is
            // stable, so fields with equal ZIndex keep their original order.
            List<LayoutField> layoutFields = model.CurrentLayoutFields.OrderBy(x => x.ZIndex).ToList();
            LayoutRenderMode renderMode = LayoutRenderMode.Default;

            foreach (LayoutField field in layoutFields)
            {
                // Two lookups are made: one keyed by the source layout and the field's medical
                // type, one by the field's own layout and field id. The stricter of the two wins;
                // for example, Full and ViewOnly give ViewOnly.
                LayoutFieldRolePermissionLevel roleLevel = model.LayoutFieldRolePermissions.GetLevel(model.SourceLayout.LayoutId, field.MedicalFieldType);
                LayoutFieldRolePermissionLevel organisationLevel = model.LayoutFieldRolePermissions.GetLevel(field.LayoutId, field.FieldId);

                LayoutFieldRolePermissionLevel lowestLevel = GetLowestLevel(new LayoutFieldRolePermissionLevel[] { roleLevel, organisationLevel });

                Border view = LayoutBuilder.GetEditModeControl(width, height, options, field, lowestLevel, model.CurrentLayout, model.LayoutControlDatasource, model.PageAction,
                    model.Store, model.EntityDictionary, model.ImageResolver, model.GetBenchmark(field),
                    model.CurrentLayout.Aspect, model.DALContainer.Preferences, renderMode);

                // Invisible and Unknown levels, and types GetControl cannot build, give null and
                // are left out, so the result may be shorter than the field list.
                if (view != null)
                {
                    result.Add(new AMSApp.Helpers.LayoutFieldView() { LayoutField = field, View = view });
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null for Invisible, Unknown and any level not listed here, and callers must allow for
        /// that.
        /// </summary>
        private static Border GetEditModeControl(double width, double height, DarkModeOptions options, LayoutField layoutField, FenlaNor.AMS.Metadata.LayoutFieldRolePermissionLevel level, Layout layout, LayoutControlDatasource layoutControlDataSource, PageAction pageAction,
            SiteParametersContext store, EntityDictionary entityDictionary, StoredFileImageUrlResolver imageResolver, Benchmark benchmark, Aspect aspect,
            PreferencesHelper prefs, LayoutRenderMode layoutRenderMode)
        {
            Border view = null;

            switch (level)
            {
                // Full and ViewOnly build the same control; ViewOnly only disables it afterwards.
                case LayoutFieldRolePermissionLevel.Full:
                    view = LayoutBuilder.GetLayoutFieldViewEditMode(layout, layoutField, width, height, entityDictionary, imageResolver, benchmark, aspect, pageAction, layoutControlDataSource, store, options, prefs, layoutRenderMode);
                    break;

                case LayoutFieldRolePermissionLevel.ViewOnly:
                    view = LayoutBuilder.GetLayoutFieldViewEditMode(layout, layoutField, width, height, entityDictionary, imageResolver, benchmark, aspect, pageAction, layoutControlDataSource, store, options, prefs, layoutRenderMode);

                    // Disabling the Border disables everything inside it, while the field keeps
                    // its normal styling. A control type with no edit control gives no view, as at Full.
                    if (view != null)
                    {
                        view.IsEnabled = false;
                    }
                    break;

                case LayoutFieldRolePermissionLevel.None:
                    {
                        // None - Control cannot be edited and object will not allow Focus.

                        Label v = new Label();

                        // The empty transparent label fills the frame, so the field's border and
                        // background still mark where the field sits.
                        v.BackgroundColor = Color.Transparent;

                        view = new Border();
                        view.Content = v;

                        // Uses per-axis factors from the page size whatever aspect is passed in.
                        // This branch applies no corner radius, padding or font.
                        LayoutBuilder.SetFrame(layout, layoutField, width, height, view);
                        LayoutBuilder.SetBorderColour(layoutField.ControlType, view, Color.FromUint((uint)layoutField.BorderColor));
                        LayoutBuilder.SetBackgroundColor(view, Color.FromUint((uint)layoutField.BackColor), options);
                        LayoutBuilder.SetBorderWidth(layoutField.ControlType, layoutField.BorderWidthLeft, layoutField.BorderWidthTop, layoutField.BorderWidthRight, layoutField.BorderWidthBottom, view);
                        break;
                    }

                case FenlaNor.AMS.Metadata.LayoutFieldRolePermissionLevel.Invisible:
                    break;
            }

            return view;
        }

        /// <summary>
        /// Chooses for each field between view mode, when the page action is View, and edit mode at
        /// that field's own permission level from the value store.
        /// </summary>
        public static IList<AMSApp.Helpers.LayoutFieldView> GetLayoutFieldViews(LayoutModel model, double width, double height, Aspect aspect, DarkModeOptions options)
        {
            int personId = 0;

            if (model.Creator != null)
            {
                personId = model.Creator.PersonId;
            }

            List<AMSApp.Helpers.LayoutFieldView> result = new List<AMSApp.Helpers.LayoutFieldView>();

            LayoutRenderMode renderMode = model.Mode;

            // Fields keep the value store's order; no ZIndex sort is done here.
            foreach (LayoutField field in model.ValueStore.LayoutFields)
            {
                Border view;

                if (model.ValueStore.PageAction == PageAction.View)
                {
                    view = GetLayoutFieldViewViewMode(model.LayoutControlDataSource.Layout, field, width, height, model.EntityDictionary, model.ImageResolver, model.LayoutControlDataSource, model.Store, options, model.Preferences, aspect, renderMode);
                }
                else
                {
                    view = GetEditModeControl(width, height, options, field, model.ValueStore.GetLevel(field.FieldId), model.LayoutControlDataSource.Layout, model.LayoutControlDataSource, model.ValueStore.PageAction, model.Store, model.EntityDictionary, model.ImageResolver, model.GetBenchmark(field.FieldId),
                        aspect, model.Preferences, renderMode);
                }

                // Every field gets an entry even when its view is null, for example at an
                // Invisible level in edit mode, so consumers of this list must check View.
                result.Add(new AMSApp.Helpers.LayoutFieldView() { LayoutField = field, View = view });
            }

            return result;
        }

        private static bool BorderWidthsAreEqual(LayoutField layoutField)
        {
            return BorderWidthsAreEqual(layoutField.BorderWidthLeft, layoutField.BorderWidthTop, layoutField.BorderWidthRight, layoutField.BorderWidthBottom);
        }

        /// <summary>
        /// True only when all four widths match. Top is compared with each of the other three.
        /// </summary>
        private static bool BorderWidthsAreEqual(int left, int top, int right, int bottom)
        {
            return top == bottom && top == left && top == right;
        }

        /// <summary>
        /// Widths go on the Border unscaled, unlike padding and corner radii, and the control type
        /// has no effect.
        /// </summary>
        public static void SetBorderWidth(FPControlType controlType, int left, int top, int right, int bottom, FenlaNor.AMS.Xamarin.Forms.Border control)
        {
            Thickness thickness = new Thickness(left, top, right, bottom);
            control.BorderThickness = thickness;
        }

        public static void SetCornerRadius(LayoutField layoutField, FenlaNor.AMS.Xamarin.Forms.Border control, double horizontalScale, double verticalScale)
        {
            // Takes the factor with the smaller magnitude so corners follow the tighter axis.
            // Example: 0.75 and 1.2 give 0.75, so a radius of 10 becomes 7.5.
            double scale = Math.Abs(horizontalScale) > Math.Abs(verticalScale) ? verticalScale : horizontalScale;

            // CornerRadius takes top-left, top-right, bottom-left and bottom-right, in that order.
            global::Xamarin.Forms.CornerRadius cornerRadius = new global::Xamarin.Forms.CornerRadius(layoutField.CornerRadiusTopLeft * scale, layoutField.CornerRadiusTopRight * scale, layoutField.CornerRadiusBottomLeft * scale, layoutField.CornerRadiusBottomRight * scale);
            control.MultiCornerRadius = cornerRadius;
        }

        /// <summary>
        /// The colour goes on the Border, and the control type has no effect.
        /// </summary>
        public static void SetBorderColour(FPControlType controlType, FenlaNor.AMS.Xamarin.Forms.Border control, Color color)
        {
            control.BorderColor = color;
        }

        /// <summary>
        /// Returns null when the control is not the body-area picker class GetControl builds.
        /// </summary>
        public static FPNewBodyAreaPickerView GetTypedBodyPicker(View control)
        {
            return control as FPNewBodyAreaPickerView;
        }

        public static TypedValue GetTypedValue(LayoutField layoutField, View control)
        {
            // Returns the control's Value property as a TypedValue.

            TypedValue result = null;

            // Returns null for any type not handled, for label-like types, and when the control is
            // not the class GetControl builds for the type.
            switch (layoutField.ControlType)
            {
                case FPControlType.TextBox:
                case FPControlType.MultiselectDropdown:
                    {
                        if (RenderTextBoxAsTextView(layoutField))
                        {
                            FPEditorView fpEditor = control as FPEditorView;

                            if (fpEditor != null)
                            {
                                result = new TypedValue()
                                {
                                    Type = FieldValueType.String,
                                    StringValue = fpEditor.Text
                                };
                            }
                        }
                        else
                        {
                            FPEntryView fpEntry = control as FPEntryView;

                            if (fpEntry != null)
                            {
                                result = new TypedValue()
                                {
                                    Type = FieldValueType.String,
                                    StringValue = fpEntry.Text
                                };
                            }
                        }
                        break;
                    }

                case FPControlType.DatePicker:
                case FPControlType.TimePicker:
                    {
                        // Whichever of the three picker classes is present gets read. An empty
                        // picker gives FP.UnknownDate rather than a null value.
                        if (control is FPDatePickerView)
                        {
                            FPDatePickerView fpDateTimePicker = (FPDatePickerView)(object)control;

                            result = new TypedValue()
                            {
                                Type = FieldValueType.DateTime,
                                DateTimeValue = fpDateTimePicker.NullableDate ?? DalneTor.Core.FP.UnknownDate
                            };
                        }
                        else if (control is DateTimePicker)
                        {
                            DateTimePicker dateTimePicker = (DateTimePicker)(object)control;

                            result = new TypedValue()
                            {
                                Type = FieldValueType.DateTime,
                                DateTimeValue = dateTimePicker.NullableDateTime ?? DalneTor.Core.FP.UnknownDate
                            };
                        }
                        else if (control is FPTimePickerView)
                        {
                            // A time-only picker has no date part, so its time is added to
                            // FP.UnknownDate, and an empty picker adds zero. SetValue later keeps
                            // only TimeOfDay, so the pair round-trips.
                            FPTimePickerView timePicker = (FPTimePickerView)(object)control;

                            result = new TypedValue()
                            {
                                Type = FieldValueType.DateTime,
                                DateTimeValue = DalneTor.Core.FP.UnknownDate.Add(timePicker.NullableTime ?? new TimeSpan())
                            };
                        }
                    }

                    break;

                case FPControlType.BodyAreaPicker:
                    {
                        FPNewBodyAreaPickerView bodyAreaPicker = GetTypedBodyPicker(control);

                        if (bodyAreaPicker != null)
                        {
                            result = new TypedValue()
                            {
                                Type = FieldValueType.Soreness,
                                Soreness = bodyAreaPicker.Soreness
                            };
                        }
                    }

                    break;

                case FPControlType.MatchPicker:
                    {
                        MatchPicker matchPicker = control as MatchPicker;

                        if (matchPicker != null)
                        {
                            result = new TypedValue()
                            {
                                Type = FieldValueType.Int32,
                                Int32Value = matchPicker.MatchId
                            };
                        }
                    }

                    break;

                case FPControlType.PersonPicker:
                    {
                        PersonPicker personPicker = control as PersonPicker;

                        if (personPicker != null)
                        {
                            result = new TypedValue()
                            {
                                Type = FieldValueType.Int32,
                                Int32Value = personPicker.PersonId
                            };
                        }
                    }

                    break;

                case FPControlType.VideoPicker:
                    {
                        VideoPicker videoPicker = control as VideoPicker;

                        if (videoPicker != null)
                        {
                            result = new TypedValue()
                            {
                                Type = FieldValueType.Int32,
                                Int32Value = videoPicker.VideoLibraryId
                            };
                        }
                    }

                    break;

                case FPControlType.DropDownList:
                case FPControlType.RadioButtonList:
                    {
                        // No selection, or a selected object that is not a ListControlValue, gives
                        // FP.UnknownId rather than null.
                        IListView genericList = control as IListView;

                        if (genericList != null)
                        {
                            ListControlValue item = genericList.SelectedItem as ListControlValue;

                            result = new TypedValue()
                            {
                                Type = FieldValueType.Int32,
                                Int32Value = item == null ? FP.UnknownId : item.Value
                            };
                        }
                    }

                    break;

                case FPControlType.Slider:
                    {
                        FPSlider slider = control as FPSlider;

                        if (slider != null)
                        {
                            result = new TypedValue()
                            {
                                Type = FieldValueType.Double,
                                DoubleValue = slider.Value
                            };
                        }
                    }

                    break;

                case FPControlType.InjuryCodePicker:
                    {
                        InjuryCodePicker injuryCodePicker = control as InjuryCodePicker;

                        if (injuryCodePicker != null)
                        {
                            ListControlValue selected = injuryCodePicker.Picker.SelectedItem as ListControlValue;

                            // The injury code goes out as an Int32, as a dropdown's entity value does.
                            if (selected != null && selected.Value != FP.UnknownId)
                            {
                                result = new TypedValue()
                                {
                                    Type = FieldValueType.Int32,
                                    Int32Value = selected.Value
                                };
                            }
                        }
                    }

                    break;

                case FPControlType.SVG:
                    {
                        SVGRenderer svgRenderer = control as SVGRenderer;

                        if (svgRenderer != null)
                        {
                            // An SVG whose value is FP.UnknownId gives null, so nothing is
                            // returned for it.
                            if (svgRenderer.Value != FP.UnknownId)
                            {
                                result = new TypedValue()
                                {
                                    Type = FieldValueType.Int32,
                                    Int32Value = svgRenderer.Value
                                };
                            }
                        }
                    }

                    break;

                case FPControlType.CheckBox:
                    {
                        // Reads the inner CheckBox whether the control is a bare CheckBox or a
                        // CheckBoxWithLabel.
                        Xamarin.Forms.CheckBox checkBox = GetCheckBoxControlAsCheckBox(control);

                        if (checkBox != null)
                        {
                            result = new TypedValue()
                            {
                                Type = FieldValueType.Bool,
                                BoolValue = checkBox.IsChecked
                            };
                        }
                    }

                    break;
                case FPControlType.Attachment:
                    {
                        FPAttachmentView attachmentView = control as FPAttachmentView;

                        if (attachmentView != null)
                        {
                            // A newly picked file with a non-empty Source takes priority over any
                            // existing file id.
                            if (attachmentView.MediaFile != null && attachmentView.MediaFile.Source.Length > 0)
                            {
                                result = new TypedValue()
                                {
                                    Type = FieldValueType.File,
                                    File = attachmentView.MediaFile
                                };
                            }
                            else
                            {
                                // Otherwise the stored file id in CommandParameter is returned
                                // when it is known. GetControl starts it at FP.UnknownId and
                                // SetValue sets it. The unboxing cast throws if CommandParameter
                                // holds anything other than an int.
                                if (attachmentView.CommandParameter != null && (int)attachmentView.CommandParameter != FP.UnknownId)
                                {
                                    result = new TypedValue()
                                    {
                                        Type = FieldValueType.Int32,
                                        Int32Value = (int)attachmentView.CommandParameter
                                    };
                                }
                            }
                        }
                    }

                    break;
                case FPControlType.DataLabel:
                case FPControlType.Header:
                case FPControlType.Label:
                case FPControlType.Button:
                case FPControlType.Panel:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Replaces the whole formula results map on an SVG control. Other controls are ignored.
        /// </summary>
        public static void SetSVGFormulaResult(View control, Dictionary<string, Dictionary<FormulaType, FormulaResult>> results)
        {
            SVGRenderer svgGenerator = control as SVGRenderer;

            if (svgGenerator != null)
            {
                svgGenerator.FormulaResults = results;
            }
        }

        /// <summary>
        /// Only DataLabel, TextBox, MultiselectDropdown and the injury-code picker accept strings.
        /// Other types ignore the value without error.
        /// </summary>
        public static void SetValue(LayoutField layoutField, View control, string value)
        {
            switch (layoutField.ControlType)
            {
                case FPControlType.DataLabel:
                    {
                        // A DataLabel with a navigation formula is a button, so the text goes on
                        // the button instead of a label.
                        if (RenderAsButton(layoutField))
                        {
                            Button button = control as Button;

                            if (button != null)
                            {
                                button.Text = value;
                            }
                        }
                        else
                        {
                            ExtendedLabel label = GetLabelFromView(control);

                            if (label != null)
                            {
                                label.Text = value;
                            }
                        }
                    }

                    break;

                case FPControlType.TextBox:
                case FPControlType.MultiselectDropdown:
                    {
                        if (RenderTextBoxAsTextView(layoutField))
                        {
                            FPEditorView fpEditor = control as FPEditorView;

                            if (fpEditor != null)
                            {
                                fpEditor.Text = value;
                            }
                        }
                        else
                        {
                            FPEntryView fpEntry = control as FPEntryView;

                            if (fpEntry != null)
                            {
                                fpEntry.Text = value;
                            }
                        }
                    }

                    break;

                case FPControlType.InjuryCodePicker:
                    {
                        InjuryCodePicker injuryCodePicker = control as InjuryCodePicker;

                        if (injuryCodePicker != null)
                        {
                            // Parses the stored string into an injury selection and selects the
                            // list item whose value equals its injury code id. If several items
                            // match, the last one stays selected; if none match, the selection is
                            // unchanged. ItemsSource must already be set, since enumerating null
                            // throws.
                            ConsultationLayoutValues.InjurySelection injuryCodeWithLaterality = ConsultationLayoutValues.GetInjurySelection(value);

                            foreach (object item in (IEnumerable)injuryCodePicker.Picker.ItemsSource)
                            {
                                ListControlValue listItem = item as ListControlValue;

                                if (listItem != null && listItem.Value == injuryCodeWithLaterality.InjuryCodeId)
                                {
                                    injuryCodePicker.Picker.SelectedItem = listItem;
                                }
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Sets the button text from the field's fixed text and stores the file id for the command.
        /// A null button or FP.UnknownId leaves the button unchanged.
        /// </summary>
        public static void SetViewModeFilePickerValue(LayoutField layoutField, FPButtonView control, int value)
        {
            if (control != null)
            {
                if (value != FP.UnknownId)
                {
                    control.Text = layoutField.DefaultStringValue;
                    control.CommandParameter = value;
                }
            }
        }

        /// <summary>
        /// Same as the file-picker case, but with the fixed text Download.
        /// </summary>
        public static void SetViewModeAttachmentValue(LayoutField layoutField, FPButtonView control, int value)
        {
            if (control != null)
            {
                if (value != FP.UnknownId)
                {
                    control.Text = "Download";
                    control.CommandParameter = value;
                }
            }
        }

        /// <summary>
        /// Int32 values mostly carry ids: list selections, pickers, SVG values, attachments and
        /// files. DataLabels and text boxes show the number as text.
        /// </summary>
        public static void SetValue(LayoutField layoutField, View control, int value)
        {
            switch (layoutField.ControlType)
            {
                case FPControlType.DataLabel:
                    {
                        if (RenderAsButton(layoutField))
                        {
                            Button button = control as Button;

                            if (button != null)
                            {
                                string text = string.Format(CultureInfo.InvariantCulture, "{0}", value);
                                button.Text = text;
                            }
                        }
                        else
                        {
                            ExtendedLabel label = GetLabelFromView(control);

                            if (label != null)
                            {
                                string text = string.Format(CultureInfo.InvariantCulture, "{0}", value);
                                label.Text = text;
                            }
                        }
                    }

                    break;

                case FPControlType.TextBox:
                    {
                        if (RenderTextBoxAsTextView(layoutField))
                        {
                            FPEditorView fpEditor = control as FPEditorView;

                            if (fpEditor != null)
                            {
                                string text = string.Format(CultureInfo.InvariantCulture, "{0}", value);
                                fpEditor.Text = text;
                            }
                        }
                        else
                        {
                            FPEntryView fpEntry = control as FPEntryView;

                            if (fpEntry != null)
                            {
                                string text = string.Format(CultureInfo.InvariantCulture, "{0}", value);
                                fpEntry.Text = text;
                            }
                        }
                    }

                    break;

                case FPControlType.InjuryCodePicker:
                    {
                        InjuryCodePicker injuryCodePicker = control as InjuryCodePicker;

                        if (injuryCodePicker != null)
                        {
                            // Same last-match selection as the string overload, but the int is
                            // compared with the list value directly.
                            foreach (object item in (IEnumerable)injuryCodePicker.Picker.ItemsSource)
                            {
                                ListControlValue listItem = item as ListControlValue;

                                if (listItem != null && listItem.Value == value)
                                {
                                    injuryCodePicker.Picker.SelectedItem = listItem;
                                }
                            }
                        }
                    }

                    break;

                case FPControlType.MatchPicker:
                    {
                        MatchPicker matchPicker = control as MatchPicker;

                        if (matchPicker != null)
                        {
                            // Match, person and video pickers take the id as given, including
                            // FP.UnknownId, unlike attachments and file pickers, which ignore it.
                            matchPicker.MatchId = value;
                        }
                    }

                    break;

                case FPControlType.PersonPicker:
                    {
                        PersonPicker personPicker = control as PersonPicker;

                        if (personPicker != null)
                        {
                            personPicker.PersonId = value;
                        }
                    }

                    break;

                case FPControlType.VideoPicker:
                    {
                        VideoPicker videoLibraryPicker = control as VideoPicker;

                        if (videoLibraryPicker != null)
                        {
                            videoLibraryPicker.VideoLibraryId = value;
                        }
                    }

                    break;

                case FPControlType.SVG:
                    {
                        SVGRenderer svgRenderer = control as SVGRenderer;

                        if (svgRenderer != null)
                        {
                            svgRenderer.Value = value;
                        }
                    }

                    break;

                case FPControlType.DropDownList:
                case FPControlType.RadioButtonList:
                    {
                        IListView genericList = control as IListView;

                        if (genericList != null)
                        {
                            // Copies the current items first. Cast throws on a null ItemsSource,
                            // so SetBindingValues must have run.
                            IList<object> oldItemsSourceList = new List<object>(genericList.ItemsSource.Cast<object>());

                            // Keeps only IListItem entries that are enabled, plus the one whose
                            // Value equals the new value even if it is disabled. This lets an
                            // older record still show a value that is no longer offered.
                            IList<FenlaNor.AMS.App.IListItem> filteredItemsSourceList = oldItemsSourceList.Where(x => x is FenlaNor.AMS.App.IListItem).Select(x => x as FenlaNor.AMS.App.IListItem).Where(x => x.IsEnabled || x.Value == value).ToList();

                            genericList.ItemsSource = (System.Collections.IList)filteredItemsSourceList;

                            // If the Value isn't there then we want to display a new value.

                            if (!filteredItemsSourceList.Any(x => x.Value == value))
                            {
                                string text = string.Empty;

                                // Here we could look up the text from the value if we were to store the text.

                                if (string.IsNullOrEmpty(text))
                                {
                                    // Example: value 42 on a Person field with no matching item
                                    // gives the text Current Person [42]. An entity type with no
                                    // name gives just [42].
                                    text = "[" + value.ToString(CultureInfo.InvariantCulture) + "]";

                                    string valueString = GetEntityTypeString(layoutField.EntityType);

                                    if (!string.IsNullOrEmpty(valueString))
                                    {
                                        text = "Current " + valueString + " " + text;
                                    }
                                }

                                ListControlValue listControlValue = new ListControlValue(text, value);
                                // The placeholder item is added to the list that was assigned to
                                // ItemsSource above.
                                filteredItemsSourceList.Add(listControlValue);
                            }

                            // Selects the matching ListControlValue. Items of other IListItem
                            // classes are never selected, and with several matches the last one
                            // wins.
                            foreach (object item in (IEnumerable)genericList.ItemsSource)
                            {
                                ListControlValue listItem = item as ListControlValue;

                                if (listItem != null && listItem.Value == value)
                                {
                                    genericList.SelectedItem = listItem;
                                }
                            }
                        }
                    }

                    break;

                // Stores a known id as the download target and relabels the inner button.
                // FP.UnknownId leaves the view as it was built.
                case FPControlType.Attachment:

                    FPAttachmentView syncButton = control as FPAttachmentView;

                    if (syncButton != null)
                    {
                        if (value != FP.UnknownId)
                        {
                            syncButton.CommandParameter = value;
                            syncButton.Button.Text = "Download";
                        }
                    }
                    break;

                case FPControlType.FilePicker:

                    // File pickers are FPButtonView controls, so the value goes through
                    // SetFileControlTypeValue.
                    SetFileControlTypeValue(layoutField, control, value);

                    break;
            }
        }

        /// <summary>
        /// Names the entity type for the placeholder item. Types not listed give an empty string,
        /// which leaves the placeholder as just the bracketed id.
        /// </summary>
        public static string GetEntityTypeString(EntityType entityType)
        {
            string text = string.Empty;

            switch (entityType)
            {
                case EntityType.Unknown:
                    text = "Unknown";
                    break;
                case EntityType.CodeType:
                    text = "Code";
                    break;
                case EntityType.Tournament:
                    text = "Tournament";
                    break;
                case EntityType.InjuryCode:
                    text = "Injury Code";
                    break;
                case EntityType.ConsultationGroup:
                    text = "Consultation Group";
                    break;
                case EntityType.Consultant:
                    text = "Consultant";
                    break;
                case EntityType.Region:
                    text = "Region";
                    break;
                case EntityType.Surgery:
                    text = "Surgery";
                    break;
                case EntityType.GameAnalysisMatch:
                    text = "Match";
                    break;
                case EntityType.TournamentType:
                    text = "Tournament Type";
                    break;
                case EntityType.Person:
                    text = "Person";
                    break;
                case EntityType.Camp:
                    text = "Camp";
                    break;
                case EntityType.Group:
                    text = "Group";
                    break;
                case EntityType.GameAnalysisClub:
                    text = "Club";
                    break;
                case EntityType.MedicalEvent:
                    text = "Medical Event";
                    break;
                case EntityType.GameAnalysisSeason:
                    text = "Season";
                    break;
                case EntityType.GameAnalysisSeries:
                    text = "Series";
                    break;
                case EntityType.GameAnalysisPlayer:
                    text = "Player";
                    break;
                case EntityType.Conversation:
                    text = "Conversation";
                    break;
                case EntityType.PersonSession:
                    text = "Person Session";
                    break;
                case EntityType.VideoLibrary:
                    text = "Video Library";
                    break;
                case EntityType.SCType:
                    text = "SC Type";
                    break;
            }

            return text;
        }

        public static void SetValue(LayoutField layoutField, View control, DateTime value)
        {
            switch (layoutField.ControlType)
            {
                case FPControlType.DatePicker:
                case FPControlType.TimePicker:

                    if (control is FPDatePickerView)
                    {
                        FPDatePickerView fpDateTimePicker = (FPDatePickerView)(object)control;

                        // FP.UnknownDate means no value, so the picker keeps its current, possibly
                        // null, state instead of showing that date.
                        if (value != DalneTor.Core.FP.UnknownDate)
                        {
                            fpDateTimePicker.NullableDate = value;
                        }
                    }
                    else if (control is DateTimePicker)
                    {
                        DateTimePicker dateTimePicker = (DateTimePicker)(object)control;

                        if (value != DalneTor.Core.FP.UnknownDate)
                        {
                            dateTimePicker.NullableDateTime = value;
                        }
                    }
                    else if (control is FPTimePickerView)
                    {
                        FPTimePickerView timePicker = (FPTimePickerView)(object)control;

                        if (value != DalneTor.Core.FP.UnknownDate)
                        {
                            // Only the time of day is kept. The date part, which GetTypedValue
                            // takes from FP.UnknownDate, is dropped.
                            timePicker.NullableTime = value.TimeOfDay;
                        }
                    }

                    break;
            }
        }

        public static void SetValue(LayoutField layoutField, View control, double value)
        {
            switch (layoutField.ControlType)
            {
                case FPControlType.DataLabel:
                    {
                        if (RenderAsButton(layoutField))
                        {
                            Button button = control as Button;

                            if (button != null)
                            {
                                // Invariant culture always uses a dot, so 3.5 shows as 3.5 even
                                // where the current culture writes 3,5.
                                string text = string.Format(CultureInfo.InvariantCulture, "{0}", value);
                                button.Text = text;
                            }
                        }
                        else
                        {
                            ExtendedLabel label = GetLabelFromView(control);

                            if (label != null)
                            {
                                string text = string.Format(CultureInfo.InvariantCulture, "{0}", value);
                                label.Text = text;
                            }
                        }
                    }

                    break;

                case FPControlType.Slider:
                    {
                        FPSlider slider = control as FPSlider;

                        if (slider != null)
                        {
                            slider.Value = value;
                        }
                    }

                    break;
                case FPControlType.TextBox:

                    if (RenderTextBoxAsTextView(layoutField))
                    {
                        FPEditorView fpEditor = control as FPEditorView;

                        if (fpEditor != null)
                        {
                            string text = string.Format(CultureInfo.InvariantCulture, "{0}", value);
                            fpEditor.Text = text;
                        }
                    }
                    else
                    {
                        FPEntryView fpEntry = control as FPEntryView;

                        if (fpEntry != null)
                        {
                            string text = string.Format(CultureInfo.InvariantCulture, "{0}", value);
                            fpEntry.Text = text;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Dispatches on the stored value type, not on the control type. A type mismatch, such as a
        /// Double for a CheckBox, is ignored by the chosen overload.
        /// </summary>
        public static void SetValue(LayoutField layoutField, View control, TypedValue value)
        {
            switch (value.Type)
            {
                case FieldValueType.String:
                    SetValue(layoutField, control, value.StringValue);
                    break;
                case FieldValueType.Int32:
                    SetValue(layoutField, control, value.Int32Value);
                    break;
                case FieldValueType.DateTime:
                    SetValue(layoutField, control, value.DateTimeValue);
                    break;
                case FieldValueType.Double:
                    SetValue(layoutField, control, value.DoubleValue);
                    break;
                case FieldValueType.Bool:
                    SetValue(layoutField, control, value.BoolValue);
                    break;
                case FieldValueType.Soreness:
                    SetValue(layoutField, control, value.Soreness);
                    break;
                case FieldValueType.File:
                    SetValue(layoutField, control, value.File);
                    break;
            }
        }

        public static void SetValue(LayoutField layoutField, View control, Soreness value)
        {
            switch (layoutField.ControlType)
            {
                case FPControlType.BodyAreaPicker:
                    {
                        FPNewBodyAreaPickerView bodyAreaPicker = GetTypedBodyPicker(control);

                        if (bodyAreaPicker != null)
                        {
                            bodyAreaPicker.Soreness = value;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Replaces the attachment's pending media file. GetTypedValue then returns it as a File
        /// value while its Source has content.
        /// </summary>
        public static void SetValue(LayoutField layoutField, View control, FenlaNor.AMS.Xamarin.Core.MediaFile value)
        {
            switch (layoutField.ControlType)
            {
                case FPControlType.Attachment:
                    {
                        FPAttachmentView attachmentView = control as FPAttachmentView;

                        if (attachmentView != null)
                        {
                            attachmentView.MediaFile = value;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Checks or unchecks the inner CheckBox in both the bare and the labelled forms.
        /// </summary>
        public static void SetValue(LayoutField layoutField, View control, bool value)
        {
            switch (layoutField.ControlType)
            {
                case FPControlType.CheckBox:
                    {
                        Xamarin.Forms.CheckBox checkBox = GetCheckBoxControlAsCheckBox(control);

                        if (checkBox != null)
                        {
                            checkBox.IsChecked = value;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Acts only when the control is an FPButtonView, as GetControl builds for FilePicker. A
        /// known id replaces the text and command parameter; FP.UnknownId leaves both unchanged.
        /// </summary>
        public static void SetFileControlTypeValue(LayoutField layoutField, View control, int value)
        {
            FPButtonView syncButton = GetButton(control);

            if (syncButton != null)
            {
                if (value != FP.UnknownId)
                {
                    syncButton.Text = layoutField.DefaultStringValue;
                    syncButton.CommandParameter = value;
                }
            }
        }

        /// <summary>
        /// Packs a colour into ARGB with alpha in the top byte, the layout Color.FromUint reads.
        /// Each channel is floored after scaling to 0..255, so opaque red gives 0xFFFF0000. The
        /// shifts run in int, where an alpha of 255 reaches the sign bit, and unchecked keeps the
        /// bits when casting to uint.
        /// </summary>
        public static uint ToUint(Color c)
        {
            return unchecked((uint)(((int)System.Math.Floor(c.GetAlpha() * 255) << 24) |
                                    ((int)System.Math.Floor(c.GetRed() * 255) << 16) |
                                    ((int)System.Math.Floor(c.GetGreen() * 255) << 8) |
                                    ((int)System.Math.Floor(c.GetBlue() * 255) << 0)));
        }

        /// <summary>
        /// A null view is reported through LayoutRenderer.ControlNotFound instead of throwing.
        /// </summary>
        public static void SetVisible(View control, bool visible)
        {
            if (control == null)
            {
                LayoutRenderer.ControlNotFound();
            }
            else
            {
                control.IsVisible = visible;
            }
        }

        /// <summary>
        /// Returns the list items for entity-backed fields from EntityDictionaryDB. Any other
        /// entity type, including Unknown, Conversation and PersonSession, gives a new empty list.
        /// </summary>
        public static List<IListItem> GetBindingValues(LayoutField layoutField, EntityDictionary entityDictionary, Benchmark benchmark, LayoutControlDatasource layoutControlDatasource, SiteParametersContext store, PageAction pageAction, DarkModeOptions options)
        {
            List<IListItem> result;

            switch (layoutField.EntityType)
            {
                case EntityType.CodeType:
                case EntityType.Tournament:
                case EntityType.InjuryCode:
                case EntityType.ConsultationGroup:
                case EntityType.Consultant:
                case EntityType.Region:
                case EntityType.Surgery:
                case EntityType.GameAnalysisMatch:
                case EntityType.TournamentType:
                case EntityType.Person:
                case EntityType.Camp:
                case EntityType.Group:
                case EntityType.GameAnalysisClub:
                case EntityType.MedicalEvent:
                case EntityType.GameAnalysisSeason:
                case EntityType.GameAnalysisSeries:
                case EntityType.GameAnalysisPlayer:
                case EntityType.VideoLibrary:
                case EntityType.SCType:
                    {
                        // Only PageAction.Add counts as new. SetBindingValues passes Edit and
                        // GetViewModeText passes View, so both look items up as for an existing
                        // record.
                        bool isNew = pageAction == PageAction.Add;

                        result = EntityDictionaryDB.GetListControlValues(layoutField, entityDictionary, isNew, benchmark, layoutControlDatasource, store, pageAction, options.IsDarkModeSupported);
                    }

                    break;

                default:
                    result = new List<IListItem>();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Loads an Image field's picture from the stored file id kept in DefaultStringValue.
        /// Non-numeric text, FP.UnknownId or an unresolved path leave the image without a source.
        /// </summary>
        public static void SetImageSource(FPControlType controlType, string defaultStringValue, View control, StoredFileImageUrlResolver imageResolver, PreferencesHelper prefs)
        {
            if (controlType == FPControlType.Image)
            {
                FFImageLoading.Forms.CachedImage image = control as FFImageLoading.Forms.CachedImage;

                if (image != null)
                {
                    int storedFileId;

                    if (int.TryParse(defaultStringValue, out storedFileId) && storedFileId != FP.UnknownId)
                    {
                        string path = imageResolver.GetImagePathFromStoredFileId(storedFileId);

                        if (!string.IsNullOrEmpty(path))
                        {
                            // Path "." binds the source to the BindingContext itself, so the
                            // converter receives the path string set on the next line.
                            image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding() { Path = ".", Converter = new StoredFileIdToImageSourceConverter() });
                            image.BindingContext = path;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Static types show their fixed DefaultStringValue. List and picker types look up the item
        /// whose Value equals value and show its text. Any other type, or no match, gives an empty
        /// string.
        /// </summary>
        public static string GetViewModeText(LayoutField layoutField, EntityDictionary entityDictionary, int value, LayoutControlDatasource layoutControlDatasource, SiteParametersContext store, DarkModeOptions options)
        {
            string text = string.Empty;

            switch (layoutField.ControlType)
            {
                case FPControlType.CheckBox:
                case FPControlType.Label:
                case FPControlType.Header:
                case FPControlType.Button:
                case FPControlType.Panel:

                    text = layoutField.DefaultStringValue;
                    break;

                case FPControlType.DropDownList:
                case FPControlType.RadioButtonList:
                case FPControlType.InjuryCodePicker:
                case FPControlType.PersonPicker:
                    {
                        // Builds the whole list in view mode, with no benchmark, to find one item.
                        // FirstOrDefault takes the first match.
                        IListItem item = GetBindingValues(layoutField, entityDictionary, null, layoutControlDatasource, store, PageAction.View, options).Where(x => x.Value == value).FirstOrDefault();

                        if (item != null)
                        {
                            text = item.Text;
                        }
                    }

                    break;
            }

            return text;
        }

        /// <summary>
        /// Fills list and picker controls with entity items in edit mode. The list is fetched for
        /// every type, and types without a list case ignore it.
        /// </summary>
        public static void SetBindingValues(LayoutField layoutField, View control, EntityDictionary entityDictionary, Benchmark benchmark, LayoutControlDatasource layoutControlDatasource, SiteParametersContext store, DarkModeOptions options)
        {
            List<IListItem> values = GetBindingValues(layoutField, entityDictionary, benchmark, layoutControlDatasource, store, PageAction.Edit, options);

            switch (layoutField.ControlType)
            {
                case FPControlType.DropDownList:
                    {
                        FPPickerView picker = control as FPPickerView;

                        if (picker != null)
                        {
                            // An empty item at index 0 lets the dropdown show no selection.
                            ListControlValue emptyItem = EntityDictionaryDB.CreateListControlValue(options.IsDarkModeSupported);

                            IFPDevice device = Resolver.Resolve<IFPDevice>();

                            // The empty item gets the spoken text Unselected only on Android with
                            // a screen reader running; elsewhere it stays blank.
                            bool screenReaderActive = device.RuntimePlatform == device.Android && Resolver.Resolve<IAccessibilityHelper>().IsScreenReaderActive();

                            emptyItem.Text = screenReaderActive ? "Unselected" : string.Empty;

                            values.Insert(0, emptyItem);
                            // ToList hands the picker a copy, so later changes to values do not
                            // reach the picker.
                            picker.ItemsSource = values.ToList();
                        }
                    }

                    break;

                case FPControlType.InjuryCodePicker:
                    {
                        InjuryCodePicker injuryCodePicker = control as InjuryCodePicker;

                        if (injuryCodePicker != null)
                        {
                            values.Insert(0, EntityDictionaryDB.CreateListControlValue(options.IsDarkModeSupported));
                            injuryCodePicker.Picker.ItemsSource = values.ToList();

                            // BodyRegions and InjuryCategories come from the code types keyed 76
                            // and 77. InjuryCodes takes every injury code in the dictionary.
                            injuryCodePicker.BodyRegions = entityDictionary.CodeTypeDictionary[76].Codes;
                            injuryCodePicker.InjuryCategories = entityDictionary.CodeTypeDictionary[77].Codes;
                            injuryCodePicker.InjuryCodes = entityDictionary.InjuryCodeDictionary.Values.Select(x => x.InjuryCode).ToList();
                        }
                    }

                    break;

                case FPControlType.RadioButtonList:
                    {
                        FPStackLayoutView fpStackLayout = control as FPStackLayoutView;

                        if (fpStackLayout != null)
                        {
                            // Radio lists get no empty item, unlike dropdowns and injury code
                            // pickers.
                            fpStackLayout.ItemsSource = values.ToList();
                        }
                    }

                    break;

                case FPControlType.PersonPicker:
                    {
                        PersonPicker personPicker = control as PersonPicker;

                        // Without role ids in DefaultStringValue, the picker keeps its unfiltered
                        // model.
                        if (personPicker != null && !string.IsNullOrEmpty(layoutField.DefaultStringValue))
                        {
                            personPicker.Model.AllowedRoleIds = EntityDictionaryDB.ParseRoleIdsFromDefaultStringValue(layoutField.DefaultStringValue);
                            personPicker.Model.GetFilters().CurrentGroupMembersOnly = layoutField.CurrentGroupMembersOnly;
                            personPicker.Model.Filter();
                        }
                    }

                    break;

                case FPControlType.VideoPicker:
                    {
                        VideoPicker videoPicker = control as VideoPicker;

                        // Filters only when a datasource with assessment persons is present.
                        // Unknown ids are dropped from the person list first.
                        if (videoPicker != null && layoutControlDatasource != null && layoutControlDatasource.AssessmentFieldPersons.Length != 0)
                        {
                            List<int> personIds = layoutControlDatasource.AssessmentFieldPersons.Select(p => p.PersonId).Where(pid => pid != FP.UnknownId).ToList();

                            videoPicker.FilterByPersonIdsIfVideosExist(personIds);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Bindable state for a picker. Each setter stores the value and raises PropertyChanged
        /// with the property name, even when the value is unchanged.
        /// </summary>
        public class PickerBindingContext : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public List<IListItem> ItemsSource { get { return _itemsSource; } set { _itemsSource = value; OnPropertyChanged("ItemsSource"); } }

            private List<IListItem> _itemsSource = new List<IListItem>();

            public Thickness Margin { get { return _margin; } set { _margin = value; OnPropertyChanged("Margin"); } }

            public Color BackgroundColor { get { return _backgroundColor; } set { _backgroundColor = value; OnPropertyChanged("BackgroundColor"); } }
            public Color TextColor { get { return _textColor; } set { _textColor = value; OnPropertyChanged("TextColor"); } }
            public TextAlignment HorizontalTextAlignment { get { return _textAlignment; } set { _textAlignment = value; OnPropertyChanged("HorizontalTextAlignment"); } }

            public IListItem SelectedItem { get { return _selectedItem; } set { _selectedItem = value; OnPropertyChanged("SelectedItem"); } }

            private Thickness _margin;

            private Color _backgroundColor = NamedColors.Default;
            private Color _textColor = NamedColors.Default;
            private TextAlignment _textAlignment;
            private IListItem _selectedItem;

            void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                // Copying the delegate first means a handler removed between the null check and
                // the call cannot cause a null invocation.
                PropertyChangedEventHandler handler = PropertyChanged;

                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public FontAttributes FontAttributes { get { return _fontAttributes; } set { _fontAttributes = value; OnPropertyChanged("FontAttributes"); } }
            public string FontFamily { get { return _fontFamily; } set { _fontFamily = value; OnPropertyChanged("FontFamily"); } }
            public double FontSize { get { return _fontSize; } set { _fontSize = value; OnPropertyChanged("FontSize"); } }

            private FontAttributes _fontAttributes;
            private string _fontFamily;
            private double _fontSize;
        }

        /// <summary>
        /// Justify maps to centre and None to start, since text alignment has no justify
        /// option. An unknown value falls back to Start.
        /// </summary>
        public static Xamarin.Forms.TextAlignment FieldLayoutHorizontalAlignToUITextAlignment(FenlaNor.AMS.Metadata.FieldLayoutHorizontalAlign alignment)
        {
            Xamarin.Forms.TextAlignment value = Xamarin.Forms.TextAlignment.Start;

            switch (alignment)
            {
                case FenlaNor.AMS.Metadata.FieldLayoutHorizontalAlign.Center:
                    value = Xamarin.Forms.TextAlignment.Center;
                    break;

                case FenlaNor.AMS.Metadata.FieldLayoutHorizontalAlign.Justify:
                    value = Xamarin.Forms.TextAlignment.Center;
                    break;

                case FenlaNor.AMS.Metadata.FieldLayoutHorizontalAlign.Left:
                    value = Xamarin.Forms.TextAlignment.Start;
                    break;

                case FenlaNor.AMS.Metadata.FieldLayoutHorizontalAlign.None:
                    value = Xamarin.Forms.TextAlignment.Start;
                    break;

                case FenlaNor.AMS.Metadata.FieldLayoutHorizontalAlign.Right:
                    value = Xamarin.Forms.TextAlignment.End;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Builds a Font from metadata and hands it to the per-type overload. Example: size 9 at
        /// scale 0.75 with the 4/3 multiplier gives 9.0.
        /// </summary>
        public static void SetFont(FPControlType controlType, double fontSize, bool italic, bool bold, string fontFamily, View control, double scale)
        {
            double fontSizeX = fontSize * scale * LayoutBuilder.FontMultiplier;

            Font font = Font.SystemFontOfSize(fontSizeX);

            if (!string.IsNullOrEmpty(fontFamily))
            {
                // A named family replaces the system font at the same size. An empty or null name
                // keeps the system font.
                font = Font.OfSize(fontFamily, fontSizeX);
            }

            // Bold and italic can combine. When neither is set, the font keeps the attributes it
            // was created with.
            if (bold && italic)
            {
                font = font.WithAttributes(FontAttributes.Bold | FontAttributes.Italic);
            }
            else if (bold)
            {
                font = font.WithAttributes(FontAttributes.Bold);
            }
            else if (italic)
            {
                font = font.WithAttributes(FontAttributes.Italic);
            }

            SetFont(controlType, control, font);
        }

        public static void SetFont(FPControlType controlType, View control, Font font)
        {
            // Routes the font to whatever part of each composite control shows text. Types not
            // listed, such as Image, Slider, SVG or BodyAreaPicker, are left alone.
            switch (controlType)
            {
                case FPControlType.Label:
                case FPControlType.DataLabel:
                case FPControlType.Header:
                case FPControlType.TextBox:
                case FPControlType.Button:
                case FPControlType.MultiselectDropdown:
                case FPControlType.Panel:
                    {
                        View view = control;

                        // Tall labels arrive wrapped in a ScrollView, so the inner view gets the
                        // font.
                        ScrollView scrollView = control as ScrollView;

                        if (scrollView != null)
                        {
                            view = scrollView.Content;
                        }

                        // Tried in this order: label, entry, editor, then button. The first
                        // matching class takes the font.
                        ExtendedLabel label = view as ExtendedLabel;

                        if (label != null)
                        {
                            label.LabelFont = font;
                        }
                        else
                        {
                            FPEntryView fpEntry = view as FPEntryView;

                            if (fpEntry != null)
                            {
                                fpEntry.Font = font;
                            }
                            else
                            {
                                FPEditorView fpEditor = view as FPEditorView;

                                if (fpEditor != null)
                                {
                                    fpEditor.Font = font;
                                }
                                else
                                {
                                    FPButtonView button = view as FPButtonView;

                                    if (button != null)
                                    {
                                        button.SetFont(font);
                                    }
                                }
                            }
                        }
                        break;
                    }

                case FPControlType.RadioButtonList:
                    {
                        FPStackLayoutView fpStackLayout = control as FPStackLayoutView;

                        if (fpStackLayout != null)
                        {
                            fpStackLayout.Font = font;
                        }

                        break;
                    }

                case FPControlType.DropDownList:

                    {
                        FPPickerView fpPicker = control as FPPickerView;

                        if (fpPicker != null)
                        {
                            fpPicker.SetFont(font);
                        }

                        break;
                    }

                case FPControlType.PersonPicker:
                    {
                        PersonPicker personPicker = control as PersonPicker;

                        if (personPicker != null)
                        {
                            personPicker.MainButton.SetFont(font);
                        }

                        break;
                    }

                case FPControlType.VideoPicker:
                    {
                        VideoPicker videoPicker = control as VideoPicker;

                        if (videoPicker != null)
                        {
                            videoPicker.MainButton.SetFont(font);
                        }

                        break;
                    }

                case FPControlType.MatchPicker:
                    {
                        MatchPicker matchPicker = control as MatchPicker;

                        if (matchPicker != null)
                        {
                            // A match picker shows text in both a label and a button, so both get
                            // the font.
                            matchPicker.Label.LabelFont = font;
                            matchPicker.Button.SetFont(font);
                        }

                        break;
                    }

                case FPControlType.DatePicker:
                case FPControlType.TimePicker:
                    {
                        if (control is FPDatePickerView)
                        {
                            FPDatePickerView fpDateTimePicker = (FPDatePickerView)(object)control;
                            fpDateTimePicker.Font = font;
                        }
                        else if (control is DateTimePicker)
                        {
                            DateTimePicker dateTimePicker = (DateTimePicker)(object)control;
                            dateTimePicker.Font = font;
                        }
                        else if (control is FPTimePickerView)
                        {
                            FPTimePickerView timePicker = (FPTimePickerView)(object)control;
                            timePicker.Font = font;
                        }
                    }
                    break;

                case FPControlType.InjuryCodePicker:
                    {
                        InjuryCodePicker injuryCodePicker = control as InjuryCodePicker;

                        if (injuryCodePicker != null)
                        {
                            injuryCodePicker.Picker.SetFont(font);
                        }
                    }

                    break;

                case FPControlType.Attachment:
                    {
                        FPAttachmentView fpAttachment = control as FPAttachmentView;

                        if (fpAttachment != null)
                        {
                            // Both the attachment's button and its picker get the font.
                            fpAttachment.Button.SetFont(font);
                            fpAttachment.Picker.SetFont(font);
                        }
                        break;
                    }

                case FPControlType.CheckBox:
                    {
                        ExtendedLabel label = GetCheckBoxControlAsLabel(control);

                        if (label != null)
                        {
                            label.LabelFont = font;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Applies vertical alignment to the text part of each control type. Date, time,
        /// attachment, match and body-area pickers ignore it. Inside a scroll wrapper, only an
        /// FPScrollView's child label is reached.
        /// </summary>
        public static void SetVerticalTextAlignment(View control, FPControlType controlType, TextAlignment textAlignment)
        {
            switch (controlType)
            {
                case FPControlType.Label:
                case FPControlType.DataLabel:
                case FPControlType.Header:
                case FPControlType.TextBox:
                case FPControlType.Button:
                case FPControlType.MultiselectDropdown:
                case FPControlType.Panel:
                    {
                        if (control is FPButtonView)
                        {
                            ( (FPButtonView)control ).VerticalTextAlignment = textAlignment;
                        }
                        else
                        {
                            ExtendedLabel extendedLabel = control as ExtendedLabel;

                            if (extendedLabel != null)
                            {
                                extendedLabel.VerticalTextAlignment = textAlignment;
                            }
                            else
                            {
                                FPScrollView fpScrollView = control as FPScrollView;

                                if (fpScrollView != null)
                                {
                                    ExtendedLabel childExtendedLabel = fpScrollView.Content as ExtendedLabel;

                                    if (childExtendedLabel != null)
                                    {
                                        childExtendedLabel.VerticalTextAlignment = textAlignment;
                                    }
                                }
                            }
                        }
                        break;
                    }

                case FPControlType.RadioButtonList:
                    {
                        FPStackLayoutView fpStackLayout = control as FPStackLayoutView;

                        if (fpStackLayout != null)
                        {
                            fpStackLayout.VerticalTextAlignment = textAlignment;
                        }

                        break;
                    }

                case FPControlType.DropDownList:
                    {
                        FPPickerView fpPickerView = control as FPPickerView;

                        if (fpPickerView != null)
                        {
                            fpPickerView.VerticalTextAlignment = textAlignment;
                        }

                        break;
                    }

                case FPControlType.PersonPicker:
                    {
                        PersonPicker personPicker = control as PersonPicker;

                        if (personPicker != null)
                        {
                            personPicker.MainButton.VerticalTextAlignment = textAlignment;
                        }

                        break;
                    }

                case FPControlType.VideoPicker:
                    {
                        VideoPicker videoPicker = control as VideoPicker;

                        if (videoPicker != null)
                        {
                            videoPicker.MainButton.VerticalTextAlignment = textAlignment;
                        }

                        break;
                    }

                case FPControlType.InjuryCodePicker:
                    {
                        InjuryCodePicker injuryCodePicker = control as InjuryCodePicker;

                        if (injuryCodePicker != null)
                        {
                            injuryCodePicker.Picker.VerticalTextAlignment = textAlignment;
                        }

                        break;
                    }

                case FPControlType.DatePicker:
                case FPControlType.TimePicker:
                case FPControlType.Attachment:
                case FPControlType.MatchPicker:
                case FPControlType.BodyAreaPicker:
                    {
                        break;
                    }

                case FPControlType.CheckBox:
                    {
                        ExtendedLabel label = GetCheckBoxControlAsLabel(control);

                        if (label != null)
                        {
                            label.VerticalTextAlignment = textAlignment;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Maps the metadata alignment and applies it to each type's text part, or to nothing for
        /// image-like types.
        /// </summary>
        public static void SetTextAlignment(FPControlType controlType, FieldLayoutHorizontalAlign horizontalAlignment, View control, PageAction pageAction)
        {
            switch (controlType)
            {
                case FPControlType.Label:
                case FPControlType.DataLabel:
                case FPControlType.Header:
                case FPControlType.TextBox:
                case FPControlType.Button:
                case FPControlType.MultiselectDropdown:
                case FPControlType.Panel:
                    {
                        // Uses GetFPView so a text view inside a ScrollView is aligned too.
                        ITextView textView = GetFPView(control);

                        if (textView != null)
                        {
                            textView.HorizontalTextAlignment = FieldLayoutHorizontalAlignToUITextAlignment(horizontalAlignment);
                        }
                    }
                    break;

                case FPControlType.RadioButtonList:
                    {
                        FPStackLayoutView fpStackLayout = control as FPStackLayoutView;

                        if (fpStackLayout != null)
                        {
                            fpStackLayout.HorizontalTextAlignment = FieldLayoutHorizontalAlignToUITextAlignment(horizontalAlignment);
                            // Radio lists and check box labels are always top-aligned, whatever
                            // the metadata says.
                            fpStackLayout.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Start; // Top Align
                        }

                        break;
                    }

                case FPControlType.DropDownList:
                    {
                        FPPickerView fpPickerView = control as FPPickerView;

                        if (fpPickerView != null)
                        {
                            fpPickerView.HorizontalTextAlignment = FieldLayoutHorizontalAlignToUITextAlignment(horizontalAlignment);
                        }
                        else
                        {
                            ExtendedLabel label = control as ExtendedLabel;

                            if (label != null)
                            {
                                label.HorizontalTextAlignment = FieldLayoutHorizontalAlignToUITextAlignment(horizontalAlignment);
                            }
                        }

                        break;
                    }

                case FPControlType.DatePicker:

                    // Tries the date picker class, then the time picker class, then a label, which
                    // is the form view mode builds.
                    if (control is FPDatePickerView)
                    {
                        FPDatePickerView fpDateTimePicker = (FPDatePickerView)(object)control;
                        fpDateTimePicker.HorizontalTextAlignment = FieldLayoutHorizontalAlignToUITextAlignment(horizontalAlignment);
                    }
                    else if (control is FPTimePickerView)
                    {
                        FPTimePickerView timePicker = (FPTimePickerView)(object)control;
                        timePicker.HorizontalTextAlignment = FieldLayoutHorizontalAlignToUITextAlignment(horizontalAlignment);
                    }
                    else
                    {
                        ExtendedLabel label = control as ExtendedLabel;

                        if (label != null)
                        {
                            label.HorizontalTextAlignment = FieldLayoutHorizontalAlignToUITextAlignment(horizontalAlignment);
                        }
                    }

                    break;

                case FPControlType.TimePicker:
                    {
                        FPTimePickerView timePicker = control as FPTimePickerView;

                        if (timePicker != null)
                        {
                            timePicker.HorizontalTextAlignment = FieldLayoutHorizontalAlignToUITextAlignment(horizontalAlignment);
                        }
                    }

                    break;

                case FPControlType.InjuryCodePicker:
                    {
                        InjuryCodePicker injuryCodePicker = control as InjuryCodePicker;

                        if (injuryCodePicker != null)
                        {
                            injuryCodePicker.Picker.HorizontalTextAlignment = FieldLayoutHorizontalAlignToUITextAlignment(horizontalAlignment);
                        }
                    }
                    break;
                case FPControlType.VideoPicker:
                case FPControlType.PersonPicker:
                    {
                        // VideoPicker and PersonPicker share a case, so the control is tried as
                        // each class in turn.
                        VideoPicker videoPicker = control as VideoPicker;

                        if (videoPicker != null)
                        {
                            videoPicker.MainButton.HorizontalTextAlignment = FieldLayoutHorizontalAlignToUITextAlignment(horizontalAlignment);
                        }
                        else
                        {
                            PersonPicker personPicker = control as PersonPicker;

                            if (personPicker != null)
                            {
                                personPicker.MainButton.HorizontalTextAlignment = FieldLayoutHorizontalAlignToUITextAlignment(horizontalAlignment);
                            }
                        }
                    }
                    break;
                case FPControlType.CheckBox:
                    {
                        ExtendedLabel label = GetCheckBoxControlAsLabel(control);

                        if (label != null)
                        {
                            label.HorizontalTextAlignment = FieldLayoutHorizontalAlignToUITextAlignment(horizontalAlignment);
                            label.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Start; // Top Align
                        }
                    }

                    break;
                case FPControlType.Attachment:
                    {
                        // Only in view mode is an Attachment an FPButtonView, as built by
                        // GetViewModelControl. In edit mode it is an FPAttachmentView and is
                        // skipped.
                        if (pageAction == PageAction.View)
                        {
                            FPButtonView buttonView = control as FPButtonView;

                            if (buttonView != null)
                            {
                                buttonView.HorizontalTextAlignment = FieldLayoutHorizontalAlignToUITextAlignment(horizontalAlignment);
                            }
                        }
                    }
                    break;

                case FPControlType.Image:
                case FPControlType.BodyAreaPicker:
                case FPControlType.MatchPicker:
                case FPControlType.SVG:
                case FPControlType.Slider:
                    break;
            }
        }

        /// <summary>
        /// Writes view-mode text into a check box label or a plain label. Other types are left
        /// alone.
        /// </summary>
        public static void SetViewModeText(FPControlType controlType, string text, View control)
        {
            switch (controlType)
            {
                case FPControlType.CheckBox:
                    {
                        // A bare CheckBox, used in table view, has no label and gets no text.
                        Xamarin.Forms.CheckBox checkBox = GetCheckBoxControlAsCheckBox(control);

                        if (checkBox != null)
                        {
                            ExtendedLabel label = GetCheckBoxControlAsLabel(control);

                            if (label != null)
                            {
                                label.Text = text;
                            }
                        }
                    }

                    break;
                case FPControlType.Label:
                    {
                        ExtendedLabel label = GetLabelFromView(control);

                        if (label != null)
                        {
                            label.Text = text;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Builds a prefilled AssessmentField from the latest stored value that LatestValueHelper
        /// finds, by control type. Returns null when there is no value, the value does not parse,
        /// or the type is not listed. Every result carries the field id and TestId FP.UnknownId.
        /// </summary>
        public static FenlaNor.AMS.Metadata.AssessmentField GetDataFieldDefaultValue(UserContextRoleMember userContextRoleMember, LayoutField layoutField, LatestValueHelper getLatestHelper, IDataAccess dal, int creatorId, int athleteId, Layout layout)
        {
            FenlaNor.AMS.Metadata.AssessmentField value = null;

            switch (layoutField.ControlType)
            {
                case FPControlType.TextBox:
                case FPControlType.MultiselectDropdown:
                    {
                        string defaultValue = LatestValueHelper.GetLatestDefaultValue(dal, userContextRoleMember, layoutField, creatorId, athleteId, getLatestHelper, layout);

                        // Text values are parsed by the field's value type. A Date, Double or
                        // Integer that does not parse gives null rather than an error. TryParse
                        // uses the current culture.
                        if (!string.IsNullOrEmpty(defaultValue))
                        {
                            switch (layoutField.ValueType)
                            {
                                case FPValueType.String:

                                    value = new FenlaNor.AMS.Metadata.AssessmentField() { StringValue = defaultValue, Id = layoutField.FieldId, TestId = FP.UnknownId };
                                    break;

                                case FPValueType.Date:
                                    {
                                        DateTime dateTimeValue;

                                        if (DateTime.TryParse(defaultValue, out dateTimeValue))
                                        {
                                            value = new FenlaNor.AMS.Metadata.AssessmentField() { DateTimeValue = dateTimeValue, Id = layoutField.FieldId, TestId = FP.UnknownId };
                                        }
                                    }

                                    break;
                                case FPValueType.Double:
                                    {
                                        double doubleValue;

                                        if (double.TryParse(defaultValue, out doubleValue))
                                        {
                                            value = new FenlaNor.AMS.Metadata.AssessmentField() { FloatValue = doubleValue, Id = layoutField.FieldId, TestId = FP.UnknownId };
                                        }
                                    }

                                    break;
                                case FPValueType.Integer:
                                    {
                                        int integerValue;

                                        if (int.TryParse(defaultValue, out integerValue))
                                        {
                                            value = new FenlaNor.AMS.Metadata.AssessmentField() { IntegerValue = integerValue, Id = layoutField.FieldId, TestId = FP.UnknownId };
                                        }
                                    }

                                    break;

                                case FPValueType.Memo:

                                    value = new FenlaNor.AMS.Metadata.AssessmentField() { StringValue = defaultValue, Id = layoutField.FieldId, TestId = FP.UnknownId };
                                    break;
                            }
                        }
                    }
                    break;

                case FPControlType.Slider:
                    {
                        double doubleValue;

                        if (double.TryParse(LatestValueHelper.GetLatestDefaultValue(dal, userContextRoleMember, layoutField, creatorId, athleteId, getLatestHelper, layout), out doubleValue))
                        {
                            value = new FenlaNor.AMS.Metadata.AssessmentField() { FloatValue = doubleValue, Id = layoutField.FieldId, TestId = FP.UnknownId };
                        }
                    }

                    break;
                case FPControlType.CheckBox:
                    // A CheckBox always yields a field, because the boolean helper returns a plain
                    // value with no unknown marker.
                    value = new FenlaNor.AMS.Metadata.AssessmentField() { BooleanValue = LatestValueHelper.GetLatestDefaultBooleanValue(dal, userContextRoleMember, layoutField, creatorId, athleteId, getLatestHelper, layout), Id = layoutField.FieldId, TestId = FP.UnknownId };
                    break;

                case FPControlType.DatePicker:
                    {
                        DateTime dateTimeValue = LatestValueHelper.GetLatestDefaultDateTimeValue(dal, userContextRoleMember, layoutField, creatorId, athleteId, getLatestHelper, layout);

                        // FP.UnknownDate marks no stored date, so no field is made.
                        if (dateTimeValue != DalneTor.Core.FP.UnknownDate)
                        {
                            value = new FenlaNor.AMS.Metadata.AssessmentField() { DateTimeValue = dateTimeValue, Id = layoutField.FieldId, TestId = FP.UnknownId };
                        }

                        break;
                    }

                case FPControlType.TimePicker:
                    {
                        DateTime dateTimeValue = LatestValueHelper.GetLatestDefaultDateTimeValue(dal, userContextRoleMember, layoutField, creatorId, athleteId, getLatestHelper, layout);

                        if (dateTimeValue != DalneTor.Core.FP.UnknownDate)
                        {
                            value = new FenlaNor.AMS.Metadata.AssessmentField() { DateTimeValue = dateTimeValue, Id = layoutField.FieldId, TestId = FP.UnknownId };
                        }

                        break;
                    }

                case FPControlType.DropDownList:
                    {
                        // NOTE: Currently only entity types can be local lists, so the default values that lookup in the database entities are the only lists that need populating.

                        int integerValue = LatestValueHelper.GetLatestDefaultEntityValue(dal, userContextRoleMember, layoutField, creatorId, athleteId, getLatestHelper, layout);

                        // FP.UnknownId marks no stored entity, so no field is made. The pickers
                        // and lists below follow the same rule.
                        if (integerValue != FP.UnknownId)
                        {
                            value = new FenlaNor.AMS.Metadata.AssessmentField() { IntegerValue = integerValue, Id = layoutField.FieldId, TestId = FP.UnknownId };
                        }

                        break;
                    }

                case FPControlType.MatchPicker:
                    {
                        int integerValue = LatestValueHelper.GetLatestDefaultEntityValue(dal, userContextRoleMember, layoutField, creatorId, athleteId, getLatestHelper, layout);

                        if (integerValue != FP.UnknownId)
                        {
                            value = new FenlaNor.AMS.Metadata.AssessmentField() { IntegerValue = integerValue, Id = layoutField.FieldId, TestId = FP.UnknownId };
                        }
                        break;
                    }

                case FPControlType.PersonPicker:
                    {
                        int integerValue = LatestValueHelper.GetLatestDefaultEntityValue(dal, userContextRoleMember, layoutField, creatorId, athleteId, getLatestHelper, layout);

                        if (integerValue != FP.UnknownId)
                        {
                            value = new FenlaNor.AMS.Metadata.AssessmentField() { IntegerValue = integerValue, Id = layoutField.FieldId, TestId = FP.UnknownId };
                        }

                        break;
                    }

                case FPControlType.VideoPicker:
                    {
                        int integerValue = LatestValueHelper.GetLatestDefaultEntityValue(dal, userContextRoleMember, layoutField, creatorId, athleteId, getLatestHelper, layout);

                        if (integerValue != FP.UnknownId)
                        {
                            value = new FenlaNor.AMS.Metadata.AssessmentField() { IntegerValue = integerValue, Id = layoutField.FieldId, TestId = FP.UnknownId };
                        }

                        break;
                    }

                case FPControlType.InjuryCodePicker:
                    {
                        int integerValue = LatestValueHelper.GetLatestDefaultEntityValue(dal, userContextRoleMember, layoutField, creatorId, athleteId, getLatestHelper, layout);

                        if (integerValue != FP.UnknownId)
                        {
                            value = new FenlaNor.AMS.Metadata.AssessmentField() { IntegerValue = integerValue, Id = layoutField.FieldId, TestId = FP.UnknownId };
                        }

                        break;
                    }

                case FPControlType.RadioButtonList:
                    {
                        int integerValue = LatestValueHelper.GetLatestDefaultEntityValue(dal, userContextRoleMember, layoutField, creatorId, athleteId, getLatestHelper, layout);

                        if (integerValue != FP.UnknownId)
                        {
                            value = new FenlaNor.AMS.Metadata.AssessmentField() { IntegerValue = integerValue, Id = layoutField.FieldId, TestId = FP.UnknownId };
                        }
                    }

                    break;
            }

            return value;
        }

        /// <summary>
        /// Sets the fixed text of display-only fields from DefaultStringValue. DataLabel is not
        /// covered here; its text comes only from SetValue.
        /// </summary>
        public static void SetNonDataFieldDefaultValue(LayoutField layoutField, View control)
        {
            switch (layoutField.ControlType)
            {
                case FPControlType.CheckBox:
                    {
                        ExtendedLabel label = GetCheckBoxControlAsLabel(control);

                        if (label != null)
                        {
                            label.Text = layoutField.DefaultStringValue;
                        }
                    }

                    break;
                case FPControlType.Label:
                case FPControlType.Header:
                case FPControlType.Button:
                case FPControlType.Panel:
                    {
                        if (RenderAsButton(layoutField))
                        {
                            Button button = control as Button;

                            if (button != null)
                            {
                                button.Text = layoutField.DefaultStringValue;
                            }
                        }
                        else
                        {
                            ExtendedLabel label = GetLabelFromView(control);

                            if (label != null)
                            {
                                label.Text = layoutField.DefaultStringValue;
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// With dark mode supported, a fully transparent colour is skipped so the theme text colour
        /// from GetControl or CreateLabel stays. Without dark mode support the colour is always
        /// applied, even if transparent.
        /// </summary>
        public static void SetForeColor(FPControlType controlType, View view, Xamarin.Forms.Color color, DarkModeOptions options)
        {
            if (!options.IsDarkModeSupported || color.GetAlpha() != 0.0)
            {
                switch (controlType)
                {
                    case FPControlType.DataLabel:
                    case FPControlType.Header:
                    case FPControlType.Label:
                    case FPControlType.TextBox:
                    case FPControlType.Button:
                    case FPControlType.MultiselectDropdown:
                    case FPControlType.Panel:
                        {
                            ITextView textView = GetFPView(view);

                            if (textView != null)
                            {
                                textView.TextColor = color;
                            }
                        }

                        break;

                    // Dropdowns, sliders and injury code pickers, and any type not listed, take no
                    // text colour here.
                    case FPControlType.DropDownList:
                        break;
                    case FPControlType.PersonPicker:
                        {
                            PersonPicker personPicker = view as PersonPicker;

                            if (personPicker != null)
                            {
                                personPicker.MainButton.TextColor = color;
                            }
                        }

                        break;
                    case FPControlType.VideoPicker:
                        {
                            VideoPicker videoPicker = view as VideoPicker;

                            if (videoPicker != null)
                            {
                                videoPicker.MainButton.TextColor = color;
                            }
                        }

                        break;
                    case FPControlType.MatchPicker:
                        {
                            MatchPicker matchPicker = view as MatchPicker;

                            if (matchPicker != null)
                            {
                                matchPicker.Label.TextColor = color;
                                matchPicker.Button.TextColor = color;
                            }
                        }

                        break;
                    case FPControlType.Attachment:
                        {
                            FPAttachmentView attachmentView = view as FPAttachmentView;

                            if (attachmentView != null)
                            {
                                // Only the attachment's button is coloured; its picker keeps its
                                // own colour.
                                attachmentView.Button.TextColor = color;
                            }
                        }

                        break;
                    case FPControlType.DatePicker:
                    case FPControlType.TimePicker:

                        if (view is FPDatePickerView)
                        {
                            FPDatePickerView fpDateTimePicker = (FPDatePickerView)(object)view;
                            fpDateTimePicker.TextColor = color;
                        }
                        else if (view is DateTimePicker)
                        {
                            DateTimePicker dateTimePicker = (DateTimePicker)(object)view;
                            dateTimePicker.TextColor = color;
                        }
                        else if (view is FPTimePickerView)
                        {
                            FPTimePickerView timePicker = (FPTimePickerView)(object)view;
                            timePicker.TextColor = color;
                        }
                        break;

                    case FPControlType.Slider:
                        break;
                    case FPControlType.InjuryCodePicker:
                        break;

                    case FPControlType.CheckBox:
                        {
                            ExtendedLabel label = GetCheckBoxControlAsLabel(view);

                            if (label != null)
                            {
                                label.TextColor = color;
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Passes the flag to the accessibility service for text-bearing types. Composite pickers,
        /// images, sliders and SVGs are not changed.
        /// </summary>
        public static void SetFontAutoScalingEnabled(FPControlType controlType, View view, bool fontAutoScalingEnabled)
        {
            switch (controlType)
            {
                case FPControlType.DataLabel:
                case FPControlType.Header:
                case FPControlType.Label:
                case FPControlType.TextBox:
                case FPControlType.Button:
                case FPControlType.DropDownList:
                case FPControlType.RadioButtonList:
                case FPControlType.FilePicker:
                case FPControlType.DatePicker:
                case FPControlType.TimePicker:
                case FPControlType.Attachment:
                case FPControlType.CheckBox:
                case FPControlType.Panel:
                case FPControlType.MultiselectDropdown:
                    {
                        Resolver.Resolve<IFPAccessibilityProperties>().SetFontAutoScalingEnabled(view, fontAutoScalingEnabled);
                        break;
                    }
            }
        }

        /// <summary>
        /// Same transparency rule as SetForeColor, applied to whatever view is given, which is
        /// usually the Border.
        /// </summary>
        public static void SetBackgroundColor(View view, Color color, DarkModeOptions options)
        {
            if (!options.IsDarkModeSupported || color.GetAlpha() != 0.0)
            {
                view.BackgroundColor = color;
            }
        }

        /// <summary>
        /// Screen size over layout size; for example, 768 over 1024 gives 0.75. The int divisor is
        /// promoted to double, so a zero layout size gives infinity or NaN rather than an
        /// exception.
        /// </summary>
        public static double GetScale(double viewDim, int layoutDim)
        {
            double result = viewDim / layoutDim;

            return result;
        }

        /// <summary>
        /// Places a view from layout coordinates scaled per axis. On platforms other than UWP the
        /// bounds are absolute; on UWP they go through SetFrame2 as proportions of the page.
        /// </summary>
        public static void SetFrameViewMode(int left, int top, int width, int height, View view, double horizontalScale, double verticalScale, double pageWidth, double pageHeight)
        {
            if (view == null)
            {
                LayoutRenderer.ControlNotFound();
            }
            else
            {
                if (FixedFrameOnly())
                {
                    Xamarin.Forms.AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.None);

                    // Example: left 100, top 50 and size 200 by 40, with scales 0.5 and 0.75, give
                    // bounds of 50, 37.5, 100 and 30.
                    double x = left * horizontalScale;
                    double y = top * verticalScale;
                    double viewWidth = width * horizontalScale;
                    double viewHeight = height * verticalScale;

                    Xamarin.Forms.AbsoluteLayout.SetLayoutBounds(view, new Rectangle(x, y, viewWidth, viewHeight));
                }
                else
                {
                    SetFrame2(left, top, width, height, view, pageWidth, pageHeight, horizontalScale, verticalScale);
                }
            }
        }

        /// <summary>
        /// Returns true on every platform except UWP. The device service is resolved on each call.
        /// </summary>
        public static bool FixedFrameOnly()
        {
            bool result = true;

            IFPDevice d = Resolver.Resolve<IFPDevice>();

            if (d.RuntimePlatform == d.UWP)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Same placement as SetFrameViewMode, but with no null check and no ControlNotFound
        /// report.
        /// </summary>
        public static void SetFrame(int left, int top, int width, int height, View view, double pageWidth, double pageHeight, double horizontalScale, double verticalScale)
        {
            if (FixedFrameOnly())
            {
                Xamarin.Forms.AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.None);

                double x = left * horizontalScale;
                double y = top * verticalScale;
                double viewWidth = width * horizontalScale;
                double viewHeight = height * verticalScale;

                Xamarin.Forms.AbsoluteLayout.SetLayoutBounds(view, new Rectangle(x, y, viewWidth, viewHeight));
            }
            else
            {
                SetFrame2(left, top, width, height, view, pageWidth, pageHeight, horizontalScale, verticalScale);
            }
        }

        /// <summary>
        /// Converts an absolute frame into AbsoluteLayout proportional bounds. Proportional width
        /// and height are plain fractions of the page, but a proportional X places the child at X
        /// times the free space (page minus child), hence the division by that difference.
        /// </summary>
        private static void SetFrame2(int left, int top, int width, int height, View view, double pageWidth, double pageHeight, double horizontalScale, double verticalScale)
        {
            Xamarin.Forms.AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.All);

            double x = left * horizontalScale;
            double y = top * verticalScale;
            double viewWidth = width * horizontalScale;
            double viewHeight = height * verticalScale;

            double newWidth = viewWidth / pageWidth;
            double newHeight = viewHeight / pageHeight;

            double newLeft = 0;
            double newTop = 0;

            if (pageWidth - viewWidth != 0)
            {
                // Example: page 1000, child 200 and x 400 give 400 / 800 = 0.5, which
                // AbsoluteLayout maps back to 0.5 × 800 = 400. A child as wide as the page keeps
                // 0, its only possible position.
                newLeft = (x / (pageWidth - viewWidth));
            }

            if (pageHeight - viewHeight != 0)
            {
                newTop = (y / (pageHeight - viewHeight));
            }

            Xamarin.Forms.AbsoluteLayout.SetLayoutBounds(view, new Rectangle(newLeft, newTop, newWidth, newHeight));
        }

        /// <summary>
        /// Any field with a navigation formula, and every Button, Panel or Header, is
        /// drawn as a button, whatever its label style.
        /// </summary>
        private static bool RenderAsButton(LayoutField layoutField)
        {
            return !string.IsNullOrEmpty(layoutField.GoToFormula) || layoutField.ControlType == FPControlType.Button || layoutField.ControlType == FPControlType.Panel || layoutField.ControlType == FPControlType.Header;
        }

        /// <summary>
        /// Creates a CachedImage that fills its parent proportionally and crops to fill. It loads
        /// from path through the same converter binding as SetImageSource. An empty path gives
        /// null.
        /// </summary>
        public static FFImageLoading.Forms.CachedImage GetImage(string path, PreferencesHelper prefs)
        {
            FFImageLoading.Forms.CachedImage result = null;

            if (!string.IsNullOrEmpty(path))
            {
                FFImageLoading.Forms.CachedImage image = new FFImageLoading.Forms.CachedImage();
                image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding() { Path = ".", Converter = new StoredFileIdToImageSourceConverter() });
                image.BindingContext = path;
                image.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                image.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                image.Aspect = Xamarin.Forms.Aspect.AspectFill;
                Xamarin.Forms.AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
                Xamarin.Forms.AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0, 0, 1, 1));

                result = image;
            }

            return result;
        }

        /// <summary>
        /// Reads the file at path through EncryptedFileManager and wraps the bytes. An empty path,
        /// null prefs, or null or empty bytes give null.
        /// </summary>
        public static ImageSource GetImageSource(string path, PreferencesHelper prefs)
        {
            ImageSource result = null;

            if (!string.IsNullOrEmpty(path))
            {
                IFPFileStorage fileStorage = IFPFileStorageFactory.Get();

                if (prefs != null)
                {
                    byte[] bytes = EncryptedFileManager.GetBytes(fileStorage, prefs, path);

                    if (bytes != null)
                    {
                        if (bytes.Length > 0)
                        {
                            // The factory makes a new MemoryStream each time the source is opened,
                            // so the image can be loaded more than once from the same bytes.
                            result = ImageSource.FromStream(() => new MemoryStream(bytes));
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Only CheckBox, Image, FilePicker and Attachment keep their type in view mode. Every
        /// other type, including DropDownList and TextBox, becomes Label.
        /// </summary>
        public static FPControlType GetViewModeControlType(FPControlType controlType)
        {
            FPControlType result = FPControlType.Label;

            switch (controlType)
            {
                case FPControlType.CheckBox:
                case FPControlType.Image:
                case FPControlType.FilePicker:
                case FPControlType.Attachment:
                    result = controlType;
                    break;
            }

            return result;
        }

        private static void SetLineBreakMode(LayoutField layoutField)
        {
            switch (layoutField.ControlType)
            {
                case FPControlType.Label:
                case FPControlType.DataLabel:
                case FPControlType.Header:
                case FPControlType.Attachment:
                case FPControlType.Button:

                    break;
            }
        }
        /// <summary>
        /// Finds the CheckBox in either form GetControl builds: inside a CheckBoxWithLabel, or bare
        /// in table view. Gives null for anything else.
        /// </summary>
        public static Xamarin.Forms.CheckBox GetCheckBoxControlAsCheckBox(View view)
        {
            Xamarin.Forms.CheckBox result = null;
            CheckBoxWithLabel checkBoxWithLabel = view as CheckBoxWithLabel;

            if (checkBoxWithLabel != null)
            {
                result = checkBoxWithLabel.CheckBox;
            }
            else
            {
                Xamarin.Forms.CheckBox checkBox = view as Xamarin.Forms.CheckBox;

                if (checkBox != null)
                {
                    result = checkBox;
                }
            }

            return result;
        }

        /// <summary>
        /// Only the labelled form has a label; a bare CheckBox gives null.
        /// </summary>
        private static ExtendedLabel GetCheckBoxControlAsLabel(View view)
        {
            ExtendedLabel result = null;
            CheckBoxWithLabel checkBoxWithLabel = view as CheckBoxWithLabel;

            if (checkBoxWithLabel != null)
            {
                result = checkBoxWithLabel.Label;
            }

            return result;
        }

        /// <summary>
        /// Builds the view-mode control. It never returns null, because unlisted types fall back to
        /// a label.
        /// </summary>
        private static Border GetViewModelControl(LayoutField layoutField, DarkModeOptions options, LayoutRenderMode layoutRenderMode)
        {
            View control;

            switch (layoutField.ControlType)
            {
                case FPControlType.CheckBox:
                    {
                        if (layoutRenderMode == LayoutRenderMode.TableView)
                        {
                            control = new Xamarin.Forms.CheckBox();
                        }
                        else
                        {
                            control = new CheckBoxWithLabel();
                        }
                    }
                    break;
                case FPControlType.Image:
                    control = new FFImageLoading.Forms.CachedImage();
                    break;
                case FPControlType.FilePicker:
                case FPControlType.Attachment:
                    control = new FPButtonView();
                    break;

                case FPControlType.TextBox:
                    // A tall text box shows wrapped text and a short one truncates at the end;
                    // neither is scrollable in view mode.
                    control = CreateLabel(false, RenderTextBoxAsTextView(layoutField) ? Xamarin.Forms.LineBreakMode.WordWrap : Xamarin.Forms.LineBreakMode.TailTruncation);
                    break;

                default:
                    control = CreateLabel(false, options);
                    break;
            }

            return new Border() { Content = control };
        }

        /// <summary>
        /// Returns null for control types with no editor here, such as WebLink or RemoteLookupControl,
        /// and callers must allow for that.
        /// </summary>
        private static Border GetControl(LayoutField layoutField, DarkModeOptions options, LayoutRenderMode layoutRenderMode)
        {
            View control = null;

            switch (layoutField.ControlType)
            {
                case FPControlType.Label:
                case FPControlType.DataLabel:
                case FPControlType.Header:
                case FPControlType.Button:
                case FPControlType.MultiselectDropdown:
                case FPControlType.Panel:
                    {
                        // Buttons are checked first, so any label-like field with a navigation
                        // formula becomes a tappable button.
                        if (RenderAsButton(layoutField))
                        {
                            FPButtonView fpButtonView = new FPButtonView()
                            {
                                Padding = new Thickness(0),
                                LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap,
                                BackgroundColor = Xamarin.Forms.Color.Transparent,
                                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Start //Top Align.
                            };

                            if (options.IsDarkModeSupported)
                            {
                                // With dark mode support the button text is black in the light
                                // theme and white in the dark theme, until SetForeColor sets a
                                // visible colour.
                                fpButtonView.SetAppThemeColor(Button.TextColorProperty, Xamarin.Forms.Color.Black, Xamarin.Forms.Color.White);
                            }

                            control = fpButtonView;
                        }
                        else
                        {
                            // RenderTextBoxAsTextView serves as the height test for labels too, so
                            // a tall label area gets a scrollable label.
                            control = CreateLabel(RenderTextBoxAsTextView(layoutField), options);
                        }
                    }

                    break;

                case FPControlType.Slider:
                    control = new FPSlider();
                    break;

                case FPControlType.CheckBox:
                    {
                        if (layoutRenderMode == LayoutRenderMode.TableView)
                        {
                            control = new Xamarin.Forms.CheckBox();
                        }
                        else
                        {
                            control = new CheckBoxWithLabel();
                        }

                        break;
                    }

                case FPControlType.Image:
                    control = new FFImageLoading.Forms.CachedImage();
                    break;

                case FPControlType.TextBox:
                    {
                        if (RenderTextBoxAsTextView(layoutField))
                        {
                            FPEditorView fpEditor = new FPEditorView()
                            {
                                BorderColor = Color.Gray,
                                BorderThickness = new Thickness(1)
                            };

                            if (options.IsDarkModeSupported)
                            {
                                // The light theme keeps a white box, and the dark theme uses the
                                // renderer's dark cell colour.
                                fpEditor.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.White, LayoutRenderer.CellDarkBackgroundColor);
                            }

                            // Integer and Double fields get a numeric keyboard; the text itself is
                            // not checked here.
                            if (layoutField.ValueType == FPValueType.Integer || layoutField.ValueType == FPValueType.Double)
                            {
                                fpEditor.Keyboard = Keyboard.Numeric;
                            }

                            control = fpEditor;
                        }
                        else
                        {
                            FPEntryView fpEntry = new FPEntryView()
                            {
                                BorderColor = Color.Gray,
                                BorderThickness = new Thickness(1)
                            };

                            if (options.IsDarkModeSupported)
                            {
                                fpEntry.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.White, LayoutRenderer.CellDarkBackgroundColor);
                            }

                            if (layoutField.ValueType == FPValueType.Integer || layoutField.ValueType == FPValueType.Double)
                            {
                                fpEntry.Keyboard = Keyboard.Numeric;
                            }

                            control = fpEntry;
                        }
                    }

                    break;

                case FPControlType.DropDownList:
                    {
                        FPPickerView picker = new FPPickerView()
                        {
                            BorderColor = Color.Gray,
                            BorderWidth = 1,
                            Padding = new Thickness(2) //Picker padding.
                        };

                        control = picker;
                        break;
                    }

                case FPControlType.PersonPicker:
                    control = new PersonPicker();
                    break;

                case FPControlType.VideoPicker:
                    control = new VideoPicker();
                    break;

                case FPControlType.InjuryCodePicker:
                    {
                        InjuryCodePicker injuryCodePicker = new InjuryCodePicker();
                        injuryCodePicker.Picker.BorderWidth = 1;
                        injuryCodePicker.Picker.BorderColor = Color.Gray;
                        injuryCodePicker.Picker.Padding = new Thickness(2);
                        control = injuryCodePicker;
                    }

                    break;

                case FPControlType.BodyAreaPicker:

                    control = new FPNewBodyAreaPickerView(new FPBodyAreaPickerView(BodySide.Front), new FPBodyAreaPickerView(BodySide.Back));
                    break;

                case FPControlType.DatePicker:
                case FPControlType.TimePicker:
                    {
                        // DateTimeEntryStyle takes priority over the control type, and only an
                        // unlisted style falls back to the type. For example, a TimePicker field
                        // with style Date gets a date picker.
                        switch (layoutField.DateTimeEntryStyle)
                        {
                            case DateTimeEntryStyle.Date:
                                control = new FPDatePickerView() { AllowNull = true };
                                break;

                            case DateTimeEntryStyle.Time:
                                control = new FPTimePickerView() { AllowNull = true };
                                break;

                            case DateTimeEntryStyle.DateAndTime:
                                control = new DateTimePicker() { AllowNull = true };
                                break;

                            default:
                                {
                                    if (layoutField.ControlType == FPControlType.DatePicker)
                                    {
                                        control = new FPDatePickerView() { AllowNull = true };
                                    }
                                    else if (layoutField.ControlType == FPControlType.TimePicker)
                                    {
                                        control = new FPTimePickerView() { AllowNull = true };
                                    }
                                }
                                break;
                        }
                    }

                    break;
                case FPControlType.RadioButtonList:
                    {
                        // Converters style each item from its ListControlValue state. The
                        // orientation is vertical only for Vertical; any other direction is
                        // horizontal.
                        control = new FPStackLayoutView()
                        {
                            BackgroundColorConverter = new ListControlValueBackgroundColorConverter(),
                            ForegroundColorConverter = new ListControlValueForegroundColorConverter(),
                            SelectedBackgroundColorConverter = new ListControlValueSelectedBackgroundColorConverter(),
                            SelectedForegroundColorConverter = new ListControlValueSelectedForegroundColorConverter(),
                            TextConverter = new ListControlValueTextConverter(),

                            Orientation = layoutField.RadioListOrientation == FPRepeatDirection.Vertical ? StackOrientation.Vertical : StackOrientation.Horizontal,

                            BorderColor = Color.Gray,
                            BorderWidth = 1,

                            ButtonMargin = new Thickness(2) //This is controlling the spacing between controls
                        };

                        break;
                    }

                case FPControlType.Attachment:
                    // CommandParameter starts at FP.UnknownId, so GetTypedValue returns null until
                    // a file is picked or an id is set.
                    control = new FPAttachmentView() { CommandParameter = FP.UnknownId };
                    break;

                case FPControlType.FilePicker:
                    control = new FPButtonView() { CommandParameter = FP.UnknownId };
                    break;

                case FPControlType.MatchPicker:
                    control = new MatchPicker();
                    break;

                case FPControlType.SVG:
                    {
                        // Size, elements and aspect all come from the settings parsed out of
                        // DefaultStringValue.
                        SvgSettings settings = LayoutHelper.CreateSVGSettings(layoutField.DefaultStringValue);

                        control = new SVGRenderer()
                        {
                            Size = new Xamarin.Forms.Size(settings.Width, settings.Height),
                            Definition = settings.Elements,
                            Aspect = settings.Aspect
                        };

                        break;
                    }
            }

            if (control == null)
            {
                return null;
            }

            return new Border() { Content = control };
        }

        /// <summary>
        /// Typing + at the end of the text moves focus forward and - moves it back, through
        /// KeyboardNavigationHelper. Empty text does nothing, and the typed character stays in the
        /// text.
        /// </summary>
        private static void Temp_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue.Length > 0)
            {
                if (e.NewTextValue.Last().Equals('+'))
                {
                    KeyboardNavigationHelper.Navigate(true, sender as VisualElement);
                }
                else if (e.NewTextValue.Last().Equals('-'))
                {
                    KeyboardNavigationHelper.Navigate(false, sender as VisualElement);
                }
            }
        }

        /// <summary>
        /// Flattens an SVG element tree depth-first, each parent before its children. Example: A
        /// with children B (which has child C) and D gives A, B, C, D. The recursion depth equals
        /// the tree depth.
        /// </summary>
        public static IList<SvgElement> GetAllElements(IEnumerable<SvgElement> elements)
        {
            List<SvgElement> result = new List<SvgElement>();

            foreach (SvgElement element in elements)
            {
                result.Add(element);
                result.AddRange(GetAllElements(element.Children));
            }

            return result;
        }

        /// <summary>
        /// Stores a formula result on the SVG control, keyed first by field option name and then by
        /// formula type, and redraws the control.
        /// </summary>
        public static void SetSVGColor(SVGRenderer control, FormulaResult result)
        {
            IList<SvgElement> elements = GetAllElements(control.Definition);

            Dictionary<FormulaType, FormulaResult> dictionary;

            // Creates the inner map the first time an option name is seen.
            if (!control.FormulaResults.TryGetValue(result.FieldOptionName, out dictionary))
            {
                control.FormulaResults[result.FieldOptionName] = dictionary = new Dictionary<FormulaType, FormulaResult>();
            }

            // A later result of the same formula type for the same option replaces the earlier
            // one.
            control.FormulaResults[result.FieldOptionName][result.FormulaType] = result;

            control.Redraw();
        }

        /// <summary>
        /// Chooses between multi-line and single-line forms by the inner height: height minus top
        /// and bottom padding and border widths, in layout units before scaling. Date fields are
        /// always single-line.
        /// </summary>
        public static bool RenderTextBoxAsTextView(LayoutField layoutField)
        {
            bool result = false;

            // Example: height 50 with padding 2 and 2 and borders 1 and 1 gives 44, so multi-line.
            // Height 40 with padding 3 and 3 and the same borders gives 32, so single-line.
            if (layoutField.ValueType != FPValueType.Date && layoutField.Height - layoutField.PaddingTop - layoutField.PaddingBottom - layoutField.BorderWidthTop - layoutField.BorderWidthBottom >= 35)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Only Label and DataLabel are affected. A label wrapped in a ScrollView is not looked
        /// into.
        /// </summary>
        public static void SetLineBreakMode(FPControlType controlType, Xamarin.Forms.LineBreakMode mode, View view)
        {
            switch (controlType)
            {
                case FPControlType.Label:
                case FPControlType.DataLabel:
                    {
                        ExtendedLabel extendedLabel = view as ExtendedLabel;

                        if (extendedLabel != null)
                        {
                            extendedLabel.LineBreakMode = mode;
                        }
                        else
                        {
                            FPButtonView buttonView = view as FPButtonView;

                            if (buttonView != null)
                            {
                                buttonView.LineBreakMode = mode;
                            }
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Builds a label, wrapped in a ScrollView when scrollable. The mode passed in decides line
        /// breaking in both forms.
        /// </summary>
        private static Xamarin.Forms.View CreateLabel(bool scrollable, Xamarin.Forms.LineBreakMode lineBreakMode)
        {
            if (scrollable)
            {
                Xamarin.Forms.ScrollView scrollView = new ScrollView();

                ExtendedLabel control = new ExtendedLabel() { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap, VerticalTextAlignment = Xamarin.Forms.TextAlignment.Start, };

                // Overrides the WordWrap from the initializer with the caller's mode.
                control.LineBreakMode = lineBreakMode;

                scrollView.Content = control;

                return scrollView;
            }
            else
            {
                return new ExtendedLabel() { LineBreakMode = lineBreakMode };
            }
        }

        /// <summary>
        /// Builds the same two forms with no mode parameter; the scrollable form wraps words. With
        /// dark mode support the default text colour follows the theme, black on light and white on
        /// dark, until SetForeColor sets a visible colour.
        /// </summary>
        private static View CreateLabel(bool scrollable, DarkModeOptions options)

        {
            if (scrollable)
            {
                ScrollView scrollView = new ScrollView();

                ExtendedLabel control = new ExtendedLabel() { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap, VerticalTextAlignment = Xamarin.Forms.TextAlignment.Start };

                if (options.IsDarkModeSupported)
                {
                    control.SetAppThemeColor(ExtendedLabel.TextColorProperty, Color.Black, Color.White);
                }

                scrollView.Content = control;

                return scrollView;
            }

            ExtendedLabel result = new ExtendedLabel();

            if (options.IsDarkModeSupported)
            {
                // NOTE: Sets default text color.

                result.SetAppThemeColor(ExtendedLabel.TextColorProperty, Color.Black, Color.White);
            }

            return result;
        }

        /// <summary>
        /// Returns null when the control is not an FPButtonView, for example the FPAttachmentView
        /// used for Attachment.
        /// </summary>
        public static FPButtonView GetButton(Xamarin.Forms.View control)
        {
            FPButtonView result = control as FPButtonView;
            return result;
        }

        /// <summary>
        /// Resolved when a LayoutBuilder instance is constructed. The static methods resolve their
        /// own service instead.
        /// </summary>
        private IFPAccessibilityProperties _accessibilityProperties = Resolver.Resolve<IFPAccessibilityProperties>();
    }
}
