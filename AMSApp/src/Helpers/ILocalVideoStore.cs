/*
 * Asynchronously returns the names of locally available video files with their extensions
 * stripped.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenlaNor.AMS.Xamarin.Core;

namespace AMSApp.Helpers
{
    public interface ILocalVideoStore
    {
        Task<IList<string>> GetAvailableLocalVideoFileNamesWithoutExtension();
    }
}
