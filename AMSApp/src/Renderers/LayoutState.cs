/*
 * Shows one page of a multi-page wizard inside an AbsoluteLayout and keeps that page's field
 * views, keyed by field id. GoToPage reads the current page's control values into the model, then
 * clears the page (keeping the background image when the next page uses the same one). It builds
 * the destination's field views, restores stored values and hooks every control's change event to
 * the shared LayoutEventHandler. Formula results come back through SetFormulaResultsAsync: go-to
 * results may switch the page first, then the rest resize, move, fill, colour, show or hide views
 * on the current page. The value getters merge what is on screen with what the model stores, and
 * the screen wins for a matching field and layout id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using FFImageLoading.Forms;
using AMSApp.Helpers;
using AMSApp.ViewModels;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.Renderers;

public partial class LayoutState
{
    /// <summary>
    /// Field views of the page on display, keyed by LayoutField.FieldId by SetState.
    /// ClearCurrentPage replaces the whole dictionary rather than emptying it, so a reference held
    /// from before a page change still points to the old page's entries.
    /// </summary>
    public Dictionary<int, LayoutFieldView> LayoutFieldViewsDictionary { get; set; }

    public IList<LayoutFieldView> GetLayoutFieldViews()
    {
        return LayoutFieldViewsDictionary.Select(x => x.Value).ToList();
    }

    /// <summary>
    /// Narrows the page's views to those whose control type LayoutField treats as a data-entry
    /// field; only these are read back as values.
    /// </summary>
    public IList<LayoutFieldView> GetLayoutFieldDataViews()
    {
        return GetLayoutFieldViews().Where(x => LayoutField.ControlTypeIsDataEntryField(x.LayoutField.ControlType)).ToList();
    }


    /// <summary>
    /// Container of the page on display. It is created once, on the first GoToPage, then reused for
    /// every later page and attached to the root by SetState.
    /// </summary>
    public AbsoluteLayout CurrentLayoutView { get; set; }

    /// <summary>
    /// Background image that ClearCurrentPage can leave in place when the next page has the same
    /// BackgroundImage, so it need not be loaded again.
    /// </summary>
    public CachedImage CurrentLayoutBackgroundImage { get; set; }

    /// <summary>
    /// One handler object for the state's whole life: every control hooked by SetEventHandler
    /// raises its events on this instance.
    /// </summary>
    public LayoutEventHandler LayoutEventHandler { get; set; }  

    /// <summary>
    /// Starts with no page: CurrentLayoutView and CurrentLayoutBackgroundImage are null, so the
    /// first GoToPage builds a new layout view and always loads the background image.
    /// </summary>
    public LayoutState()
    {
        LayoutFieldViewsDictionary = new Dictionary<int, LayoutFieldView>();
        LayoutEventHandler = new LayoutEventHandler();
    }

    /// <summary>
    /// Switches the wizard to the layout with the given id. An unknown id leaves the page as it is,
    /// but the current values are still saved into the model first. The width and height are passed
    /// to LayoutBuilder when the field views are built.
    /// </summary>
    public static void GoToPage(WizardModel model, LayoutState state, AbsoluteLayout root, int layoutId, int width, int height)
    {
        // Must come before ClearCurrentPage, which swaps the dictionary for an empty one; read
        // afterwards, there would be no values left to save.
        var updatedField = state.GetAllCurrentLayoutFieldValues(model);
        model.SetValues(updatedField);

        var layout = model.WizardLayouts.Where(x => x.LayoutId == layoutId).FirstOrDefault();
        if(layout != null)
        {
            // Checked before ClearCurrentPage sets CurrentLayoutId to FP.UnknownId. The image is
            // kept only if the old and new layouts name the same background and an image is
            // already on screen. On the first page the stored image is null, so it is always
            // loaded.
            bool changeBackgroundImage = true;
            if (model.CurrentLayout.BackgroundImage == layout.BackgroundImage && state.CurrentLayoutBackgroundImage != null)
            {
                changeBackgroundImage = false;
            }
            // With changeBackgroundImage false, every child except the background image is
            // removed.
            state.ClearCurrentPage(model, changeBackgroundImage);
            var layoutView = state.CurrentLayoutView;
            // Null only before the first page. After that the same container is reused, and only
            // its background colour is refreshed for the new layout.
            if (layoutView == null)
            {
                layoutView = LayoutBuilder.GetLayoutView(layout, LayoutBuilder.DefaultDarkModeOptions);
            }
            else
            {
                Color layoutBackgroundColor = LayoutBuilder.GetLayoutBackgroundColor(layout, LayoutBuilder.DefaultDarkModeOptions);
                // When dark mode is supported, a fully transparent colour (alpha 0) is not
                // applied, so the previous background colour stays. Without dark mode support, any
                // colour is applied, transparent ones included.
                if (LayoutBuilder.DefaultDarkModeOptions.IsDarkModeSupported == false || layoutBackgroundColor.GetAlpha() != 0)
                {
                    layoutView.BackgroundColor = layoutBackgroundColor;
                }
            }
            
            // The image is added before SetState adds the field views, so it sits under them in
            // the child order.
            if (changeBackgroundImage)
            {
                var backgroundImage = model.ImageResolver.GetImagePathFromStoredFileId(layout.BackgroundImage);
                if (!String.IsNullOrEmpty(backgroundImage))
                {
                    var cachedImage = LayoutBuilder.GetImage(backgroundImage, model.DALContainer.Preferences);
                    if (cachedImage != null)
                    {
                        // Takes the decorative background out of the accessibility tree so screen
                        // readers skip it.
                        cachedImage.SetValue(
                        AutomationProperties.IsInAccessibleTreeProperty,
                        false);
                        state.CurrentLayoutBackgroundImage = cachedImage;
                        layoutView.Children.Add(cachedImage);
                    }
                }


            }

            // Set before the field views are built from the model and before values are restored.
            // This also undoes the FP.UnknownId written by ClearCurrentPage.
            model.CurrentLayoutId = layoutId;
            var layoutFieldViews = LayoutBuilder.GetLayoutFieldViews(model, width, height, LayoutBuilder.DefaultDarkModeOptions);
            // Fills the dictionary and attaches the container to root if needed; GetView below
            // depends on this.
            state.SetState(root, layoutFieldViews, layoutView);


            // Restores the model's stored values into the new controls; a value whose field has no
            // view on this page is skipped.
            foreach (var v in model.GetCurrentValues())
            {
                var view = state.GetView(v.LayoutField);
                if(view != null)
                {
                    LayoutBuilder.SetValue(v.LayoutField, view, v.Value);
                }
            }
            // Runs once on freshly built views. The hooks use +=, so running it again on the same
            // views would raise each event twice.
            SetHandlers(layoutFieldViews, model.PageAction, state.LayoutEventHandler);

            // Briefly adds and removes a hidden label so the container's child list changes once
            // more after the page is built.
            TriggerAccessibilityItemsRefresh(layoutView);

            // A full collection followed by a generation-0 collection, run after the old page's
            // views have left the visual tree.
            GC.Collect();
            GC.Collect(0);
            (Resolver.Resolve<IAccessibilityHelper>())?.PageChanged(null);
        }



    }

    /// <summary>
    /// An entry that is null, or has no View or no Content, is reported through
    /// LayoutRenderer.ControlNotFound and skipped; the remaining entries are still hooked.
    /// </summary>
    public static void SetHandlers(IList<LayoutFieldView> layoutFieldViews, PageAction pageAction, LayoutEventHandler handler)
    {
        foreach (var field in layoutFieldViews)
        {
            if (field?.View?.Content == null)
            {
                LayoutRenderer.ControlNotFound();
            }
            else
            {
                SetEventHandler(field.LayoutField, field.View.Content, pageAction, handler);
            }
        }
    }
    /// <summary>
    /// Most control types raise ValueChanged with the field, so formulas can be evaluated again.
    /// Save buttons raise Save or SaveAndContinue instead, and web links open a URI. If the control
    /// is not of the expected class, nothing is attached. Types not listed here, CheckBoxList among
    /// them, get no handler.
    /// </summary>
    private static void SetEventHandler(LayoutField layoutField, View control, PageAction pageAction, LayoutEventHandler handler)
    {


        switch (layoutField.ControlType)
        {
            case FPControlType.TextBox:
            case FPControlType.Memo:
                // The same TextBox or Memo field is rendered either as an Editor or as an
                // FPEntryView, so the handler has to test which of the two this control is.
                if (LayoutBuilder.RenderTextBoxAsTextView(layoutField))
                {
                    if (control is Editor editor)
                    {
                        editor.TextChanged += (sender, e) => handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                    }
                }
                else
                {


                    var entryView = control as FPEntryView;
                    if (entryView != null)
                    {
                        entryView.TextChanged += (sender, e) =>
                        {
                            handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                        };
                    }
                }
                break;
            case FPControlType.Slider:
                var customSlider = control as FPSlider;
                if (customSlider != null)
                {
                    // The slider reports changes through a command, not an event, so the handler
                    // is a Command that ignores its parameter.
                    var cmd = new Command(x => handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField }));
                    customSlider.ValueChangedCommand = cmd;
                }
                break;
            case FPControlType.DropDownList:
                var typedPicker = control as FPPickerView;
                if (typedPicker != null)
                {
                    typedPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                    };
                }
                break;
            case FPControlType.PersonPicker:
                var typedPersonPicker = control as PersonPicker;
                if (typedPersonPicker != null)
                {
                    typedPersonPicker.PersonChanged += (sender, e) =>
                    {
                        handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                    };
                }
                break;
            case FPControlType.VideoPicker:
                var typedVideoPicker = control as VideoPicker;
                if (typedVideoPicker != null)
                {
                    typedVideoPicker.VideoChanged += (sender, e) =>
                    {
                        handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                    };
                }
                break;
            case FPControlType.MatchPicker:
                var typedMatchPicker = control as MatchPicker;
                if (typedMatchPicker != null)
                {
                    typedMatchPicker.MatchChanged += (sender, e) =>
                    {
                        handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                    };
                }
                break;
            case FPControlType.InjuryCodePicker:
                var typedInjuryCodePicker = control as InjuryCodePicker;
                if (typedInjuryCodePicker != null)
                {
                    typedInjuryCodePicker.Picker.SelectedIndexChanged += (sender, e) =>
                    {
                        handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                    };
                }
                break;
            case FPControlType.ResourceButton:
            case FPControlType.Button:
                var typedButton = control as Xamarin.Forms.Button;
                if (typedButton != null)
                {
                    typedButton.Clicked += (sender, e) =>
                    {
                        handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                    };
                }
                break;

            // Raises a save with no field attached, unlike SaveAndContinueLinkButton below, which
            // passes its field.
            case FPControlType.SaveLinkButton:
                var saveButton = control as Xamarin.Forms.Button;
                if (saveButton != null)
                {
                    saveButton.Clicked += (sender, e) =>
                    {
                        handler.RaiseSave();
                    };
                }
                break;

            // The link comes from the field's LinkValue, not from the control.
            case FPControlType.WebLink:
                var linkButton = control as Xamarin.Forms.Button;
                if (linkButton != null)
                {
                    linkButton.Clicked += (async (sender, e) =>
                    {
                        // An empty link, or one that is not an absolute URI, does nothing.
                        if (!string.IsNullOrEmpty(layoutField.LinkValue) && Uri.TryCreate(layoutField.LinkValue, UriKind.Absolute, out var linkUri))
                        {
                            await Xamarin.Essentials.Launcher.OpenAsync(linkUri);
                        }

                    });
                }
                break;
            case FPControlType.SaveAndContinueLinkButton:
                var saveAndContinueButton = control as Xamarin.Forms.Button;
                if (saveAndContinueButton != null)
                {
                    saveAndContinueButton.Clicked += (sender, e) =>
                    {
                        handler.RaiseSaveAndContinue(new TypedEventArgs<LayoutField>(layoutField));
                    };
                }
                break;
            case FPControlType.RadioButtonList:
                var rb = control as FPStackLayoutView;
                if (rb != null)
                {
                    rb.SelectedItemChanged += (sender, e) => handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                }
                break;
            // Check boxes can be wrapped, so LayoutBuilder digs out the actual CheckBox before
            // hooking CheckedChanged.
            case FPControlType.CheckBox:
                CheckBox typedCheckBox = LayoutBuilder.GetCheckBoxControlAsCheckBox(control);
                if (typedCheckBox != null)
                {
                    typedCheckBox.CheckedChanged += (sender, e) =>
                    {
                        handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                    };
                }
                break;
            // A plain image has no click event, so a tap recogniser is added to make taps raise
            // ValueChanged.
            case FPControlType.Image:
                var normalImage = control as CachedImage;
                if (normalImage != null)
                {
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += (s, e) =>
                    {
                        handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                    };
                    normalImage.GestureRecognizers.Add(tap);
                }
                break;
            case FPControlType.BodyAreaPicker:
                var typedAlignmentButton = LayoutBuilder.GetTypedBodyPicker(control);
                if (typedAlignmentButton != null)
                {
                    typedAlignmentButton.SelectionChanged += (Soreness item) =>
                    {
                        handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                    };
                }
                break;
            // The clicked SVG element's Name travels as FieldOptionName. SetGoToFormulaResultAsync
            // later compares it with a go-to result's FieldOptionName.
            case FPControlType.SVG:
                var imageSVG = control as SVGRenderer;
                if (imageSVG != null)
                {
                    imageSVG.OnClick += (SvgElement item) =>
                    {
                        handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField, FieldOptionName = item.Name });
                    };
                }
                break;
            // Time and date fields can be any of three picker classes. Each is watched through
            // PropertyChanged, but only a change of its nullable value property raises
            // ValueChanged, so other property updates stay silent.
            case FPControlType.TimePicker:
            case FPControlType.DateTime:
                if (control is FPDatePickerView)
                {
                    var typedPicker2 = (FPDatePickerView)control;
                    typedPicker2.PropertyChanged += (sender, e) =>
                    {
                        if (e.PropertyName == FPDatePickerView.NullableDateProperty.PropertyName)
                        {
                            handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                        }
                    };
                }
                else if (control is FPTimePickerView)
                {
                    var typedPicker2 = (FPTimePickerView)control;
                    typedPicker2.PropertyChanged += (sender, e) =>
                    {
                        if (e.PropertyName == FPTimePickerView.NullableTimeProperty.PropertyName)
                        {
                            handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                        }
                    };
                }
                else if (control is DateTimePicker)
                {
                    var typedPicker2 = (DateTimePicker)control;
                    typedPicker2.PropertyChanged += (sender, e) =>
                    {
                        if (e.PropertyName == DateTimePicker.NullableDateTimeProperty.PropertyName)
                        {
                            handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                        }
                    };
                }
                break;
            // Both attachment kinds are wired by AttachmentHandler, which depends on the page
            // action.
            case FPControlType.Attachment:
            case FPControlType.FilePicker:
                AttachmentHandler(control, layoutField, pageAction, handler);
            break;                
        }
    }


    /// <summary>
    /// In Edit or Add mode the control is an FPAttachmentView: its button opens the stored file,
    /// and choosing new media raises ValueChanged. In View mode it is an FPButtonView that can only
    /// open the file. Any other page action attaches nothing.
    /// </summary>
    public static void AttachmentHandler(View control, LayoutField layoutField, PageAction pageAction, LayoutEventHandler handler)
    {
        if (pageAction == PageAction.Edit || pageAction == PageAction.Add)
        {
            var typedControl = control as FPAttachmentView;
            if (typedControl != null)
            {
                typedControl.Button.Clicked += (sender, e) =>
                {
                    // CommandParameter is read at click time, not when the handler is attached, so
                    // a file id set later is still used. It is unboxed as an int, and a null value
                    // or FP.UnknownId opens nothing.
                    object param = typedControl.CommandParameter;
                    if (param != null)
                    {
                        int fileId = (int)param;
                        if (fileId != FP.UnknownId)
                        {
                            handler.RaiseOpenFile(new TypedEventArgs<int>(fileId));
                        }
                    }
                };
                // Only a change of the picker's "MediaFile" property counts as a new value.
                typedControl.Picker.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "MediaFile")
                    {
                        handler.RaiseValueChanged(new EvaluateFormulaEventArgs { LayoutField = layoutField });
                    }
                };
            }
        }
        else if (pageAction == PageAction.View)
        {
            // In View mode there is no picker, so only opening the existing file is wired.
            var typedControl = control as FPButtonView;
            if (typedControl != null)
            {
                typedControl.Clicked += (sender, e) =>
                {
                    object param = typedControl.CommandParameter;
                    if (param != null)
                    {
                        int fileId = (int)param;
                        if (fileId != FP.UnknownId)
                        {
                            handler.RaiseOpenFile(new TypedEventArgs<int>(fileId));
                        }
                    }
                };

            }
        }

    }
    static void TriggerAccessibilityItemsRefresh(AbsoluteLayout layoutView)
    {
        Label fakeLabel = new Label()
        {
            IsVisible = true
        };
        layoutView.Children.Add(fakeLabel);
        fakeLabel.IsVisible = false;
        layoutView.Children.Remove(fakeLabel);
    }


    /// <summary>
    /// Only acts on field views whose content is an Image: each is taken out of its parent
    /// AbsoluteLayout, and its View is set to null. Other views and the dictionary itself are left
    /// as they are.
    /// </summary>
    public void Dispose()
    {
        foreach (KeyValuePair<int, LayoutFieldView> p in LayoutFieldViewsDictionary)
        {
            var fieldView = p.Value;
            if (fieldView.View.Content is Image typedImage)
            {
                AbsoluteLayout layout = fieldView.View.Parent as AbsoluteLayout;
                layout.Children.Remove(fieldView.View);
                fieldView.View = null;
            }
        }
    }

    /// <summary>
    /// Returns the inner control (View.Content), not its wrapping Border, or null when the field is
    /// not on the current page.
    /// </summary>
    public View GetView(LayoutField layoutField)
    {
        if(LayoutFieldViewsDictionary.TryGetValue(layoutField.FieldId, out var v))
        {
            return v.View.Content;
        }
        return null;
    }

    /// <summary>
    /// Makes layout the current container and adds the field views to it. Null entries, or entries
    /// missing their field or view, are skipped. The container is added to root only when it is not
    /// already its child, so reusing the container across pages does not add it twice.
    /// </summary>
    public void SetState(AbsoluteLayout root, IEnumerable<LayoutFieldView> layoutFieldViews, AbsoluteLayout layout)
    {
        CurrentLayoutView = layout;
        foreach (var p in layoutFieldViews)
        {
            if (p != null && p.LayoutField != null && p.View != null)
            {
                CurrentLayoutView.Children.Add(p.View);
                // Moves each field view to the top of the child order, above the background image
                // added earlier.
                CurrentLayoutView.RaiseChild(p.View);

                // Indexer assignment: if two views share a FieldId, both are added to the
                // container but only the last stays in the dictionary.
                LayoutFieldViewsDictionary[p.LayoutField.FieldId] = p;
            }
        }
        if (layout.Parent != root)
        {
            root.Children.Add(layout);

        }

    }

    /// <summary>
    /// Always resets CurrentLayoutId to FP.UnknownId and starts a new dictionary, even when there
    /// is no container yet.
    /// </summary>
    public void ClearCurrentPage(WizardModel layoutViewModel, bool removeImageView)
    {
        if (CurrentLayoutView != null)
        {
            if (removeImageView)
            {
                CurrentLayoutView.Children.Clear();
            }
            else
            {
                // The children are copied to a list first, because removing from the collection
                // while enumerating it would fail.
                var childrenToRemove = CurrentLayoutView.Children.Where(x => x != this.CurrentLayoutBackgroundImage).ToList();
                foreach (var v in childrenToRemove)
                {
                    CurrentLayoutView.Children.Remove(v);
                }
            }
        }
        layoutViewModel.CurrentLayoutId = FP.UnknownId;
        LayoutFieldViewsDictionary = new Dictionary<int, LayoutFieldView>();
    }


    /// <summary>
    /// Returns an empty list for a null model. Example: the screen yields a value for field 5 on
    /// layout 2, and the model holds (5,2) and (7,2); the result is the screen's (5,2) followed by
    /// the model's (7,2).
    /// </summary>
    internal IList<LayoutFieldValue> GetAllSourceLayoutFieldValues(WizardModel model)
    {
        List<LayoutFieldValue> fields = new List<LayoutFieldValue>();
        if(model != null)
        {
            var layoutFieldViews = GetLayoutFieldDataViews().ToList();
            var typedLayoutFieldViews = GetLayoutFieldSourceValues(model.ParentLayoutFields, layoutFieldViews);
            var previousWizardValues = model.GetLayoutFieldSourceValues();

            fields.AddRange(typedLayoutFieldViews);
            // A stored value is dropped only when both FieldId and LayoutId match a value just
            // read from the screen. The nested scan costs screen count times stored count.
            foreach (var p in previousWizardValues)
            {
                bool add = true;
                foreach (var p2 in typedLayoutFieldViews)
                {
                    if (p.LayoutField.FieldId == p2.LayoutField.FieldId && p.LayoutField.LayoutId == p2.LayoutField.LayoutId)
                    {
                        add = false;
                        break;
                    }
                }
                if (add)
                {
                    fields.Add(p);
                }
            }
        }
      
        return fields;
    }

    /// <summary>
    /// Same merge as GetAllSourceLayoutFieldValues, applied to wizard values: screen values first,
    /// then stored values with no matching field and layout id. Unlike that method, it does not
    /// check model for null.
    /// </summary>
    internal IEnumerable<LayoutFieldValue> GetAllWizardLayoutFieldValues(WizardModel model)
    {
        var fields = new List<LayoutFieldValue>();
        var typedLayoutFieldViews = GetStateWizardValues();
        var previousWizardValues = model.GetLayoutFieldWizardValues();

        fields.AddRange(typedLayoutFieldViews);
        foreach (var p in previousWizardValues)
        {
            bool add = true;
            foreach (var p2 in typedLayoutFieldViews)
            {
                if (p.LayoutField.FieldId == p2.LayoutField.FieldId && p.LayoutField.LayoutId == p2.LayoutField.LayoutId)
                {
                    add = false;
                    break;
                }
            }
            if (add)
            {
                fields.Add(p);
            }
        }
        return fields;
    }

    /// <summary>
    /// Reads each data-entry control's typed value. A control with no value is skipped, and so is
    /// one for which LayoutHelper returns no wizard value.
    /// </summary>
    internal IList<LayoutFieldValue> GetStateWizardValues()
    {
        var layoutFieldViews = GetLayoutFieldDataViews();

        var fields = new List<LayoutFieldValue>();
        foreach (var v in layoutFieldViews)
        {
            var value = LayoutBuilder.GetTypedValue(v.LayoutField, v.View.Content);
            if (value != null)
            {
                var typedLayoutFieldViewsValue = LayoutHelper.GetWizardValueForOneLayoutField(v.LayoutField, value);
                if (typedLayoutFieldViewsValue != null)
                {
                    fields.Add(typedLayoutFieldViewsValue);
                }
            }

        }
        return fields;
    }

    /// <summary>
    /// Only what is on screen now, source values then wizard values, with nothing merged from the
    /// model. GoToPage saves this into the model just before the page is cleared.
    /// </summary>
    internal IList<LayoutFieldValue> GetAllCurrentLayoutFieldValues(WizardModel model)
    {
        var fields = new List<LayoutFieldValue>();


        var layoutFieldViews = GetLayoutFieldDataViews().ToList();
        var typedLayoutFieldViews = GetLayoutFieldSourceValues(model.ParentLayoutFields, layoutFieldViews);
        var previousWizardValues = GetStateWizardValues();

        fields.AddRange(typedLayoutFieldViews);
        fields.AddRange(previousWizardValues);
        return fields;
    }

    /// <summary>
    /// Source values, then wizard values, each already merged with the model's stored values; the
    /// two lists are concatenated without checking for duplicates between them.
    /// </summary>
    internal IList<LayoutFieldValue> GetAllLayoutFieldValues(WizardModel model)
    {
        List<LayoutFieldValue> fields = new List<LayoutFieldValue>();

     

        fields.AddRange(GetAllSourceLayoutFieldValues(model));

        fields.AddRange(GetAllWizardLayoutFieldValues(model));




        return fields;
    }

    /// <summary>
    /// A view is used when its MedicalFieldType or MedicalFieldType2 equals a FieldId among the
    /// parent fields. One view can yield several values, and null entries are dropped. A null view
    /// list gives an empty result.
    /// </summary>
    private static IList<LayoutFieldValue> GetLayoutFieldSourceValues(IList<LayoutField> sourceLayoutFields, IList<LayoutFieldView> layoutFieldUIViewss)
    {
        List<LayoutFieldValue> layoutFieldValues = new List<LayoutFieldValue>();

        if(layoutFieldUIViewss != null)
        {
            var fieldIds = sourceLayoutFields.Select(y => y.FieldId).ToList();
            var listValues = layoutFieldUIViewss.Where(x => fieldIds.Contains(x.LayoutField.MedicalFieldType) || fieldIds.Contains(x.LayoutField.MedicalFieldType2)).ToList();
            foreach (var x in listValues)
            {
                var field = x.View.Content;
                var typedValue = LayoutBuilder.GetTypedValue(x.LayoutField, field);

                if (typedValue != null)
                {
                    var layoutFieldValuesAddIn = LayoutHelper.GetSourceValuesForOneLayoutField(sourceLayoutFields, x.LayoutField, typedValue);
                    foreach(var layoutFieldValueAddIn in layoutFieldValuesAddIn)
                    {
                        if (layoutFieldValueAddIn != null)
                        {
                            layoutFieldValues.Add(layoutFieldValueAddIn);
                        }
                    }

                    
                }
            }
        }

        return layoutFieldValues;
    }



    /// <summary>
    /// Forwards per-element formula results, keyed by element name, to the SVG control inside the
    /// view.
    /// </summary>
    public static void SetSVGFormulaResults(LayoutFieldView layoutFieldUIView, Dictionary<string, Dictionary<FormulaType, FormulaResult>> results)
    {
        LayoutBuilder.SetSVGFormulaResult(layoutFieldUIView.View.Content, results);
    }

    /// <summary>
    /// Go-to results are applied before the others, one after another. If one switches the page,
    /// CurrentLayoutId changes and the dictionary is replaced. The remaining results for the old
    /// layout then fail the guard in SetFormulaResultAsync and are skipped, unless the destination
    /// is the same layout.
    /// </summary>
    public static async Task SetFormulaResultsAsync(IEnumerable<FormulaResult> results, LayoutField sourceLayoutField, LayoutState state, WizardModel model, AbsoluteLayout root, int width, int height, string fieldOptionName)
    {
      

        var singleResults = results.Where(x => x.FormulaType == FormulaType.GoToExpression).ToList();
        var otherResults = results.Where(x => x.FormulaType != FormulaType.GoToExpression).ToList();
        foreach (var r in singleResults)
        {
            await SetFormulaResultAsync(r, sourceLayoutField, state, model, root, width, height, fieldOptionName);
        }

        foreach (var r in otherResults)
        {
            await SetFormulaResultAsync(r, sourceLayoutField, state, model, root, width, height, fieldOptionName);
        }
    }

    /// <summary>
    /// A null view is reported through LayoutRenderer.ControlNotFound and nothing changes. Geometry
    /// results are stored on the LayoutField itself, so later geometry results build on the updated
    /// values.
    /// </summary>
    public static void SetFormulaResult(FormulaResult result, LayoutField formulaLayoutField, Border view, LayoutBuilder.LayoutScale scale, DarkModeOptions options, double pageWidth, double pageHeight)
    {
        if (view == null)
        {
            LayoutRenderer.ControlNotFound();
            return;
        }
        switch (result.FormulaType)
        {
            case FormulaType.HeightExpression:
                {
                    // Example: "120" sets Height to 120, and the frame is rebuilt from Left, Top,
                    // Width and 120 with the page size and scale. A value that does not parse,
                    // such as "12.5", changes nothing.
                    if (Int32.TryParse(result.Value, out int intValue))
                    {
                        formulaLayoutField.Height = intValue;
                        LayoutBuilder.SetFrame(formulaLayoutField.Left, formulaLayoutField.Top, formulaLayoutField.Width, formulaLayoutField.Height, view, pageWidth, pageHeight, scale.Horizontal, scale.Vertical);
                    }
                }
                break;
            case FormulaType.WidthExpression:
                {
                    if (Int32.TryParse(result.Value, out int intValue))
                    {
                        formulaLayoutField.Width = intValue;
                        LayoutBuilder.SetFrame(formulaLayoutField.Left, formulaLayoutField.Top, formulaLayoutField.Width, formulaLayoutField.Height, view, pageWidth, pageHeight, scale.Horizontal, scale.Vertical);
                    }
                }
                break;
            case FormulaType.LeftExpression:
                {
                    if (Int32.TryParse(result.Value, out int intValue))
                    {
                        formulaLayoutField.Left = intValue;
                        LayoutBuilder.SetFrame(formulaLayoutField.Left, formulaLayoutField.Top, formulaLayoutField.Width, formulaLayoutField.Height, view, pageWidth, pageHeight, scale.Horizontal, scale.Vertical);
                    }
                }
                break;
            case FormulaType.TopExpression:
                {
                    if (Int32.TryParse(result.Value, out int intValue))
                    {
                        formulaLayoutField.Top = intValue;
                        LayoutBuilder.SetFrame(formulaLayoutField.Left, formulaLayoutField.Top, formulaLayoutField.Width, formulaLayoutField.Height, view, pageWidth, pageHeight, scale.Horizontal, scale.Vertical);
                    }
                }
                break;
            // Writes into the inner control, not the Border.
            case FormulaType.ValueExpression:
                LayoutBuilder.SetValue(formulaLayoutField, view.Content, result.Value);
                break;
            case FormulaType.BackgroundColorExpression:
                // A result aimed at one option colours that SVG element and is ignored for other
                // control types. A whole-field colour is applied to the Border, except for
                // drop-down lists.
                if (!String.IsNullOrEmpty(result.FieldOptionName))
                {
                    if (formulaLayoutField.ControlType == FPControlType.SVG)
                    {
                        LayoutBuilder.SetSVGColor(view.Content as SVGRenderer, result);
                    }
                }
                else
                {
                    if (formulaLayoutField.ControlType != FPControlType.DropDownList)
                    {
                        LayoutBuilder.SetBackgroundColor(view, Color.FromUint((uint)result.Color), options);
                    }
                    
                }
                
                break;
            case FormulaType.ForegroundColorExpression:
                LayoutBuilder.SetForeColor(formulaLayoutField.ControlType, view.Content, Color.FromUint((uint)result.Color), options);
                break;
            case FormulaType.VisibleExpression:
                // Only the exact string "0" hides the view; "1", an empty string or null all make
                // it visible.
                LayoutBuilder.SetVisible(view, result.Value != "0");
                break;
            case FormulaType.PlaceholderExpression:
                LayoutBuilder.SetPlaceholderText(formulaLayoutField, view.Content, result.Value);
                break;
        }
    }

    /// <summary>
    /// Acts only when the go-to result belongs to the field that raised the change, with both
    /// layout id and field id matching. If the result names an option, the clicked option (an SVG
    /// element name) must also match. The target id is parsed with the invariant culture, and a
    /// value that does not parse means no navigation.
    /// </summary>
    public static async Task SetGoToFormulaResultAsync(FormulaResult result, LayoutField sourceLayoutField, LayoutState state, WizardModel model, AbsoluteLayout root, int width, int height, string fieldOptionName)
    {
    
        if (result.FormulaType == FormulaType.GoToExpression && sourceLayoutField != null &&
                result.LayoutId == sourceLayoutField.LayoutId &&
                result.LayoutFieldId == sourceLayoutField.FieldId)
        {
            bool doGoTo = true;
            if (!string.IsNullOrEmpty(result.FieldOptionName))
            {
                doGoTo = result.FieldOptionName == fieldOptionName;
            }
            if (doGoTo && Int32.TryParse(result.Value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int destLayoutId))
            {
                var resolver = Resolver.Resolve<IAccessibilityHelper>();
                if (resolver != null)
                {
                    // If no accessibility helper resolves, there is no delay. Otherwise the delay
                    // applies only on iOS with a screen reader active and a multi-option source
                    // control; navigation then waits 2000 ms.
                    var screenReaderActive = resolver.IsScreenReaderActive();
                    var device = Resolver.Resolve<IFPDevice>();
                    if (ControlHasMultipleOptions(sourceLayoutField.ControlType) && device.RuntimePlatform == device.iOS && screenReaderActive)
                    {
                        await Task.Delay(2000);
                    }
                }

                GoToPage(model, state, root, destLayoutId, width, height);
            }
        }
    }

    /// <summary>
    /// Controls where the user picks one of several options (a list, radio buttons, an SVG
    /// image's parts), so a screen reader still has the chosen option to announce.
    /// </summary>
    private static bool ControlHasMultipleOptions(FPControlType controlType)
    {
        switch (controlType)
        {
            case FPControlType.DropDownList:
            case FPControlType.RadioButtonList:
            case FPControlType.CheckBoxList:
            case FPControlType.SVG:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Guard: the result's layout must be the one on display, and its field must have a view in the
    /// dictionary; otherwise it is ignored. Go-to results are routed on to
    /// SetGoToFormulaResultAsync, and all others to SetFormulaResult.
    /// </summary>
    public static async Task SetFormulaResultAsync(FormulaResult result, LayoutField sourceLayoutField, LayoutState state, WizardModel model, AbsoluteLayout root, int width, int height, string fieldOptionName)
    {
        if (model.CurrentLayoutId == result.LayoutId && state.CurrentLayoutView != null && state.LayoutFieldViewsDictionary != null &&
            state.LayoutFieldViewsDictionary.TryGetValue(result.LayoutFieldId, out var layoutFieldUIView) && layoutFieldUIView != null)
        {
            if (result.FormulaType == FormulaType.GoToExpression)
            {
                await SetGoToFormulaResultAsync(result, sourceLayoutField, state, model, root, width, height ,fieldOptionName);
            }
            else
            {
                // The scale is built from the page size and the current layout's Aspect, so
                // positions and sizes stored in layout units fit the screen.
                var scale = LayoutBuilder.LayoutScale.Create(width, height, model.CurrentLayout, model.CurrentLayout.Aspect);
                SetFormulaResult(result, layoutFieldUIView.LayoutField, layoutFieldUIView.View, scale, LayoutBuilder.DefaultDarkModeOptions, width, height);

            }
        }
    }
}
