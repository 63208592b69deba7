/*
 * Asynchronous file picking that returns MediaFile results: one file, many files, images or
 * videos.
 */
using FenlaNor.AMS.Xamarin.Core;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AMSApp.Platform.Interfaces
{
    public interface IFilePicker
    {
        Task<MediaFile> GetFile();
        Task<IList<MediaFile>> GetFiles();
        Task<IList<MediaFile>> GetImages();
        Task<IList<MediaFile>> GetVideos();
    }
}
