using System;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// A file upload that failed, and why.
    /// </summary>
    public class UploadError
    {
        public UploadError(string filename, Exception exception)
        {
            Filename = filename;
            Exception = exception;
        }

        public string Filename { get; private set; }
        public Exception Exception { get; private set; }
    }
}
