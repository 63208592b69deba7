/*
 * Writes request bodies as JSON through the injected IObjectSerializer. CreateRequestAsync puts
 * the content type it reports on the request.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using DalneTor.Utilities;

namespace FenlaNor.Central.Sync
{
    internal sealed class HttpClientSerializer_Json : IHttpClientSerializer
    {
        private readonly IObjectSerializer _jsonSerializer;

        public HttpClientSerializer_Json(IObjectSerializer jsonSerializer)
        {
            _jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
        }

        public string WriteContentType => FenlaNorComApiClient.JsonContentType;

        public Task WriteAsync(Stream stream, object value)
        {
            return _jsonSerializer.WriteAsync(stream, value);
        }
    }
}
