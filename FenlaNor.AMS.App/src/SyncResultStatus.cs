/*
 * Sync outcomes numbered from 1, so a default zero value matches no member.
 */
namespace FenlaNor.AMS.App
{
    public enum SyncResultStatus
    {
        Succeeded = 1,
        Failed = 2,
        RowsFailedToSync = 3,
        SyncUnavailable = 4
    }
}
