// Stands in for FFImageLoading.Work.ITransformation (FFImageLoading): the element type of CachedImage.Transformations.
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        /// <summary>Names the transformation and its settings; two equal keys transform alike.</summary>
        string Key { get; }
    }
}
