using System;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Progress of a transfer: bytes done of the total (0 when the total is unknown).
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(long processedSize, long totalSize, string filename, ProgressState state)
        {
            ProcessedSize = processedSize;
            TotalSize = totalSize;
            Filename = filename;
            State = state;
        }

        public long ProcessedSize { get; private set; }
        public long TotalSize { get; private set; }
        public string Filename { get; private set; }
        public ProgressState State { get; private set; }
    }
}
