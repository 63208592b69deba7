/*
 * Callback contract that is handed upload progress as ProgressEventArgs through Work.
 */
using FenlaNor.AMS.App;

namespace AMSApp.Helpers.HttpClient
{
    public interface IUploadProgress
    {
        void Work(ProgressEventArgs e);
    }
}
