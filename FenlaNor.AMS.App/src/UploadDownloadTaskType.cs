/*
 * Transfer task types numbered from 1, so a default zero value matches neither AMS nor Blob.
 */
namespace FenlaNor.AMS.App
{
    public enum UploadDownloadTaskType
    {
        AMS = 1, Blob = 2
    }
}
