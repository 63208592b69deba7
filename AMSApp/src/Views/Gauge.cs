/*
 * Draws a radial gauge with SkiaSharp from bindable properties. Every property shares the Redraw
 * callback, so any change only invalidates the surface, and the drawing happens later in
 * OnPaintSurface. That handler clears the canvas, strokes the full background arc, then strokes
 * the value's part over it with a rotated sweep gradient. Sweep and Fraction turn the angle and
 * value properties into the arc's length and the filled share, and the painter multiplies them. No
 * state is kept between paints besides the bindable properties themselves.
 */
using System;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using Xamarin.Forms;

namespace AMSApp.Views
{
    /// <summary>
    /// A report's radial gauge: an arc of Thickness from StartAngle to EndAngle (degrees, 0 at three
    /// o'clock, clockwise) in EmptyFillColor, with the part up to CurrentValue, on the scale
    /// MinValue to MaxValue, drawn over it in FromColor through ViaColor to ToColor. HasCap rounds
    /// the arc's ends.
    /// </summary>
    public class Gauge : SKCanvasView
    {
        public static readonly BindableProperty MinValueProperty = BindableProperty.Create(nameof(MinValue), typeof(double), typeof(Gauge), 0d, propertyChanged: Redraw);
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(double), typeof(Gauge), 100d, propertyChanged: Redraw);
        public static readonly BindableProperty CurrentValueProperty = BindableProperty.Create(nameof(CurrentValue), typeof(double), typeof(Gauge), 0d, propertyChanged: Redraw);
        /// <summary>
        /// With the defaults 135 and 405 the sweep is 270 degrees, from lower left over the top to
        /// lower right, leaving a gap at the bottom.
        /// </summary>
        public static readonly BindableProperty StartAngleProperty = BindableProperty.Create(nameof(StartAngle), typeof(double), typeof(Gauge), 135d, propertyChanged: Redraw);
        public static readonly BindableProperty EndAngleProperty = BindableProperty.Create(nameof(EndAngle), typeof(double), typeof(Gauge), 405d, propertyChanged: Redraw);
        public static readonly BindableProperty ThicknessProperty = BindableProperty.Create(nameof(Thickness), typeof(double), typeof(Gauge), 15d, propertyChanged: Redraw);
        public static readonly BindableProperty HasCapProperty = BindableProperty.Create(nameof(HasCap), typeof(bool), typeof(Gauge), false, propertyChanged: Redraw);
        public static readonly BindableProperty EmptyFillColorProperty = BindableProperty.Create(nameof(EmptyFillColor), typeof(Color), typeof(Gauge), Color.LightGray, propertyChanged: Redraw);
        /// <summary>
        /// The three gradient colours default to Color.Default, which ToSKColor turns into
        /// transparent, so the value arc is invisible until they are set.
        /// </summary>
        public static readonly BindableProperty FromColorProperty = BindableProperty.Create(nameof(FromColor), typeof(Color), typeof(Gauge), Color.Default, propertyChanged: Redraw);
        public static readonly BindableProperty ViaColorProperty = BindableProperty.Create(nameof(ViaColor), typeof(Color), typeof(Gauge), Color.Default, propertyChanged: Redraw);
        public static readonly BindableProperty ToColorProperty = BindableProperty.Create(nameof(ToColor), typeof(Color), typeof(Gauge), Color.Default, propertyChanged: Redraw);

        public Gauge()
        {
            // Each invalidation raised through Redraw ends up in this handler.
            PaintSurface += OnPaintSurface;
        }

        public double MinValue { get => (double)GetValue(MinValueProperty); set => SetValue(MinValueProperty, value); }
        public double MaxValue { get => (double)GetValue(MaxValueProperty); set => SetValue(MaxValueProperty, value); }
        public double CurrentValue { get => (double)GetValue(CurrentValueProperty); set => SetValue(CurrentValueProperty, value); }
        public double StartAngle { get => (double)GetValue(StartAngleProperty); set => SetValue(StartAngleProperty, value); }
        public double EndAngle { get => (double)GetValue(EndAngleProperty); set => SetValue(EndAngleProperty, value); }
        public double Thickness { get => (double)GetValue(ThicknessProperty); set => SetValue(ThicknessProperty, value); }
        public bool HasCap { get => (bool)GetValue(HasCapProperty); set => SetValue(HasCapProperty, value); }
        public Color EmptyFillColor { get => (Color)GetValue(EmptyFillColorProperty); set => SetValue(EmptyFillColorProperty, value); }
        public Color FromColor { get => (Color)GetValue(FromColorProperty); set => SetValue(FromColorProperty, value); }
        public Color ViaColor { get => (Color)GetValue(ViaColorProperty); set => SetValue(ViaColorProperty, value); }
        public Color ToColor { get => (Color)GetValue(ToColorProperty); set => SetValue(ToColorProperty, value); }

        /// <summary>
        /// The sweep of the whole arc: EndAngle past StartAngle, a full turn when they meet.
        /// </summary>
        private float Sweep
        {
            get
            {
                // C# keeps the dividend's sign in %, so a backward span goes negative and is
                // lifted by 360: start 300, end 60 gives -240, then 120. Equal angles, or a span
                // of exactly 720, give 0 and become a full 360.
                double sweep = (EndAngle - StartAngle) % 360d;
                return (float)(sweep <= 0 ? sweep + 360d : sweep);
            }
        }

        /// <summary>
        /// The share of the scale that CurrentValue reaches, 0 to 1; 0 while the scale is empty.
        /// </summary>
        private float Fraction
        {
            get
            {
                // An empty or inverted scale would divide by zero or by a negative range, so it
                // reads as nothing filled.
                if (MaxValue <= MinValue)
                    return 0f;
                // Values outside the scale are clamped: with 0 to 100, a CurrentValue of 25 gives
                // 0.25, 150 gives 1 and -10 gives 0.
                return (float)Math.Max(0d, Math.Min(1d, (CurrentValue - MinValue) / (MaxValue - MinValue)));
            }
        }

        private static void Redraw(BindableObject bindable, object oldValue, object newValue)
        {
            ((Gauge)bindable).InvalidateSurface();
        }

        private void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;
            // The surface can still hold the previous frame, and the arcs do not cover all of it.
            canvas.Clear(SKColors.Transparent);

            float thickness = (float)Thickness;
            // The stroke is centred on the path, so shrinking the square by the thickness keeps
            // half a stroke of room on each side. For a 200 by 150 surface and thickness 15, size
            // is 135 and the rect starts at 32.5, 7.5, so the stroke just touches the top and
            // bottom.
            float size = Math.Min(e.Info.Width, e.Info.Height) - thickness;
            // Nothing is drawn when the surface is no larger than the stroke.
            if (size <= 0)
                return;
            var rect = SKRect.Create((e.Info.Width - size) / 2f, (e.Info.Height - size) / 2f, size, size);
            // Round caps reach half the thickness past each end of the arc; the rect leaves room
            // for that only across its width.
            SKStrokeCap cap = HasCap ? SKStrokeCap.Round : SKStrokeCap.Butt;

            // The background arc is drawn first so the value arc lies on top of it.
            using (var paint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Stroke, StrokeWidth = thickness, StrokeCap = cap, Color = ToSKColor(EmptyFillColor) })
            using (var path = new SKPath())
            {
                path.AddArc(rect, (float)StartAngle, Sweep);
                canvas.DrawPath(path, paint);
            }

            // With a 270 degree sweep and a fraction of 0.25, the value arc covers 67.5 degrees.
            float valueSweep = Sweep * Fraction;
            // At or below MinValue there is no value arc to draw.
            if (valueSweep <= 0)
                return;
            using (var paint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Stroke, StrokeWidth = thickness, StrokeCap = cap })
            using (var path = new SKPath())
            {
                // The colours run along the value's part of the arc: the sweep gradient turns with
                // StartAngle and its stops end where the value ends.
                float end = valueSweep / 360f;
                // For 67.5 degrees, end is 0.1875, so the stops fall at 0, 0.09375 and 0.1875 of a
                // turn. The rotation moves the gradient's zero from three o'clock to StartAngle.
                paint.Shader = SKShader.CreateSweepGradient(new SKPoint(rect.MidX, rect.MidY),
                    new[] { ToSKColor(FromColor), ToSKColor(ViaColor), ToSKColor(ToColor) },
                    new[] { 0f, end / 2f, end },
                    SKMatrix.CreateRotationDegrees((float)StartAngle, rect.MidX, rect.MidY));
                // Same rect and cap as the background, so the value arc lines up with it exactly.
                path.AddArc(rect, (float)StartAngle, valueSweep);
                canvas.DrawPath(path, paint);
            }
        }

        private static SKColor ToSKColor(Color color)
        {
            // Color.Default carries no real components, so it is mapped to transparent rather than
            // converted.
            if (color.IsDefault)
                return SKColors.Transparent;
            // Components run 0 to 1 and the byte cast truncates, so 0.5 becomes 127.
            return new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
        }
    }
}
