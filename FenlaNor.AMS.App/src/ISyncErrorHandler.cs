/*
 * Turns an exception into a SyncFailedEventArgs, the argument type used by SyncFailed events.
 */
using FenlaNor.AMS.DataAccess;
using System;

namespace FenlaNor.AMS.App
{
    public interface ISyncErrorHandler
    {
        SyncFailedEventArgs GetArgs(Exception ex);
    }
}
