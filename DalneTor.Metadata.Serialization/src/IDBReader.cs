using System;

namespace DalneTor.Metadata.Serialization
{
    /// <summary>
    /// Source of a "database": hands out its tables one after another.
    /// </summary>
    public interface IDBReader : IDisposable
    {
        /// <summary>
        /// The number of tables, or 0 when it is not known up front.
        /// </summary>
        int TableCountIfKnown { get; }

        /// <summary>
        /// Returns the next table, or null once every table has been handed out.
        /// </summary>
        IDBTableReader GetNextTable();
    }
}
