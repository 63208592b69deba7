/*
 * Makes a drawable fill its whole bounds while keeping its aspect ratio, scaling it up until both
 * sides are covered and cutting off whatever spills past the edges. SetBounds works out how big
 * and where the wrapped drawable sits. Draw then clips to the outer bounds.
 */
using System;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace AMSApp.Droid.Renderers
{
    public class CenterCropDrawable : Drawable
    {

        private Drawable target;

        public CenterCropDrawable(Drawable target)
        {
            this.target = target;
        }

        /// <summary>
        /// Fits the bounds into the image and inverts that mapping, which gives an image rect
        /// covering the bounds. Example: a 100x50 image in bounds (0,0,200,200) gets forward scale
        /// 0.25 and offset 25, so its bounds become (-100,0,300,200).
        /// </summary>
        public override void SetBounds(int left, int top, int right, int bottom)
        {
            var src = new RectF(0, 0, target.IntrinsicWidth, target.IntrinsicHeight);
            var dst = new RectF(left, top, right, bottom);

            var matrix = new Matrix();
            matrix.SetRectToRect(dst, src, Matrix.ScaleToFit.Center);

            var inverted = new Matrix();
            matrix.Invert(inverted);

            inverted.MapRect(src);
            target.SetBounds(
                Convert.ToInt32(src.Left),
                Convert.ToInt32(src.Top),
                Convert.ToInt32(src.Right),
                Convert.ToInt32(src.Bottom)
            );

            base.SetBounds(left, top, right, bottom);
        }

        public override void Draw(Canvas canvas)
        {
            // The clip keeps the oversized target from painting outside this drawable's own
            // bounds.
            canvas.Save(SaveFlags.Clip);
            canvas.ClipRect(Bounds);
            target.Draw(canvas);
            canvas.Restore();
        }

        public override int Opacity => target.Opacity;

        public override void SetAlpha(int alpha)
        {
            target.SetAlpha(alpha);
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
            target.SetColorFilter(colorFilter);
        }
    }

}
