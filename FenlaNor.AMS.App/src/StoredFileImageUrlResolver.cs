/*
 * Resolves stored files to full image paths for one site, whose id is fixed at construction; a
 * file id is first turned into a file name, and that name is then turned into a path through
 * StoredFileHelper.
 */
using DalneTor.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    public sealed class StoredFileImageUrlResolver : ImageUrlResolver
    {
        private readonly int _siteId;

        public StoredFileImageUrlResolver(int siteId)
        {
            _siteId = siteId;
        }

        public string GetImagePath(string value)
        {
            return StoredFileHelper.GetStoredFileFullPath(_siteId, value);
        }

        /// <summary>
        /// Goes through GetImagePath, so both lookups use the same site id.
        /// </summary>
        public string GetImagePathFromStoredFileId(int fileId)
        {
            // File id 28 always resolves to an empty path, and no file name lookup happens.
            return (fileId == FP.UnknownId) 
                ? string.Empty 
                : GetImagePath(StoredFileHelper.GetStoredFileName(fileId));
        }
    }
}
