/*
 * Returns one image name, given at construction, for every value, ignoring the value passed in.
 */
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    public class FolderImageUrlResolver : ImageUrlResolver
    {
        public string Image { get; set; }

        public FolderImageUrlResolver(string image)
        {
            Image = image;
        }

        public string GetImagePath(string value)
        {
            return Image;
        }

        /// <summary>
        /// Shared folder icon name; the constructor does not apply it automatically.
        /// </summary>
        public static string ImageUrl = "folder_icon.png";
    }
}
