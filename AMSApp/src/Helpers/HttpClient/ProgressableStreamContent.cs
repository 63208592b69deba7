/*
 * Wraps another HTTP content to report upload progress. The constructor copies the wrapped
 * content's headers. When sending, the whole body is first read into memory and then written in
 * chunks. This content owns the wrapped one and disposes it with itself.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers.HttpClient
{
    /// <summary>
    /// Sends the wrapped content in chunks and hands the upload progress (bytes sent of the
    /// content's length) to the given IUploadProgress after each chunk.
    /// </summary>
    public class ProgressableStreamContent : HttpContent
    {
        private const int ChunkSize = 4096;

        private readonly HttpContent _content;
        private readonly IUploadProgress _progress;

        public ProgressableStreamContent(HttpContent content, IUploadProgress progress)
        {
            _content = content;
            _progress = progress;

            // Copying the headers, such as the content type, lets the request carry them even
            // though this object writes the body.
            foreach (var header in content.Headers)
            {
                Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
        }

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            var bytes = await _content.ReadAsByteArrayAsync();
            long total = bytes.Length;
            long sent = 0;

            while (sent < total)
            {
                // The last chunk takes what is left: 10000 bytes go as 4096, 4096 and 1808,
                // reporting 4096, 8192 and 10000. Empty content writes and reports nothing.
                var count = (int)System.Math.Min(ChunkSize, total - sent);
                await stream.WriteAsync(bytes, (int)sent, count);
                sent += count;
                _progress?.Work(new ProgressEventArgs(sent, total, null, ProgressState.Sending));
            }
        }

        protected override bool TryComputeLength(out long length)
        {
            // The length comes only from the wrapped content's header; without one, no length is
            // known and false is returned.
            length = _content.Headers.ContentLength ?? -1;
            return length >= 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _content.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
