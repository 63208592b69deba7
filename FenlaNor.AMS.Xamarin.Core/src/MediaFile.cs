using System;
using System.IO;

namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// A picked photo, video or file: its path, and its content opened on first read of Source.
    /// Later reads give the same stream, so one file can be stored for several records.
    /// </summary>
    public class MediaFile
    {
        private readonly Func<Stream> _streamGetter;
        private Stream _source;

        public MediaFile(string path, Func<Stream> streamGetter)
        {
            Path = path;
            _streamGetter = streamGetter;
        }

        public string Path { get; private set; }

        public Stream Source
        {
            get { return _source ?? (_source = _streamGetter()); }
        }
    }
}
