using System;
using System.Threading;
using System.Threading.Tasks;
using FenlaNor.AMS.DataAccess;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Syncs asked for across the app run one after another: a request waits for the requests
    /// before it and for a sync already running (started elsewhere), then runs through the
    /// container and completes with its outcome.
    /// </summary>
    public static class SyncQueue
    {
        private static readonly SemaphoreSlim _queue = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Sends what syncParams lists and, with getData, fetches the server's data. A sync that
        /// the user asked for runs in SyncContext.AppForeground, which reports its failure.
        /// </summary>
        public static async Task<SyncResult> EnqueueMessage(SyncParams syncParams, bool getData, DbAccessLayerContainer dalContainer, SyncContext context = SyncContext.None)
        {
            await _queue.WaitAsync();
            try
            {
                await WaitForRunningSync(dalContainer);
                return await new DALSyncHelper(dalContainer).Refresh(syncParams, getData, context);
            }
            finally
            {
                _queue.Release();
            }
        }

        /// <summary>
        /// Completes when the container has no sync running.
        /// </summary>
        private static Task WaitForRunningSync(DbAccessLayerContainer dalContainer)
        {
            var ended = new TaskCompletionSource<bool>();
            EventHandler<TypedEventArgs<DbSyncResults>> succeeded = null;
            EventHandler<SyncFailedEventArgs> failed = null;
            EventHandler<TypedEventArgs<DbSyncResults>> rowsFailed = null;
            Action end = () =>
            {
                dalContainer.SyncSucceeded -= succeeded;
                dalContainer.SyncFailed -= failed;
                dalContainer.RowsFailedToSync -= rowsFailed;
                ended.TrySetResult(true);
            };
            succeeded = (s, e) => end();
            failed = (s, e) => end();
            rowsFailed = (s, e) => end();
            dalContainer.SyncSucceeded += succeeded;
            dalContainer.SyncFailed += failed;
            dalContainer.RowsFailedToSync += rowsFailed;
            // Checked after subscribing, so a sync that ends in between is not missed.
            if (!dalContainer.IsSyncInProgress)
            {
                end();
            }
            return ended.Task;
        }
    }
}
