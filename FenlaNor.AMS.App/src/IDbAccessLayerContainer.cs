/*
 * Central holder for data access that opens the app and GA data layers and carries the shared
 * preferences and user context. It runs refresh operations whose outcomes arrive through three
 * sync events, and it exposes the file handler and storage.
 */
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using System;

namespace FenlaNor.AMS.App
{
    public interface IDbAccessLayerContainer
    {
        IAppDataAccess OpenDAL();

        IGADataAccess OpenGADataAccess();

        PreferencesHelper Preferences
        {
            get;
            set;
        }

        UserContext UserContext
        {
            get;
            set;
        }

        event EventHandler<TypedEventArgs<DbSyncResults>> SyncSucceeded;
        event EventHandler<SyncFailedEventArgs> SyncFailed;
        event EventHandler<TypedEventArgs<DbSyncResults>> RowsFailedToSync;
        void Refresh();
        /// <summary>
        /// This overload takes explicit sync parameters and a flag for fetching data, which the
        /// parameterless Refresh does not take.
        /// </summary>
        void Refresh(SyncParams syncParams, bool getData);

        IFileHandler GetFileHandler();
        void SetFileHandler(IFileHandler fileHandler);
        /// <summary>
        /// The setter is public, so callers as well as the implementation can change the
        /// sync-running flag.
        /// </summary>
        bool IsSyncInProgress { get; set; }
        IFPFileStorage FileStorage { get; }
    }
}
