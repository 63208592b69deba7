/*
 * Platform media picker contract: capability flags for the camera, photos and videos; selecting or
 * capturing one or many photos or videos with storage options; and handler properties for results
 * and errors.
 */
using FenlaNor.AMS.Xamarin.Core;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    public interface IMediaPicker
    {
        bool IsCameraAvailable { get; }
        bool IsPhotosSupported { get; }
        bool IsVideosSupported { get; }

        Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options);
        Task<IList<MediaFile>> SelectPhotosAsync(CameraMediaStorageOptions options);
        Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options);

        /// <summary>
        /// Asynchronous setup that returns a success flag, which callers can check before using the
        /// select and take methods.
        /// </summary>
        Task<bool> Initialize();
        Task<MediaFile> SelectVideoAsync(VideoMediaStorageOptions options);
        Task<IList<MediaFile>> SelectVideosAsync(VideoMediaStorageOptions options);
        Task<MediaFile> TakeVideoAsync(VideoMediaStorageOptions options);

        /// <summary>
        /// These are settable handler properties, not events, so assigning one replaces any handler
        /// already stored instead of adding another.
        /// </summary>
        EventHandler<MediaPickerArgs> OnMediaSelected { get; set; }
        EventHandler<MediaPickerErrorArgs> OnError { get; set; }
    }
}
