#if (!CLIENT)
using FenlaNor.AMS.Core;
#endif

namespace FenlaNor.AMS.Metadata {

    #region enum PendingUploadFieldIndex

    public enum PendingUploadFieldIndex : int {
        PendingUploadId = 0,
        PendingUploadHandle = 1,
        TaskId = 2,
        ContentItemId = 3,
        TeacherId = 4,
        UploadedImageId = 5,
        ImageType = 6,
        CreatorId = 7,
        DateCreatedUTC = 8
    }

    #endregion

}
