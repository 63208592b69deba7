using System;
using System.Threading.Tasks;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Reads a list page's items again after each successful sync (and, where asked, after rows
    /// failed to sync) while the page is shown, and on each appearance after the first: the view
    /// model's constructor has already read the list.
    /// </summary>
    internal class SyncReloadHandlers
    {
        readonly DbAccessLayerContainer _dalContainer;
        readonly Action _load;
        readonly bool _onRowsFailedToSync;
        bool _isInitial = true;

        public SyncReloadHandlers(DbAccessLayerContainer dalContainer, Action load, bool onRowsFailedToSync = false)
        {
            _dalContainer = dalContainer;
            _load = load;
            _onRowsFailedToSync = onRowsFailedToSync;
            Apply();
        }

        public Task OnAppearing()
        {
            if (!_isInitial)
                _load();
            _isInitial = false;
            return Task.CompletedTask;
        }

        public void OnParentSet(bool parentIsNull)
        {
            if (parentIsNull)
                Remove();
            else
                Apply();
        }

        void Apply()
        {
            // Removed before added, so repeated calls attach each handler only once.
            Remove();
            _dalContainer.SyncSucceeded += DALContainer_SyncSucceeded;
            if (_onRowsFailedToSync)
                _dalContainer.RowsFailedToSync += DALContainer_SyncSucceeded;
        }

        void Remove()
        {
            _dalContainer.SyncSucceeded -= DALContainer_SyncSucceeded;
            _dalContainer.RowsFailedToSync -= DALContainer_SyncSucceeded;
        }

        void DALContainer_SyncSucceeded(object sender, TypedEventArgs<DbSyncResults> e)
        {
            _load();
        }
    }
}
