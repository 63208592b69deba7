// Stands in for FFImageLoading.Transformations.CircleTransformation (FFImageLoading.Transformations):
// crops the image to a circle with a border of BorderSize.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public double BorderSize { get; set; }

        public string Key => "CircleTransformation,borderSize=" + BorderSize;
    }
}
