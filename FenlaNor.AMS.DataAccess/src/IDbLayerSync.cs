using System.IO;

namespace FenlaNor.AMS.DataAccess
{
    /// <summary>
    /// Defines a synchronous data access layer.
    /// </summary>
    public interface IDbLayerSync
    {
        /// <summary>
        /// Opens a Stream to load or save data.
        /// </summary>
        /// <param name="forReading">true to read, false to write</param>
        Stream OpenStream(bool forReading);
    }
}
