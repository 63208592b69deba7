/*
 * Sync contexts: None 0, AssessmentEntry 1, AppForeground 2, and Unknown pinned to 28.
 */
namespace FenlaNor.AMS.App
{
    public enum SyncContext
    {
        None, AssessmentEntry, AppForeground, Unknown = 28
    }
}
