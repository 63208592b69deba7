/*
 * Receives an executed DbCommand with its elapsed time in milliseconds.
 */
using System.Data.Common;

namespace DalneTor.Data
{
    public interface IDBTrace
    {
        void CommandExecuted(DbCommand command, int elapsedMilliseconds);
    }
}
