/*
 * Turns the event-based sync of a DbAccessLayerContainer into a task. Refresh starts a sync and
 * returns a task that completes with the first outcome event raised afterwards: rows failed, sync
 * succeeded or sync failed.
 */
using FenlaNor.AMS.DataAccess;
using System.Threading.Tasks;

namespace FenlaNor.AMS.App
{
    public class DALSyncHelper
    {
        private DbAccessLayerContainer _dalContainer;
        /// <summary>
        /// Null until the first Refresh, so outcome events raised before that are ignored by the
        /// handlers.
        /// </summary>
        private TaskCompletionSource<SyncResult> _result;

        public DALSyncHelper(DbAccessLayerContainer dalContainer)
        {
            _dalContainer = dalContainer;
            Subscribe();
        }

        /// <summary>
        /// Handlers are attached in the constructor and again by each Refresh. The first outcome
        /// event detaches them all until the next Refresh attaches them again.
        /// </summary>
        private void Subscribe()
        {
            _dalContainer.RowsFailedToSync += _dalContainer_RowsFailedToSync;
            _dalContainer.SyncSucceeded += _dalContainer_SyncSucceeded;
            _dalContainer.SyncFailed += _dalContainer_SyncFailed;
        }

        private void Unsubscribe()
        {
            _dalContainer.RowsFailedToSync -= _dalContainer_RowsFailedToSync;
            _dalContainer.SyncSucceeded -= _dalContainer_SyncSucceeded;
            _dalContainer.SyncFailed -= _dalContainer_SyncFailed;
        }

        public Task<SyncResult> Refresh(SyncParams syncParams, bool getData, SyncContext context)
        {
            _result = new TaskCompletionSource<SyncResult>();
            // Unsubscribing first keeps each handler attached once, even when an earlier sync
            // never raised an outcome.
            Unsubscribe();
            Subscribe();

            // The task source and handlers are set up before this call, so an outcome raised
            // synchronously inside Refresh still completes the task.
            _dalContainer.Refresh(syncParams, getData, context);

            return _result.Task;
        }

        private void _dalContainer_RowsFailedToSync(object sender, TypedEventArgs<DbSyncResults> e)
        {
            if (_result != null)
            {
                Unsubscribe();
                // TrySetResult does not throw if the task is already complete, so a late or
                // repeated event does nothing.
                _result.TrySetResult(new SyncResult()
                {
                    Results = e.Item,
                    Status = SyncResultStatus.RowsFailedToSync
                });
            }
        }

        private void _dalContainer_SyncSucceeded(object sender, TypedEventArgs<DbSyncResults> e)
        {
            if (_result != null)
            {
                Unsubscribe();
                _result.TrySetResult(new SyncResult()
                {
                    Results = e.Item,
                    Status = SyncResultStatus.Succeeded
                });
            }
        }

        private void _dalContainer_SyncFailed(object sender, SyncFailedEventArgs e)
        {
            if (_result != null)
            {
                Unsubscribe();
                // A failed sync carries its event args in FailedArgs instead of Results.
                _result.TrySetResult(new SyncResult()
                {
                    FailedArgs = e,
                    Status = SyncResultStatus.Failed
                });
            }
        }
    }
}
