/*
 * Converts a given value into an image path.
 */
namespace FenlaNor.AMS.App
{
    public interface ImageUrlResolver
    {
        string GetImagePath(string value);
    }
}
