/*
 * Describes how a response stream is turned into a T, along with the content type that reading
 * expects.
 */
using System.IO;
using System.Threading.Tasks;

namespace FenlaNor.Central.Sync
{
    internal interface IHttpClientDeserializer
    {
        string ReadContentType { get; }
        Task<T> ReadAsync<T>(Stream stream);
    }
}
