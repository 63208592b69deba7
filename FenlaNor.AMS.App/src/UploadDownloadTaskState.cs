/*
 * Transfer task states: Running to Completed take 0 to 3, and Unknown is fixed at 28.
 */
namespace FenlaNor.AMS.App
{
    public enum UploadDownloadTaskState
    {
        Running,
        Suspended,
        Canceling,
        Completed,
        Unknown = 28
    }
}
