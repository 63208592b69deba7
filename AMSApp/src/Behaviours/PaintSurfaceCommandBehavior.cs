/*
 * Lets a view model draw on an SKCanvasView: every PaintSurface event is handed to the bound
 * Command with the SKPaintSurfaceEventArgs as its parameter, so the command receives the surface
 * to paint on. The behaviour's BindingContext is copied from the canvas each time the canvas's
 * context changes, which lets Command bind to the view model.
 */
using SkiaSharp.Views.Forms;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace AMSApp.Behaviours
{
    public class PaintSurfaceCommandBehavior : Behavior<SKCanvasView>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(
                propertyName: "Command",
                returnType: typeof(ICommand),
                declaringType: typeof(PaintSurfaceCommandBehavior),
                defaultValue: default(ICommand));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void OnAttachedTo(SKCanvasView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.BindingContextChanged += OnBindingContextChanged;
            bindable.PaintSurface += OnPaintSurface;
        }

        protected override void OnDetachingFrom(SKCanvasView bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            bindable.PaintSurface -= OnPaintSurface;
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((SKCanvasView)sender).BindingContext;
        }

        private void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            // Nothing is drawn when Command is null or CanExecute returns false for these event
            // args.
            if (Command?.CanExecute(e) ?? false)
            {
                Command?.Execute(e);
            }
        }
    }
}
