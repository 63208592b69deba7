/*
 * Renders a report panel taken from ReportRendererParams into Xamarin.Forms views and rescales
 * them to fit the space around it. Assigning Params queues Go on the main thread. Go clears the
 * previous render through ClearReport, records the panel's design width and height, moves any
 * report-header and report-footer canvases into their own scroll views in the surrounding
 * AbsoluteLayout, renders the rest into a vertical StackLayout, and applies the background colour
 * and image. UpdateSize then hooks the page's SizeChanged event and calls Work. Work divides the
 * container size by the stored design size and passes the resulting scale factors through
 * UpdateSizeFill or UpdateSizeAspectFill, ResizeChildren and UpdateControl, which set sizes,
 * fonts, padding, corner radii and border thickness. The file-id image map is handed to the
 * rendering adapters and read again when a download completes; disposing Params clears the map and
 * unsubscribes the handlers.
 */
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.App;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.ReportEngine.Rendering;
using AMSApp.ViewModels;
using AMSApp.Helpers;
using Layout = Xamarin.Forms.Layout;
using Rectangle = Xamarin.Forms.Rectangle;
using AbsoluteLayoutFlags = Xamarin.Forms.AbsoluteLayoutFlags;

namespace AMSApp.Renderers
{
    //This is the parent view, so we have to force some sizing, esp. with the charts
    public class FPReportRenderer : AbsoluteLayout
    {
        IDevice _device;
        /// <summary>
        /// Design width of the report panel, set by Go from GetMaxWidth; Work divides the container
        /// width by it and does nothing while it is not above zero.
        /// </summary>
        double _maxWidth;
        /// <summary>
        /// Design height of the report panel, the sum from GetMaxHeight; Work divides the container
        /// height by it to get the vertical scale used in Fill mode.
        /// </summary>
        double _maxHeight;

        public FPReportRenderer()
        {
            _device = Resolver.Resolve<IDevice>();
        }

        /// <summary>
        /// Field initialisers run before the constructor body, so this is resolved before any
        /// property change can call Go; it moves Go and image refreshes onto the main thread.
        /// </summary>
        IFPDevice _fpDevice = Resolver.Resolve<IFPDevice>();

        /// <summary>
        /// UpdateSize subscribes this to the enclosing page's SizeChanged, so every page resize
        /// recomputes the scale factors and resizes the rendered views.
        /// </summary>
        private void ParentView_SizeChanged(object sender, EventArgs e)
        {
            UpdateSize();
        }

        /// <summary>
        /// Passed to the rendering adapters and to EncryptedFileManager.GetBytes when a downloaded
        /// image file is loaded.
        /// </summary>
        IFPFileStorage _fileStorage = Xamarin.Forms.DependencyService.Get<IFPFileStorage>();
        /// <summary>
        /// Image views keyed by file id. It is handed to the rendering adapters and looked up by
        /// FileHandler_DownloadFileCompleted; ClearReport and Dispose empty it.
        /// </summary>
        Dictionary<int, List<FPImageView>> _images = new Dictionary<int, List<FPImageView>>();
        /// <summary>
        /// ClearReport replaces this with a new list on each render, and it is passed to
        /// ApplyBackgroundImage; GetBackgroundImageOrDefault only returns an image when the list
        /// holds exactly one entry.
        /// </summary>
        List<FPImageView> _canvasBackgroundImages = new List<FPImageView>();

        #region BindableProperties

        /// <summary>
        /// One-way bindable property with a null default; ParamsChanged runs whenever the bound
        /// value changes.
        /// </summary>
        public static readonly BindableProperty ParamsProperty = BindableProperty.Create("Params", typeof(ReportRendererParams), typeof(FPReportRenderer), default(ReportRendererParams), BindingMode.OneWay, null, new BindableProperty.BindingPropertyChangedDelegate(ParamsChanged));

        /// <summary>
        /// Detaches this renderer's handlers from the previous params and starts a new render when
        /// the new value is not null. Subscribing to the new value happens later inside Go through
        /// ClearReport, and Go reads Params again when it runs on the main thread. Setting Params
        /// to null only unsubscribes and leaves the rendered views in place.
        /// </summary>
        private static void ParamsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var t = bindable as FPReportRenderer;
            var val = newValue as ReportRendererParams;
            var oldVal = oldValue as ReportRendererParams;
            if (t != null)
            {
                if (oldVal != null)
                {
                    oldVal.OnDispose -= t.Params_OnDispose;
                    oldVal.FileHandler.DownloadFileCompleted -= t.FileHandler_DownloadFileCompleted;
                }
                if (val != null)
                {
                    t.Go();
                }
            }
        }

        public ReportRendererParams Params
        {
            get
            {
                return (ReportRendererParams)GetValue(ParamsProperty);
            }
            set
            {
                SetValue(ParamsProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// Adds up the HeightRequest of each direct child, skipping children whose request is NaN;
        /// a layout with no children gives 0.
        /// </summary>
        public static double GetHeight(Xamarin.Forms.StackLayout x)
        {
            double heightTotal = 0;
            int i = 0;
            foreach (var child in x.Children)
            {
                if (!double.IsNaN(child.HeightRequest))
                {
                    heightTotal += child.HeightRequest;
                }
                i++;
            }
            return heightTotal;
        }

        /// <summary>
        /// Scales every rendered view from design size to container size. Example: a design width
        /// of 800 and height of 1200 in a 400 by 600 container gives scaleW 0.5 and scaleH 0.5, so
        /// in AspectFill a control 200 high becomes 100. The main layout's children are sized
        /// first, then the header and footer, and finally the body scroll view is placed between
        /// them.
        /// </summary>
        void Work(double containerWidth, double containerHeight)
        {
            var masterLayout = Children.FirstOrDefault() as StackLayout;
            var origW = _maxWidth;
            var origH = _maxHeight;
            // Before Go has measured a panel, _maxWidth is still 0, so this keeps any resize from
            // running and avoids dividing by zero.
            if (origW > 0)
            {
                if (Params != null)
                {
                    var scaleW = containerWidth / origW;
                    var scaleH = containerHeight / origH;

                    if (masterLayout != null)
                    {
                        // Only visible Border children bound to a report Control are resized; the
                        // update methods ignore every other view.
                        foreach (View x in masterLayout.Children)
                        {
                            // AspectFill and every other value, AspectFit included, scale both
                            // axes by the width factor so proportions are kept; only Fill scales
                            // width and height separately.
                            switch (Params.Aspect)
                            {
                                case FenlaNor.AMS.Metadata.Aspect.AspectFill:
                                    {
                                        UpdateSizeAspectFill(x, scaleW, origW);

                                        break;
                                    }
                                case FenlaNor.AMS.Metadata.Aspect.Fill:
                                    {
                                        UpdateSizeFill(x, scaleW, scaleH, origW);

                                        break;
                                    }
                                default:
                                    {
                                        UpdateSizeAspectFill(x, scaleW, origW);

                                        break;
                                    }
                            }
                        }
                    }
                    // Header and footer adjustment only happens when the renderer sits inside a
                    // ScrollView; that scroll view's parent supplies the visible height.
                    var ancestor = VisualTreeHelper.GetAncestor<ScrollView>(this);
                    if (ancestor != null)
                    {
                        var x = ancestor.Parent as View;
                        //Were just changing the height but If  the doc's height is smaller than the screen's height we have to classify the height as -1 so we can scroll on the screen.
                        if (x != null)  //if the containerHeight is greater then the document height we go -1
                        {
                            if (ReportFooter != null)
                            {
                                var ancestor2 = VisualTreeHelper.GetAncestor<ScrollView>(ReportFooter);
                                if (ancestor2 != null)
                                {
                                    switch (Params.Aspect)
                                    {
                                        case FenlaNor.AMS.Metadata.Aspect.AspectFill:
                                            {
                                                UpdateSizeAspectFill(ReportFooter, scaleW, origW);

                                                break;
                                            }
                                        case FenlaNor.AMS.Metadata.Aspect.Fill:
                                            {
                                                UpdateSizeFill(ReportFooter, scaleW, scaleH, origW);

                                                break;
                                            }
                                        default:
                                            {
                                                UpdateSizeAspectFill(ReportFooter, scaleW, origW);

                                                break;
                                            }
                                    }
                                    // A footer taller than the visible area has its scroll view
                                    // capped to that height so it can scroll; otherwise -1 lets it
                                    // size to its content. Example: with a visible height of 600,
                                    // a footer of 150 gives -1 and one of 700 gives 600.
                                    var height = ReportFooter.HeightRequest > x.Height ? x.Height : -1;
                                    if (ancestor2.HeightRequest != height)
                                        ancestor2.HeightRequest = height;
                                }
                            }
                            if (ReportHeader != null)
                            {
                                var ancestor2 = VisualTreeHelper.GetAncestor<ScrollView>(ReportHeader);
                                if (ancestor2 != null)
                                {
                                    switch (Params.Aspect)
                                    {
                                        case FenlaNor.AMS.Metadata.Aspect.AspectFill:
                                            {
                                                UpdateSizeAspectFill(ReportHeader, scaleW, origW);

                                                break;
                                            }
                                        case FenlaNor.AMS.Metadata.Aspect.Fill:
                                            {
                                                UpdateSizeFill(ReportHeader, scaleW, scaleH, origW);

                                                break;
                                            }
                                        default:
                                            {
                                                UpdateSizeAspectFill(ReportHeader, scaleW, origW);

                                                break;
                                            }
                                    }
                                    // Same capping rule as the footer, applied to the header's own
                                    // scroll view.
                                    var height = ReportHeader.HeightRequest > x.Height ? x.Height : -1;
                                    if (ancestor2.HeightRequest != height)
                                        ancestor2.HeightRequest = height;
                                }
                            }
                            // Positions the body scroll view below the header, with the space left
                            // after the header and footer as its height. Example: a visible height
                            // of 800, a header of 100 and a footer of 60 give Rectangle(0, 100, 1,
                            // 640). Because only X and width are proportional, it spans the full
                            // width while Y and height stay absolute.
                            if (ReportHeader != null ||
                                ReportFooter != null)
                            {
                                var headerHeight = ReportHeader?.HeightRequest ?? 0;
                                var footerHeight = ReportFooter?.HeightRequest ?? 0;
                                var newHeight = x.Height - (footerHeight + headerHeight);
                                var r1 = AbsoluteLayout.GetLayoutBounds(ancestor);
                                var r2 = new Rectangle(0, headerHeight, 1, newHeight);
                                // Bounds are reset only when they differ, so a repeat call with
                                // the same sizes leaves the layout bounds alone.
                                if (!r1.Equals(r2))
                                    AbsoluteLayout.SetLayoutBounds(ancestor, r2);
                                //Extra measure for centering the document on the screen
                                AbsoluteLayout.SetLayoutFlags(ancestor, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the enclosing ScrollView to proportional bounds that fill the whole
        /// AbsoluteLayout, undoing the header and footer offset that Work applies. ClearReport
        /// calls this before each new render.
        /// </summary>
        public void ClearThis()
        {

            var ancestor = VisualTreeHelper.GetAncestor<ScrollView>(this);
            if (ancestor != null)
            {
                AbsoluteLayout.SetLayoutBounds(ancestor, new Xamarin.Forms.Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(ancestor, AbsoluteLayoutFlags.All);
            }
        }
        /// <summary>
        /// First view rendered from the report-footer canvas. Go sets it, Work resizes it, and
        /// ClearReport detaches it and sets it back to null.
        /// </summary>
        public View ReportFooter { get; set; }
        /// <summary>
        /// First view rendered from the report-header canvas, with the same lifecycle as
        /// ReportFooter.
        /// </summary>
        public View ReportHeader { get; set; }
        /// <summary>
        /// Sums the heights of the panel's direct controls, skipping any with a height of -1;
        /// nested panels are not descended. Example: heights 100, -1 and 250 give 350. A null panel
        /// gives 0.
        /// </summary>
        public static double GetMaxHeight(Panel panel)
        {
            double result = 0;
            if (panel != null)
            {
                foreach (Control control in panel.Controls)
                {
                    if (control.Bounds.Height != -1)
                    {
                        result += control.Bounds.Height;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the widest of the panel and every nested Panel, searching recursively; non-panel
        /// controls are not considered. Example: a 600-wide panel holding an 800-wide panel gives
        /// 800. A null panel gives -1.
        /// </summary>
        public static double GetMaxWidth(Panel panel)
        {
            double result = -1.0;
            if (panel != null)
            {
                result = panel.Bounds.Width;

                foreach (Control control in panel.Controls)
                {
                    if (control is Panel)
                    {
                        var panel2 = control as Panel;
                        var thisWith = FPReportRenderer.GetMaxWidth(panel2);

                        if (thisWith > result) result = thisWith;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Resizes one visible Border bound to a report Control, scaling height and width
        /// independently. A height of -1 leaves HeightRequest untouched, and a width of -1 is
        /// replaced by the design width, so the Border spans the full scaled page. The Border's
        /// content is then resized with the same two factors. Each request is written only when it
        /// changes.
        /// </summary>
        static void UpdateSizeFill(View x, double widthScale, double heightScale, double defaultWidth)
        {
            var v = x as Border;
            if (v != null && v.IsVisible)
            {
                var control = v.BindingContext as Control;
                if (control != null)
                {
                    if (control.Bounds.Height != -1)
                    {
                        var height = (control.Bounds.Height) * heightScale;
                        if (v.HeightRequest != height)
                            v.HeightRequest = height;
                    }

                    if (control.Bounds.Width == -1)
                    {
                        var width = defaultWidth * widthScale;
                        if (v.WidthRequest != width)
                            v.WidthRequest = width;
                    }
                    else
                    {
                        var width = (control.Bounds.Width) * widthScale;
                        if (v.WidthRequest != width) 
                            v.WidthRequest = width;
                    }
                    ResizeChildren(new List<View>() { v.Content }, heightScale, widthScale);                 
                }
            }
        }
        /// <summary>
        /// Same as UpdateSizeFill but with one factor for both axes, so a 300 by 100 control at
        /// scale 0.5 becomes 150 by 50 and keeps its shape.
        /// </summary>
        static void UpdateSizeAspectFill(View x, double scale, double defaultWidth)
        {
            var v = x as Border;
            if (v != null && v.IsVisible)
            {
                var control = v.BindingContext as Control;
                if (control != null)
                {
                    if (control.Bounds.Height != -1)
                    {
                        var height = (control.Bounds.Height) * scale;
                        if (v.HeightRequest != height)
                            v.HeightRequest = height;
                    }

                    if (control.Bounds.Width == -1)
                    {
                        var width = defaultWidth * scale;
                        if (v.WidthRequest != width)
                            v.WidthRequest = width;
                    }
                    else
                    {              
                        var width = (control.Bounds.Width) * scale;
                        if (v.WidthRequest != width)
                            v.WidthRequest = width;
                    }
                    ResizeChildren(new List<View>() { v.Content }, scale, scale);
                }
            }
        }
        /// <summary>
        /// Walks a view subtree. Views bound to a report Control get their height and width set
        /// from the control's bounds times the factors, and their children are visited through
        /// ViewChildrenHelper.GetChildren. Views without such a binding are not resized and their
        /// children are not visited, but UpdateControl is still called for them and returns without
        /// changes.
        /// </summary>
        private static void ResizeChildren(IList<View> children, double heightScale, double widthScale)
        {
            foreach (var control in children)
            {
                var fpControl = control.BindingContext as Control;
                if (fpControl != null)
                {
                    var height = (fpControl.Bounds.Height) * heightScale;
                    if (control.HeightRequest != height)
                        control.HeightRequest = height;
                    var width = (fpControl.Bounds.Width) * widthScale;
                    if (control.WidthRequest != width)
                        control.WidthRequest = width;
                    ResizeChildren(ViewChildrenHelper.GetChildren(control), heightScale, widthScale);
                }
                UpdateControl(heightScale, widthScale, control);
            }
        }
        /// <summary>
        /// Rescales the parts of a view that do not follow its size: label font and padding, chart
        /// font sizes, corner radii and border thickness. Chart fonts use the mean of the two
        /// factors. Example: heightScale 0.5 and widthScale 1.0 give 0.75.
        /// </summary>
        private static void UpdateControl(double heightScale, double widthScale, View control)
        {
            var scale = (heightScale + widthScale) / 2.0;
            var fpControl = control.BindingContext as Control;
            if (fpControl != null)
            {
                //Update the font size 
                var border = control as Border;
                {
                    if (border != null)
                    {
                        var txt = border.Content as ITextView;
                        {
                            if (txt != null)
                            {
                                var label = fpControl as FenlaNor.AMS.ReportEngine.Rendering.Label;
                                if (label != null)
                                {
                                    //We are scaling the fonts so they are displayed correctly
                                    txt.FontSize = label.Font.Size * (96.0 / 72.0) * heightScale;
                                    var labelPadding = label.Padding;
                                    // A default padding is left as it is; otherwise left and right
                                    // scale by width and top and bottom by height.
                                    if (!labelPadding.IsDefault)
                                    {
                                        var padding = new Xamarin.Forms.Thickness((labelPadding.Left) * widthScale, (labelPadding.Top) * heightScale, (labelPadding.Right) * widthScale, (labelPadding.Bottom) * heightScale);
                                        if (!txt.Padding.Equals(padding))
                                            txt.Padding = padding;

                                    }
                                }
                            }
                        }
                    }
                }

                var ctl = control as IChart;
                {
                    if (ctl != null)
                    {
                        var chart = fpControl as Chart;
                        // Only charts whose view implements IChart and whose report control
                        // carries a Definition have their fonts rescaled; any missing title,
                        // legend or font is skipped.
                        if (chart != null && chart.Definition != null)
                        {
                            //We have to update the font sizes, they don't resize with the document
                            if (chart.Definition.Title != null && chart.Definition.Title.Font != null && ctl.TitleFontSize != chart.Definition.Title.Font.Size * scale)
                            {
                                ctl.TitleFontSize = chart.Definition.Title.Font.Size * scale;
                            }
                            if (chart.Definition.Legend != null && chart.Definition.Legend.Font != null && ctl.Legend.FontSize != chart.Definition.Legend.Font.Size * scale)
                            {
                                ctl.Legend.FontSize = chart.Definition.Legend.Font.Size * scale;
                            }
                            // Visits the four ReportChartAxisTarget values 0 to 3; an axis missing
                            // from either the chart view or the definition is skipped.
                            for (int ii = 0; ii < 4; ii++)
                            {
                                var target = (FenlaNor.AMS.Reporting.ReportChartAxisTarget)ii;
                                var axis = ctl.GetAxis(target);
                                var def = chart.Definition.Axes.FirstOrDefault(x => x.Target == target);

                                if (axis != null && def != null && def.Label != null && def.Label.Font != null && axis.LabelFontSize != def.Label.Font.Size * scale)
                                {
                                    axis.LabelFontSize = def.Label.Font.Size * scale;
                                }
                            }
                        }
                    }
                }
                var newControl = control as Border;
                if (newControl != null)
                {
                    //CornerRadius
                    var rad = heightScale > widthScale ? widthScale : heightScale;
                    var radius = new Xamarin.Forms.CornerRadius(fpControl.CornerRadius.TopLeft * rad, fpControl.CornerRadius.TopRight * rad, fpControl.CornerRadius.BottomLeft * rad, fpControl.CornerRadius.BottomRight * rad);

                    if (!newControl.MultiCornerRadius.Equals(radius))
                        newControl.MultiCornerRadius = radius;
                    //Thickness
                    if (!fpControl.BorderThickness.IsDefault)
                    {
                        var thick = new Xamarin.Forms.Thickness(fpControl.BorderThickness.Left * widthScale, fpControl.BorderThickness.Top * heightScale, fpControl.BorderThickness.Right * widthScale, fpControl.BorderThickness.Bottom * heightScale);

                        if (!newControl.BorderThickness.Equals(thick))
                            newControl.BorderThickness = thick;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the one BackColor shared by every nested panel, or Transparent if any two
        /// differ. Transparent in result means no colour has been chosen yet, so the first panel's
        /// colour is adopted and each later panel and each recursive result must match it. Example:
        /// red, then a red subtree, then blue gives Transparent and stops. Non-panel controls are
        /// ignored, and a panel with no sub-panels returns the result passed in.
        /// </summary>
        public static int GetBackgroundColorOrDefault(Panel panel, int result)
        {
            var b = true;
            foreach (Control control in panel.Controls)
            {
                if (control is Panel)
                {
                    var column = control as Panel;

                    if (result == FPColor.Transparent)
                        result = column.BackColor;
                    else if (result != column.BackColor)
                    {
                        result = FPColor.Transparent;
                        b = false;
                        break;
                    }

                    if (!b) break;

                    var thisResult = FPReportRenderer.GetBackgroundColorOrDefault(column, result);
                    if (result == FPColor.Transparent)
                        result = thisResult;
                    else if (result != thisResult)
                    {
                        result = FPColor.Transparent;
                        b = false;
                        break;
                    }

                    if (!b) break;
                }
            }
            return result;
        }

        /// <summary>
        /// Same agreement rule for views: looks one level into each Layout, compares its children's
        /// BackgroundColor, and returns Transparent on the first mismatch. Views that are not
        /// layouts are ignored.
        /// </summary>
        public static Color GetBackgroundColorOrDefault(IList<View> views)
        {
            var result = Color.Transparent;
            var b = true;

            foreach (View control in views)
            {
                var stackLayout = control as Layout;
                {
                    if (stackLayout != null)
                    {
                        foreach (View x in stackLayout.Children)
                        {
                            if (result == Color.Transparent)
                                result = x.BackgroundColor;
                            else if (result != x.BackgroundColor)
                            {
                                result = Color.Transparent;
                                b = false;
                                break;
                            }
                        }

                        if (!b)
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the canvas background image only when exactly one was collected and a visible
        /// Layout among the views holds it as a direct child; in every other case it returns null.
        /// </summary>
        public static FPImageView GetBackgroundImageOrDefault(IList<View> views, IList<FPImageView> canvasBackgroundImages)
        {
            FPImageView result = null;
            if (canvasBackgroundImages.Count() == 1)
            {
                foreach (View v in views)
                {
                    if (v != null)
                    {
                        var visible = v;
                        if (visible.IsVisible)
                        {
                            var thisView = v as Layout;
                            if (thisView != null && thisView.Children.Contains(canvasBackgroundImages.First()))
                                result = canvasBackgroundImages.First();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reached through Params_OnDispose; it empties the image map so later download
        /// notifications find nothing, then detaches from the current Params.
        /// </summary>
        protected void Dispose()
        {
            _images.Clear();
            Unbind();
        }
        /// <summary>
        /// Removes both handlers that ClearReport attached to the current Params and its file
        /// handler.
        /// </summary>
        public void Unbind()
        {
            Params.OnDispose -= Params_OnDispose;
            Params.FileHandler.DownloadFileCompleted -= FileHandler_DownloadFileCompleted;
        }
        /// <summary>
        /// Wraps the footer view in a new ScrollView and adds it to the container, anchored with
        /// proportional position (0, 1), the bottom-left corner, and AbsoluteLayout's auto size
        /// (-1) for width and height. Work later caps the scroll view's height.
        /// </summary>
        public static void DoFooterWork(AbsoluteLayout reportHeaderFooterContainer, View parent)
        {
            var scrollVer = new ScrollView();
            scrollVer.Content = parent;
            //The order of these two is VERY important. MUST set it before you add it to the container.

            //MUST TURN HEIGHT OFF HERE OTHERWISE WILL NEVER WORK CORRECTLY.
            reportHeaderFooterContainer.Children.Add(scrollVer);
            if (reportHeaderFooterContainer != null)
            {
                AbsoluteLayout.SetLayoutFlags(scrollVer, AbsoluteLayoutFlags.PositionProportional);
                AbsoluteLayout.SetLayoutBounds(scrollVer, new Rectangle(0, 1, -1, -1));
                ReportLoaderHelper.UpdateBounds(parent);
            }
        }

        /// <summary>
        /// Same as DoFooterWork but anchored at proportional position (0, 0), the top-left corner
        /// of the container.
        /// </summary>
        public static void DoHeaderWork(AbsoluteLayout reportHeaderFooterContainer, View parent)
        {
            var scrollVer = new ScrollView();
            scrollVer.Content = parent;
            //The order of these two is VERY important. MUST set it before you add it to the container.

            //MUST TURN HEIGHT OFF HERE OTHERWISE WILL NEVER WORK CORRECTLY.
            reportHeaderFooterContainer.Children.Add(scrollVer);
            if (reportHeaderFooterContainer != null)
            {
                AbsoluteLayout.SetLayoutFlags(scrollVer, AbsoluteLayoutFlags.PositionProportional);
                AbsoluteLayout.SetLayoutBounds(scrollVer, new Rectangle(0, 0, -1, -1));
                ReportLoaderHelper.UpdateBounds(parent);
            }
        }


        /// <summary>
        /// Builds the whole render on the main thread, reading Params again there. The order
        /// matters: clear, measure, split out the header and footer, render the body, colour, add
        /// the layout, add the background image, then size.
        /// </summary>
        private void Go()
        {
            _fpDevice.BeginInvokeOnMainThread(() =>
            {
                if (Params != null)
                {
                    // Returns the AbsoluteLayout holding the enclosing ScrollView, or null; header
                    // and footer extraction only happens when such a container exists.
                    var reportHeaderFooterContainer = ClearReport();

                    if (Params.Panel != null)
                    {
                        // Measured before the header and footer canvases are removed below, so the
                        // design size and the common background colour cover the whole panel.
                        _maxWidth = GetMaxWidth(Params.Panel);
                        _maxHeight = GetMaxHeight(Params.Panel);

                        StackLayout mainLayout = new StackLayout();
                        mainLayout.Spacing = 0;
                        mainLayout.Orientation = StackOrientation.Vertical;
                        mainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                        mainLayout.BackgroundColor = Color.Transparent;
                        // The main layout fills the renderer through proportional bounds of (0, 0,
                        // 1, 1).
                        AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
                        AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);

                        var x = Params.Panel;
                        var backgroundColor = GetBackgroundColorOrDefault(x, FPColor.Transparent);
                        // This is null if the renderer is not yet inside a Page. The value is not
                        // used afterwards.
                        var width = VisualTreeHelper.GetAncestor<Page>(this)?.Width;
                        if (reportHeaderFooterContainer != null)
                        {
                            //Find the header footer elements.

                            Panel header = null;
                            Panel footer = null;

                            // Scans only the top-level controls; if several canvases share a type,
                            // the last one found is kept.
                            foreach (var c in x.Controls)
                            {
                                var panel = c as Panel;
                                if (panel != null)
                                {
                                    if (panel.CanvasType == ReportCanvasType.ReportFooter)
                                        footer = panel;
                                    if (panel.CanvasType == ReportCanvasType.ReportHeader)
                                        header = panel;
                                }
                            }

                            if (header != null)
                            {
                                // Removing the canvas from the panel's controls keeps it out of
                                // the main render at the end of Go. It is rendered into a
                                // temporary StackLayout, and only its first child is moved into
                                // the scroll view.
                                x.Controls.Remove(header);
                                var layout = new StackLayout();
                                ReportControlAdapter_XamarinForms.RenderReport(header, layout, Params, _fileStorage, _images);
                                var first = layout.Children.FirstOrDefault();
                                if (first != null)
                                {
                                    DoHeaderWork(reportHeaderFooterContainer, first);
                                    //Set report header
                                    ReportHeader = first;
                                }
                            }
                            if (footer != null)
                            {
                                x.Controls.Remove(footer);
                                var layout = new StackLayout();
                                ReportControlAdapter_XamarinForms.RenderReport(footer, layout, Params, _fileStorage, _images);
                                var first = layout.Children.FirstOrDefault();
                                if (first != null)
                                {
                                    DoFooterWork(reportHeaderFooterContainer, first);
                                    //Set report footer
                                    ReportFooter = first;
                                }
                            }
                        }

                        ReportControlAdapter_XamarinForms.RenderReport(x, mainLayout, Params, _fileStorage, _images);

                        // The header and footer are appended so the background-image search also
                        // looks inside them.
                        var allCGViews = mainLayout.Children.ToList(); //All Canvas Graphs

                        if (ReportHeader != null)
                            allCGViews.Add(ReportHeader);
                        if (ReportFooter != null)
                            allCGViews.Add(ReportFooter);

                        // A Params colour of 0 falls back to the colour shared by the panel's
                        // canvases, and a Transparent result leaves the colours unchanged; any
                        // other value is applied directly.
                        if (Params.BackgroundColor == 0)
                        {
                            if (backgroundColor != FPColor.Transparent)
                                SetBackgroundColor(mainLayout, Color.FromUint((uint)backgroundColor));
                        }
                        else
                        {
                            SetBackgroundColor(mainLayout, Color.FromUint((uint)Params.BackgroundColor));
                        }
                        Padding = new Xamarin.Forms.Thickness(0, 0, 0, 0);

                        // Inserted at index 0 because Work takes Children.FirstOrDefault() as the
                        // master layout.
                        this.Children.Insert(0, mainLayout);

                        // A custom background with no URL reuses the single image already rendered
                        // inside the canvas. That image is moved out of its own layout to index 0
                        // of the nearest Layout<View> above Parent, so it sits behind the report.
                        // Otherwise the adapter applies the background image to the nearest
                        // AbsoluteLayout ancestor.
                        if (Params.BackgroundImageId == (int)CanvasBackground.CustomImage && String.IsNullOrEmpty(Params.BackgroundImageUrl))
                        {
                            var image = GetBackgroundImageOrDefault(allCGViews, _canvasBackgroundImages);
                            if (image != null)
                            {
                                image.Aspect = GetAspect(Params.Aspect);
                                var parent = VisualTreeHelper.GetAncestor<Layout<View>>(Parent);
                                if (parent != null)
                                {
                                    ((Layout<View>)image.Parent).Children.Remove(image);
                                    parent.Children.Insert(0, image);
                                }
                            }
                        }
                        else
                        {
                            var ancestor = VisualTreeHelper.GetAncestor<AbsoluteLayout>(this);
                            if (ancestor != null)
                                ReportCanvasAdapter_XamarinForms.ApplyBackgroundImage(Params.BackgroundImageId, Params, _fileStorage, Params.StoredFileCache, _images, ancestor, _canvasBackgroundImages, GetAspect(Params.Aspect), imageUrl: Params.BackgroundImageUrl, filename: Params.BackgroundImageFilename);
                        }

                        // Sizing runs right away instead of waiting for the first page resize;
                        // UpdateSize also hooks SizeChanged for later resizes.
                        ForceLayout();
                        UpdateSize();
                    }
                }
            });
        }

        /// <summary>
        /// Maps the report aspect to the Xamarin.Forms Aspect; any value other than the three
        /// listed becomes AspectFill.
        /// </summary>
        public static Xamarin.Forms.Aspect GetAspect(FenlaNor.AMS.Metadata.Aspect aspect)
        {
            var result = Xamarin.Forms.Aspect.AspectFill;
            switch (aspect)
            {
                case (FenlaNor.AMS.Metadata.Aspect.AspectFill):
                    {
                        result = Xamarin.Forms.Aspect.AspectFill;
                        break;
                    }
                case (FenlaNor.AMS.Metadata.Aspect.AspectFit):
                    {
                        result = Xamarin.Forms.Aspect.AspectFit;
                        break;
                    }
                case (FenlaNor.AMS.Metadata.Aspect.Fill):
                    {
                        result = Xamarin.Forms.Aspect.Fill;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return result;
        }

        //Private
        AbsoluteLayout ClearReport()
        {
            // Resets the renderer for a new render and returns the AbsoluteLayout that holds the
            // enclosing ScrollView, or null. The image map and background list are emptied, and
            // the handlers are detached and reattached so repeated renders leave one subscription
            // each.
            _images.Clear();

            _canvasBackgroundImages = new List<FPImageView>();

            Params.OnDispose -= Params_OnDispose;
            Params.OnDispose += Params_OnDispose;

            Params.FileHandler.DownloadFileCompleted -= FileHandler_DownloadFileCompleted;
            Params.FileHandler.DownloadFileCompleted += FileHandler_DownloadFileCompleted;

            var ancestor = VisualTreeHelper.GetAncestor<ScrollView>(this);
            var reportHeaderFooterContainer = ancestor?.Parent as AbsoluteLayout;
            // The footer's parent is either a plain layout or the ScrollView made by DoFooterWork;
            // in the second case the scroll view is emptied and removed from the container.
            if (ReportFooter != null)
            {
                if (ReportFooter.Parent is Layout<View>)
                {
                    ((Layout<View>)ReportFooter.Parent).Children.Remove(ReportFooter);
                    this.ReportFooter = null;
                }
                else
                {
                    var footerScroll = ReportFooter.Parent as ScrollView;
                    if (footerScroll != null)
                    {
                        footerScroll.Content = null;
                        this.ReportFooter = null;
                        if (reportHeaderFooterContainer != null)
                            reportHeaderFooterContainer.Children.Remove(footerScroll);
                    }
                }
            }

            // Same removal for the header, including the ScrollView made by DoHeaderWork.
            if (ReportHeader != null)
            {
                if (ReportHeader.Parent is Layout<View>)
                {
                    ((Layout<View>)ReportHeader.Parent).Children.Remove(ReportHeader);
                    this.ReportHeader = null;
                }
                else
                {
                    var headerScroll = ReportHeader.Parent as ScrollView;
                    if (headerScroll != null)
                    {
                        headerScroll.Content = null;
                        this.ReportHeader = null;
                        if (reportHeaderFooterContainer != null)
                            reportHeaderFooterContainer.Children.Remove(headerScroll);
                    }
                }
            }
            // The enclosing ScrollView's bounds are restored before the old main layout is
            // removed.
            ClearThis();
            Children.Clear();
            return reportHeaderFooterContainer;
        }

        /// <summary>
        /// Paints the colour onto the surroundings instead of the layout itself. The enclosing
        /// ScrollView becomes transparent, and its AbsoluteLayout ancestor, the page (only when
        /// bound to a ReportViewModel) and the nearest Layout above Parent take the colour. Each
        /// visible top-level child and its direct children are then made transparent so the colour
        /// shows through.
        /// </summary>
        private void SetBackgroundColor(Layout x, Color backgroundColor)
        {
            var ancestor = VisualTreeHelper.GetAncestor<ScrollView>(this);
            if (ancestor != null)
            {
                ancestor.BackgroundColor = Color.Transparent;
                var ancestor2 = VisualTreeHelper.GetAncestor<AbsoluteLayout>(ancestor);
                if (ancestor2 != null)
                    ancestor2.BackgroundColor = backgroundColor;
            }

            var page = VisualTreeHelper.GetAncestor<Page>(this);
            if (page != null && page.BindingContext is ReportViewModel)
                page.BackgroundColor = backgroundColor;

            var ancestor3 = VisualTreeHelper.GetAncestor<Layout>(Parent);
            if (ancestor3 != null)
                ancestor3.BackgroundColor = backgroundColor;

            foreach (var y in x.Children)
            {
                if (((View)y).IsVisible)
                {
                    ((View)y).BackgroundColor = Color.Transparent;
                    var list = y as Layout;
                    if (list != null)
                    {

                        foreach (var y2 in list.Children)
                        {
                            ((View)y2).BackgroundColor = Color.Transparent;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Raised by Params when it is disposed; it clears the image map and detaches the handlers.
        /// </summary>
        void Params_OnDispose(object sender, EventArgs e)
        {
            Dispose();
        }
        /// <summary>
        /// e.Item is the downloaded file's id; only ids with image views in the map are handled. On
        /// the main thread, the stored file is resolved to a URL and its bytes are read through
        /// EncryptedFileManager; null or empty bytes leave the images unchanged. Each image gets a
        /// factory that opens a new MemoryStream over the same bytes.
        /// </summary>
        void FileHandler_DownloadFileCompleted(object sender, TypedEventArgs<int> e)
        {
            var fileId = e.Item;
            List<FPImageView> thisImages;
            if (_images.TryGetValue(fileId, out thisImages))
            {
                _fpDevice.BeginInvokeOnMainThread(() =>
                {

                    var imageUrl = ReportControlAdapter_XamarinForms.GetImageUrl(Params, Params.StoredFileCache.ResolveStoredFile(fileId), null);

                    var bytes = EncryptedFileManager.GetBytes(_fileStorage, Params.Prefs, imageUrl);
                    if (bytes != null && bytes.Length > 0)
                    {
                        foreach (var img in thisImages)
                            img.Source = ImageSource.FromStream(() => new MemoryStream(bytes));
                    }
                });
            }
        }

        /// <summary>
        /// Removing and then adding the handler keeps a single SizeChanged subscription however
        /// often this runs. Inside a CollectionView, the item size is the target. Otherwise the
        /// page size is used, but only once the page width is not negative, since Xamarin.Forms
        /// reports -1 before the first layout.
        /// </summary>
        void UpdateSize()
        {
            var ancestor = VisualTreeHelper.GetAncestor<Page>(this);
            if (ancestor != null)
            {
                ancestor.SizeChanged -= ParentView_SizeChanged;
                ancestor.SizeChanged += ParentView_SizeChanged;
            }
            var thisAncestor = VisualTreeHelper.GetAncestor<FenlaNor.AMS.Xamarin.Forms.CollectionView>(this);
            if (thisAncestor != null)
            {
                Work(thisAncestor.ItemWidth, thisAncestor.ItemHeight);
            }
            else
            {
                if (ancestor != null && ancestor.Width >= 0)
                    Work(ancestor.Width, ancestor.Height);
            }
        }
    }
}
