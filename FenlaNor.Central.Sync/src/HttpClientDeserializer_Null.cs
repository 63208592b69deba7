/*
 * Never reads the response body and returns default(T), for calls where only the success status
 * matters.
 */
using System.IO;
using System.Threading.Tasks;

namespace FenlaNor.Central.Sync
{
    internal sealed class HttpClientDeserializer_Null : IHttpClientDeserializer
    {
        public string ReadContentType => string.Empty;

        public Task<T> ReadAsync<T>(Stream stream)
        {
            return Task.FromResult<T>(default);
        }
    }
}
