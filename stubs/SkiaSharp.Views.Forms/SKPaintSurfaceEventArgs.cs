// Stands in for SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs (SkiaSharp.Views.Forms): the surface to
// paint on, and its size and format.
using System;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }
}
