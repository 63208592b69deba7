/*
 * Minimal image handle whose one member reports whether it holds an image.
 */
namespace FenlaNor.AMS.App
{
    public interface IFPImageSource
    {
        bool IsEmpty { get; }
    }
}
