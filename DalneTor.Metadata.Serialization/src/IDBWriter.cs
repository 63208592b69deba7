using System;

namespace DalneTor.Metadata.Serialization
{
    /// <summary>
    /// Target for a "database": WriteHeader once, then WriteTable per table.
    /// </summary>
    public interface IDBWriter : IDisposable
    {
        void WriteHeader();

        void WriteTable(IDBTableReader table);
    }
}
