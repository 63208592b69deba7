/*
 * Builds and keeps up to date the on-screen form for a LayoutModel, in one of two modes: Default
 * places every field view at its scaled position inside an AbsoluteLayout within a scroll view,
 * and TableView groups data fields into titled table sections of label-and-control cells. A render
 * happens when Model is set and a size has already been allocated; otherwise it waits for
 * OnSizeAllocated, and it runs again whenever the value store's PageAction changes. Each render
 * rebuilds _layoutFieldViews and _darkModeOptions, copies stored values into the controls, wires a
 * LayoutEventHandler for value changes, saves and file opening, and then runs
 * EvaluateFormulaCommand. Values flow back to the store through UpdateValue on each value change
 * and before each save, and formula results return through SetFormulaResultCommand, which restyles
 * the matching views and syncs table cell and section visibility. The handlers read the state that
 * UpdateUI sets, so they rely on at least one render having run.
 */
using AMSApp.Behaviours;
using AMSApp.Helpers;
using AMSApp.ViewModels;
using DalneTor;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.Central.Sync;
using DalneTor.GameAnalysis.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static AMSApp.Helpers.ConsultationValueStore;
using Application = Xamarin.Forms.Application;
using Aspect = FenlaNor.AMS.Metadata.Aspect;


namespace AMSApp.Renderers
{
    public class LayoutRenderer : ContentView
    {
        #region Public Bindable Properties

        /// <summary>
        /// In TableView mode this command is executed once per data field with a CustomRender whose
        /// Data is the LayoutFieldView; a non-null Result it sets is used as that field's cell in
        /// place of RenderDefaultCell's.
        /// </summary>
        public static readonly BindableProperty CustomRendererCommandProperty =
            BindableProperty.Create(nameof(CustomRendererCommand), typeof(ICommand<CustomRender>), typeof(LayoutRenderer), null, BindingMode.OneWay);

        /// <summary>
        /// Assigning a model is handled in OnPropertyChanged, which either renders at once or
        /// defers until a size is known.
        /// </summary>
        public static readonly BindableProperty ModelProperty =
            BindableProperty.Create(nameof(Model), typeof(LayoutModel), typeof(LayoutRenderer), null, BindingMode.OneWay);

        public LayoutModel Model
        {
            get { return (LayoutModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        public ICommand<CustomRender> CustomRendererCommand
        {
            get { return (ICommand<CustomRender>)GetValue(CustomRendererCommandProperty); }
            set { SetValue(CustomRendererCommandProperty, value); }
        }


        /// <summary>
        /// Executed with null at the end of each UpdateUI and with the changed LayoutField from
        /// ValueChangedEvent.
        /// </summary>
        public static readonly BindableProperty EvaluateFormulaCommandProperty =
            BindableProperty.Create(nameof(EvaluateFormulaCommand), typeof(ICommand), typeof(LayoutRenderer), null, BindingMode.OneWay);

        public ICommand EvaluateFormulaCommand
        {
            get { return (ICommand)GetValue(EvaluateFormulaCommandProperty); }
            set { SetValue(EvaluateFormulaCommandProperty, value); }
        }

        /// <summary>
        /// TwoWay, so the command that OnBindingContextChanged creates when none is bound can flow
        /// back to the binding source; its parameter is cast to IEnumerable&lt;FormulaResult&gt;.
        /// </summary>
        public static readonly BindableProperty SetFormulaResultCommandProperty =
            BindableProperty.Create(nameof(SetFormulaResultCommand), typeof(ICommand), typeof(LayoutRenderer), null, BindingMode.TwoWay);


        public ICommand SetFormulaResultCommand
        {
            get { return (ICommand)GetValue(SetFormulaResultCommandProperty); }
            set { SetValue(SetFormulaResultCommandProperty, value); }
        }

        /// <summary>
        /// Executed with a null parameter by Handler_SaveEvent, after UpdateAll has written every
        /// control's value into the store.
        /// </summary>
        public static readonly BindableProperty SaveCommandProperty =
            BindableProperty.Create(nameof(SaveCommand), typeof(ICommand), typeof(LayoutRenderer), null, BindingMode.OneWay);


        public ICommand SaveCommand
        {
            get { return (ICommand)GetValue(SaveCommandProperty); }
            set { SetValue(SaveCommandProperty, value); }
        }


        /// <summary>
        /// Executed with a null parameter by Handler_SaveAndContinueEvent after UpdateAll; the
        /// event's LayoutField argument is not passed on.
        /// </summary>
        public static readonly BindableProperty SaveAndContinueCommandProperty =
           BindableProperty.Create(nameof(SaveAndContinueCommand), typeof(ICommand), typeof(LayoutRenderer), null, BindingMode.OneWay);


        public ICommand SaveAndContinueCommand
        {
            get { return (ICommand)GetValue(SaveAndContinueCommandProperty); }
            set { SetValue(SaveAndContinueCommandProperty, value); }
        }

        /// <summary>
        /// Executed by Handler_OpenFileEvent with the field id carried by the event as its
        /// parameter.
        /// </summary>
        public static readonly BindableProperty OpenFileCommandProperty =
           BindableProperty.Create(nameof(OpenFileCommand), typeof(ICommand), typeof(LayoutRenderer), null, BindingMode.OneWay);


        public ICommand OpenFileCommand
        {
            get { return (ICommand)GetValue(OpenFileCommandProperty); }
            set { SetValue(OpenFileCommandProperty, value); }
        }


        /// <summary>
        /// The layout's own background colour (a packed ARGB int, as the layout stores it), shown
        /// behind the rendered fields.
        /// </summary>
        public static readonly BindableProperty LayoutBackColorProperty =
           BindableProperty.Create(nameof(LayoutBackColor), typeof(int), typeof(LayoutRenderer), 0, BindingMode.OneWay,
               propertyChanged: (b, o, n) => ((LayoutRenderer)b).BackgroundColor = Color.FromUint(unchecked((uint)(int)n)));


        /// <summary>
        /// Setting this goes through the propertyChanged callback, which reuses the int's bits as a
        /// uint colour; for example -1 becomes 0xFFFFFFFF, opaque white.
        /// </summary>
        public int LayoutBackColor
        {
            get { return (int)GetValue(LayoutBackColorProperty); }
            set { SetValue(LayoutBackColorProperty, value); }
        }


        #endregion Public Bindable Properties

        /// <summary>
        /// Dark-theme background of each cell RenderDefaultCell builds; since the field is static
        /// and writable, a new value affects every renderer's cells built afterwards.
        /// </summary>
        public static Color CellDarkBackgroundColor = AppColorHelper.FromArgb("#1a1c1e");

        /// <summary>
        /// Last width and height handled by OnSizeAllocated; both start at 0, so the first positive
        /// size always counts as a change and triggers rescaling.
        /// </summary>
        private double _width;
        private double _height;
        /// <summary>
        /// Rebuilt by every UpdateUI and read by all value, save and formula handlers; it stays
        /// null until the first render.
        /// </summary>
        private IList<LayoutFieldView> _layoutFieldViews;
        private IFPDevice _device = Resolver.Resolve<IFPDevice>();
        private IAccessibilityHelper _accessibilityHelper = Resolver.Resolve<IAccessibilityHelper>();
        /// <summary>
        /// Recreated on each UpdateUI and passed to the builders; formula results reuse the
        /// instance from the last render.
        /// </summary>
        private DarkModeOptions _darkModeOptions;
        /// <summary>
        /// Maps each field's border view to whether its text box renders as a multi-line text view
        /// and its control type; filled only in TableView mode and read through GetViewProperties.
        /// </summary>
        private Dictionary<Border, (bool renderAsTextView, FPControlType controlType)> _viewProperties;

        /// <summary>
        /// Set once a positive size arrives and not reset in this class, so later Model assignments
        /// render immediately.
        /// </summary>
        public bool IsSizeAllocated { get; set; }

        /// <summary>
        /// Marks a model that was assigned before any size was allocated; OnSizeAllocated renders
        /// it and clears the flag.
        /// </summary>
        public bool ModelChanged { get; set; }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // always call base when overriding a method
            base.OnPropertyChanged(propertyName);
            if (propertyName == ModelProperty.PropertyName)
            {
                if (Model != null)
                {
                    // Removing the handler before adding it keeps a single subscription when the
                    // same model is assigned again.
                    Model.ValueStore.PropertyChanged -= Model_PropertyChanged;
                    Model.ValueStore.PropertyChanged += Model_PropertyChanged;
                    // The builders scale fields by Width and Height, so rendering waits until a
                    // real size exists.
                    if (IsSizeAllocated)
                    {
                        Render(this);
                    }
                    else
                    {
                        ModelChanged = true;
                    }
                }
            }
        }

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a PageAction change rebuilds the form, because the control types chosen for
            // view mode differ from those used for editing; other store changes reach single
            // controls through ValueStore_ValueChanged.
            if (e.PropertyName == nameof(ValueStoreViewModel.PageAction))
                Render(this);
        }

        /// <summary>
        /// Shared by model assignment, PageAction changes and the deferred path in OnSizeAllocated:
        /// rebuilds the UI, clears the pending flag and tells the accessibility service the layout
        /// changed.
        /// </summary>
        private static void Render(LayoutRenderer renderer)
        {
            if (renderer != null)
            {
                renderer.UpdateUI();
                renderer.ModelChanged = false;
                var service = Resolver.Resolve<IAccessibilityHelper>();
                if (service != null) service.LayoutChanged(); // Notify that layout changed for screen reader to pick up changes.
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A command already supplied through binding is kept; one is created only when none is
            // set.
            if(SetFormulaResultCommand == null)
            {
                // The UI work is posted to the main thread, so the parameter is cast only when the
                // posted action runs, and a value that is not IEnumerable<FormulaResult> fails
                // there.
                SetFormulaResultCommand = new Command((object result) => _device.BeginInvokeOnMainThread(() =>
                {
                    foreach (var item in (IEnumerable<FormulaResult>)result)
                    {
                        // Results for fields that have no view in the current render are skipped.
                        var lfv = _layoutFieldViews.Where(x => x.LayoutField.FieldId == item.LayoutFieldId).FirstOrDefault();
                        if (lfv != null)
                        {
                            // The scale is rebuilt for each result from the current Width and
                            // Height, so results that arrive after a resize use the new size.
                            // Default mode scales with Aspect.Fill and table mode with
                            // Aspect.AspectFill, matching the aspect used in UpdateUI.
                            var scale = LayoutBuilder.LayoutScale.Create(Width, Height, Model.LayoutControlDataSource.Layout, Model.Mode == LayoutRenderMode.Default ? Aspect.Fill : Aspect.AspectFill);
                            LayoutState.SetFormulaResult(item, lfv.LayoutField, lfv.View, scale, _darkModeOptions, Width, Height);

                            // In table mode LayoutState may have changed the field view's
                            // IsVisible, so the cell that SetLayoutField tagged with the same
                            // field id is made to match.
                            var tableView = Content as FPTableView;
                            if (tableView != null)
                            {
                                var cell = tableView.AllCells.FirstOrDefault(x => x.GetLayoutField().FieldId == lfv.LayoutField.FieldId) as ICell;
                                if (cell != null && cell.IsVisible != lfv.View.IsVisible)
                                {
                                    cell.IsVisible = lfv.View.IsVisible;
                                }

                                // Sections needing a change are collected first and updated in a
                                // second loop; a section is visible when at least one of its cells
                                // is, so a section whose two cells are both hidden becomes hidden.
                                var sectionsIsVisibleValues = new Dictionary<TableSection, bool>();
                                foreach (var section in tableView.Root)
                                {
                                    var sectionIsVisible = section.Where(x => ((ICell)x).IsVisible).Count() > 0;
                                    if (sectionIsVisible != section.GetIsVisible())
                                    {
                                        sectionsIsVisibleValues[section] = sectionIsVisible;
                                    }
                                }
                                foreach (var item2 in sectionsIsVisibleValues)
                                {
                                    item2.Key.SetIsVisible(item2.Value);
                                }
                            }
                        }
                    }
                }));
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // In Default mode the size is taken from the AbsoluteLayout inside the scroll view,
            // since fields are positioned in that surface rather than in the renderer's own
            // allocation.
            if (Model != null && Model.Mode == LayoutRenderMode.Default && Content != null)
            {
                if ((Content as ScrollView) is ScrollView scrollView)
                {
                    if ((scrollView.Content as AbsoluteLayout) is AbsoluteLayout absoluteLayout)
                    {
                        width = absoluteLayout.Width;
                        height = absoluteLayout.Height;
                    }
                }
            }
            
            // Zero or negative sizes, which arrive before layout has measured, are ignored so no
            // render or scaling runs against them.
            if (width > 0 && height > 0)
            {
                IsSizeAllocated = true;
                // The rest is posted to the main thread, so Model, the flags and _layoutFieldViews
                // are read when the action runs, not when the size arrived.
                _device.BeginInvokeOnMainThread(() =>
                {
                    if (Model != null)
                    {
                        if (ModelChanged)
                        {
                            Render(this);
                            ModelChanged = false;
                        }

                        // Rescaling runs only when the size differs from the last handled one;
                        // repeated passes with the same width and height do nothing.
                        if (_width != width || _height != height)
                        {
                            if (Model.Mode == LayoutRenderMode.Default)
                            {
                                var lfvs = _layoutFieldViews;
                                // One scale factor from the new width against the layout's design
                                // width is used for both axes, so fields keep their designed
                                // proportions.
                                var scale = LayoutBuilder.GetScale(width, Model.LayoutControlDataSource.Layout.LayoutWidth);
                                foreach (var lfv in lfvs)
                                {
                                    if (lfv.View != null)
                                    {
                                        var layoutField = lfv.LayoutField;
                                        // In view mode the field is shown as its view-mode
                                        // control, so font and padding are set for that type
                                        // rather than the editing type.
                                        var controlType = Model.ValueStore.PageAction == PageAction.View ? LayoutBuilder.GetViewModeControlType(layoutField.ControlType) : layoutField.ControlType;
                                        LayoutBuilder.SetFrameViewMode(layoutField.Left, layoutField.Top, layoutField.Width, layoutField.Height, lfv.View, scale, scale, width, height);
                                        LayoutBuilder.SetFont(controlType, layoutField.FontSize, layoutField.FontItalic, layoutField.FontBold, layoutField.FontFamily, lfv.View.Content, scale);
                                        LayoutBuilder.SetPadding(controlType, layoutField.PaddingLeft, layoutField.PaddingTop, layoutField.PaddingRight, layoutField.PaddingBottom, lfv.View, scale, scale, Model.ValueStore.PageAction, layoutField);
                                        LayoutBuilder.SetCornerRadius(layoutField, lfv.View, scale, scale);
                                        // ForceLayout makes the changed frame, font, padding and
                                        // corner radius take effect on this pass.
                                        lfv.View.ForceLayout();
                                    }
                                }
                            }
                        }

                        // The handled size is stored in both modes, so a TableView render also
                        // moves the baseline used by later comparisons.
                        _width = width;
                        _height = height;
                    }
                });
            }
        }

        /// <summary>
        /// Returns (false, FPControlType.Unknown) when the border view has no entry, such as a view
        /// that was never added in table mode.
        /// </summary>
        public (bool renderAsTextView, FPControlType controlType) GetViewProperties(Border view)
        {
            return _layoutFieldViews != null && _viewProperties.TryGetValue(view, out (bool renderAsTextView, FPControlType controlType) properties) ? properties : (false, FPControlType.Unknown);
        }

        /// <summary>
        /// Replaces Content completely on every call and reads Width and Height for scaling, so it
        /// needs Model set and, for correct scaling, a size already allocated.
        /// </summary>
        public void UpdateUI()
        {
            // Large accessibility fonts make table rows stack the label above the control.
            var fontLarge = _accessibilityHelper != null && _accessibilityHelper.IsFontSizeLarge();
            _darkModeOptions = new DarkModeOptions();

            switch (Model.Mode)
            {
                case LayoutRenderMode.Default:
                    {
                        _darkModeOptions.IsDarkModeSupported = true;
                        // Default mode scales with Aspect.Fill; OnSizeAllocated later rescales
                        // these same views when the size changes.
                        _layoutFieldViews = LayoutBuilder.GetLayoutFieldViews(Model, Width, Height, Aspect.Fill, _darkModeOptions);
                        var background = LayoutBuilder.GetLayoutBackgroundColor(Model.LayoutControlDataSource.Layout, _darkModeOptions);
                        var scrollView = new FPScrollView();
                        var absoluteLayout = new AbsoluteLayout();

                        // The layout colour is applied when dark mode is unsupported or the colour
                        // has some opacity; a fully transparent colour with dark mode supported
                        // leaves the surface uncoloured.
                        if (!_darkModeOptions.IsDarkModeSupported || background.GetAlpha() != 0)
                            absoluteLayout.BackgroundColor = background;
                        foreach (var child in _layoutFieldViews)
                        {
                            absoluteLayout.Children.Add(child.View);
                        }

                        Content = scrollView;
                        scrollView.Content = absoluteLayout;
                    }
                    break;

                case LayoutRenderMode.TableView:
                    {
                        _darkModeOptions.IsDarkModeSupported = true;

                        // Video players are shown as buttons in table rows; the change is written
                        // into the model's LayoutField objects, so it stays on those fields for
                        // later renders.
                        foreach (var field in Model.ValueStore.LayoutFields)
                        {
                            if (field.ControlType == FPControlType.VideoPlayer)
                            {
                                field.ControlType = FPControlType.Button;
                            }
                        }

                        // Table mode scales with Aspect.AspectFill, matching the aspect the
                        // formula-result command uses for this mode.
                        _layoutFieldViews = LayoutBuilder.GetLayoutFieldViews(Model, Width, Height, Aspect.AspectFill, _darkModeOptions);
                        var background = LayoutBuilder.GetLayoutBackgroundColor(Model.LayoutControlDataSource.Layout, _darkModeOptions);
                        var tableView = new FPTableView()
                        {
                            Intent = TableIntent.Menu,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HasUnevenRows = true,
                        };

                        // ToDictionary throws if two fields share the same view object; fields
                        // without a view are left out.
                        _viewProperties = _layoutFieldViews.Where(x => x.View != null).ToDictionary(x => x.View, x => (LayoutBuilder.RenderTextBoxAsTextView(x.LayoutField), x.LayoutField.ControlType));

                        // Data fields are sorted by TabOrder, then Top, then Left and grouped by
                        // GroupingTitle in order of first appearance; fields with tab orders 1, 2,
                        // 3 titled A, B, A become section A holding 1 and 3, then section B
                        // holding 2.
                        var layoutFieldViewGroups = (from x in _layoutFieldViews
                                          orderby x.LayoutField.TabOrder, x.LayoutField.Top, x.LayoutField.Left
                                          where FenlaNor.AMS.Metadata.LayoutField.ControlTypeIsDataField(x.LayoutField.ControlType)
                                          group x by x.LayoutField.GroupingTitle).ToList();
                        
                        foreach (var group in layoutFieldViewGroups)
                        {
                            TableSection tableSection = new TableSection();

                            tableSection.Title = group.Key;

                            foreach (var child in group)
                            {
                                var controlType = Model.ValueStore.PageAction == PageAction.View ? LayoutBuilder.GetViewModeControlType(child.LayoutField.ControlType) : child.LayoutField.ControlType;

                                // The checkbox moves to the row's end and its own caption is
                                // emptied, since the cell's label already shows the field name.
                                if (controlType == FPControlType.CheckBox && child.View != null)
                                {
                                    child.View.Content.HorizontalOptions = LayoutOptions.End;
                                    if (child.View.Content is CheckBoxWithLabel checkBoxWithLabel)
                                    {
                                        checkBoxWithLabel.Label.Text = string.Empty;
                                    }
                                }

                                Cell cell = null;
                                // Orientation depends on font size, whether the text box is
                                // multi-line and the control type; see GetTextAreaCellOrientation.
                                var textAreaStackOrientation = GetTextAreaCellOrientation(fontLarge, LayoutBuilder.RenderTextBoxAsTextView(child.LayoutField), child.LayoutField.ControlType);
                                if (CustomRendererCommand != null)
                                {
                                    CustomRender customRender = new CustomRender { Data = child, Result = null };
                                    CustomRendererCommand.Execute(customRender);
                                    cell = customRender.Result;
                                }

                                // Used when no custom renderer is bound or it left Result null.
                                if (cell == null)
                                {
                                    cell = RenderDefaultCell(child, Model.ValueStore.PageAction, textAreaStackOrientation, fontLarge);
                                }

                                // Table rows drop the designer's styling: default font, hidden
                                // control border, zero border widths, vertically centred text and
                                // no margin.
                                if (child.View != null)
                                {
                                    LayoutBuilder.SetFont(controlType, child.View.Content, Font.Default);
                                    LayoutBuilder.SetHideControlBorderInternal(child.View.Content, child.LayoutField);
                                    LayoutBuilder.SetBorderWidth(controlType, 0, 0, 0, 0, child.View);
                                    LayoutBuilder.SetVerticalTextAlignment(child.View.Content, controlType, TextAlignment.Center);
                                    child.View.Content.Margin = new Thickness(0);
                                }

                                // Tagging the cell with its field lets the formula-result command
                                // find it through GetLayoutField.
                                cell.SetLayoutField(child.LayoutField);
                                tableSection.Add(cell);
                            }

                            // A section starts hidden when none of its cells is visible, the same
                            // rule formula results apply later.
                            tableSection.SetIsVisible(tableSection.Where(x => ((ICell)x).IsVisible).Count() > 0);

                            tableView.Root.Add(tableSection);
                        }

                        Content = tableView;
                    }
                    break;
            }

            // The hosting page gets a light or dark background matching the app theme; without a
            // Page ancestor this step is skipped.
            var page = this.GetAncestor<Page>();

            if(page != null)
            {
                page.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                                      AppColorHelper.FromArgb("#F2F2F2"),
                                      AppColorHelper.FromArgb("#010101"));
            }

            // Stored values must be in the controls before the handlers are wired, so setting them
            // here raises no change handling.
            SetValues(Model.ValueStore, _layoutFieldViews, Model.ValueStore.PageAction, Model.EntityDictionary, Model.LayoutControlDataSource, Model.Store, _darkModeOptions);

            // A new handler is built per render and attached to the freshly built views through
            // LayoutState.
            LayoutEventHandler layoutEventHandler = new LayoutEventHandler();
            layoutEventHandler.ValueChangedEvent += ValueChangedEvent;
            layoutEventHandler.OpenFileEvent += Handler_OpenFileEvent;
            layoutEventHandler.SaveEvent += Handler_SaveEvent;
            layoutEventHandler.SaveAndContinueEvent += Handler_SaveAndContinueEvent;
            LayoutState.SetHandlers(_layoutFieldViews, Model.ValueStore.PageAction, layoutEventHandler);
            Model.ValueStore.ValueChanged += ValueStore_ValueChanged;

            // When adding a record, every control's initial value is written into the store at
            // once, so defaults shown on screen are stored even if the user never touches them.
            if (Model.ValueStore.PageAction == PageAction.Add)
                UpdateAll();

            // Formulas are evaluated once after every render so computed fields reflect the loaded
            // values.
            EvaluateFormulaCommand?.Execute(null);
        }

        /// <summary>
        /// Checkboxes always use a horizontal row, multi-line text boxes always stack vertically,
        /// and any other control stacks vertically only with large fonts; a single-line TextBox at
        /// large font size therefore gets Vertical.
        /// </summary>
        private static StackOrientation GetTextAreaCellOrientation(bool isLargeFontSize, bool renderAsTextView, FPControlType controlType)
        {
            var stackOrientation = StackOrientation.Horizontal;

            if (controlType == FPControlType.CheckBox)
            {
                stackOrientation = StackOrientation.Horizontal;
                return stackOrientation;
            }

            if (controlType == FPControlType.TextBox && renderAsTextView)
            {
                stackOrientation = StackOrientation.Vertical;
                return stackOrientation;
            }

            if (isLargeFontSize)
            {
                stackOrientation = StackOrientation.Vertical;
            }

            return stackOrientation;
        }

        /// <summary>
        /// Returns row padding from orientation, control type, page action and platform; on Android
        /// a horizontal checkbox row gets (15, 10, 12, 10), and on iOS a vertical text row gets
        /// (15, 0, 12, 12).
        /// </summary>
        private static Thickness GetTableStackLayoutPadding(StackOrientation orientation, FPControlType controlType, PageAction pageAction, bool isLargeFontSize)
        {
            Thickness tableStackLayoutPadding;

            int defaultLeftAndRight = 15;
            int gap = 12;
            int defaultBottom = 12;
            // Only horizontal rows get top padding; vertical rows start at 0.
            var top = orientation == StackOrientation.Horizontal ? defaultBottom : 0;

            var device = Resolver.Resolve<IFPDevice>();

            // On iOS checkbox rows and, outside view mode, button rows get no vertical padding;
            // other platforms pad every row and only trim checkbox rows by 2 at top and bottom.
            if (device.RuntimePlatform == device.iOS)
            {
                if (controlType == FPControlType.CheckBox)
                {
                    tableStackLayoutPadding = new Thickness(defaultLeftAndRight, 0, 0, 0);
                }
                else if (controlType == FPControlType.Button && pageAction != PageAction.View)
                {
                    tableStackLayoutPadding = new Thickness(defaultLeftAndRight, 0, gap, 0);
                }
                else
                {
                    tableStackLayoutPadding = new Thickness(defaultLeftAndRight, top, gap, defaultBottom);
                }
            }
            else
            {
                if (controlType == FPControlType.CheckBox)
                {
                    tableStackLayoutPadding = new Thickness(defaultLeftAndRight, top - 2, gap, defaultBottom - 2);
                }
                else
                {
                    tableStackLayoutPadding = new Thickness(defaultLeftAndRight, top, gap, defaultBottom);
                }
            }

            return tableStackLayoutPadding;
        }

        /// <summary>
        /// Checkboxes sit at the end of the row; every other control fills its grid cell.
        /// </summary>
        private static LayoutOptions GetTextAreaCellHorizontalOptions(StackOrientation orientation, FPControlType controlType)
        {
            if (controlType == FPControlType.CheckBox)
                return LayoutOptions.End;
            else
                return LayoutOptions.Fill;
        }

        /// <summary>
        /// Reapplies padding and alignment to each default table row, recomputing orientation from
        /// the current font size; it acts only when Content is exactly an FPTableView and on cells
        /// that are exactly FPViewCell.
        /// </summary>
        public void OnContentSizeChangedHandler(object sender, EventArgs e)
        {
            var fontLarge = _accessibilityHelper != null && _accessibilityHelper.IsFontSizeLarge();
            if (typeof(FPTableView) == Content.GetType())
            {
                (((FPTableView)Content).Root).ForEach(x =>
                {
                    x.Where(y => typeof(FPViewCell) == y.GetType()).Select(y => (Grid)((FPViewCell)y).View)
                    .ForEach(stackLayout =>
                    {
                        // Only rows built by RenderDefaultCell with a field view have two
                        // children, the label first and the border view second, which the casts
                        // below assume.
                        if ((stackLayout).Children.Count == 2)
                        {
                            var label = (ExtendedLabel)(stackLayout).Children[0];
                            var inputBorderView = (Border)(stackLayout).Children[1];
                            var (renderAsTextView, controlType) = GetViewProperties(inputBorderView);
                            var orientation = GetTextAreaCellOrientation(fontLarge, renderAsTextView, controlType);
                            SetTableRowOrientationProperties(Model.ValueStore.PageAction, orientation, false, stackLayout, label, inputBorderView.Content, controlType, inputBorderView);
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Builds a Grid row: horizontal puts the label in an auto-width column beside a star-width
        /// control column, vertical puts the label row above the control row, and either way the
        /// row is at least 44 high.
        /// </summary>
        private Cell RenderDefaultCell(LayoutFieldView child, PageAction pageAction, StackOrientation orientation, bool isLargeFontSize)
        {
            if (child.View != null)
            {
                // Editors grow with their text, and the behaviour flag makes the owning cell
                // update its size as they do.
                if (child.View.Content is FPEditorView editorView)
                {
                    CellUpdateSizeBehaviour.SetViewSizeChanged(child.View, true);
                    editorView.AutoSize = EditorAutoSizeOption.TextChanges;
                }
            }

            var controlType = child.LayoutField.ControlType;

            var tableStackLayout = new Grid()
            {
                RowSpacing = 12,
                ColumnSpacing = 12
            };

            tableStackLayout.MinimumHeightRequest = 44;
            if (orientation == StackOrientation.Horizontal)
            {
                tableStackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                tableStackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                tableStackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            } else if(orientation == StackOrientation.Vertical)
            {
                tableStackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                tableStackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                tableStackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            // The grid itself stays out of the accessibility tree; its children and, in view mode,
            // its bound description carry the information.
            AutomationProperties.SetIsInAccessibleTree(tableStackLayout, false);
            tableStackLayout.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.White, CellDarkBackgroundColor);

            // Labels are kept to one line; checkbox labels are cut with a trailing ellipsis, other
            // labels are not wrapped.
            var label = new ExtendedLabel { Text = GetLabelText(child), LineBreakMode = controlType == FPControlType.CheckBox ? LineBreakMode.TailTruncation : LineBreakMode.NoWrap, MaxLines = 1 };
            label.SetAppThemeColor(Label.TextColorProperty, Color.Black, Color.White);
            label.Padding = new Thickness(0, 0, 0, 0);
            label.VerticalOptions = LayoutOptions.Center;
            label.Margin = new Thickness(0, 0, 0, 0);
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, 0);
            tableStackLayout.Children.Add(label);
            label.VerticalOptions = LayoutOptions.Center;

            var cell = new FPViewCell()
            {
                View = tableStackLayout
            };

            if (child.View != null)
            {
                child.View.Padding = new Thickness(0, 0, 0, 0);
                child.View.Margin = new Thickness(0,0,0,0);

                // A 70-unit minimum width keeps the control from being squeezed out by a long
                // label in horizontal rows.
                child.View.MinimumWidthRequest = 70;

                if (orientation == StackOrientation.Vertical)
                {
                    Grid.SetRow(child.View, 1);
                    Grid.SetColumn(child.View, 0);
                } else if (orientation == StackOrientation.Horizontal)
                {
                    Grid.SetRow(child.View, 0);
                    Grid.SetColumn(child.View, 1);
                }
                tableStackLayout.Children.Add(child.View);
                // The cell starts with the same visibility as its field view, which the
                // formula-result command keeps in sync later.
                cell.IsVisible = child.View.IsVisible;
            }

            var ac = Resolver.Resolve<IFPAccessibilityProperties>();

            if (controlType == FPControlType.CheckBox)
            {
                // In view mode the checkbox is disabled and the row's description is bound to
                // IsChecked, giving text such as "Consent, Switch button, on", with the label
                // hidden so it is not read twice; when editing, the label text becomes the
                // checkbox's own description.
                if (child.View?.Content is CheckBox switchBox)
                {
                    if (pageAction == PageAction.View)
                    {
                        switchBox.IsEnabled = false;

                        tableStackLayout.SetBinding(ac.DescriptionProperty, new Binding(CheckBox.IsCheckedProperty.PropertyName, BindingMode.Default, new BoolToObjectConverter { TrueObject = "on", FalseObject = "off" }, null, GetLabelText(child) + ", Switch button, {0}", switchBox));
                        AutomationProperties.SetIsInAccessibleTree(label, false);
                    } else
                    {
                        ac.SetDescription(switchBox, GetLabelText(child));
                    }
                }
                
            }

            // Padding and alignment are applied here and by OnContentSizeChangedHandler through
            // the same method, so both paths give the same result.
            SetTableRowOrientationProperties(pageAction, orientation, isLargeFontSize, tableStackLayout, label, child?.View?.Content, controlType, child.View);

            return cell;
        }

        /// <summary>
        /// Vertical rows left-align the control's text under the label; horizontal rows right-align
        /// it at the row's end.
        /// </summary>
        private static void SetTableRowOrientationProperties(PageAction pageAction, StackOrientation orientation, bool isLargeFontSize, Grid stackLayout, ExtendedLabel label, Xamarin.Forms.View inputControl, FPControlType controlType, Border inputBorderView)
        {
            stackLayout.Padding = GetTableStackLayoutPadding(orientation, controlType, pageAction, isLargeFontSize);
            label.HorizontalOptions = GetTextAreaCellLabelHorizontalOption(orientation, controlType);
            if (inputBorderView != null)
            {
                inputBorderView.HorizontalOptions = GetTextAreaCellHorizontalOptions(orientation, controlType);
            }
            FieldLayoutHorizontalAlign fieldLayoutHorizontalAlign = orientation == StackOrientation.Vertical ?
                FieldLayoutHorizontalAlign.Left : FieldLayoutHorizontalAlign.Right;
            if (inputControl != null)
            {
                LayoutBuilder.SetTextAlignment(controlType, fieldLayoutHorizontalAlign, inputControl, pageAction);
            }
        }

        /// <summary>
        /// A vertical row's label fills the width; in horizontal rows checkbox labels also expand
        /// to push the checkbox to the end, and others stay at the start.
        /// </summary>
        private static LayoutOptions GetTextAreaCellLabelHorizontalOption(StackOrientation orientation, FPControlType controlType)
        {
            if (orientation == StackOrientation.Vertical)
                return LayoutOptions.FillAndExpand;
            else
                return controlType == FPControlType.CheckBox ? LayoutOptions.StartAndExpand : LayoutOptions.Start;
        }

        /// <summary>
        /// NiceName is preferred; Name is used when NiceName is null or empty.
        /// </summary>
        private static string GetLabelText(LayoutFieldView child)
        {
            return !string.IsNullOrEmpty(child.LayoutField.NiceName) ? child.LayoutField.NiceName : child.LayoutField.Name;
        }

        /// <summary>
        /// Refreshes the control of the field whose value changed in the store; ids with no view in
        /// this render are ignored.
        /// </summary>
        private void ValueStore_ValueChanged(object sender, TypedEventArgs<int> e)
        {
            var LayoutFieldView = _layoutFieldViews.FirstOrDefault(x => x.LayoutField.FieldId == e.Item);
            if (LayoutFieldView != null)
            {
                SetValue(Model.ValueStore, LayoutFieldView);
            }
        }

        private void Handler_OpenFileEvent(object sender, TypedEventArgs<int> e)
        {
            if (OpenFileCommand != null)
                OpenFileCommand.Execute(e.Item);
        }

        /// <summary>
        /// Turns a stored value into display text for view mode: dates, doubles and plain integers
        /// use the field's FormatString in CurrentUICulture, and entity-backed values are shown as
        /// the matching list item's text.
        /// </summary>
        public static string GetValueText(FenlaNor.AMS.Metadata.LayoutField layoutField, IValueStore valueResolver, EntityDictionary entityDictionary, LayoutControlDatasource layoutControlDatasource, SiteParametersContext store, PageAction pageAction, DarkModeOptions options)
        {
            string value = string.Empty;

            switch (layoutField.ValueType)
            {
                case FPValueType.Date:
                    DateTime dt = valueResolver.GetDateTimeValue(layoutField.FieldId);
                    value = dt.ToString(layoutField.FormatString, CultureInfo.CurrentUICulture);

                    break;

                case FPValueType.Double:
                    double d = valueResolver.GetDoubleValue(layoutField.FieldId);
                    value = d.ToString(layoutField.FormatString, CultureInfo.CurrentUICulture);

                    break;

                case FPValueType.String:
                case FPValueType.Memo:
                case FPValueType.Password:
                case FPValueType.ZipCode:
                    // The stored string is parsed into an injury selection and matched against the
                    // list by its InjuryCodeId; no match gives an empty string.
                    if (layoutField.ControlType == FPControlType.InjuryCodePicker)
                    {
                        var injuryCodeWithLaterality = ConsultationLayoutValues.GetInjurySelection(valueResolver.GetStringValue(layoutField.FieldId));

                        value = EntityDictionaryDB.GetListControlValues(layoutField, entityDictionary, true, null, layoutControlDatasource, store, pageAction, options.IsDarkModeSupported).Where(x => x.Value == injuryCodeWithLaterality.InjuryCodeId).FirstOrDefault()?.Text ?? string.Empty;
                    }
                    else
                    {
                        value = valueResolver.GetStringValue(layoutField.FieldId);
                    }
                    break;

                case FPValueType.Integer:
                    int i = valueResolver.GetIntValue(layoutField.FieldId);
                    // Entity-backed integers show the list text for the stored id, or an empty
                    // string when no entry matches.
                    if (FenlaNor.AMS.Metadata.LayoutField.ControlTypeUsesEntities(layoutField.ControlType))
                    {
                        value = EntityDictionaryDB.GetListControlValues(layoutField, entityDictionary, true, null, layoutControlDatasource, store, pageAction, options.IsDarkModeSupported).Where(x => x.Value == i).FirstOrDefault()?.Text ?? string.Empty;
                    }
                    else
                    {
                        value = i.ToString(layoutField.FormatString, CultureInfo.CurrentUICulture);
                    }

                    break;

                // For other value types only entity-backed controls get text: stored id 42 with no
                // list entry shows "Unknown (42)", while FP.UnknownId shows nothing.
                default:
                    if (FenlaNor.AMS.Metadata.LayoutField.ControlTypeUsesEntities(layoutField.ControlType))
                    {
                        var value2 = valueResolver.GetIntValue(layoutField.FieldId);

                        var v = EntityDictionaryDB.GetListControlValues(layoutField, entityDictionary, true, null, layoutControlDatasource, store, pageAction, options.IsDarkModeSupported).Where(x => x.Value == value2).FirstOrDefault()?.Text;
                        value = v != null ? v : value2 == FP.UnknownId ? string.Empty : "Unknown (" + value2.ToString() + ")";
                    }
                    break;
            }

            return value;
        }

        /// <summary>
        /// Fills only data-entry fields; with a stored value, view mode uses the special setters
        /// for attachments, file pickers and checkboxes and text from GetValueText for the rest,
        /// while other page actions set the control's typed value.
        /// </summary>
        public static void SetValues(IValueStore valueStore, IList<LayoutFieldView> layoutFieldViews, PageAction pageAction, EntityDictionary entityDictionary, LayoutControlDatasource layoutControlDatasource, SiteParametersContext store, DarkModeOptions options)
        {
            foreach (var lfv in layoutFieldViews)
            {
                if (FenlaNor.AMS.Metadata.LayoutField.ControlTypeIsDataEntryField(lfv.LayoutField.ControlType))
                {
                    if (valueStore.HasValue(lfv.LayoutField.FieldId))
                    {
                        if (pageAction == PageAction.View)
                        {
                            if (lfv.LayoutField.ControlType == FPControlType.Attachment)
                            {
                                LayoutBuilder.SetViewModeAttachmentValue(lfv.LayoutField, lfv.View.Content as FPButtonView, valueStore.GetIntValue(lfv.LayoutField.FieldId));
                            }
                            else if (lfv.LayoutField.ControlType == FPControlType.FilePicker)
                            {
                                LayoutBuilder.SetViewModeFilePickerValue(lfv.LayoutField, lfv.View.Content as FPButtonView, valueStore.GetIntValue(lfv.LayoutField.FieldId));
                            }
                            else if (lfv.LayoutField.ControlType == FPControlType.CheckBox)
                            {
                                LayoutBuilder.SetValue(lfv.LayoutField, lfv.View.Content, valueStore.GetBoolValue(lfv.LayoutField.FieldId));
                            }
                            else
                            {

                                var value = GetValueText(lfv.LayoutField, valueStore, entityDictionary, layoutControlDatasource, store, pageAction, options);
                                LayoutBuilder.SetViewModeText(FPControlType.Label, value, lfv.View.Content);
                            }
                        }
                        else
                        {

                            SetValue(valueStore, lfv);

                        }
                    }
                    else
                    {
                        // In view mode a field with no stored value shows a single space, except
                        // attachments and checkboxes, which are left unchanged.
                        if (pageAction == PageAction.View &&
                            lfv.LayoutField.ControlType != FPControlType.Attachment &&
                            lfv.LayoutField.ControlType != FPControlType.CheckBox)
                        {
                            LayoutBuilder.SetViewModeText(FPControlType.Label, " ", lfv.View.Content);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the typed getter from the field's value type and writes it into the control;
        /// fields with no stored value, and types not listed below such as File, leave the control
        /// unchanged.
        /// </summary>
        private static void SetValue(IValueStore valueStore, LayoutFieldView lfv)
        {
            var valueType = LayoutViewModel.GetValueType(lfv.LayoutField);
            // A field without content view cannot show a value, so it goes to ControlNotFound and
            // returns.
            if (lfv?.View?.Content == null)
            {
                ControlNotFound();
                return;
            }
            if (valueStore.HasValue(lfv.LayoutField.FieldId))
            {
                switch (valueType)
                {
                    case FieldValueType.Int32:
                        LayoutBuilder.SetValue(lfv.LayoutField, lfv.View.Content, valueStore.GetIntValue(lfv.LayoutField.FieldId));
                        break;

                    case FieldValueType.String:
                        LayoutBuilder.SetValue(lfv.LayoutField, lfv.View.Content, valueStore.GetStringValue(lfv.LayoutField.FieldId));
                        break;

                    case FieldValueType.DateTime:
                        LayoutBuilder.SetValue(lfv.LayoutField, lfv.View.Content, valueStore.GetDateTimeValue(lfv.LayoutField.FieldId));
                        break;

                    case FieldValueType.Double:
                        LayoutBuilder.SetValue(lfv.LayoutField, lfv.View.Content, valueStore.GetDoubleValue(lfv.LayoutField.FieldId));
                        break;

                    case FieldValueType.Bool:
                        LayoutBuilder.SetValue(lfv.LayoutField, lfv.View.Content, valueStore.GetBoolValue(lfv.LayoutField.FieldId));
                        break;
                }
            }
        }

        public static void ControlNotFound()
        {
        }

        /// <summary>
        /// Every control's value is written to the store before SaveCommand runs, so the save sees
        /// the latest input.
        /// </summary>
        private void Handler_SaveEvent(object sender, EventArgs e)
        {
            UpdateAll();
            if (SaveCommand != null)
                SaveCommand.Execute(null);
        }

        /// <summary>
        /// Pushes each field's control value into the store in list order; used before saves and
        /// right after rendering in Add mode.
        /// </summary>
        private void UpdateAll()
        {
            foreach (var child in _layoutFieldViews)
            {
                UpdateValue(child.LayoutField, child.View.Content, Model.ValueStore);
            }
        }

        private void Handler_SaveAndContinueEvent(object sender, TypedEventArgs<FenlaNor.AMS.Metadata.LayoutField> e)
        {
            UpdateAll();
            if (SaveAndContinueCommand != null)
                SaveAndContinueCommand.Execute(null);
        }
        /// <summary>
        /// Writes one control's typed value into the store, clearing the field when the control
        /// reports nothing: a null value, FP.UnknownId for an entity-backed control, or an empty
        /// string.
        /// </summary>
        private static void UpdateValue(FenlaNor.AMS.Metadata.LayoutField layoutField, Xamarin.Forms.View view, IValueStore valueStore)
        {
            var value = LayoutBuilder.GetTypedValue(layoutField, view);
            if (value == null)
            {
                if (layoutField != null)
                    valueStore.ClearValue(layoutField.FieldId);
            }
            else
            {
                switch (value.Type)
                {
                    case FieldValueType.Int32:
                        if (FenlaNor.AMS.Metadata.LayoutField.ControlTypeUsesEntities(layoutField.ControlType))
                        {
                            if (value.Int32Value == FP.UnknownId)
                            {
                                valueStore.ClearValue(layoutField.FieldId);
                            }
                            else
                            {
                                valueStore.SetValue(layoutField.FieldId, value.Int32Value);
                            }
                        }
                        else
                            valueStore.SetValue(layoutField.FieldId, value.Int32Value);
                        break;

                    case FieldValueType.String:
                        if (string.IsNullOrEmpty(value.StringValue))
                        {
                            valueStore.ClearValue(layoutField.FieldId);
                        }
                        else
                        {
                            // Text is parsed by the field's value type; text that fails to parse
                            // leaves the stored value unchanged, so "12a" in an Integer field
                            // keeps the previous number.
                            switch (layoutField.ValueType)
                            {
                                case FPValueType.Integer:
                                    if (int.TryParse(value.StringValue, out int valu))
                                        valueStore.SetValue(layoutField.FieldId, valu);
                                    break;

                                case FPValueType.Double:
                                    if (double.TryParse(value.StringValue, out double val))
                                        valueStore.SetValue(layoutField.FieldId, val);
                                    break;

                                case FPValueType.Date:
                                    if (DateTime.TryParse(value.StringValue, out DateTime val1))
                                        valueStore.SetValue(layoutField.FieldId, val1);
                                    break;

                                case FPValueType.String:
                                    valueStore.SetValue(layoutField.FieldId, value.StringValue);
                                    break;

                                default:
                                    valueStore.SetValue(layoutField.FieldId, value.StringValue);
                                    break;
                            }
                        }

                        break;

                    case FieldValueType.DateTime:
                        // For DateAndTime the control's date is joined with the stored time of
                        // day, for Time the stored date with the control's time of day; if the
                        // joined value equals FP.UnknownDate the field is cleared, otherwise the
                        // control's value is written, and other entry styles clear it.
                        if (value.DateTimeValue == FP.UnknownDate)
                        {
                            var current = valueStore.GetDateTimeValue(layoutField.FieldId);
                            switch (layoutField.DateTimeEntryStyle)
                            {
                                case DateTimeEntryStyle.DateAndTime:
                                    if (value.DateTimeValue.Date.Add(current.TimeOfDay) != FP.UnknownDate)
                                        valueStore.SetValue(layoutField.FieldId, value.DateTimeValue);
                                    else
                                        valueStore.ClearValue(layoutField.FieldId);
                                    break;

                                case DateTimeEntryStyle.Time:
                                    if (current.Date.Add(value.DateTimeValue.TimeOfDay) != FP.UnknownDate)
                                        valueStore.SetValue(layoutField.FieldId, value.DateTimeValue);
                                    else
                                        valueStore.ClearValue(layoutField.FieldId);
                                    break;

                                default:
                                    valueStore.ClearValue(layoutField.FieldId);
                                    break;
                            }
                        }
                        else
                            valueStore.SetValue(layoutField.FieldId, value.DateTimeValue);
                        break;

                    case FieldValueType.Double:
                        valueStore.SetValue(layoutField.FieldId, value.DoubleValue);
                        break;

                    case FieldValueType.Bool:
                        valueStore.SetValue(layoutField.FieldId, value.BoolValue);
                        break;

                    case FieldValueType.File:
                        valueStore.SetValue(layoutField.FieldId, value.File);
                        break;
                }
            }
        }

        /// <summary>
        /// Stores the changed control's value first, then runs EvaluateFormulaCommand with the
        /// field, so formulas see the new value; the command runs even if no view matches the
        /// field.
        /// </summary>
        private void ValueChangedEvent(object sender, EvaluateFormulaEventArgs e)
        {
            var child = _layoutFieldViews.Where(x => x.LayoutField.FieldId == e.LayoutField.FieldId).FirstOrDefault();
            if (child != null)
            {
                UpdateValue(child.LayoutField, child.View.Content, Model.ValueStore);
            }

            if (EvaluateFormulaCommand != null)
                EvaluateFormulaCommand.Execute(e.LayoutField);
        }

    }
}
