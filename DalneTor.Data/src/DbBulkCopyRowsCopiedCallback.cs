/*
 * Bulk-copy progress callback taking the rows copied so far and a writable abort flag.
 */
namespace DalneTor.Data
{
    public delegate void DbBulkCopyRowsCopiedCallback(
        long rowsCopied, ref bool abort);
}
