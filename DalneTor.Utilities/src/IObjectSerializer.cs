/*
 * Contract for asynchronously writing an object to a stream and reading one back.
 */
using System.IO;
using System.Threading.Tasks;

namespace DalneTor.Utilities
{
    public interface IObjectSerializer
    {
        Task WriteAsync( Stream stream, object value );
        Task<T> ReadAsync<T>( Stream stream );
    }
}
