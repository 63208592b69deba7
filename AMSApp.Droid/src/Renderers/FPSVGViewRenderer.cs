/*
 * Android renderer that hosts an SVGRendererView inside a RelativeLayout and keeps it in step with
 * the Forms SVGRenderer element. The first element change builds the native view from the element
 * and its size, wraps it in the layout and centers it at the element's scaled SVG size. Later
 * width or height changes repeat that sizing. A definition change hands the element to the view
 * again and invalidates it, and the element's OnRedraw event also invalidates it. Clicks on the
 * native view pass the hit SvgElement back to the element's Click.
 */
using AMSApp.Renderers;
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using System.ComponentModel;
using System.Drawing;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using RelativeLayout = Android.Widget.RelativeLayout;
using AndroidRendererHelper = FenlaNor.AMS.Xamarin.Android.AndroidRendererHelper;
using SVGElement = FenlaNor.AMS.Layouts.SvgElement;

namespace AMSApp.Droid.Renderers
{
    public class FPSVGViewRenderer : ViewRenderer<SVGRenderer, RelativeLayout>
    {
        SVGRenderer TypedControl { get { return Element as SVGRenderer; } }
        public SVGRendererView NativeControl { get; set; }

        public FPSVGViewRenderer(Context context) : base(context)
        {
            AutoPackage = false;
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == SVGRenderer.DefinitionProperty.PropertyName)
            {
                NativeControl.Renderer = TypedControl;
                NativeControl.Invalidate();
            }
            else if (e.PropertyName == VisualElement.WidthProperty.PropertyName)
            {
                ResizeNativeControl();
            }
            else if (e.PropertyName == VisualElement.HeightProperty.PropertyName)
            {
                ResizeNativeControl();
            }
        }
        protected override void OnElementChanged(ElementChangedEventArgs<SVGRenderer> e)
        {
            base.OnElementChanged(e);
            // The native view is built only once. A later element change keeps the existing view
            // and the OnRedraw subscription made here.
            if (NativeControl == null)
            {
                // Removing before adding keeps a single OnRedraw subscription.
                TypedControl.OnRedraw -= TypedControl_OnRedraw;
                TypedControl.OnRedraw += TypedControl_OnRedraw;
                NativeControl = new SVGRendererView(Context, TypedControl, new System.Drawing.SizeF(
                        (float)TypedControl.Size.Width,
                        (float)TypedControl.Size.Height));
                NativeControl.DoClick += NativeControl_Click;

                RelativeLayout relativeLayout = new RelativeLayout(Context);
                relativeLayout.AddView(NativeControl);
                this.SetNativeControl(relativeLayout);
                // Sizing has to wait until NativeControl exists, because ResizeNativeControl does
                // nothing while it is null.
                ResizeNativeControl();

            }
        }

        /// <summary>
        /// The redraw handler is removed so the element's OnRedraw no longer invalidates a disposed
        /// view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (TypedControl != null)
            {
                TypedControl.OnRedraw -= TypedControl_OnRedraw;
            }
        }
        private void TypedControl_OnRedraw(object sender, EventArgs e)
        {
            NativeControl.Invalidate();
        }
        /// <summary>
        /// Size comes from SVGRenderer.GetSize and is converted to pixels through
        /// AndroidRendererHelper.Scale. The value -1 is RelativeLayout's TRUE for the
        /// CenterInParent rule.
        /// </summary>
        private void ResizeNativeControl()
        {
            if (NativeControl != null && TypedControl != null)
            {
                Xamarin.Forms.Size svgSize = SVGRenderer.GetSize(TypedControl);
                Xamarin.Forms.Point point = SVGRenderer.GetPoint(TypedControl, svgSize);
                RelativeLayout.LayoutParams param =
                new RelativeLayout.LayoutParams(
                    (int)AndroidRendererHelper.Scale((float)svgSize.Width),
                    (int)AndroidRendererHelper.Scale((float)svgSize.Height));
                param.AddRule(LayoutRules.CenterInParent, -1);
                NativeControl.LayoutParameters = param;
            }
        }

        private void NativeControl_Click(SVGElement path)
        {
            TypedControl.Click(path);
        }
    }
}
