/*
 * Describes writing a request body into a stream; an empty content type means no Content-Type
 * header is set.
 */
using System.IO;
using System.Threading.Tasks;

namespace FenlaNor.Central.Sync
{
    internal interface IHttpClientSerializer
    {
        string WriteContentType { get; }
        Task WriteAsync(Stream stream, object value);
    }
}
