/*
 * Writes a string value as a UTF-8 body with no byte-order mark, under whatever content type it
 * was constructed with.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace FenlaNor.Central.Sync
{
    internal sealed class HttpClientSerializer_String : IHttpClientSerializer
    {
        private readonly string _writeContentType;

        public HttpClientSerializer_String(string writeContentType)
        {
            _writeContentType = writeContentType;
        }

        public string WriteContentType => _writeContentType;

        public async Task WriteAsync(Stream stream, object value)
        {
            // The value must be a string; any other type throws InvalidCastException here.
            var sValue = (string)value;

            // leaveOpen keeps the caller's stream usable after the writer is disposed and flushed,
            // so CreateRequestAsync can rewind and send it.
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, leaveOpen: true))
            {
                await writer.WriteAsync(sValue);
            }
        }
    }
}
