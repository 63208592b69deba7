/*
 * Reads JSON response bodies by handing the stream straight to the injected IObjectSerializer. The
 * content type it reports is the client's shared JSON constant.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using DalneTor.Utilities;

namespace FenlaNor.Central.Sync
{
    internal sealed class HttpClientDeserializer_Json : IHttpClientDeserializer
    {
        private readonly IObjectSerializer _jsonSerializer;

        public HttpClientDeserializer_Json(IObjectSerializer jsonSerializer)
        {
            _jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
        }

        public string ReadContentType => FenlaNorComApiClient.JsonContentType;

        /// <summary>
        /// The client disposes this stream once the returned task completes, so the read has to
        /// finish inside that task.
        /// </summary>
        public Task<T> ReadAsync<T>(Stream stream)
        {
            return _jsonSerializer.ReadAsync<T>(stream);
        }
    }
}
